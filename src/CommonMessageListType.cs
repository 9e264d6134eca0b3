// The dialog button labels of common.msg, as CommonMsgNo numbers them.
namespace Briletro
{
	public enum CommonMessageListType
	{
		OK = CommonMsgNo.COMMON_MSG_ALERT_OK,
		YES = CommonMsgNo.COMMON_MSG_ALERT_YES,
		NO = CommonMsgNo.COMMON_MSG_ALERT_NO,
	}
}
