/*
 * Plain value struct holding a distance, a 2D translation, a rotation and a scale change.
 */
using UnityEngine;

namespace Briletro
{
	public struct LegacyUIManipulationDelta
	{
		public float distance;

		public Vector2 translation;

		public float rotation;

		public float scale;
	}
}
