/*
 * Wraps a single long tick value and carries it under code 230. Other packets embed it through
 * ReadParameterPacket and WriteParameterPacket to represent times.
 */
namespace Briletro
{
	public class DateTimePacket : ParameterPacketBase
	{
		public long ticksOfUniversalTime;

		public DateTimePacket() { }

		/// <summary>
		/// Stores the tick value as given, without any conversion.
		/// </summary>
		public DateTimePacket( long ticksOfUniversalTime )
		{
			this.ticksOfUniversalTime = ticksOfUniversalTime;
		}

		public override void Read( NetworkReader reader )
		{
			reader.ReadEventCode();
			int	parameterCount = reader.ReadParameterCount();
			for( int i = 0 ; i < parameterCount ; i++ )
			{
				byte parameterCode = reader.ReadParameterCode() ;
				switch (parameterCode)
				{
					// Only code 230 is recognised; every other code is skipped, and if code 230
					// never arrives the ticks keep their current value.
					case 230:			ticksOfUniversalTime = reader.ReadLong();	break;
					default:									reader.SkipParameter();	break;
				}
			}
		}

		public override void Write( NetworkWriter writer )
		{
			writer.WriteRequestCode( RequestCode.Parameter );
			writer.WriteParameterCount(1);
			writer.WriteParameterCode( 230 );
			writer.WriteLong( this.ticksOfUniversalTime );
		}
	}
}
