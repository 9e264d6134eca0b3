/*
 * A camera mode that overrides only Type, leaving all else to CameraBase.
 */
using UnityEngine;

namespace Briletro
{
	public class CameraNoProcess : CameraBase
	{
		public CameraNoProcess()
		{
		}

		public override CameraType Type { get { return CameraType.NoProcess; } }
	}
}
