// The comeback campaign scene: the returning player's topic (CheckComeback's topic id, asked with TopicListComeback) shown as
// AdvertisingMain shows a topic, with the days away; its button leaves the page to open in result
namespace Briletro
{
	public class ComebackCampainMain : AdvertisingMain
	{
		public void Start(FieldContext fieldContext, Authenticate authenticate, GameConfigData gameConfigData, SaveData saveData, LegacyUICreator uiCreator, int topicId, int elapsedDays)
		{
			_topicId = topicId;
			_elapsedDays = elapsedDays;
			Start(fieldContext, authenticate, gameConfigData, saveData, uiCreator);
		}
	}
}
