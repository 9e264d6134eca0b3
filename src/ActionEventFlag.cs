/*
 * Distinct bit values (1, 2, 256, 512, 1024), so flags can be OR-combined.
 */
using Briletro;

namespace Briletro
{
	public enum ActionEventFlag
	{
		EnableGravity = 1,
		EnableNotifyOtherUser = 2,
		EnableMoveInAction = 256,
		EnableWarpToStart = 512,
		EnableActionHere = 1024
	}
}
