namespace Briletro
{
    /// <summary>
    /// 絆加入申請の結果を返します
    /// 結果値はCelesServerのentity/intaractive/BondAccessApplication.csに定数値で定義されているものに合わせてあります
    /// </summary>
    public enum BondApplicationResult : byte
    {
        /// <summary> 成功 </summary>
        Success = 0,

        /// <summary> 既に加入済 </summary>
        AlreadyBelong,

        /// <summary> 絆の所属数上限に達している </summary>
        UpperLimitOfBonds,

        /// <summary> 既に申請結果が返っている </summary>
        AlreadyResult,

        /// <summary> 加入人数満員 </summary>
        UpperLimitOfMembers,

        /// <summary> 絆サーバ側エラー等。 </summary>
        Busy,

        /// <summary> 加入を許可していない絆 </summary>
        NotRecruited = 10,

        /// <summary> 絆はキャンセル等で承認要求が消えている </summary>
        NotApplicated,
    }
}
