using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	/// <summary>
	/// ネットワーク接続状態
	/// </summary>
	public enum ReachabilityStatus : int
	{
		/// <summary>
		/// オフライン
		/// </summary>
		NotReachable = 0,

		/// <summary>
		/// Wi-Fi接続中
		/// </summary>
		ReachableViaWiFi = 1,

		/// <summary>
		/// 通信電波接続中
		/// </summary>
		ReachableViaWWAN = 2,
	}
}
