/*
 * Tracks one animation's delay, elapsed time and remaining loops, and reports progress to the
 * update callback as a 0..1 fraction. Update returns true once the last loop reaches its end.
 */
using UnityEngine;

namespace Briletro
{
	public class LegacyUIAnimationUpdater
	{
		public float duration;
		public float delay;
		public int loopCount;
		public int animationId;
		public object param;
		public UpdateCallback update;
		public CompleteCallback complete;
		public float currentTime;

		public LegacyUIAnimationUpdater(float duration, float delay, int loopCount, int animationId, object param, UpdateCallback update, CompleteCallback complete)
		{
			// The minimum keeps currentTime / duration from dividing by zero.
			this.duration = Mathf.Max(duration, 0.001f);
			this.delay = delay;
			this.loopCount = loopCount;
			this.animationId = animationId;
			this.param = param;
			this.update = update;
			this.complete = complete;
			currentTime = 0.0f;
			// Reports t = 0 right away unless a delay is pending.
			Update(0.0f);
		}

		public bool Update(float deltaTime)
		{
			if (delay > 0.0f)
			{
				delay -= deltaTime;
				if (delay > 0.0f)
				{
					return false;
				}
				delay = 0.0f;
			}
			// When the delay runs out this frame, the whole deltaTime is still added.
			currentTime += deltaTime;
			bool result = false;
			// Example: duration 0.2, two loops and currentTime 0.25 leave one loop and currentTime
			// 0.05. A count of 0 wraps forever.
			while (currentTime >= duration)
			{
				if (loopCount == 1)
				{
					currentTime = duration;
					result = true;
					break;
				}
				else if (loopCount > 1)
				{
					loopCount -= 1;
				}
				currentTime -= duration;
			}
			update(currentTime / duration, param);
			return result;
		}

		public delegate void UpdateCallback(float t, object param);
		public delegate void CompleteCallback(bool finished);
	}
}
