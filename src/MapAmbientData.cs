/*
 * Describes one positioned 3D ambient sound: cue id, distance range, cone angles, Doppler factor,
 * outside volume and rolloff mode, as read by MasterMapAmbientData.
 */
using UnityEngine;

namespace Briletro
{
	public class MapAmbientData : IdData
	{
		public Vector3 position;
		public Vector3 direction;
		public int cueId;
		public float minDistance;
		public float maxDistance;
		public float coneInsideAngle;
		public float coneOutsideAngle;
		public float dopplerFactor;
		public float outsideVolume;
		public Sound3dRolloffMode rolloffMode;
	}
}
