namespace Briletro {
/// <summary>
/// Unity draws cameras in ascending depth order, so the main camera is drawn first and the UI
/// camera last, on top.
/// </summary>
public static class CameraDepthNumber {
	public const int Main	= (-1);	// メイン
	public const int Sub	= 0;	// サブ
	public const int Filter	= 4;	// エフェクトフィルター
	public const int Stereo	= 5;	// ステレオ用
	public const int UI		= 10;	// Ui
}
}
