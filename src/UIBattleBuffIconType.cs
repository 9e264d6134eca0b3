namespace Briletro
{
	// 作成日：2016/1/12

	/// <summary>
	/// 戦闘UI用のバフタイプ.
	/// </summary>
	public enum UIBattleBuffIconType
	{
		/// <summary> ヒットポイントアップ </summary>
		HitPointUp,
		/// <summary> ヒットポイントダウン </summary>
		HitPointDown,
		/// <summary> 物理攻撃アップ </summary>
		AttackUp,
		/// <summary> 物理攻撃ダウン </summary>
		AttackDown,
		/// <summary> 物理防御アップ </summary>
		DefenseUp,
		/// <summary> 物理防御ダウン </summary>
		DefenseDown,
		/// <summary> 魔法攻撃アップ </summary>
		MagicAttackUp,
		/// <summary> 魔法攻撃ダウン </summary>
		MagicAttackDown,
		/// <summary> 魔法防御アップ </summary>
		MagicDefenseUp,
		/// <summary> 魔法防御ダウン </summary>
		MagicDefenseDown,
		/// <summary> ダメージ上限アップ </summary>
		DamageLimitUp,
		/// <summary> ダメージ上限ダウン </summary>
		DamageLimitDown,
		/// <summary> 攻撃回数上限アップ </summary>
		NumberOfAttackLimitUp,
		/// <summary> 攻撃回数上限ダウン </summary>
		NumberOfAttackLimitDown,
		/// <summary> 攻撃回数アップ </summary>
		NumberOfAttackUp,
		/// <summary> 攻撃回数ダウン </summary>
		NumberOfAttackDown,
		/// <summary> 火属性攻撃アップ </summary>
		FireAttackUp,
		/// <summary> 火属性攻撃ダウン </summary>
		FireAttackDown,
		/// <summary> 水属性攻撃アップ </summary>
		WaterAttackUp,
		/// <summary> 水属性攻撃ダウン </summary>
		WaterAttackDown,
		/// <summary> 土属性攻撃アップ </summary>
		EarthAttackUp,
		/// <summary> 土属性攻撃ダウン </summary>
		EarthAttackDown,
		/// <summary> 風属性攻撃アップ </summary>
		WindAttackUp,
		/// <summary> 風属性攻撃ダウン </summary>
		WindAttackDown,
		/// <summary> エーテル属性攻撃アップ </summary>
		EtherAttackUp,
		/// <summary> エーテル属性攻撃ダウン </summary>
		EtherAttackDown,
		/// <summary> プリマテリア属性攻撃アップ </summary>
		PrimaMateriaAttackUp,
		/// <summary> プリマテリア属性攻撃ダウン </summary>
		PrimaMateriaAttackDown,
		/// <summary> クリティカルアップ </summary>
		CriticalUp,
		/// <summary> クリティカルダウン </summary>
		CriticalDown,
		/// <summary> 詠唱時間アップ </summary>
		ReadyTimeUp,
		/// <summary> 詠唱時間ダウン </summary>
		ReadyTimeDown,
		/// <summary> 火属性防御アップ </summary>
		FireDefenseUp,
		/// <summary> 火属性防御ダウン </summary>
		FireDefenseDown,
		/// <summary> 水属性防御アップ </summary>
		WaterDefenseUp,
		/// <summary> 水属性防御ダウン </summary>
		WaterDefenseDown,
		/// <summary> 土属性防御アップ </summary>
		EarthDefenseUp,
		/// <summary> 土属性防御ダウン </summary>
		EarthDefenseDown,
		/// <summary> 風属性防御アップ </summary>
		WindDefenseUp,
		/// <summary> 風属性防御ダウン </summary>
		WindDefenseDown,
		/// <summary> エーテル属性防御アップ </summary>
		EtherDefenseUp,
		/// <summary> エーテル属性防御ダウン </summary>
		EtherDefenseDown,
		/// <summary> プリマテリア属性防御アップ </summary>
		PrimaMateriaDefenseUp,
		/// <summary> プリマテリア属性防御ダウン </summary>
		PrimaMateriaDefenseDown,
		/// <summary> 詠唱キャンセルアップ </summary>
		CastTimeUp,
		/// <summary> 詠唱キャンセルダウン </summary>
		CastTimeDown,
		/// <summary> クールタイムアップ </summary>
		CoolTimeUp,
		/// <summary> クールタイムダウン </summary>
		CoolTimeDown,
		/// <summary> 火トークン </summary>
		FireToken,
		/// <summary> 水トークン </summary>
		WaterToken,
		/// <summary> 土トークン</summary>
		EarthToken,
		/// <summary> 風トークン</summary>
		WindToken,
		/// <summary> エーテルトークン</summary>
		EtherToken,
		/// <summary> プリマテリアトークン</summary>
		PrimaMateriaToken,
		/// <summary> 予備 </summary>
		Reserve54,
		/// <summary> 予備 </summary>
		Reserve55,
		/// <summary> 予備 </summary>
		Reserve56,
		/// <summary> 予備 </summary>
		Reserve57,
		/// <summary> 予備 </summary>
		Reserve58,
		/// <summary> 予備 </summary>
		Reserve59,
		/// <summary> 状態異常：継続ダメージ</summary>
		ContinuousDamage,
		/// <summary> 状態異常：継続回復 </summary>
		ContinuousRecovery,
		/// <summary> 状態異常：スタン </summary>
		Stun,
		/// <summary> 状態異常：無敵 </summary>
		Invincible,
		/// <summary> 剣トークン </summary>
		SwordToken,
		/// <summary> 両手剣トークン </summary>
		TwoHandSwordToken,
		/// <summary> 短剣トークン </summary>
		DaggerToken,
		/// <summary> 斧トークン </summary>
		AxeToken,
		/// <summary> 両手斧トークン </summary>
		TwoHandAxeToken,
		/// <summary> 両手槍トークン </summary>
		TwoHandSpearToken,
		/// <summary> 杖トークン </summary>
		RodToken,
		/// <summary> 格闘トークン </summary>
		HandsToken,
		/// <summary> 弓トークン </summary>
		BowToken,
		/// <summary> 予備 </summary>
		Reserve73,
		/// <summary> 予備 </summary>
		Reserve74,
		/// <summary> 予備 </summary>
		Reserve75,
		/// <summary> 第一段階トークン </summary>
		FirstStageToken,
		/// <summary> 第二段階トークン </summary>
		SecondStageToken,
		/// <summary> 第三段階トークン </summary>
		ThirdStageToken,
		/// <summary> 予備 </summary>
		Reserve79,
	}
}
