/*
 * Requests the recipe list; the request has no fields, so Write sends only the request code
 * followed by a parameter count of zero.
 */
using Briletro;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Briletro
{
    /// <summary>
    /// レシピの取得リクエスト
    /// </summary>
    public class RecipeListReq : RequestPacketBase
    {

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RecipeListReq()
        {
        }

        /// <summary>
        /// リクエストコードの取得
        /// </summary>
        /// <returns>リクエストコード</returns>
        public override RequestCode GetRequestCode()
        {
            return RequestCode.RecipeList;
        }

        /// <summary>
        /// 出力
        /// </summary>
        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            // With a zero count the packet ends right after the request code.
            writer.WriteParameterCount(0);
        }

    }
}
