/*
 * State of a pose cross-fade and of the idle animation key stepping that LVEPlayer drives.
 */
using UnityEngine;

namespace Briletro
{
	public class LVEPoseParam
	{
		public bool blend;
		public float duration;
		public float currentTime;

		public string poseName = string.Empty;
		public string blendPoseName = string.Empty;
		public LVEAnimationData animationData;
		public int animationKey;
		public float animationWaitTime;

		public LVEPoseParam()
		{
		}
	}
}
