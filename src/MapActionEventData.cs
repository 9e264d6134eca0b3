/*
 * Holds one map action event: positions, motion ids, a control point and a set of ActionEventFlag
 * bits. Each bool property tests a single bit of flags. actionMoveFlag and actionGravityFlag can
 * also set or clear their own bit without touching the others, while the other three are
 * read-only.
 */
using UnityEngine;

namespace Briletro
{
	public class MapActionEventData : IdData
	{
		public ActionEventControlPoint controlPoint;
		public ActionEventFlag flags;
		public Vector3 startPosition;
		public float startRotationY;
		public Vector3 actionPosition;
		public int startMotionId;
		public int loopMotionId;
		public int endMotionId;
		public Vector3 endPosition;
		public int emotionScriptId;

		public bool actionMoveFlag
		{
			get
			{
				// A nonzero result after masking means the bit is set, so the other bits in flags
				// never affect the answer.
				return (this.flags & ActionEventFlag.EnableMoveInAction) != 0;
			}
			set
			{
				if (value)
				{
					this.flags |= ActionEventFlag.EnableMoveInAction;
					return;
				}
				// AND with the complement clears only this bit; for example, if flags holds the
				// move and gravity bits, setting this property to false keeps gravity set.
				this.flags &= ~ActionEventFlag.EnableMoveInAction;
			}
		}

		public bool actionGravityFlag
		{
			get
			{
				return (this.flags & ActionEventFlag.EnableGravity) != 0;
			}
			set
			{
				if (value)
				{
					this.flags |= ActionEventFlag.EnableGravity;
					return;
				}
				this.flags &= ~ActionEventFlag.EnableGravity;
			}
		}

		public bool notifyOtherUser
		{
			get
			{
				return (this.flags & ActionEventFlag.EnableNotifyOtherUser) != 0;
			}
		}

		public bool warpToStart
		{
			get
			{
				return (this.flags & ActionEventFlag.EnableWarpToStart) != 0;
			}
		}

		public bool actionHere
		{
			get
			{
				return (this.flags & ActionEventFlag.EnableActionHere) != 0;
			}
		}
	}
}
