/*
 * Carries one material row for LegacyUIRecipeMaterial.SetRecipeData. isZell switches to the
 * currency text and a fixed icon, and checkNum enables the red colour when the needed count
 * exceeds the held count.
 */
namespace Briletro
{
    public class UIRecipeMaterialData
    {
        public bool isZell;
        public ItemData itemData;
        public int needNum;
        public int haveNum;
        public bool checkNum;
        public ItemIconType itemIconType = ItemIconType.None;
    }
}
