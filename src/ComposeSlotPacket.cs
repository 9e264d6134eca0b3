/*
 * Describes one crafting slot: a recipe id, the remaining time in minutes and a finished item id,
 * sent as packed ints under codes 235, 228 and 45. Read stores them by code and skips others;
 * Write sends all three in that order.
 */
namespace Briletro
{
	public class ComposeSlotPacket : ParameterPacketBase
	{
		public int								recipeId;					///<	レシピId
		public int								remainingTimeMinute;		///<	分換算の残り時間
		public int								finishedItemId;				///<	製作完了アイテム(製作完了ドロップ時にインスタンス化、ドロップ成功時に破棄)

		public ComposeSlotPacket(){}
	
		public override void Read( NetworkReader reader )
		{
			reader.ReadEventCode();
			int	parameterCount = reader.ReadParameterCount();
			for( int i = 0 ; i < parameterCount ; i++ )
			{
				byte parameterCode = reader.ReadParameterCode() ;
				switch (parameterCode)
				{
					// These are single-byte codes, so 235 and 228 fit; a code outside these three
					// falls through to SkipParameter.
					case 235:          recipeId = reader.ReadPackInt32();	break;
					case 228:      remainingTimeMinute = reader.ReadPackInt32();	break;
					case 45:    finishedItemId = reader.ReadPackInt32();	break;
					default:																reader.SkipParameter();	break;
				}
			}
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode( RequestCode.Parameter );
			// The count of 3 matches the recipe, time and finished-item pairs below.
			writer.WriteParameterCount( 3 );

			writer.WriteParameterCode( 235 );
			writer.WritePackInt32( recipeId );
			writer.WriteParameterCode( 228 );
			writer.WritePackInt32( remainingTimeMinute );
			writer.WriteParameterCode( 45 );
			writer.WritePackInt32( finishedItemId );
		}
	}
}
