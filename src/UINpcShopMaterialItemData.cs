/*
 * Holds one required material for an NPC shop entry: its type (item, Zell or casino medals), the
 * item, the required level and count, the owned count, and the icon type.
 */
namespace Briletro
{
    public class UINpcShopMaterialItemData
    {
        public enum MaterialType
        {
            None,
            Zell,
            CasinoMedal
        }

        // 素材タイプ
        public UINpcShopMaterialItemData.MaterialType materialType;

        // アイテム情報
        public ItemData itemData;

        // 必要レベル
        public int needLevel;

        // 必要個数
        public int needNum;

        // 所持個数
        public int haveNum;

        // アイテムアイコン種別
        public ItemIconType itemIconType = ItemIconType.None;
    }
}
