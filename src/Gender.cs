/*
 * Gender values: UNKNOW 0, MALE 1, FEMALE 2.
 */
#region Java->C#

public enum Gender
{
	UNKNOW = 0,
	MALE,
	FEMALE
}
#endregion
