/*
 * Plain data for one material row: the needed and held counts, with isZell meaning money rather
 * than itemData.
 */
namespace Briletro
{
	// スキルレベルアップに必要な素材1つ (isZell ならお金)
	public class UISkillLevelUpMaterialData
	{
		public bool isZell;
		public ItemData itemData;
		public int needNum;
		public int haveNum;
	}
}
