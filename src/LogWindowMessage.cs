/*
 * Plain data holder for one chat log line, copying each constructor argument into the matching
 * public field without checks.
 */
namespace Briletro
{
	public class LogWindowMessage
	{
		public int characterId;
		public string msg;
		public ChatType speakType;
		public ChatCategory speakCategory;
		public bool isGm;
		public long msgId;
		public float talkTime;

		public LogWindowMessage( int characterId, string msg, ChatType speakType, ChatCategory speakCategory, bool isGm, long msgId, float talkTime )
		{
			this.characterId = characterId;
			this.msg = msg;
			this.speakType = speakType;
			this.speakCategory = speakCategory;
			this.isGm = isGm;
			this.msgId = msgId;
			this.talkTime = talkTime;
		}
	}
}
