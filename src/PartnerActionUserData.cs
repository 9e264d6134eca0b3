/*
 * Holds an action id given at construction plus a question id, answer and value.
 */
namespace Briletro
{
	public class PartnerActionUserData
	{
		public PartnerActionUserData(int _actionId)
		{
			this.actionId = _actionId;
		}

		public int actionId;

		public ushort questionId;

		public byte answer;

		public int value;
	}
}
