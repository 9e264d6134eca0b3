// Stands in for the missing CameraMotionBlur: camera post effect that leaves an afterimage by blending the previous frames.
using UnityEngine;

namespace Briletro
{
	public class CameraMotionBlur : IPostEffect
	{
		private float _accumAmount;

		// 前のフレームを残す割合 (0..1)
		public void SetAccumAmount(float accumAmount)
		{
			_accumAmount = Mathf.Clamp01(accumAmount);
		}
	}
}
