/*
 * Position and rotation pair whose default rotation is all zero, not Quaternion.identity.
 */
using UnityEngine;

namespace Briletro
{
	public struct SkillScriptTransform
	{
		public Vector3 position;
		public Quaternion rotation;
	}
}
