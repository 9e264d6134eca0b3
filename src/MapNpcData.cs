/*
 * One placed NPC with name and avatar ids, position, Y rotation, flags, minimap icon, AI id and
 * script; npcPcIndex stays 0 after a version 1 load.
 */
using UnityEngine;

namespace Briletro
{
	public class MapNpcData : IdData
	{
		public int nameId;
		public int avatarId;
		public Vector3 position;
		public float rotationY;
		public MapNpcFlag flags;
		public MiniMapIconType iconType;
		public int npcPcIndex;
		public int fieldAIId;
		public string scriptName;
		public int scriptId;
	}
}
