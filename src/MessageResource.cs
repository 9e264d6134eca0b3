// The messages every scene shares: messages/<language>/common.msg, read as Message reads a table.
using UnityEngine;

namespace Briletro
{
	public class MessageResource
	{
		private Message _commonMessage;

		// Read on first use, after boot has set the save data's language.
		public Message commonMessage
		{
			get
			{
				if (_commonMessage == null) {
					_commonMessage = new Message();
					_commonMessage.Load(Resources.Load(GlobalData.saveData.GetLanguagePath("messages/", "common.msg")));
				}
				return _commonMessage;
			}
		}
	}
}
