/*
 * Decodes the room-entry response: success, the room data packet, a portal object ID, the IDs of
 * further rooms, a room packet count and the favourite state. These are keyed by codes 0 to 5.
 */
namespace Briletro
{
    /// <summary>
    /// ルーム進入レスポンス
    /// </summary>
    public class EnterRoomEvent : EventPacketBase
    {
        public override EventCode GetEventCode()
        {
            return EventCode.EnterRoom;
        }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode();
            int paramCount = reader.ReadParameterCount();
            for (int i = 0; i < paramCount; ++i)
            {
                switch (reader.ReadParameterCode())
                {
                    case 0:
                        this.Entered = reader.ReadBool();
						break;
                    case 1:
                        this.RoomData = reader.ReadParameterPacket<HousingEditRoomParameter>();
                        break;
                    case 2:
                        this.PortalObjectId = reader.ReadPackInt32();
                        break;
                    case 3:
                        // NextRooms stays null, not empty, if code 3 is absent, so code that reads
                        // it must allow for null.
                        this.NextRooms = reader.ReadIntArray();
                        break;
                    case 4:
                        // RoomPacketNum is a separate count; Read does not derive it from RoomData
                        // or NextRooms.
                        this.RoomPacketNum = reader.ReadPackInt32();
                        break;
                    case 5:
                        this.IsFavorited = reader.ReadBool();
                        break;
                    default:
                        reader.SkipParameter();
                        break;
                }
            }
        }
        public bool Entered; // 入室リクエスト成否
        public HousingEditRoomParameter RoomData;
        public int PortalObjectId;
        public int[] NextRooms;
        public int RoomPacketNum;
        public bool IsFavorited; // お気に入り登録状態
    }
}
