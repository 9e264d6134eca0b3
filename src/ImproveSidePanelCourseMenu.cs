/*
 * Builds a side panel whose buttons depend on the player's active courses, pushes it onto the side
 * panel stack, and sends button presses to scene transitions. Open must run before the pointer
 * handlers, since they use the side panel it stores. The panel is popped by the back button, or by
 * DisableMenuCheck once no course remains.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// サイドパネルのコースメニュー。加入中のコース(快適・おしゃれ)の機能を並べる
	/// </summary>
	public class ImproveSidePanelCourseMenu : ISidePanelMenu
	{
		/// <summary>
		/// These values are the button ids passed to PushButtonData and cast back in
		/// OnPointerUpMenuButton, so the two must stay in step.
		/// </summary>
		private enum SideMenuIndex
		{
			FreeWarp,		// 快適コース
			JobChange,		// 快適コース
			Dresser,		// おしゃれコース
		}

		private FieldMain _field;
		private UIField _uiField;
		private FieldMessageResource _message;

		private ImproveUISidePanelController _sidePanel;
		private SidePanelData _panelData;

		public ImproveSidePanelCourseMenu(FieldMain field, UIField uiField, FieldMessageResource message)
		{
			_field = field;
			_uiField = uiField;
			_message = message;
		}

		public void Open(ImproveUISidePanelController sidePanel)
		{
			_sidePanel = sidePanel;

			_panelData = new SidePanelData(this);
			_panelData.SetIsShowStatus(true);
			// With neither course active, the pushed panel has no buttons.
			if (_field.userData.courseManager.IsCourse(CourseType.Comfortable))
			{
				_panelData.PushButtonData((int)SideMenuIndex.FreeWarp, SideMenuIcon.General, _message.systemMenuMessage.GetMessage(211));
				_panelData.PushButtonData((int)SideMenuIndex.JobChange, SideMenuIcon.General, _message.jobChangeMenuMessage.GetMessage(1));
			}
			if (_field.userData.courseManager.IsCourse(CourseType.Fashion))
			{
				_panelData.PushButtonData((int)SideMenuIndex.Dresser, SideMenuIcon.General, _message.dresserMenuMessage.GetMessage(DresserMsgNo.DRESSER_MENU_TITLE));
			}
			sidePanel.PushPanel(_panelData);
		}

		/// <summary>
		/// 歩行開始時: コースが切れていれば開いているコースメニューを閉じる
		/// </summary>
		public void DisableMenuCheck()
		{
			// Returns early if Open never ran or another panel is on top, so it never pops a panel
			// it did not push.
			if (_sidePanel == null || _panelData == null || !_sidePanel.IsCurrentPanel(_panelData))
			{
				return;
			}
			// The panel is popped only when no course is left at all; losing one of two courses
			// leaves the panel as it was built.
			if (!_field.userData.courseManager.isAnyCourse())
			{
				_sidePanel.PopPanel();
				_sidePanel.TotalizedEnableStatedChanged(true);
			}
		}

		public void OnPointerUpMenuButton(ImproveUISidePanel panel, int index)
		{
			if (!_field.IsUIFieldControlEnabled())
			{
				return;
			}
			// The current panel's controls are switched off before any transition starts, even for
			// an index that matches no case.
			_sidePanel.GetCurrentSidePanel().TotalizedEnableStatedChanged(false);
			switch ((SideMenuIndex)index)
			{
				case SideMenuIndex.FreeWarp:
					_field.sceneDirector.TransitionFreeWarpMenuMode(false);
					break;
				case SideMenuIndex.JobChange:
					_field.sceneDirector.TransitionJobChangeAnywhereMenuMode();
					break;
				case SideMenuIndex.Dresser:
					_field.sceneDirector.TransitionDresserMenu();
					break;
			}
		}

		public void OnPointerUpMenuBackButton(bool close)
		{
			// Pops this menu and re-enables the controls of the side panel whatever close says.
			_sidePanel.PopPanel();
			_sidePanel.TotalizedEnableStatedChanged(true);
		}
	}
}
