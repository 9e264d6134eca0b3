namespace Briletro
{
	/// <summary>
	/// 対象となる他プレイヤーキャラクターの情報
	/// </summary>
	public struct TargetOPCData
	{
		/// <summary> ID </summary>
		public int id;
		/// <summary> レベル </summary>
		public int level;
		/// <summary> ジョブID </summary>
		public int jobId;
		/// <summary> 名前 </summary>
		public string name;
		/// <summary> ひとこと </summary>
		public string mood;
		/// <summary> 絆名 </summary>
		public string bondName;
	}
}
