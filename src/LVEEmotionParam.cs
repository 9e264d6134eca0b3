/*
 * Holds an emotion record together with one of its lottery entries; it has no logic.
 */
using UnityEngine;

namespace Briletro
{
    // エモーションのパラメータ
    public class LVEEmotionParam
    {
        public LVEEmotionData emotionData;              // エモーションデータ
        public LVEEmotionLotteryData lotteryData;       // 抽選データ

        public LVEEmotionParam()
        {
        }
    }
}
