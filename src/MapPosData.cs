/*
 * A warp destination: target map id, position and Y rotation.
 */
using UnityEngine;

namespace Briletro
{
	public class MapPosData : IdData
	{
		public int warpMapId;
		public Vector3 warpPosition;
		public float warpRotationY;
	}
}
