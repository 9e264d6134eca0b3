/*
 * Holds a blocked contact as a character id (code 0) and name (code 1) and moves them through the
 * tagged parameter stream. Read stores each value by code and skips others; Write sends both.
 */
namespace Briletro
{
	public class CommunityContactBlockParameter : ParameterPacketBase
	{
		public int characterId;				// キャラクタId
		public string characterName;		// キャラクタ名

		public CommunityContactBlockParameter(){}

		public override void Read( NetworkReader reader )
		{
			reader.ReadEventCode();
			int	parameterCount = reader.ReadParameterCount();
			for( int i = 0 ; i < parameterCount ; i++ )
			{
				byte parameterCode = reader.ReadParameterCode();
				switch (parameterCode)
				{
					case 0:
						this.characterId = reader.ReadPackInt32();
						break;
					case 1:
						this.characterName	= reader.ReadString();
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
			// The count of 2 matches the two pairs below.
			writer.WriteParameterCount( 2 );
			writer.WriteParameterCode( 0 );
			writer.WriteInt( this.characterId );
			writer.WriteParameterCode( 1 );
			writer.WriteString( this.characterName );
		}
	}
}
