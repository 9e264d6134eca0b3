namespace Briletro
{
	// グループ探しのダンジョンから出るボタン: 使う脱出アイテムを探す
	public class UIGroupFinderExitButton
	{
		// 所持品のうち避難 (Escape) の効果を持つアイテム、なければ null
		public UniqueItemData GetDungeonExitItem(UserData userData, MasterDatas masterDatas)
		{
			return userData.inventory.bag.GetItemDataByItemEffect(CommandEffectType.Escape, masterDatas);
		}
	}
}
