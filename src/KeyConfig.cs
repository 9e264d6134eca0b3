/*
 * Maps each KeyActionType to a keyboard key and a pad button. Down, hold and up are reported by
 * checking the key first, then falling back to the bitmask of pad 0, so either device can trigger
 * an action.
 */
using UnityEngine;

namespace Briletro
{
	public static class KeyConfig
	{
		public static bool ActionDown(KeyActionType type)
		{
			if (InputManager.GetKeyDown(_keyCodes[(int)type])) return true;

			PadData pad = InputManager.GetPad(0);
			return (pad.down & _padButtons[(int)type]) != 0;
		}

		public static bool ActionHold(KeyActionType type)
		{
			if (InputManager.GetKeyHold(_keyCodes[(int)type])) return true;
			
			PadData pad = InputManager.GetPad(0);
			return (pad.hold & _padButtons[(int)type]) != 0;
		}
		
		public static bool ActionUp(KeyActionType type)
		{
			if (InputManager.GetKeyUp(_keyCodes[(int)type])) return true;
			
			PadData pad = InputManager.GetPad(0);
			return (pad.up & _padButtons[(int)type]) != 0;
		}
		
		/// <summary>
		/// The back action looks only at the Escape key and never at the pad.
		/// </summary>
		public static bool ActionBackDown()
		{
			return InputManager.GetKeyDown(KeyCode.Escape);
		}

		/// <summary>
		/// Both tables are indexed by the same (int)KeyActionType value and must stay in step, with
		/// 16 entries each; for example, index 13 is Return on the keyboard and Circle on the pad.
		/// </summary>
		private static KeyCode[] _keyCodes = new KeyCode[]{
			KeyCode.W,
			KeyCode.S,
			KeyCode.A,
			KeyCode.D,
			KeyCode.R,
			KeyCode.UpArrow,
			KeyCode.DownArrow,
			KeyCode.LeftArrow,
			KeyCode.RightArrow,
			KeyCode.UpArrow,
			KeyCode.DownArrow,
			KeyCode.LeftArrow,
			KeyCode.RightArrow,
			KeyCode.Return,
			KeyCode.Escape,
			KeyCode.Space,
		};
		private static PadButton[] _padButtons = new PadButton[]
        {
            PadButton.Up,
            PadButton.Down,
            PadButton.Left,
            PadButton.Right,
            PadButton.L1,
            PadButton.None,
            PadButton.None,
            PadButton.None,
            PadButton.None,
            PadButton.Up,
            PadButton.Down,
            PadButton.Left,
            PadButton.Right,
            PadButton.Circle,
            PadButton.Cross,
            PadButton.Cross,
        };
	}
}
