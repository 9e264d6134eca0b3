/*
 * Numbers the key actions from 0 in order, so each value indexes the matching slot, and adding one
 * means keeping both arrays aligned.
 */
namespace Briletro
{
	/// <summary>
	/// KeyConfig の _keyCodes / _padButtons の並びと同じ順のキー操作。
	/// </summary>
	public enum KeyActionType
	{
		CharacterMovementForward,
		CharacterMovementBack,
		CharacterMovementLeft,
		CharacterMovementRight,
		CharacterAutorun,
		CameraMovementUp,
		CameraMovementDown,
		CameraMovementLeft,
		CameraMovementRight,
		MenuCursorMovementUp,
		MenuCursorMovementDown,
		MenuCursorMovementLeft,
		MenuCursorMovementRight,
		MenuDecide,
	}
}
