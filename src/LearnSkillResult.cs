namespace Briletro
{
	// スキル習得結果
	public enum LearnSkillResult
	{
		Success,		// 習得した
		CompletedSkill,	// 習得済み
	}
}
