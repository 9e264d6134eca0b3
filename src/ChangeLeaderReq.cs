/*
 * Sends a ChangeLeader request carrying Index as an int under parameter code 1, with a parameter
 * count of one.
 */
using System;


namespace Briletro
{
	public class ChangeLeaderReq : RequestPacketBase
	{
		public int Index;

		public ChangeLeaderReq(int index)
		{
			Index = index;
		}

		public override RequestCode GetRequestCode()
		{
			return RequestCode.ChangeLeader;
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(GetRequestCode());
			writer.WriteParameterCount(1);
			writer.WriteParameterCode(1);				writer.WriteInt(Index);
		}
	}
}
