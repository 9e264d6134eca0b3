// Stand-in for the share SDK (cn.sharesdk.unity3d): no third-party app to sign in with is on this machine, so a user-info request answers Fail.
using System.Collections;

namespace cn.sharesdk.unity3d
{
	public enum PlatformType
	{
		WeChat = 22,
	}

	public enum ResponseState
	{
		Begin = 0,
		Success = 1,
		Fail = 2,
		Cancel = 3,
	}

	public class ShareSDK
	{
		public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

		private static ShareSDK _inst;
		private int _reqID;

		public EventHandler showUserHandler;

		public static ShareSDK GetInst()
		{
			if (_inst == null)
			{
				_inst = new ShareSDK();
			}
			return _inst;
		}

		public int GetUserInfo(PlatformType platform)
		{
			int reqID = ++_reqID;
			var data = new Hashtable();
			data["error_code"] = -1;
			data["error_msg"] = platform + " is not installed";
			if (showUserHandler != null)
			{
				showUserHandler(reqID, ResponseState.Fail, platform, data);
			}
			return reqID;
		}
	}
}
