/*
 * Decodes a movement event for one object: its id, an ObjectType, a Vector3Parameter position, a Y
 * rotation and a MoveInterpolation mode. Read discards the event code, then handles the announced
 * number of code-value pairs, reading each known code at its own width and skipping unknown codes.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class MoveEvent : EventPacketBase
    {
        public int objectId;

        public ObjectType objectType;

        public Vector3Parameter position;

        public float rotationY;

        public MoveInterpolation moveMode;
        public override EventCode GetEventCode ()
        {
            return EventCode.Move;
        }

        public override void Read (NetworkReader reader)
        {
            reader.ReadEventCode ();
            int num = reader.ReadParameterCount ();
            for (int i = 0; i < num; i++) {
                switch (reader.ReadParameterCode ()) {
                case 30:
                    this.objectId = reader.ReadPackInt32 ();
                    break;
                case 31:
                    // Object type and move mode arrive as single bytes, while the id is a packed
                    // integer. Each case must use the matching reader call, or every later code
                    // would be misread.
                    this.objectType = (ObjectType)reader.ReadByte ();
                    break;
                case 112:
                    this.position = reader.ReadParameterPacket<Vector3Parameter> ();
                    break;
                case 113:
                    this.rotationY = reader.ReadFloat ();
                    break;
                case 164:
                    this.moveMode = (MoveInterpolation)reader.ReadByte ();
                    break;
                default:
                    reader.SkipParameter ();
                    break;
                }
            }
        }
    }
}
