/*
 * One dynamics entry with position, direction vector, strength and maxDistance, read by
 * MasterMapDynamicsData.
 */
using UnityEngine;

namespace Briletro
{
	public class MapDynamicsData : IdData
	{
		public Vector3 direction;
		public float strength;
		public float maxDistance;
		public Vector3 position;
	}
}
