/*
 * Carries five base stats for a character (life, power, vitality, magic power and magic vitality)
 * as packed ints under codes 57, 58, 59, 65 and 66. Read stores them by code and skips others;
 * Write sends all five, starting with life under code 59.
 */
namespace Briletro
{
	public class CharacterStatusBasePacket : ParameterPacketBase
	{
		public int life;										/// ライフ
		public int power;										/// 物理パワー
		public int vitality;									/// 物理バイタリティ
		public int magicPower;									/// 魔法パワー
		public int magicVitality;								/// 魔法バイタリティ

		public CharacterStatusBasePacket() { }

		public override void Read( NetworkReader reader )
		{
			reader.ReadEventCode();
			int	parameterCount = reader.ReadParameterCount();
			for( int i = 0 ; i < parameterCount ; i++ )
			{
				byte parameterCode = reader.ReadParameterCode();
				switch (parameterCode)
				{
					// The codes do not follow field order: life is 59 while power and vitality are
					// 57 and 58, and the two magic stats are 65 and 66.
					case 59:
						this.life = reader.ReadPackInt32();
						break;
					case 57:
						this.power = reader.ReadPackInt32();
						break;
					case 58:
						this.vitality = reader.ReadPackInt32();
						break;
					case 65:
						this.magicPower = reader.ReadPackInt32();
						break;
					case 66:
						this.magicVitality = reader.ReadPackInt32();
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
			// The count of 5 matches the five pairs below.
			writer.WriteParameterCount( 5 );

			writer.WriteParameterCode( 59 );
			writer.WritePackInt32( this.life );
			writer.WriteParameterCode( 57 );
			writer.WritePackInt32( this.power );
			writer.WriteParameterCode( 58 );
			writer.WritePackInt32( this.vitality );
			writer.WriteParameterCode( 65 );
			writer.WritePackInt32( this.magicPower );
			writer.WriteParameterCode( 66 );
			writer.WritePackInt32( this.magicVitality );
		}
	}
}
