/*
 * Shakes a camera position and look-at point together with sine offsets in the view plane,
 * optionally fading out, then restores both unshaken values on Stop.
 */
using UnityEngine;
namespace Briletro
{
	public class Cmd_Shake : DurationCommand
	{
		Vector3 pos;
		Vector3 lookat;
		Quaternion rot;
		Vector2 amplitude;
		Vector2 frequency;
		CameraScriptDestination dst;
		bool decay;
		
		public Cmd_Shake(float _dur, Vector3 _pos, Vector3 _lookat, float _roll, Vector2 _amplitude, Vector2 _frequency, bool _decay, CameraScriptDestination _dst) : base(_dur)
		{
			pos = _pos;
			lookat = _lookat;
			// LookRotation needs a non-zero direction, so identical points fall back to identity.
			Quaternion look = _pos != _lookat ? Quaternion.LookRotation(_lookat - _pos) : Quaternion.identity;
			rot = look * Quaternion.Euler(0, 0, _roll);
			amplitude = _amplitude;
			frequency = _frequency;
			decay = _decay;
			dst = _dst;
		}
		
		public override void Start()
		{
			base.Start();
			dst.Invalid = false;
		}
		
		public override void Stop()
		{
			base.Stop();
			// Stopping writes back the unshaken position and look-at before marking the
			// destination invalid.
			dst.Destination = pos;
			dst.Temporary = lookat;
			dst.Invalid = true;
		}
		
		protected override void OnUpdate(float t)
		{
			float progress = GetElapsedTime() / GetDuration();
			float pi2		= Mathf.PI * 2;
			float  angle	= pi2 * progress;
			Vector3 off = rot * new Vector3(amplitude.x * Mathf.Sin(frequency.x * angle), amplitude.y * Mathf.Sin(frequency.y * angle), 0);
			// t is reused as the amplitude scale: with decay the scale falls linearly from 1 to 0,
			// and without it the scale stays at 1.
			t = (decay) ? 1-t : 1.0f;
			dst.Destination = pos + off*t;
			dst.Temporary = lookat + off*t;
		}
	}

}
