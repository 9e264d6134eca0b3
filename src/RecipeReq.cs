/*
 * Submits one recipe ID to the server as an int tagged with parameter code 235.
 */
using Briletro;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Briletro
{
    /// <summary>
    /// レシピ申請リクエスト
    /// </summary>
    public class RecipeReq : RequestPacketBase
    {
        /// <summary>
        /// Write reads this field at send time, so a change after construction is what gets sent.
        /// </summary>
        public int recipeId;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="recipeId">レシピID</param>
        public RecipeReq(int recipeId)
        {
            this.recipeId = recipeId;
        }

        /// <summary>
        /// リクエストコードの取得
        /// </summary>
        /// <returns>リクエストコード</returns>
        public override RequestCode GetRequestCode()
        {
            return RequestCode.Recipe;
        }

        /// <summary>
        /// 出力
        /// </summary>
        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(1);
            // Code 235 tags the recipe ID, the only parameter, matching the count of 1 above.
            writer.WriteParameterCode(235);
            writer.WriteInt(recipeId);
        }

    }
}
