// The chat log kept in the save data: the lines in the order they came, oldest first.
using System.Collections.Generic;

namespace Briletro
{
	public class ChatMessageList
	{
		public List<LogWindowMessage> records = new List<LogWindowMessage>();
	}
}
