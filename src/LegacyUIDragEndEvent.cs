using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The end of a drag: where the touch was pressed and where it was released.
	/// </summary>
	public struct LegacyUIDragEndEvent
	{
		public Vector2 pressPostion;

		public Vector2 position;
	}
}
