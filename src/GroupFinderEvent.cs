/*
 * Turns a group finder matching notice into fields: the operation it answers, the finder entry id,
 * the match result, the current state, a member count, entry flags and the selection end time.
 * Fields are filled by parameter code, and unlisted codes are skipped.
 */
namespace Briletro
{
	/// <summary>
	/// グループファインダーの操作結果と状態通知
	/// </summary>
	public class GroupFinderEvent : EventPacketBase
	{
		public GroupFinderOperationCode Operation;
		public int MstGroupFinderId;
		public GroupFinderMatchResult Result;
		public GroupFinderState State;
		public int Member;
		public EnterFieldFlag Flags;
		public DateTimePacket SelectionEndTime;

		public override EventCode GetEventCode()
		{
			return EventCode.GroupFinderMatching;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for (int i = 0; i < parameterCount; i++)
			{
				switch (reader.ReadParameterCode())
				{
					case 0: Operation = (GroupFinderOperationCode)reader.ReadByte(); break;
					case 1: MstGroupFinderId = reader.ReadPackInt32(); break;
					case 2: Result = (GroupFinderMatchResult)reader.ReadByte(); break;
					case 3: State = (GroupFinderState)reader.ReadByte(); break;
					case 4: Member = reader.ReadPackInt32(); break;
					// Flags are read as a packed integer, unlike the other enum fields, which come
					// from single bytes.
					case 5: Flags = (EnterFieldFlag)reader.ReadPackInt32(); break;
					case 6: SelectionEndTime = reader.ReadParameterPacket<DateTimePacket>(); break;
					default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
