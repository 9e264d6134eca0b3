/*
 * Sends a Move request with three constructor values: the position under code 112, the Y rotation
 * under 113 and the interpolation mode under 164.
 */
using UnityEngine;
namespace Briletro
{
	public class MoveReq : RequestPacketBase
	{
		public MoveReq(Vector3 position, float rotationY, MoveInterpolation moveMode)
		{
			this.position = position;
			this.rotationY = rotationY;
			this.moveMode = moveMode;
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.Move;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(3);
			writer.WriteParameterCode(112);
			// Each Write copies the Unity Vector3 component by component into a new
			// Vector3Parameter packet.
			writer.WriteParameterPacket(new Vector3Parameter(this.position.x, this.position.y, this.position.z));
			writer.WriteParameterCode(113);
			writer.WriteFloat(this.rotationY);
			writer.WriteParameterCode(164);
			// The move mode enum is widened to an int.
			writer.WriteInt((int)this.moveMode);
		}
		public Vector3 position;
		public float rotationY;
		public MoveInterpolation moveMode;
	}
}
