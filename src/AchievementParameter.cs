/*
 * Holds one achievement entry and moves it to and from the wire as tagged parameters. Read walks a
 * count-prefixed list of code/value pairs and assigns each value by its code, while Write emits
 * codes 0, 1 and 2 in that order. Read skips codes it does not know, and a field whose code never
 * arrives keeps its earlier value.
 */
namespace Briletro
{
	public class AchievementParameter : ParameterPacketBase
	{
		public int AchieveID;

		public int CurrentState;

		public bool CollectFlg;

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();

			int count = reader.ReadParameterCount();
			for (int i = 0; i < count; ++i)
			{
				int paramCode = reader.ReadParameterCode();
				// If a code appears twice, the later value overwrites the earlier one.
				switch (paramCode)
				{
					case 0:
					{
						AchieveID = reader.ReadPackInt32();
						break;
					}
					case 1:
					{
						CurrentState = reader.ReadPackInt32();
						break;
					}
					case 2:
					{
						CollectFlg = reader.ReadBool();
						break;
					}
					default:
					{
						reader.SkipParameter();
						break;
					}
				}
			}
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(RequestCode.Parameter);
			// The count must equal the number of code/value pairs written after it, because Read
			// loops exactly that many times.
			writer.WriteParameterCount(3);
			writer.WriteParameterCode(0);
			writer.WriteInt(AchieveID);
			writer.WriteParameterCode(1);
			writer.WriteInt(CurrentState);
			writer.WriteParameterCode(2);
			writer.WriteBool(CollectFlg);
		}
	}
}
