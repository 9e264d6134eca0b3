/*
 * Places a script destination along a fixed direction from a point, interpolating the distance
 * over the duration; it marks the destination valid on Start and invalid on Stop.
 */
using UnityEngine;
namespace Briletro
{
	public class Cmd_Distance : DurationCommand
	{
		float from;
		float to;
		Vector3 point;
		Vector3 direction;
		CameraScriptDestination dst;
		
		public Cmd_Distance(float _dur, Vector3 _pos, float _from, float _to, Vector3 _dir, CameraScriptDestination _dst) : base(_dur)
		{
			from = _from;
			to = _to;
			point = _pos;
			direction = _dir;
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
			dst.Invalid = true;
		}
		
		protected override void OnUpdate(float t)
		{
			// With from 2, to 6 and t 0.5 this gives point + direction * 4; direction is not
			// normalised here, so its length scales the distance.
			dst.Destination = point + direction * Mathf.Lerp(from, to, t);
		}
	}

}
