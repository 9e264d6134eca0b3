// The button labels of common.msg that field popups use, as CommonMsgNo numbers them.
namespace Briletro
{
	public static class FieldCommonMessage
	{
		public static class Id
		{
			public const int Cancel = CommonMsgNo.COMMON_MSG_ALERT_CANCEL;
			// 決定 (the number input's decision label)
			public const int Decision = CommonMsgNo.COMMON_MSG_INPUT_NUMBER_DECISION;
		}
	}
}
