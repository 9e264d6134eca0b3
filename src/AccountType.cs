/*
 * Account kinds 0 to 6, then TYPE1 to TYPE10 numbered 11 through 20.
 */
#region Java->C#

public enum AccountType
{
	ANONYMOUS = 0,
	REGISTERED,
	SINA_WEIBO,
	QQ,
	QQ_WEIBO,
	ND91,
	WEIXIN,

	TYPE1 = 11,
	TYPE2,
	TYPE3,
	TYPE4,
	TYPE5,
	TYPE6,
	TYPE7,
	TYPE8,
	TYPE9,
	TYPE10
}
#endregion
