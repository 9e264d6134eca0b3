/*
 * Groups the eight UI effect handles of a battle. BattleMain.Start loads all of them when the
 * skill-decide handle is null. Its Update waits for the skill-using and skill-decide handles
 * before building the battle screen.
 */
namespace Briletro
{
	/// <summary>
	/// バトルの UI エフェクト (スキル決定・消滅・回避防御・コンボ切替・クリティカル・クールダウン・チャージ・使用中)。
	/// 読み込みはバトルの流れが行う
	/// </summary>
	public class BattleResource
	{
		public IResource uiSkillDecideEffectResource;
		public IResource uiSkillVanishingEffectResource;
		public IResource uiAvoidDefenseEffectResource;
		public IResource uiChangeComboEffectResource;
		public IResource uiSkillCriticalDecideEffectResource;
		public IResource uiSkillCooldownEffectResource;
		public IResource uiSkillChargeEffectResource;
		public IResource uiSkillUsingEffectResource;
	}
}
