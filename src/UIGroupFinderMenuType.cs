namespace Briletro
{
	/// <summary>
	/// グループファインダーメニュータイプ
	/// </summary>
	public enum UIGroupFinderMenuType
	{
		/// <summary>
		/// ダンジョン
		/// </summary>
		Dungeon,

		/// <summary>
		/// ボスバトル
		/// </summary>
		BossBattle,

		/// <summary>
		/// イベント
		/// </summary>
		Event,

		/// <summary>
		/// 団体戦
		/// </summary>
		GroupBattle,
		Raid,
		TimeLimitedChallenge,
	};
}
