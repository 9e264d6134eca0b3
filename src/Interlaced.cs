// Stands in for the missing Interlaced: stereo 3D output that interlaces the left and right eye pictures; StereoCamera gives it the eye textures.
using UnityEngine;

namespace Briletro
{
	public class Interlaced : IPostEffect
	{
		public RenderTexture leftEyeTexture;
		public RenderTexture rightEyeTexture;
	}
}
