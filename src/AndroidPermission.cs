/*
 * Answers permission checks by platform. Outside Android every permission reports Authorized. On
 * Android it reports Denied, requests do nothing and IsRequestFinished is always true, so a caller
 * waiting on a request finishes at once and then sees Denied.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// Android の実行時パーミッション。Android 以外では権限はインストール時に揃っているので許可済み
	/// </summary>
	public static class AndroidPermission
	{
		public static void Initialize()
		{
		}

		public static void Terminate()
		{
		}

		public static AndroidPermissionStatus CheckSelfPermission(string permission)
		{
			if (Application.platform != RuntimePlatform.Android) {
				return AndroidPermissionStatus.Authorized;
			}
			return AndroidPermissionStatus.Denied;
		}

		// 要求する。この環境には許可ダイアログが無いので、要求はその場で (許可されずに) 終わる
		public static void RequestPermission(string permission)
		{
		}

		public static bool IsRequestFinished()
		{
			return true;
		}
	}
}
