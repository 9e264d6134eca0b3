/*
 * Describes how an entrant looks, using an avatar type, a preset id, nested human and monster
 * avatar packets, and a party member id. Read assigns codes 92, 93, 154, 155 and 30 in any order
 * and skips unknown ones. Write emits all five in that order.
 */
namespace Briletro
{
	public class AvatarLookPacket : ParameterPacketBase
	{
		public EntrantAvatarType avatarType;

		public int presetAvatarId;

		public HumanAvatarPacket humanAvatar;

		public MonsterAvatarPacket monster;

		public int partyMemberId;

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();

			int count = reader.ReadParameterCount();
			for (int i = 0; i < count; ++i)
			{
				int paramCode = reader.ReadParameterCode();
				switch (paramCode)
				{
					case 92:
					{
						avatarType = (EntrantAvatarType)reader.ReadByte();
						break;
					}
					case 93:
					{
						presetAvatarId = reader.ReadPackInt32();
						break;
					}
					case 154:
					{
						humanAvatar = reader.ReadParameterPacket<HumanAvatarPacket>();
						break;
					}
					case 155:
					{
						monster = reader.ReadParameterPacket<MonsterAvatarPacket>();
						break;
					}
					case 30:
					{
						partyMemberId = reader.ReadPackInt32();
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

		/// <summary>
		/// Leaves every field at its default until Read or a caller sets it.
		/// </summary>
		public AvatarLookPacket()
		{
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(RequestCode.Parameter);
			// Both nested avatar packets are passed on whatever avatarType holds, so Write does
			// not choose between them by type.
			writer.WriteParameterCount(5);

			writer.WriteParameterCode(92);
			writer.WriteByte((byte)avatarType);
			writer.WriteParameterCode(93);
			writer.WritePackInt32(presetAvatarId);
			writer.WriteParameterCode(154);
			writer.WriteParameterPacket(humanAvatar);
			writer.WriteParameterCode(155);
			writer.WriteParameterPacket(monster);
			writer.WriteParameterCode(30);
			writer.WritePackInt32(partyMemberId);
		}
	}
}
