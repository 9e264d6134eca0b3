namespace Briletro
{
	/// <summary>
	/// WebBrowserからコールバックされるイベント
	/// </summary>
	/// <param name="url"></param>
	public delegate void WebViewJsCallback(string url);

	/// <summary>
	/// WebBrowserのロードが始まったときにコールバックされるイベント
	/// </summary>
	/// <param name="url"></param>
	public delegate bool WebViewShouldStartLoadingCallback(string url);

	/// <summary>
	/// WebBrowserのロードが終わったときにコールバックされるイベント
	/// </summary>
	/// <param name="url"></param>
	public delegate void WebViewDidFinishLoadingCallback(string url);
	
	/// <summary>
	/// WebBrowserのロードが失敗したときにコールバックされるイベント
	/// </summary>
	/// <param name="url"></param>
	public delegate void WebViewDidFailLoadingCallback(string url);
}
