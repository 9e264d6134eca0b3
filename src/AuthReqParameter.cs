/*
 * Carries an authentication request made of a method, an identifier string, an origin and a
 * platform, keyed by codes 244, 200, 245 and 3. The constructor fills all four fields, and Write
 * emits them in that code order after a count of 4. Read can overwrite the fields from a stream in
 * any order and skips codes it does not know.
 */
namespace Briletro
{
	public class AuthReqParameter : ParameterPacketBase
	{
		public AuthMethod Method;

		public string Identifier;

		public GarnorexAuthOrigin Origin;

		public PlatformType Platform;

		/// <summary>
		/// Platform comes before Origin in the argument list even though the fields are declared
		/// the other way round, so positional callers must follow this list.
		/// </summary>
		public AuthReqParameter(AuthMethod Method, string Identifier, PlatformType Platform, GarnorexAuthOrigin Origin)
		{
			this.Method = Method;
			this.Identifier = Identifier;
			this.Origin = Origin;
			this.Platform = Platform;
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
			writer.WriteParameterCount(4);
			writer.WriteParameterCode(244);
			writer.WriteInt((int)Method);
			writer.WriteParameterCode(200);
			writer.WriteString(Identifier);
			writer.WriteParameterCode(245);
			writer.WriteInt((int)Origin);
			writer.WriteParameterCode(3);
			writer.WriteInt((int)Platform);
		}

		public void Print()
		{
		}
	}
}
