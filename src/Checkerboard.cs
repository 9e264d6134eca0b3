// Stands in for the missing Checkerboard: stereo 3D output that interleaves the left and right eye pictures in a checkerboard; StereoCamera gives it the eye textures.
using UnityEngine;

namespace Briletro
{
	public class Checkerboard : IPostEffect
	{
		public RenderTexture leftEyeTexture;
		public RenderTexture rightEyeTexture;
	}
}
