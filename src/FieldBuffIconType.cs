namespace Briletro
{
    /// <summary>
    /// フィールドバフアイコンの種類
    /// </summary>
    public enum FieldBuffIconType
    {
        /// <summary>
        /// Values from seven to eighteen are element attack and defense boosts, following the
        /// element order of ElementalType.
        /// </summary>
        ExpUp  = 0,             //!< 経験値UP
        MoneyUp  = 1,           //!< お金UP
        RewardItemUp = 2,       //!< ドロップアイテム数UP
        AttackUp = 3,           //!< 物理攻撃力強化（プレイヤー・相棒共通）
        DefenseUp = 4,          //!< 物理防御力強化（プレイヤー・相棒共通）
        MagicAttackUp = 5,      //!< 魔法攻撃力強化（プレイヤー・相棒共通）
        MagicDefenseUp = 6,     //!< 魔法防御力強化（プレイヤー・相棒共通）
        FireAttackUp = 7,       //!< 火属性攻撃力強化（プレイヤー・相棒共通）
        WaterAttackUp = 8,      //!< 水属性攻撃力強化（プレイヤー・相棒共通）
        EarthAttackUp = 9,      //!< 土属性攻撃力強化（プレイヤー・相棒共通）
        WindAttackUp = 10,      //!< 風属性攻撃力強化（プレイヤー・相棒共通）
        EtherAttackUp = 11,     //!< エーテル属性攻撃力強化（プレイヤー・相棒共通
        PrimaMateriaAttackUp = 12, //!< 原初物質属性攻撃力強化（プレイヤー・相棒共通）
        FireDefenseUp = 13,     //!< 火属性防御力強化（プレイヤー・相棒共通）
        WaterDefenseUp = 14,    //!< 水属性防御力強化（プレイヤー・相棒共通）
        EarthDefenseUp = 15,    //!< 土属性防御力強化（プレイヤー・相棒共通）
        WindDefenseUp = 16,     //!< 風属性防御力強化（プレイヤー・相棒共通）
        EtherDefenseUp = 17,    //!< エーテル属性防御力強化（プレイヤー・相棒共通）
        PrimaMateriaDefenseUp = 18, //!< 原初物質属性防御力強化（プレイヤー・相棒共通）
    }
}
