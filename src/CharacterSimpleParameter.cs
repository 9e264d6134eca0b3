/*
 * Identifies a character by id (code 0) and name (code 1) and moves the pair through the tagged
 * parameter stream. Read stores the values by code and skips other codes; Write sends both.
 */
namespace Briletro
{
	/// <summary>キャラ識別子パラメータ</summary>
	public class CharacterSimpleParameter : ParameterPacketBase
	{
		public int				CharacterId;
		public string			CharacterName;

		public CharacterSimpleParameter(){}

		public override void Read( NetworkReader reader )
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for( int i = 0 ; i < parameterCount ; i++ )
			{
				byte parameterCode = reader.ReadParameterCode();
				switch (parameterCode)
				{
					case 0:
						CharacterId = reader.ReadPackInt32();
						break;
					case 1:
						CharacterName = reader.ReadString();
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
			// The count of 2 matches the id pair and the name pair below.
			writer.WriteParameterCount(2);
			writer.WriteParameterCode( 0 );
			writer.WriteInt( CharacterId );
			writer.WriteParameterCode( 1 );
			writer.WriteString( CharacterName );
		}
	}
}
