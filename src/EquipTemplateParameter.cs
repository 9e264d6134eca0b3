/*
 * Describes an equipment template: a name, three lists of long equipment ids and three lists of
 * nested entries. Each nested entry holds an item id, an inventory kind and item data. Read in
 * both classes stores fields by code, using private or public enums for the numbering and the
 * packet-array calls for the nested entries. Write in both classes emits only the request code and
 * a count of zero, with no pairs after it.
 */
using Briletro;

namespace Briletro
{
	/// <summary>
	/// The three long arrays (codes 1–3) and the three EquipTemplate2Parameter arrays (codes 4–6)
	/// are read independently, so a sender may fill either set or both.
	/// </summary>
	public class EquipTemplate : ParameterPacketBase
	{
		public string TemplateName;
		public long[] MainEquips;
		public long[] SubEquips;
		public long[] AvatarEquips;

		
		public EquipTemplate2Parameter[] MainEquips2;
		public EquipTemplate2Parameter[] SubEquips2;
		public EquipTemplate2Parameter[] AvatarEquips2;
		
		public EquipTemplate() { }

		/// <summary>
		/// The members are implicitly numbered 0 to 6 in declaration order: TemplateName 0,
		/// MainEquips 1, SubEquips 2, AvatarEquips 3, MainEquips2 4, SubEquips2 5 and AvatarEquips2
		/// 6.
		/// </summary>
		private enum ParameterCode
		{
			TemplateName,
			MainEquips,
			SubEquips,
			AvatarEquips,
			MainEquips2,
			SubEquips2,
			AvatarEquips2,
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int	parameterCount = reader.ReadParameterCount();
			for( int i = 0 ; i < parameterCount ; i++ )
			{
				byte parameterCode = reader.ReadParameterCode() ;
				switch (parameterCode)
				{
					case (byte)ParameterCode.TemplateName:			TemplateName	= reader.ReadString();	break;
					case (byte)ParameterCode.MainEquips:			MainEquips		= reader.ReadLongArray(); break;
					case (byte)ParameterCode.SubEquips:				SubEquips		= reader.ReadLongArray(); break;
					case (byte)ParameterCode.AvatarEquips:			AvatarEquips	= reader.ReadLongArray(); break;
					// Each element of this array is filled by EquipTemplate2Parameter.Read.
					case (byte)ParameterCode.MainEquips2:			MainEquips2		= reader.ReadParameterPacketArray<EquipTemplate2Parameter>(); break;
					case (byte)ParameterCode.SubEquips2:			SubEquips2		= reader.ReadParameterPacketArray<EquipTemplate2Parameter>(); break;
					case (byte)ParameterCode.AvatarEquips2:			AvatarEquips2	= reader.ReadParameterPacketArray<EquipTemplate2Parameter>(); break;
					default:																				reader.SkipParameter();	break;
				}
			}
		}
		
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode( RequestCode.Parameter );
			// Because the count is 0 and no pairs follow, a reader given this output changes no
			// field.
			writer.WriteParameterCount( 0 );
		}
	}

	public class EquipTemplate2Parameter : ParameterPacketBase
	{
		/// <summary>
		/// This is a byte enum, matching the single byte read for code 1.
		/// </summary>
		public enum InventoryType : byte
		{
			Bag = 0,		// アイテムボックス
			Storage,		// 倉庫
			Dresser,		// ドレッサー
			/// <summary>
			/// Normal is an alias for Bag, so a byte of 0 compares equal to both Normal and Bag.
			/// </summary>
			Normal = Bag,
		}

		public long itemUniqueId;
		public InventoryType inventType;
		public ItemDataPacketParameter itemData;
		
		public EquipTemplate2Parameter() { }

		public override void Read( NetworkReader reader )
		{
			reader.ReadEventCode();
			int	parameterCount = reader.ReadParameterCount();
			for( int i = 0 ; i < parameterCount ; i++ )
			{
				byte parameterCode = reader.ReadParameterCode() ;
				switch (parameterCode)
				{
					case 0 : itemUniqueId	= reader.ReadLong(); break;
					// The byte is cast straight to InventoryType; any value above 2 is kept even
					// though it names no member.
					case 1 : inventType		= (InventoryType)reader.ReadByte(); break;
					case 2 : itemData		= reader.ReadParameterPacket<ItemDataPacketParameter>(); break;
					default:																reader.SkipParameter();	break;
				}
			}
		}
		
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode( RequestCode.Parameter );
			// As in EquipTemplate, only the header is written, with a count of zero.
			writer.WriteParameterCount( 0 );
		}
	}
}
