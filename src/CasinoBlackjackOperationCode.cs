namespace Briletro {
	/// <summary>
	/// ゲーム操作の種類を表します
	/// </summary>
	public enum CasinoBlackjackOperationCode
	{
		/// <summary>
		/// 参加
		/// </summary>
		Enter = 1,
		
		/// <summary>
		/// プレイ開始
		/// </summary>
		Play,
		
		/// <summary>
		/// カード加算
		/// </summary>
		Hit,
		
		/// <summary>
		/// カード停止
		/// </summary>
		Stand,
		
		/// <summary>
		/// 勝敗判定
		/// </summary>
		PlayJudgment,
		
		/// <summary>
		/// 続行
		/// </summary>
		Again,
		
		/// <summary>
		/// ベットチップ変更
		/// </summary>
		ChangeBet,
		
		/// <summary>
		/// 離脱
		/// </summary>
		Exit,
	}
}
