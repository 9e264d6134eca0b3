/*
 * A pair of L and R buttons with pad selection. Each Update, while interaction is enabled, a left
 * or right press with Decide held moves the selection with wrap-around. padMove is notified before
 * the new index is stored.
 */
using UnityEngine;

namespace Briletro
{
//------------------------------------------------------------------------------
// Legacy.UI.CharacterCreateSideButtons
//------------------------------------------------------------------------------
public class LegacyUICharacterCreateSideButtons : LegacyUIView
{
	public delegate void PadMoveCallback(int index);

	public const int ButtonCount = 2;

	public PadMoveCallback padMove;

	public LegacyUIButton[] buttons;

	/// <summary>
	/// -1 means nothing is selected; the first move then selects 0 in either direction.
	/// </summary>
	private int _selectIndex = -1;

//------------------------------------------------------------------------------

	public int GetSelectIndex()
	{
		return _selectIndex;
	}

	public void SetSelectIndex(int index)
	{
		_selectIndex = index;
	}

	public LegacyUIButton LButton()
	{
		return buttons[0];
	}

	public LegacyUIButton RButton()
	{
		return buttons[1];
	}

	public void ButtonOffsetY(float offset)
	{
		Vector2 pos;

		for(int i = 0; i < buttons.Length; i++)
		{
			pos = buttons[i].GetPosition();
			pos.y = offset;
			buttons[i].SetPosition(pos);
		}
	}

//------------------------------------------------------------------------------

	private void Update()
	{
		Control();
	}

	private void Control()
	{
		if( !IsUserInteractionEnabled() )
		{
			return;
		}

		int moveX = 0;

		if( KeyConfig.ActionDown(KeyActionType.MenuCursorMovementLeft) )
		{
			moveX--;
		}
		else
		if( KeyConfig.ActionDown(KeyActionType.MenuCursorMovementRight) )
		{
			moveX++;
		}
		else
		{
			return;
		}

		// A direction press counts only while Decide is held.
		if( !KeyConfig.ActionHold(KeyActionType.MenuDecide) )
		{
			return;
		}
	
		int index = GetSelectIndex();

		if( index != -1 )
		{
			index += moveX;

			// Wraps around: from 0, left gives -1, which becomes index 1.
			if( index < 0 )
			{
				index = buttons.Length-1;
			}
			else
			if( index >= buttons.Length )
			{
				index = 0;
			}
		}
		else
		{
			index = 0;
		}
		
		if( index != GetSelectIndex() )
		{
			// During the callback, GetSelectIndex still returns the old index.
			if( padMove != null )
			{
				padMove(index);
			}
			
			SetSelectIndex(index);
		}
	}

//------------------------------------------------------------------------------

	void Awake()
	{
		// The slots start null, and LButton, RButton and ButtonOffsetY need them filled.
		buttons = new LegacyUIButton[ButtonCount];
	}
}

}
