/*
 * Picks the character the player tapped on the field. OnPointerClick projects each other person
 * character through the main camera to screen space. It keeps the one nearest the tap within
 * TouchRadius pixels and stores it in target. A tap that hits nobody sets target to null. The
 * tutorial context is only stored here.
 */
using UnityEngine;

namespace Briletro
{
	// フィールドで他のキャラクターをタップしたときの対象選び (チュートリアル中はその指示に従う)
	public class UIFieldTargetMenu : UIBase
	{
		private const float TouchRadius = 48.0f;

		public Character target;
		private CharacterManager _characterManager;
		private FieldTutorialContext _tutorialContext;

		public UIFieldTargetMenu(UICanvas uiCanvas, CharacterManager characterManager) : base(uiCanvas)
		{
			_characterManager = characterManager;
		}

		public void setTutorial(FieldTutorialContext tutorialContext)
		{
			_tutorialContext = tutorialContext;
		}

		// タップ位置に一番近いほかのプレイヤーを対象にする (同じ場所に立つパートナーや NPC は選ばない)。対象があれば true
		public bool OnPointerClick(Vector2 position, Camera pressEventCamera)
		{
			if (pressEventCamera == null)
			{
				return false;
			}
			Character leader = _characterManager.GetLeaderCharacter();
			Character nearest = null;
			// Kept squared to compare with sqrMagnitude: a character 30 right and 40 up from the
			// tap gives 2500, above 48 × 48 = 2304, so it is out of reach.
			float nearestLength = TouchRadius * TouchRadius;
			for (int i = 0; i < _characterManager.GetCharacterCount(); i++)
			{
				Character c = _characterManager.GetCharacterByIndex(i);
				if (c == leader || Character.IsNullOrDestroy(c) || !c.IsPerson)
				{
					continue;
				}
				// Projects with CameraManager.Camera; pressEventCamera is only checked for null.
				Vector2 screen = CameraManager.Camera.WorldToScreenPoint(c.Position);
				float length = (screen - position).sqrMagnitude;
				// Strictly less, so on a tie the character with the lower index is kept.
				if (length < nearestLength)
				{
					nearestLength = length;
					nearest = c;
				}
			}
			target = nearest;
			return nearest != null;
		}
	}
}
