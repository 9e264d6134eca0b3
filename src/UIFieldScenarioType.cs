namespace Briletro
{
	/// <summary>
	/// フィールドで表示するシナリオの種別
	/// </summary>
	public enum UIFieldScenarioType
	{
		/// <summary> 通常 </summary>
		Default,
		/// <summary> メインクエスト </summary>
		MainQuest,
		/// <summary> サブクエスト </summary>
		SubQuest,
		/// <summary> ジョブクエスト </summary>
		JobQuest,
	}
}
