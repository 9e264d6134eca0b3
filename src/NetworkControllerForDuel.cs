/*
 * OnRecvRequest sets a flag and IsRequested reads and clears it, so several requests that arrive
 * between two reads are reported once.
 */
namespace Briletro
{
	/// <summary>
	/// 決闘の申し込みの受け取り: 決闘メニューを開いている間に来た申し込みを一度だけ知らせる
	/// </summary>
	public class NetworkControllerForDuel
	{
		private bool _requested;

		public void OnRecvRequest()
		{
			_requested = true;
		}

		public bool IsRequested()
		{
			bool requested = _requested;
			_requested = false;
			return requested;
		}
	}
}
