namespace Briletro
{
    using System;
    using UnityEngine;

    /// <summary>
    /// スキルレシピの情報.
    /// </summary>
    [Serializable]
    public class RecipeData : IdData
    {
        /// <summary>アイテム名.</summary>
        public string name;

        /// <summary>アイテム説明.</summary>
        public string explanation;
        /// <summary>完成アイテムID.</summary>
        public int finishedItemId;
        /// <summary>完成アイテム個数.</summary>
        public int finishedItemNum;
        /// <summary>生成に必要な時間（単位：分）.</summary>
        public int timeMinute;

        /// <summary>素材アイテムID.</summary>
        public int[] materialItemIds;

        /// <summary>素材アイテム個数.</summary>
        public int[] materialItemNums;


        /// <summary>調合で1回に消費するMPの量</summary>
        public int materialItemNum;
    }
}
