namespace Briletro
{
	// 所持スキル一覧の並び順 (SaveData に保存)
	public enum HaveSkillSortType
	{
		IdAsc,
		IdDesc,
	}
}
