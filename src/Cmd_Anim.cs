/*
 * Moves a script destination along an animation curve added to a fixed start point for the curve's
 * own duration, marking the destination valid on Start and invalid on Stop.
 */
using UnityEngine;
namespace Briletro
{
	public class Cmd_Anim : DurationCommand
	{
		Vector3 from;
		Vector3AnimationCurve curve;
		CameraScriptDestination dst;
		
		public Cmd_Anim(Vector3 _from, Vector3AnimationCurve _curve, CameraScriptDestination _dst) : base(_curve.GetDuration())
		{
			from = _from;
			curve = _curve;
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
			// The curve is sampled at the elapsed time, not at the normalised t.
			dst.Destination = from + curve.Evaluate(GetElapsedTime());
		}
	}

}
