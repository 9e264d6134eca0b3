namespace Briletro
{
  /// <summary>
  /// What a buff targets: the equipped result, the raw provider, or one equipment slot.
  /// </summary>
  public enum CharacterBuffTargetExpression
  {
    // 装備品から取得して初めてパラメータ補正
    AfterEquipped,
    // prividerのまま参照する
    CharacterOrigin,
    // 武器
    Weapon,
    // 上
    Top,
    // 下
    Bottom,
    // アクセサリ
    Accessory,
    // 頭
    Head,
    //EquipType
    MainWeapon,
    /// <summary>
    /// These follow the equip type rather than a body slot.
    /// </summary>
    SubWeapon,
    SubEquip,
  }
}
