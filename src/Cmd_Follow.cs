/*
 * Moves a script destination from a fixed start toward a point held relative to a character,
 * marking it valid on Start and invalid on Stop.
 */
using UnityEngine;
namespace Briletro
{
	public class Cmd_Follow : DurationCommand
	{
		Character character;
		Vector3 offs;
		CameraScriptDestination dst;
		Vector3 currentPos;
		
		public Cmd_Follow(float _dur, Character _c, Vector3 _offs, Vector3 currentPos, CameraScriptDestination _dst) : base(_dur)
		{
			character = _c;
			offs = _offs;
			dst = _dst;
			this.currentPos = currentPos;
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
			// The target is recomputed on every update, so it tracks the character while it moves;
			// the offset turns with the character's rotation.
			dst.Destination = Vector3.Lerp(currentPos, character.Position + character.Rotation * offs, t);
		}
	}

}
