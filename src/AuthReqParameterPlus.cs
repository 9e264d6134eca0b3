/*
 * Carries the same four authentication fields and codes as AuthReqParameter, plus an OriginalId
 * string under code 201. The constructor fills all five fields, and Write emits codes 244, 200,
 * 201, 245 and 3 in that order after a count of 5. Read assigns them from a stream in any order
 * and skips codes it does not know.
 */
namespace Briletro
{
	public class AuthReqParameterPlus : ParameterPacketBase
	{
		public AuthMethod Method;

		public string Identifier;

		public string OriginalId;

		public GarnorexAuthOrigin Origin;

		public PlatformType Platform;

		/// <summary>
		/// OriginalId is the last argument and Platform comes before Origin, which differs from the
		/// field order, so positional calls must follow this list.
		/// </summary>
		public AuthReqParameterPlus(AuthMethod Method, string Identifier, PlatformType Platform, GarnorexAuthOrigin Origin, string OriginalId)
		{
			this.Method = Method;
			this.Identifier = Identifier;
			this.Origin = Origin;
			this.Platform = Platform;
			this.OriginalId = OriginalId;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();

			int count = reader.ReadParameterCount();
			for (int i = 0; i < count; ++i)
			{
				int paramCode = reader.ReadParameterCode();
				switch (paramCode)
				{
					case 244:
					{
						Method = (AuthMethod)reader.ReadPackInt32();
						break;
					}
					case 200:
					{
						Identifier = reader.ReadString();
						break;
					}
					case 201:
					{
						OriginalId = reader.ReadString();
						break;
					}
					case 245:
					{
						Origin = (GarnorexAuthOrigin)reader.ReadPackInt32();
						break;
					}
					case 3:
					{
						Platform = (PlatformType)reader.ReadPackInt32();
						break;
					}
					default:
					{
						reader.SkipParameter();
						break;
					}
				}
			}
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(RequestCode.Parameter);
			// This count must equal the five pairs that follow, so adding a field means raising it
			// as well.
			writer.WriteParameterCount(5);
			writer.WriteParameterCode(244);
			writer.WriteInt((int)Method);
			writer.WriteParameterCode(200);
			writer.WriteString(Identifier);
			writer.WriteParameterCode(201);
			writer.WriteString(OriginalId);
			writer.WriteParameterCode(245);
			writer.WriteInt((int)Origin);
			writer.WriteParameterCode(3);
			writer.WriteInt((int)Platform);
		}
	}
}
