// One housing room as the server sends and takes it: address, grade, name, exterior parts and flags.
namespace Briletro
{
	/// <summary>
	/// Carries fourteen tagged values, codes 0 to 13, on which Read and Write agree. When a room is
	/// entered, HousingManager copies its name, grade, exterior type ids and unlocked size from it.
	/// </summary>
	public class HousingEditRoomParameter : ParameterPacketBase
	{
		public int RoomId;
		public byte Floor;
		public byte Number;
		public HousingRoomGrade RoomGrade;
		public int BgmId;
		public string RoomName;
		public bool EntranceRoom;
		public HousingEnterFlag EnterFlag;
		public int FloorTypeId;
		public int WallTypeId;
		public int CeilingTypeId;
		public int LandscapeTypeId;
		public HousingRoomSizeFlag UnlockRoomSizeFlag;
		public int RoomPoint;

		public HousingEditRoomParameter() {}

		/// <summary>
		/// Values missing from the stream keep their defaults, so RoomName may stay null.
		/// HousingManager substitutes an empty string in that case.
		/// </summary>
		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for (int i = 0; i < parameterCount; i++)
			{
				switch (reader.ReadParameterCode())
				{
					case 0: RoomId = reader.ReadPackInt32(); break;
					case 1: Floor = reader.ReadByte(); break;
					case 2: Number = reader.ReadByte(); break;
					// Floor, Number, grade and enter flag travel as single bytes in both
					// directions. HousingUtility later turns the grade into a room size flag.
					case 3: RoomGrade = (HousingRoomGrade)reader.ReadByte(); break;
					case 4: BgmId = reader.ReadPackInt32(); break;
					case 5: RoomName = reader.ReadString(); break;
					case 6: EntranceRoom = reader.ReadBool(); break;
					case 7: EnterFlag = (HousingEnterFlag)reader.ReadByte(); break;
					case 8: FloorTypeId = reader.ReadPackInt32(); break;
					case 9: WallTypeId = reader.ReadPackInt32(); break;
					case 10: CeilingTypeId = reader.ReadPackInt32(); break;
					case 11: LandscapeTypeId = reader.ReadPackInt32(); break;
					// Unlocked sizes are read as a packed integer and cast to the flag type. Write
					// sends them back through the reverse cast.
					case 12: UnlockRoomSizeFlag = (HousingRoomSizeFlag)reader.ReadPackInt32(); break;
					case 13: RoomPoint = reader.ReadPackInt32(); break;
					default: reader.SkipParameter(); break;
				}
			}
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(RequestCode.Parameter);
			// The count must match the fourteen code and value pairs below. A reader loops exactly
			// that many times, so a mismatch would misread the bytes that follow.
			writer.WriteParameterCount(14);
			writer.WriteParameterCode(0); writer.WriteInt(RoomId);
			writer.WriteParameterCode(1); writer.WriteByte(Floor);
			writer.WriteParameterCode(2); writer.WriteByte(Number);
			writer.WriteParameterCode(3); writer.WriteByte((byte)RoomGrade);
			writer.WriteParameterCode(4); writer.WriteInt(BgmId);
			writer.WriteParameterCode(5); writer.WriteString(RoomName);
			writer.WriteParameterCode(6); writer.WriteBool(EntranceRoom);
			writer.WriteParameterCode(7); writer.WriteByte((byte)EnterFlag);
			writer.WriteParameterCode(8); writer.WriteInt(FloorTypeId);
			writer.WriteParameterCode(9); writer.WriteInt(WallTypeId);
			writer.WriteParameterCode(10); writer.WriteInt(CeilingTypeId);
			writer.WriteParameterCode(11); writer.WriteInt(LandscapeTypeId);
			writer.WriteParameterCode(12); writer.WriteInt((int)UnlockRoomSizeFlag);
			writer.WriteParameterCode(13); writer.WriteInt(RoomPoint);
		}
	}
}
