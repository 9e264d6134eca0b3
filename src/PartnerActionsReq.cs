/*
 * Builds a PartnerActions request from a PartnerActionUserData. The constructor copies the action
 * id, narrows the value to a ushort sequence id, and puts the question and answer into a
 * one-element array when the question id is non-zero. Write sends these values under codes 1, 2
 * and 3.
 */
namespace Briletro
{
	public class PartnerActionsReq : RequestPacketBase
	{
		public PartnerActionsReq(PartnerActionUserData data)
		{
			this.partnerActionId = data.actionId;
			this.nextSequenceId = (ushort)data.value;
			if (data.questionId != 0)
			{
				this.answers = new QandAParam[1];
				this.answers[0] = new QandAParam();
				this.answers[0].questionId = data.questionId;
				this.answers[0].answer = data.answer;
				return;
			}
			// An empty array rather than null lets Write still read Length and pass a count of
			// zero for the answers parameter.
			this.answers = new QandAParam[0];
		}
		public override RequestCode GetRequestCode()
		{
			return RequestCode.PartnerActions;
		}
		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(this.GetRequestCode());
			writer.WriteParameterCount(3);
			writer.WriteParameterCode(1);
			writer.WriteInt(this.partnerActionId);
			writer.WriteParameterCode(2);
			writer.WriteParameterPacketArray<QandAParam>(this.answers, 0, this.answers.Length);
			writer.WriteParameterCode(3);
			writer.WriteUShort(this.nextSequenceId);
		}
		public int partnerActionId;

		public QandAParam[] answers;

		public ushort nextSequenceId;
	}
}
