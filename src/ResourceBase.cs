/*
 * Declares a callback taking param, Unity Object and Result, plus ResultCode values whose extra
 * failures count up from int.MinValue.
 */
using UnityEngine;

namespace Briletro
{
	public delegate void ResourceCompleteCallback( object param, Object res, Result result );

	public enum ResultCode : int
	{
		Success = 1,
		Failed = 0,
		Cancel = -2147483648,
		DiskFull = -2147483647,
		OutOfMemory = -2147483646,
		UnauthorizedAccess = -2147483645
	}
}
