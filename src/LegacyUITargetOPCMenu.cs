/*
 * Side-panel menu for acting on a targeted other player, made of a command button list and a
 * profile panel. The constructor pushes a side panel with a single close entry, creates the list
 * and profile, and positions them. Callers then add commands, call CreateList and Open, and each
 * frame call Update and poll GetButtonResult and GetIsCloseButtonPushed. A list click stores the
 * item's type in _buttonTag, and any side-panel press sets the close flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Briletro
{
	public class LegacyUITargetOPCMenu : ISidePanelMenu
	{
		public const int NONE = -1;

		public enum ItemType
		{
			Trade,
			Like,
			Follow,
			InviteParty,
			InviteBond,
			InviteAlstCardBattle,
			Duel,			// 決闘
			Block,
		}

		private FieldContext _fieldContext;

		private UICanvas _uiCanvas;
		private UISimpleButtonListMenu _listMenu;
		private LegacyUITargetOPCProfile _profile;
		private bool _isCloseButtonPushed;
		/// <summary>
		/// Type of the last clicked list item; it stays NONE until a click and is not reset when
		/// read.
		/// </summary>
		private int _buttonTag = NONE;
		public LegacyUITargetOPCMenu(UICanvas uiCanvas, FieldContext fieldContext, LegacyUICreator uiCreator,
				TargetOPCData opcData, MasterJobData masterJobData)
		{
			_fieldContext = fieldContext;

			_uiCanvas = uiCanvas;
			CreateSidePanel();
			// Must run before LocateObject, which reads the list size and moves the profile.
			CreateObject(uiCreator, opcData, masterJobData);
			LocateObject();
		}

		public void Update ()
		{
			_listMenu.Update();
		}

		public void Destroy()
		{
			if ( _listMenu != null )
			{
				_listMenu.Destroy();
				_listMenu = null;
			}

			if (_profile != null)
			{
				_profile.Destroy();
				_profile = null;
			}
		}

		public void SetEnableControl( bool b )
		{
			_listMenu.TotalizedEnableStatedChanged(b);
		}

		public int GetButtonResult()
		{
			return _buttonTag;
		}

		public RectTransform GetButtonTransform( int type )
		{
			return _listMenu.GetButtonTransform(type);
		}

		public bool GetIsCloseButtonPushed()
		{
			return _isCloseButtonPushed;
		}

		private void CreateObject(LegacyUICreator uiCreator, TargetOPCData opcData, MasterJobData masterJobData)
		{
			// The null checks make repeated calls leave existing parts untouched.
			if (_listMenu == null)
			{
				_listMenu = new UISimpleButtonListMenu(_uiCanvas.canvasTransform, uiCreator);
				_listMenu.pointerUpCallBack = OnPointerUpCallBack;
				_listMenu.ClearData();
			}

			if (_profile == null)
			{
				_profile = new LegacyUITargetOPCProfile(_uiCanvas, uiCreator, _fieldContext.messageResource, opcData, masterJobData);
			}
		}

		public void CreateList()
		{
			_listMenu.CreateList();
		}

		public void LocateObject()
		{
			float leftPositionOfList = _uiCanvas.getCoords().getLeftX();
			float bottomPositionOfList = _uiCanvas.getCoords().getBottomY();
			// The list's left edge is placed at canvas left + 144 (160 - 16); because SetPosition
			// takes the centre, half the list's width and height are added, and 2 is taken off y.
			float targetPositionX = leftPositionOfList + 160f - 16f;
			_listMenu.SetPosition(targetPositionX + _listMenu.GetSize().x * 0.5f, bottomPositionOfList + _listMenu.GetSize().y * 0.5f - 2f);

			_profile.LocateObject();
		}

		public void AddCommand(int type, string name)
		{
			_listMenu.AddData(type, name);
		}

		public void SetButtonEnableControl(int type, bool b)
		{
			_listMenu.SetEnableControlByType(type, b);
		}

		private void OnPointerUpCallBack(UISystemMenuItemData data)
		{
			_buttonTag = data.itemType;
		}

		private void CreateSidePanel()
		{
			_fieldContext.uiField.uiImproveSidePanel.SetActive(true);
			SidePanelData panelData = new SidePanelData(this);
			// Only one entry (tag 0) is pushed, and both side-panel callbacks treat any press as
			// close without checking the tag.
			panelData.PushButtonData(0, SideMenuIcon.General, "閉じる");
			panelData.SetIsShowAllCloseButton(false);
			_fieldContext.uiField.uiImproveSidePanel.PushPanel(panelData);
		}


		public void SetCloseButtonEnableControl(bool b)
		{
			_fieldContext.uiField.uiImproveSidePanel.SetEnableControl(b);
		}

		public void OnPointerUpMenuButton(ImproveUISidePanel panel, int tag)
		{
			_isCloseButtonPushed = true;
		}

		public void OnPointerUpMenuBackButton(bool close)
		{
			_isCloseButtonPushed = true;
		}

		public void Open()
		{
			_listMenu.StartOpenAnimation();
			_profile.Open();
		}

		public void Close()
		{
			_listMenu.StartCloseAnimation();
			_profile.Close();

			// Undoes CreateSidePanel by popping the panel pushed in the constructor and hiding the
			// side panel, so Close pairs with a single construction.
			_fieldContext.uiField.uiImproveSidePanel.PopPanel();
			_fieldContext.uiField.uiImproveSidePanel.SetActive(false);
		}

		public bool IsAnimation()
		{
			return _listMenu.IsAnimation() || _profile.IsAnimation();
		}
	}
}
