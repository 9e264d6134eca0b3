// Where the player is on the field: the current map and the home point to respawn at.
using UnityEngine;

namespace Briletro
{
	public class FieldData
	{
		public int mapId;
		public int respawnMapId;
		public Vector3 respawnPosition;
		public float respawnRotationY;

		// The map id the player is shown on (what map conditions compare against).
		public int GetDisplayId()
		{
			return mapId;
		}
	}
}
