/*
 * Value struct holding where a tap landed and how many taps were counted.
 */
using UnityEngine;

namespace Briletro
{
	public struct LegacyUITapEvent
	{
		public Vector2 position;

		public int tapCount;
	}
}
