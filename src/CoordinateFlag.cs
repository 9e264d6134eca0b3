/*
 * Bit flags for weapon sheathe or draw and weapon-holding costume options; each member owns its
 * own bit, so values can be combined with OR and tested with AND.
 */
namespace Briletro
{
    /// <summary>
    /// 変更した武器の収納、抜き身指示のフラグ
    /// </summary>
    public enum CoordinateFlag
    {
        None = 0,                       //!< 何もしない
        FieldSheatheWeapon = (1 << 0),  //!< フィールド用衣装における武器しまい抜き指定付衣装変更
        FieldDrawWeapon = (1 << 1),     //!< フィールド用衣装におけるもの武器しまい抜き指定付衣装変更
        BattleSheatheWeapon = (1 << 2), //!< バトル用衣装におけるもの武器しまい抜き指定付衣装変更
        MainWeapon = (1 << 3),          //!< メイン武器を持つ衣装
        SubWeapon = (1 << 4),           //!< サブ武器を持つ衣装
    }
}
