// Stands in for the missing AnimationData: one clip of an Animation component as AnimationSystem looks it up (state, name, name hash).
using UnityEngine;

namespace Briletro
{
	public class AnimationData
	{
		public AnimationState state;
		public string stateName;
		public int stateNameHash;

		public AnimationData(AnimationState state, string stateName)
		{
			this.state = state;
			this.stateName = stateName;
			stateNameHash = Animator.StringToHash(stateName);
		}
	}
}
