/*
 * Moves friend data through the tagged parameter stream in three packet types: a base record, a
 * full entry and a chat line. FriendParameter wraps a FriendBaseParameter and two DateTimePacket
 * values as nested packets, so reading it runs their Read methods through ReadParameterPacket.
 * Each Read stores values by byte code and skips unknown codes. Each Write sends a fixed count and
 * the matching pairs.
 */
using System;

namespace Briletro
{
	/// <summary>
	/// Uses codes 1–4: the friend id, the partner id, a state carried in one byte, and a name.
	/// </summary>
	public class FriendBaseParameter : ParameterPacketBase
	{
		public int FriendId;
		public int PartnerId;
		public FriendState State;
		public string Name;

		public FriendBaseParameter()
		{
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
					case 1:	
						FriendId = reader.ReadPackInt32();
						break;
					case 2:	
						PartnerId = reader.ReadPackInt32();
						break;
					case 3:
						// The state is one byte cast to FriendState without any range check.
						State = ( FriendState )reader.ReadByte();
						break;
					case 4:
						Name = reader.ReadString();
						break;
					default:	
						reader.SkipParameter();
						break;
				}
			}
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(RequestCode.Parameter);
			writer.WriteParameterCount(4);
			writer.WriteParameterCode( 1 );
			writer.WriteInt( FriendId );
			writer.WriteParameterCode( 2 );
			writer.WriteInt( PartnerId );
			writer.WriteParameterCode( 3 );
			writer.WriteByte( (byte)State );
			writer.WriteParameterCode( 4 );
			writer.WriteString( Name );
		}
	}

	/// <summary>
	/// Uses codes 5, 6, 7, 14, 11 and 100. The codes 1–4 are left to the nested FriendBaseParameter
	/// under code 5.
	/// </summary>
	public class FriendParameter : ParameterPacketBase
	{
		public FriendBaseParameter BaseParam;
		/// <summary>
		/// A signed byte, so the server index can only range from -128 to 127.
		/// </summary>
		public SByte ServerIndex;
		public DateTimePacket InOutTime;
		public string Mood;
		public int UnreadNumber;
		public DateTimePacket LastUnreadTalkTime;

		public FriendParameter()
		{
		}
		
		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for (int i = 0; i < parameterCount; i++)
			{
				byte parameterCode = reader.ReadParameterCode();
				switch (parameterCode)
				{
						case 5 :
							BaseParam = reader.ReadParameterPacket<FriendBaseParameter>();
							break;
						case 6 :
							ServerIndex = reader.ReadSByte();
							break;
						case 7 :
							InOutTime =reader.ReadParameterPacket<DateTimePacket>();
							break;
						// Code 100 carries the mood text; it is the only code here above 14.
						case 100:
							Mood = reader.ReadString();
							break;
					case 14 :
						UnreadNumber = reader.ReadPackInt32();
						break;
					case 11:
						LastUnreadTalkTime =reader.ReadParameterPacket<DateTimePacket>();
						break;

					default:
						reader.SkipParameter();
						break;
				}
			}
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(RequestCode.Parameter);
			// The count of 6 matches the six pairs below, written in the order 5, 6, 7, 100, 14,
			// 11.
			writer.WriteParameterCount(6);
			writer.WriteParameterCode(5);
			writer.WriteParameterPacket(BaseParam);
			writer.WriteParameterCode(6);
			writer.WriteSByte(ServerIndex);
			writer.WriteParameterCode(7);
			writer.WriteParameterPacket(InOutTime);
			writer.WriteParameterCode(100);
			writer.WriteString(Mood);
			writer.WriteParameterCode(14);
			writer.WriteInt(UnreadNumber);
			writer.WriteParameterCode(11);
			writer.WriteParameterPacket(LastUnreadTalkTime);
		}
	}

	/// <summary>
	/// Holds one friend chat line: a long id (code 20), the message (code 10), a read state (code
	/// 19) and the time (code 11).
	/// </summary>
	public class FriendTalkParam : ParameterPacketBase
	{

		/// <summary>
		/// The values are 0, 1 and 2 in declaration order and are carried in one byte.
		/// </summary>
		public enum ReadState
		{
			IsSpeaker = 0,
			IsUnRead,			// 未読
			IsAlreadyRead,		// 既読
		}


		public long TalkId;
		public string Message;
		public ReadState readState;
		public DateTimePacket TalkTime;

		public FriendTalkParam() { }

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int	parameterCount = reader.ReadParameterCount();
			for( int i = 0 ; i < parameterCount ; i++ )
			{
				byte parameterCode = reader.ReadParameterCode();
				switch( parameterCode )
				{
					case 20:
						TalkId = reader.ReadLong();
						break;
					case 10:
						this.Message = reader.ReadString();
						break;
					case 19:
						// A byte of 2 becomes IsAlreadyRead; a value above 2 is still cast and
						// stored without error.
						readState = (ReadState)reader.ReadByte();
						break;
					case 11:
						TalkTime = reader.ReadParameterPacket<DateTimePacket>();
						break;
					default:
						reader.SkipParameter();
						break;
				}
			}
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode( RequestCode.Parameter );
			// The count of 4 matches the four pairs below.
			writer.WriteParameterCount(4);

			writer.WriteParameterCode( 20 );
			writer.WriteLong( this.TalkId );

			writer.WriteParameterCode( 10 );
			writer.WriteString( this.Message );

			writer.WriteParameterCode( 19 );
			writer.WriteByte( (byte)this.readState );

			writer.WriteParameterCode( 11 );
			writer.WriteParameterPacket( this.TalkTime );
		}
	}
}
