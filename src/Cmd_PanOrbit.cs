/*
 * Orbits a script destination around a point at a fixed distance, interpolating pitch and yaw over
 * the duration, and marks it valid on Start and invalid on Stop.
 */
using UnityEngine;
namespace Briletro
{
	public class Cmd_PanOrbit : DurationCommand
	{
		Vector2 from;
		Vector2 to;
		Vector3 point;
		float distance;
		CameraScriptDestination dst;
		
		public Cmd_PanOrbit(float _dur, Vector3 _pos, Vector2 _from, Vector2 _to, float _dist, CameraScriptDestination _dst) : base(_dur)
		{
			from = _from;
			to = _to;
			point = _pos;
			distance = _dist;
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
			Vector2 angle = Vector2.Lerp(from, to, t);
			// angle.x is the pitch and angle.y the yaw, applied to a vector of length distance
			// along z.
			dst.Destination = point + Quaternion.Euler(angle.x, angle.y, 0) * new Vector3(0, 0, distance);
			// The current angle pair is exposed through Temporary.
			dst.Temporary = angle;
		}
	}

}
