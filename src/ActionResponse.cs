/*
 * Action outcome codes; values 2 to 4 are skipped, and AttackWarining starts at 5.
 */
using Briletro;

namespace Briletro
{
	public enum ActionResponse
	{
		Success,
		TargetNotFound,
		AttackWarining = 5,
		NoOneHasCome,
		TargetChanged,
		Revive,
		ResumeBuff,
		SuddenEffect,
		Chain,
		ComboSkip
	}
}
