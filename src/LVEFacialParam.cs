/*
 * Holds mutable facial state for one face. It keeps the current facial record and the one being
 * blended toward, timing values, morph targets with their weights, and colours for skin, cheek,
 * nose, blush and pallor, each with base, current and blend variants. It has no methods, so other
 * code reads and writes the fields directly.
 */
using UnityEngine;

namespace Briletro
{
    public class LVEFacialParam
    {
        public bool blend;                              //ブレンド中かどうか
        public float duration;                          //経過時間
        public float currentTime;                       //時間
        public LVEFacialData facialData;                //表情のデータ
        public LVEFacialData blendFacialData;           //表情のブレンドのデータ
        public MorphTarget[] morphs;                    //モーフターゲット一覧
        public int[] morphWeights;                      //モーフターゲットの重み一覧
        public Color skinColor;                         //肌の色

        public Color originalCheekColor;                //ベースの頬の色
        public Color cheekColor;                        //頬の色
        public Color blendCheekColor;                   //ブレンド中の頬の色
        public Color originalNoseColor;                 //ベースの鼻の色
        public Color noseColor;                         //鼻の色
        public Color blendNoseColor;                    //ブレンド中の鼻の色
        public Color originalShyColor;                  //ベースの赤面の色
        public Color shyColor;                          //赤面の色
        public Color blendShyColor;                     //ブレンド中の赤面の色
        public Color originalPaleColor;                 //ベースの青ざめの色
        public Color paleColor;                         //青ざめの色
        public Color blendPaleColor;                    //ブレンド中の青ざめの色

        /// <summary>
        /// Every instance starts with twenty zeroed entries, so any index used on it must stay
        /// below 20.
        /// </summary>
        public int[] originalCustom = new int[20];		// オリジナルのカスタム値
    }
}
