namespace Briletro
{
	/// <summary>
	/// GroupFinderInfoList が溜めたイベントを受け取る側。true を返すとそこで処理を打ち切る(シーン遷移など)。
	/// </summary>
	public interface IGroupFinderEventReceiver
	{
		bool OnRecvGroupFinderEvent(GroupFinderEvent packet);
	}
}
