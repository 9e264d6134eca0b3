namespace Briletro
{
	/// <summary>
	/// Unlike ResultCode, success here is 0. Failed is 1 and FailedIncludeNGWord is 2, and both are
	/// implicit values.
	/// </summary>
	public enum ScenarioInputResponseCode: int
	{
		Success = 0,				// 成功
		Failed,						// 失敗
		FailedIncludeNGWord,		// 入力名にNGワードを含む
	}
}
