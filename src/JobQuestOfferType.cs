// How a job quest was offered: one byte of PossibleJobQuestListEvent's JobQuestParameter (ParameterCode.OfferType); src names no values.
namespace Briletro
{
	public enum JobQuestOfferType : byte
	{
	}
}
