/*
 * Plays an emotion by passing its animation group id to the character.
 */
namespace Briletro
{
	// キャラクターにエモーションを演じさせる
	public class EmotionController
	{
		public void StartEmotion(Character character, EmotionData emotionData, MasterEmotionScriptData masterEmotionScriptData)
		{
			character.PlayEmotion(emotionData.animGroupId);
		}
	}
}
