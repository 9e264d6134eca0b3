/*
 * Decodes the reply to a resurrection choice, with a result under code 0 and the gem total
 * afterwards under code 1. Unknown codes are skipped.
 */
namespace Briletro
{
	public class ResurrectionChoicesReplyEvent : EventPacketBase
	{
		/// <summary>
		/// Values start at 1, so a new instance whose code 0 never arrives holds 0, which matches
		/// no named member.
		/// </summary>
		public enum ResultEnum
		{
			Success = 1,

			FailureUnknown = 2,

			FailureGemShortage = 3,

			FailureAlreadyRevived = 4,

			FailureFreeResurrectionShortage = 5,

			WebApiIsBusy = 6,

			WebApiFail = 7,

			FailureItemShortage = 8
		}

		public override EventCode GetEventCode()
		{
			return EventCode.ResurrectionChoicesReply;
		}

		public ResurrectionChoicesReplyEvent()
		{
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
					case 0:
					{
						Result = (ResultEnum)reader.ReadPackInt32();
						break;
					}
					case 1:
					{
						AfterGem = reader.ReadPackInt32();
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

		public ResultEnum Result;

		public int AfterGem;
	}
}
