/*
 * Carries one mount's state (id, level, experience, limit-break count, unlocked looks, passive
 * skills, current look and two flags) under numeric codes taken from a private enum. Read accepts
 * all nine codes and skips any others. Write emits the pairs listed under its count. The two int
 * arrays are read and written as whole arrays.
 */
namespace Briletro
{	
	/// <summary>騎乗マスター撮り出し</summary>
	public class CharacterRideParameter : ParameterPacketBase
	{
		/// <summary>騎乗</summary>
		public int MountId;
		/// <summary>レベル</summary>
		public int Level;
		/// <summary>経験値（次のレベルに必要な残り経験値）</summary>
		public int Exp;
		/// <summary>限界突破回数</summary>
		public byte LimitBreak;
		/// <summary>開放している見た目一覧</summary>
		public int[] OpenLookIds;
		/// <summary>所持しているパッシブスキル</summary>
		public int[] HavePassiveSkills;
		/// <summary>現在何に変身しているか</summary>
		public int NowLookId;

		/// <summary>登録中か？</summary>
		public bool IsRiding;
		/// <summary>開放しているか？</summary>
		public bool IsActive;

		public CharacterRideParameter(){}

		/// <summary>
		/// The members take implicit consecutive values: MountId 0, Level 1, Exp 2, LimitBreak 3,
		/// OpenLookIds 4, HavePassiveSkills 5, NowLookId 6, IsRiding 7 and IsActive 8. Reordering
		/// or inserting a member changes the codes that appear on the wire.
		/// </summary>
		private enum ParameterCode
		{
			MountId = 0,
			Level,
			Exp,
			LimitBreak,
			OpenLookIds,
			HavePassiveSkills,
			NowLookId,
			IsRiding,
			IsActive,
		}

		/// <summary>
		/// Each case casts an enum member to byte; for example, a code of 8 sets IsActive and a
		/// code of 4 sets OpenLookIds.
		/// </summary>
		public override void Read( NetworkReader reader )
		{
			reader.ReadEventCode();
			int	parameterCount = reader.ReadParameterCount();
			for( int i = 0 ; i < parameterCount ; i++ )
			{
				byte parameterCode = reader.ReadParameterCode();
				switch( parameterCode )
				{
					case (byte)ParameterCode.MountId:
						MountId = reader.ReadPackInt32();
						break;
					case (byte)ParameterCode.Level:
						Level = reader.ReadPackInt32();
						break;
					case (byte)ParameterCode.Exp:
						Exp = reader.ReadPackInt32();
						break;
					case (byte)ParameterCode.LimitBreak:
						LimitBreak = reader.ReadByte();
						break;
					case (byte)ParameterCode.OpenLookIds:
						// ReadIntArray returns a new array that replaces OpenLookIds;
						// HavePassiveSkills below is handled the same way.
						OpenLookIds = reader.ReadIntArray();
						break;
					case (byte)ParameterCode.HavePassiveSkills:
						HavePassiveSkills = reader.ReadIntArray();
						break;
					case (byte)ParameterCode.NowLookId:
						NowLookId = reader.ReadPackInt32();
						break;
					case (byte)ParameterCode.IsRiding:
						IsRiding = reader.ReadBool();
						break;
					case (byte)ParameterCode.IsActive:
						IsActive=reader.ReadBool();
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
			// The count of 7 matches the seven pairs written below, which are codes 0 (MountId)
			// through 6 (NowLookId).
			writer.WriteParameterCount (7);

			writer.WriteParameterCode( (byte)ParameterCode.MountId );
			writer.WriteInt( MountId );

			writer.WriteParameterCode( (byte)ParameterCode.Level );
			writer.WriteInt( Level );

			writer.WriteParameterCode( (byte)ParameterCode.Exp );
			writer.WriteInt( Exp );

			writer.WriteParameterCode( (byte)ParameterCode.LimitBreak );
			writer.WriteByte( LimitBreak );

			writer.WriteParameterCode( (byte)ParameterCode.OpenLookIds );
			// OpenLookIds must be non-null because its Length is read; the full range from 0 to
			// Length is written.
			writer.WriteIntArray( OpenLookIds,0,OpenLookIds.Length );

			writer.WriteParameterCode( (byte)ParameterCode.HavePassiveSkills );
			// HavePassiveSkills must also be non-null, for the same reason.
			writer.WriteIntArray( HavePassiveSkills, 0, HavePassiveSkills.Length );

			writer.WriteParameterCode( (byte)ParameterCode.NowLookId );
			writer.WriteInt( NowLookId );
		}
	}	
}
