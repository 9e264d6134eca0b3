/*
 * Describes one placed map gimmick: model, transform, flags, minimap icon, gimmick and trigger
 * types, and script references.
 */
using UnityEngine;

namespace Briletro
{
	public class MapGimmickData : IdData
	{
		public string modelPath;
		public ModelCategory modelCategory;
		public int nameId;
		public Vector3 position;
		public Vector3 rotation;
		public MapGimmickFlag flags;
		public MiniMapIconType iconType;
		public MapGimmickType gimmickType;
		public MapGimmickTriggerType gimmickTriggerType;
		public string scriptName;
		public int scriptId;

		/// <summary>
		/// Returns true only when every bit of inFlags is set. If two flags are passed and only one
		/// is set, the result is false; an empty mask (0) always returns true.
		/// </summary>
		public bool HasFlag(MapGimmickFlag inFlags)
		{
			return (this.flags & inFlags) == inFlags;
		}
	}
}
