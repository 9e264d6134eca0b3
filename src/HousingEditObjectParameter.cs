// One placed housing object as sent with a fix-edit request: object, grid cell number, rotation, adjust offset.
namespace Briletro
{
	/// <summary>
	/// Read and Write share codes 0 to 4 and the value types under them. HousingManager turns each
	/// received object into a placed block.
	/// </summary>
	public class HousingEditObjectParameter : ParameterPacketBase
	{
		public int ObjectMstId;
		public int ObjPosNumber;
		public byte RotY;
		public int[] AdjustList;
		public bool EnableFallOff;

		public HousingEditObjectParameter() {}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for (int i = 0; i < parameterCount; i++)
			{
				switch (reader.ReadParameterCode())
				{
					case 0: ObjectMstId = reader.ReadPackInt32(); break;
					case 1: ObjPosNumber = reader.ReadPackInt32(); break;
					case 2: RotY = reader.ReadByte(); break;
					// AdjustList stays null if code 3 is absent.
					// HousingUtility.AdjustValuePacketToBlock turns it into the x, y and z
					// offsets.
					case 3: AdjustList = reader.ReadIntArray(); break;
					case 4: EnableFallOff = reader.ReadBool(); break;
					default: reader.SkipParameter(); break;
				}
			}
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(RequestCode.Parameter);
			writer.WriteParameterCount(5);
			writer.WriteParameterCode(0); writer.WriteInt(ObjectMstId);
			writer.WriteParameterCode(1); writer.WriteInt(ObjPosNumber);
			writer.WriteParameterCode(2); writer.WriteByte(RotY);
			// AdjustList must be set before Write, because its Length is read here. The whole
			// array is sent.
			writer.WriteParameterCode(3); writer.WriteIntArray(AdjustList, 0, AdjustList.Length);
			writer.WriteParameterCode(4); writer.WriteBool(EnableFallOff);
		}
	}
}
