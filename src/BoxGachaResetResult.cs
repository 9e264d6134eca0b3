namespace Briletro {
/// <summary>
/// ボックスガチャのリセット処理の結果
/// </summary>
public enum BoxGachaResetResult {
	/// <summary>
	/// ヌルドポインタ
	/// </summary>
	Null = 0,
	
	/// <summary>
	/// 成功
	/// </summary>
	Success,
};
}
