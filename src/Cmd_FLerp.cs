/*
 * Interpolates one float over a duration into the x component of a script destination, leaving y
 * and z untouched; it marks the destination valid on Start and invalid on Stop.
 */
using UnityEngine;
namespace Briletro
{
	public class Cmd_FLerp : DurationCommand
	{
		float from;
		float to;
		CameraScriptDestination dst;
		
		public Cmd_FLerp(float _dur, float _from, float _to, CameraScriptDestination _dst) : base(_dur)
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
			dst.Destination.x = Mathf.Lerp(from, to, t);
		}
	}

}
