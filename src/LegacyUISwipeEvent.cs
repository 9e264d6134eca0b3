/*
 * Value struct pairing a swipe's direction with its 2D velocity vector.
 */
using UnityEngine;

namespace Briletro
{
	public struct LegacyUISwipeEvent
	{
		public LegacyUISwipeGestureDirection direction;

		public Vector2 velocity;
	}
}
