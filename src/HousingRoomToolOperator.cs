// Base of the room arrangement editor's tool operations. The editor keeps a stack of them: the top one gets
// Operate each frame until it reports it is done, and the pointer and packet events while it is on top.
// This base is the "no tool" operation: it has nothing to do and is done at once.
namespace Briletro
{
	public class HousingRoomToolOperator
	{
		/// <summary>Called when the operation is pushed, before its first Operate.</summary>
		public virtual void Reset(RoomingEditController controller)
		{
		}

		/// <summary>Runs one frame of the operation; true when it is finished and can be popped.</summary>
		public virtual bool Operate(RoomingEditController controller)
		{
			return true;
		}

		/// <summary>The side menu's title button asked to leave the operation.</summary>
		public virtual void Cancel(object param)
		{
		}

		public virtual void OnPointerUp(object sender, HousingRoomPointerEvent.EventArgs param)
		{
		}

		public virtual void OnPacketReceive(object sender, HousingRoomPacketEvent.EventArgs param)
		{
		}
	}
}
