/*
 * Five packet types for bond data: an application, a member, the bond itself, a recruitment and a
 * single chat line. Each one is turned into or built from a stream of byte codes and values. Read
 * takes an event code and a count, then sends each code to one field and passes codes it does not
 * know to SkipParameter. Write emits the Parameter request code, a fixed count and the pairs in a
 * set order. Times are nested DateTimePacket objects handled through ReadParameterPacket and
 * WriteParameterPacket instead of scalar calls.
 */
namespace Briletro
{
	/// <summary>
	/// Uses codes 1–6 in field order; code 3 holds a nested DateTimePacket for the application
	/// time, and codes 5 and 6 are strings.
	/// </summary>
	public class BondApplicationParameter : ParameterPacketBase
	{
		public int BondId;					// 挙兵ID
		public int RecruitmentTimes;		// 挙兵回数
		public DateTimePacket ApplicatedTime;	// 申請時刻
		public int CharacterId;				// 被挙兵主キャラクタID
		public string CharacterName;		// 被挙兵主キャラクタ名
		public string Message;				// 挙兵メッセージ

		public BondApplicationParameter(){}

		public override void Read( NetworkReader reader )
		{
			reader.ReadEventCode();
			int l_ParameterCount=reader.ReadParameterCount();
			for(int i=0;i<l_ParameterCount;i++)
			{
				byte l_ParamCode=reader.ReadParameterCode();
				switch(l_ParamCode)
				{
 					case 1:
						BondId=reader.ReadPackInt32();
						break;
					case 2:
						RecruitmentTimes=reader.ReadPackInt32();
						break;
					case 3:
						// Assigns the instance returned by the reader, replacing whatever
						// ApplicatedTime held before.
						ApplicatedTime=reader.ReadParameterPacket<DateTimePacket>();
						break;
					case 4:
						CharacterId=reader.ReadPackInt32();
						break;
					case 5:
						CharacterName=reader.ReadString();
						break;
					case 6:
						Message=reader.ReadString();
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
			// The count of 6 matches the six pairs below, which use the same codes as Read.
			writer.WriteParameterCount(6);

			writer.WriteParameterCode(1);
			writer.WritePackInt32(BondId);
			writer.WriteParameterCode(2);
			writer.WritePackInt32(RecruitmentTimes);
			writer.WriteParameterCode(3);
			writer.WriteParameterPacket(ApplicatedTime);
			writer.WriteParameterCode(4);
			writer.WritePackInt32(CharacterId);
			writer.WriteParameterCode(5);
			writer.WriteString(CharacterName);
			writer.WriteParameterCode(6);
			writer.WriteString(Message);
		}

	}
	
	/// <summary>
	/// Uses codes 0–5. DisplayId is declared second but travels as code 5, so code order and field
	/// order differ here.
	/// </summary>
	public class BondMemberParameter : ParameterPacketBase
	{
		public int PlayerID;			// キャラID
		public int DisplayId;			// 表示用キャラID
		public string Name;				// キャラの名前
		public int LogOutMinute;			// 現在からの、最終ログアウト時刻
		public BondRoleCategory Role;				// 権限
		public string Introduction;		// コメント(自己紹介文)

		public BondMemberParameter(){}

		public override void Read( NetworkReader reader )
		{
			reader.ReadEventCode();
			int l_ParameterCount=reader.ReadParameterCount();
			for(int i=0;i<l_ParameterCount;i++)
			{
				byte l_ParamCode=reader.ReadParameterCode();
				switch(l_ParamCode)
				{
					case 0:
						PlayerID = reader.ReadPackInt32();
						break;  
					case 1:
						Name = reader.ReadString();
						break;  
					case 2:
						LogOutMinute = reader.ReadPackInt32();
						break;  
					case 3:
						// The role travels as a packed int and is cast to BondRoleCategory without
						// any check of its range.
						Role = (BondRoleCategory)reader.ReadPackInt32();
						break;  
					case 4:
						Introduction = reader.ReadString();
						break;  
					case 5:
						DisplayId = reader.ReadPackInt32();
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
			// Writes codes 0 through 5 in ascending order, which puts DisplayId last even though
			// it is declared second.
			writer.WriteParameterCount(6);

			writer.WriteParameterCode(0);
			writer.WritePackInt32(PlayerID);
			writer.WriteParameterCode(1);
			writer.WriteString(Name);
			writer.WriteParameterCode(2);
			writer.WritePackInt32(LogOutMinute);
			writer.WriteParameterCode(3);
			writer.WritePackInt32((int)Role);
			writer.WriteParameterCode(4);
			writer.WriteString(Introduction);
			writer.WriteParameterCode(5);
			writer.WritePackInt32(DisplayId);
		}
	}


	/// <summary>
	/// Uses nine codes, 0–8, one per field; codes 7 and 8 are long totals and all the others are
	/// packed ints, a string or a bool.
	/// </summary>
	public class BondParameter : ParameterPacketBase
	{
		public int BondID;				/// 絆ID
		public string Name;				/// 絆IDの意義名
		public int MemberCount;			/// 所属キャラ数
		public int MemberMax;			/// 所属キャラ数限度
		public bool ActiveBond;			/// 整合性が取れているか
		public int BondLevel;			/// バンドレベル
		public int MaxBondLevel;		/// バンドレベルの上限
		public long TotalContribution;	/// 累計貢献値
		public long TotalPoint;			/// 累計ポイント

		public BondParameter(){}

		public override void Read( NetworkReader reader )
		{
			reader.ReadEventCode();
			int l_ParameterCount=reader.ReadParameterCount();
			for(int i=0;i<l_ParameterCount;i++)
			{
				byte l_ParamCode=reader.ReadParameterCode();
				switch(l_ParamCode)
				{
					case 0:
						BondID = reader.ReadPackInt32();
						break;  		
					case 1:
						Name = reader.ReadString();
						break;  		
					case 2:
						MemberCount = reader.ReadPackInt32();
						break;  		
					case 3:
						MemberMax = reader.ReadPackInt32();
						break;  		
					case 4:
						ActiveBond = reader.ReadBool();
						break;  		
					case 5:
						BondLevel = reader.ReadPackInt32();
						break;  		
					case 6:
						MaxBondLevel = reader.ReadPackInt32();
						break;  		
					case 7:
						// The two totals are longs, so they use ReadLong here and must be paired
						// with WriteLong in Write.
						TotalContribution = reader.ReadLong();
						break;  		
					case 8:
						TotalPoint = reader.ReadLong();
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
			// The count of 9 matches the nine pairs written below.
			writer.WriteParameterCount(9);

			writer.WriteParameterCode(0);
			writer.WritePackInt32(BondID);
			writer.WriteParameterCode(1);
			writer.WriteString(Name);
			writer.WriteParameterCode(2);
			writer.WritePackInt32(MemberCount);
			writer.WriteParameterCode(3);
			writer.WritePackInt32(MemberMax);
			writer.WriteParameterCode(4);
			writer.WriteBool(ActiveBond);
			writer.WriteParameterCode(5);
			writer.WritePackInt32(BondLevel);
			writer.WriteParameterCode(6);
			writer.WritePackInt32(MaxBondLevel);
			writer.WriteParameterCode(7);
			writer.WriteLong(TotalContribution);
			writer.WriteParameterCode(8);
			writer.WriteLong(TotalPoint);
		}
	}

	/// <summary>
	/// Uses codes 1–5. Codes 1 and 2 match BondApplicationParameter for the bond id and the
	/// recruitment count, and code 3 is again a nested DateTimePacket, here the start time.
	/// </summary>
	public class BondRecruitmentParameter : ParameterPacketBase
	{
		public int BondId;					// 挙兵ID
		public int RecruitmentTimes;		// 挙兵回数
		public DateTimePacket StartTime;		// 挙兵開始時刻
		public string BondName;				// 挙兵する絆ID名
		public string Message;				// 挙兵メッセージ

		public BondRecruitmentParameter(){}

		public override void Read( NetworkReader reader )
		{
			reader.ReadEventCode();
			int l_ParameterCount=reader.ReadParameterCount();
			for(int i=0;i<l_ParameterCount;i++)
			{
				byte l_ParamCode=reader.ReadParameterCode();
				switch(l_ParamCode)
				{
					case 1:
						BondId=reader.ReadPackInt32();
						break;
					case 2:
						RecruitmentTimes=reader.ReadPackInt32();
						break;
					case 3:
						StartTime=reader.ReadParameterPacket<DateTimePacket>();
						break;
					case 4:
						BondName=reader.ReadString();
						break;
					case 5:
						Message=reader.ReadString();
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
			writer.WriteParameterCount(5);

			writer.WriteParameterCode(1);
			writer.WritePackInt32(BondId);
			writer.WriteParameterCode(2);
			writer.WritePackInt32(RecruitmentTimes);
			writer.WriteParameterCode(3);
			writer.WriteParameterPacket(StartTime);
			writer.WriteParameterCode(4);
			writer.WriteString(BondName);
			writer.WriteParameterCode(5);
			writer.WriteString(Message);
		}
	}

	/// <summary>
	/// Uses codes that are not contiguous: 20 for the talk id, 1 for the character id and 10–14 for
	/// the rest. Write emits them in the order 20, 1, 13, 14, 10, 11, 12.
	/// </summary>
	public class BondTalkParam : ParameterPacketBase 
	{
		public long BTalkId;
		public int CharacterId;
		public string CharacterName;
		public BondNotifyType NotifyType;
		public string Message;
		public DateTimePacket TalkTime;
		public bool GmFlg;

		public BondTalkParam() { }

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for (int i = 0; i < parameterCount; i++)
			{
				byte parameterCode = reader.ReadParameterCode();
				// The switch matches by value, so arrival order does not matter; a stream that
				// sends code 11 before code 20 still fills TalkTime and then BTalkId.
				switch (parameterCode)
				{
					case 20:
						BTalkId = reader.ReadLong(); break;  
					case 1:
						CharacterId = reader.ReadPackInt32(); break;  
					case 13:
						CharacterName = reader.ReadString(); break;  
					case 14:
						// The notify type travels as a packed int and is cast to BondNotifyType
						// without validation.
						NotifyType = (BondNotifyType)reader.ReadPackInt32(); break;  
					case 10:
						Message = reader.ReadString(); break;  
					case 11:
						TalkTime = reader.ReadParameterPacket<DateTimePacket>(); break;  
					case 12:
						GmFlg = reader.ReadBool(); break;
					default:
						reader.SkipParameter();
						break;
				}
			}
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(RequestCode.Parameter);
			// The count of 7 matches the seven pairs below.
			writer.WriteParameterCount(7);

			writer.WriteParameterCode(20);
			writer.WriteLong(BTalkId);
			writer.WriteParameterCode(1);
			writer.WritePackInt32(CharacterId);
			writer.WriteParameterCode(13);
			writer.WriteString(CharacterName);
			writer.WriteParameterCode(14);
			writer.WritePackInt32((int)NotifyType);
			writer.WriteParameterCode(10);
			writer.WriteString(Message);
			writer.WriteParameterCode(11);
			writer.WriteParameterPacket(TalkTime);
			writer.WriteParameterCode(12);
			writer.WriteBool(GmFlg);
		}
	}
}
