using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// One drag step: the average movement this frame, and where the touch was pressed and is now.
	/// </summary>
	public struct LegacyUIDragEvent
	{
		public Vector2 delta;

		public Vector2 pressPostion;

		public Vector2 position;
	}
}
