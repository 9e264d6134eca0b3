// Stands in for the missing DepthOfField: camera post effect that blurs what is out of focus; MapManager sets its focal size and aperture.
using UnityEngine;

namespace Briletro
{
	public class DepthOfField : IPostEffect
	{
		public float focalSize = 0.05f;
		public float aperture = 11.5f;
	}
}
