/*
 * Linearly interpolates a script destination between two fixed points over a duration, marking it
 * valid on Start and invalid on Stop.
 */
using UnityEngine;
namespace Briletro
{
	public class Cmd_VLerp : DurationCommand
	{
		Vector3 from;
		Vector3 to;
		CameraScriptDestination dst;
		
		public Cmd_VLerp(float _dur, Vector3 _from, Vector3 _to, CameraScriptDestination _dst) : base(_dur)
		{
			from = _from;
			to = _to;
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
			dst.Destination = Vector3.Lerp(from, to, t);
		}
	}

}
