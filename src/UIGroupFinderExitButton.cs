namespace Briletro
{
	// グループ探しのコンテンツから出るフィールドのボタン (UIField が作り、コンテンツの中にいる間 FieldMain が出す): 使う脱出アイテムを探す
	public class UIGroupFinderExitButton
	{
		public LegacyUIRawImageButton button;

		// 所持品のうち避難 (Escape) の効果を持つアイテム、なければ null
		public UniqueItemData GetDungeonExitItem(UserData userData, MasterDatas masterDatas)
		{
			return userData.inventory.bag.GetItemDataByItemEffect(CommandEffectType.Escape, masterDatas);
		}

		public void Destroy()
		{
			if (button != null)
			{
				button.Destroy();
				button = null;
			}
		}
	}
}
