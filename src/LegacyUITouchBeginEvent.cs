/*
 * Value struct carrying only the 2D position at which a touch began.
 */
using UnityEngine;

namespace Briletro
{
	public struct LegacyUITouchBeginEvent
	{
		public Vector2 position;
	}
}
