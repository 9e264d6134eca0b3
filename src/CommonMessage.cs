/*
 * Const aliases for three CommonMsgNo alert constants; the values are copied into callers at
 * compile time.
 */
namespace Briletro
{
	// 共通メッセージ (commonMessage) のボタン文言の番号: CommonMsgNo のアラート用ボタンと同じ
	public static class CommonMessage
	{
		public const int OK = CommonMsgNo.COMMON_MSG_ALERT_OK;
		public const int YES = CommonMsgNo.COMMON_MSG_ALERT_YES;
		public const int CANCEL = CommonMsgNo.COMMON_MSG_ALERT_CANCEL;
	}
}
