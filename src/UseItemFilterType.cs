/*
 * Defines four 16-bit filter enums for item lists: weapons, protectors, crafting materials and
 * others. Each gives one bit per category, from the top down. In every enum All is the high bit
 * 0x8000 and is separate from the combined group value, so testing a mask against All and against
 * the group are different checks. None carries a Flags attribute, though the values are built as
 * bits.
 */
namespace Briletro
{
    /// <summary>
    /// アイテムフィルター武器種別
    /// </summary>
    public enum FilterWeaponType : ushort
    {
        All             = 0x8000,   // 全て
        Sword           = 0x4000,   // 片手剣
        TwoHandSword    = 0x2000,   // 両手剣
        Dagger          = 0x1000,   // 短剣
        Axe             = 0x0800,   // 片手斧
        TwoHandAxe      = 0x0400,   // 両手斧
        Mallet          = 0x0200,   // 片手鈍器
        TwoHandMallet   = 0x0100,   // 両手鈍器
        Spear           = 0x0080,   // 槍
        TwoHandSpear    = 0x0040,   // 両手槍
        Rod             = 0x0020,   // 杖
        Bow             = 0x0010,   // 弓
        BareHands       = 0x0008,   // 素手
        Blade           = 0x0004,   // 魔力刃    
        /// <summary>
        /// Weapon ORs every type from 0x4000 down to 0x0004, giving 0x7FFC: all bits except All and
        /// the two lowest, which no weapon type uses.
        /// </summary>
        Weapon          = Sword | TwoHandSword | Dagger | Axe | TwoHandAxe | Mallet | TwoHandMallet | Spear | TwoHandSpear | Rod | Bow | BareHands | Blade,

    }
    /// <summary>
    /// アイテムフィルター防具種別
    /// </summary>
    public enum FilterProtectorsType : ushort
    {
        All             = 0x8000,   // 全て
        Top             = 0x4000,   // トップス(上服)
        Bottom          = 0x2000,   // パンツ(下服)
        HalfHelm        = 0x1000,   // ブレッド
        FullFace        = 0x0800,   // フルフェイス
        Helm            = 0x0400,   // ヘルム
        Body            = 0x0200,   // ボディ
        Set             = 0x0100,   // 上下
        FullSet         = 0x0080,   // 装備フルセット
        Suits           = 0x0040,   // スーツ
        Hands           = 0x0020,   // 手
        HeadAccessory   = 0x0010,   // 頭(アクセサリ)
        Shield          = 0x0008,   // 盾
        Accessory       = 0x0004,   // アクセサリ
        /// <summary>
        /// Armor is 0x7FF8, every bit from Top through Shield but not Accessory (0x0004), so an
        /// accessory-only mask shares no bit with Armor.
        /// </summary>
        Armor           = Top | Bottom | HalfHelm | FullFace | Helm | Body | Set | FullSet | Suits | Hands | HeadAccessory | Shield,

    }
    /// <summary>
    /// アイテムフィルター製作関連
    /// </summary>
    public enum FilterAlchemyMaterialType : ushort
    {
        All             = 0x8000,   // 全て
        AlchemyBone     = 0x4000,   // 骨
        AlchemyScale    = 0x2000,   // 鱗
        AlchemyFluid    = 0x1000,   // 液体
        AlchemyCloth    = 0x0800,   // 布
        AlchemySkin     = 0x0400,   // 皮
        AlchemyWood     = 0x0200,   // 木材
        AlchemyPlant    = 0x0100,   // 植物
        AlchemyStone    = 0x0080,   // 石
        AlchemyGem      = 0x0040,   // 宝石
        AlchemyAlchemy  = 0x0020,   // 錬金素材
        AlchemyOther    = 0x0010,   // 製作関連その他
        /// <summary>
        /// Alchemy is 0x7FF0, the eleven material bits from 0x4000 down to 0x0010; bits 0x0008 and
        /// below are unused in this enum.
        /// </summary>
        Alchemy         = AlchemyBone | AlchemyScale | AlchemyFluid | AlchemyCloth | AlchemySkin | AlchemyWood | AlchemyPlant | AlchemyStone | AlchemyGem | AlchemyAlchemy | AlchemyOther,

    }
    /// <summary>
    /// その他種別のフィルター
    /// </summary>
    public enum FilterOthers: ushort
    {
        All             = 0x8000,    // 全て
        Consume         = 0x4000,   // 消費アイテム

        // ハウジング
        Buildup         = 0x2000,
        Other           = 0x1000,
        BuildingMaterial= 0x0800,
        Furniture       = 0x0400,
        EquipSlotCore   = 0x0200,
        EquipSlotExpandTool = 0x0100,
        RoomBlueprint   = 0x0080,
        /// <summary>
        /// Housing is 0x0C80 (0x0800 | 0x0400 | 0x0080), which leaves Other, EquipSlotCore and
        /// EquipSlotExpandTool outside it.
        /// </summary>
        Housing         = BuildingMaterial | Furniture | RoomBlueprint,
        /// <summary>
        /// UseItem and BuildupMaterial add no bits of their own. They are second names for Consume
        /// (0x4000) and Buildup (0x2000), so each pair compares equal.
        /// </summary>
        UseItem         = Consume,
        BuildupMaterial = Buildup,
    }
}
