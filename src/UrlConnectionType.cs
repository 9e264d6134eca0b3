/////////////////////////////////////////////////////////////////////
/**	@brief	外部WEBアクセス種別の定義

 */
/////////////////////////////////////////////////////////////////////


namespace Briletro
{
	/// <summary>
	/// WebBrowseマネージャのurl指定関数「LoadURLByType」のUrlType指定
	/// </summary>
	public enum UrlConnectionType
	{
		/// <summary>
		/// URL接続
		/// </summary>
		Url = 0,
		/// <summary>
		/// ポスト通信
		/// </summary>
		PostAndHeader,

		/// <summary>
		/// 動画再生
		/// </summary>
		Movie
	}
}
