/*
 * Builds the field's main side menu and routes its button presses to the matching field modes.
 * Open stores the side panel controller, which every later callback uses, so it must run first. It
 * then pushes a panel with buttons keyed by SideMenuIndex, where Blacksmith appears only once a
 * given quest's clear bit is set. If a tutorial is running, Open points that tutorial's guide at
 * one button. The shop banner opens with the menu unless a group battle is active, closes when a
 * button, the back button or an over panel takes over, and reopens when the over panel is popped.
 */
using UnityEngine;

namespace Briletro
{
	public class ImproveSidePanelNaviMenu : ISidePanelMenu, IOverSidePanelListener
	{
		/// <summary>
		/// Each value is passed explicitly as a button index in Open and cast back in
		/// OnPointerUpMenuButton, so leaving out Blacksmith does not shift the index of Other.
		/// </summary>
		private enum SideMenuIndex
		{
			Navi,
			ItemSynthesis,
			PartnerPresent,				// Present左サイドメニュー
			PartnerBuildup,				// Training左サイドメニュー
			Blacksmith,
			Other,
		}

		private FieldMain _field;
		private UIField _uiField;
		private FieldMessageResource _message;

		/// <summary>
		/// Assigned in Open rather than in the constructor, and dereferenced by every callback.
		/// </summary>
		private ImproveUISidePanelController _sidePanel;

		public ImproveSidePanelNaviMenu(FieldMain field, UIField uiField, FieldMessageResource message)
		{
			_field = field;
			_uiField = uiField;
			_message = message;
		}

		public void Open(ImproveUISidePanelController sidePanel)
		{
			_sidePanel = sidePanel;

			SidePanelData data = new SidePanelData(this);
			data.SetOverListener(this);
			data.SetIsShowStatus(true);
			data.PushButtonData((int)SideMenuIndex.Navi, SideMenuIcon.General, _message.fieldMessage.GetMessage(10202));
			data.PushButtonData((int)SideMenuIndex.ItemSynthesis, SideMenuIcon.General, _message.systemMenuMessage.GetMessage(SystemMenuMsgNo.SYSTEM_MENU_MSG_SIDE_MENU_ITEM_SYNTHESIS));
			data.PushButtonData((int)SideMenuIndex.PartnerPresent, SideMenuIcon.General, _message.systemMenuMessage.GetMessage(SystemMenuMsgNo.SYSTEM_MENU_MSG_SIDE_MENU_PRESENT));
			data.PushButtonData((int)SideMenuIndex.PartnerBuildup, SideMenuIcon.General, _message.systemMenuMessage.GetMessage(SystemMenuMsgNo.SYSTEM_MENU_MSG_SIDE_MENU_PARTNER_BUILD_UP_2));
			// The Blacksmith button is pushed only when this master quest's clear bit is set in
			// the save data.
			QuestData quest = _field.masterDatas.masterQuestData.GetById(65);
			if (_field.saveData.IsQuestComplete(quest.clearBitNum))
			{
				data.PushButtonData((int)SideMenuIndex.Blacksmith, SideMenuIcon.General, _message.systemMenuMessage.GetMessage(SystemMenuMsgNo.SYSTEM_MENU_MSG_SIDE_MENU_BLACKSMITH_TITLE));
			}
			data.PushButtonData((int)SideMenuIndex.Other, SideMenuIcon.General, _message.systemMenuMessage.GetMessage(SystemMenuMsgNo.SYSTEM_MENU_MSG_SIDE_MENU_SUB_MENU_OTHER));
			// In the auto-run tutorial branch the panel is fetched again from the controller,
			// while the other branches use the panel returned here.
			ImproveUISidePanel panel = sidePanel.PushPanel(data);

			// Only the first matching tutorial gets a guide. The auto-run quest tutorial leaves
			// every button usable, while the other branches disable the whole panel and then
			// re-enable just the guided button.
			if (_field.questAutoRunTutorial != null)
			{
				panel = _sidePanel.GetCurrentSidePanel();
				ImproveUISideMenuButton button = panel.GetMenuButton((int)SideMenuIndex.Navi);
				_field.questAutoRunTutorial.GetContext().AttachGuideByTransform(button.GetTransform());
			}
			else if (_field.sceneList.IsQuestMenuTutorialRun())
			{
				ImproveUISideMenuButton button = panel.GetMenuButton((int)SideMenuIndex.Navi);
				_field.sceneList.questMenuTutorial.GetContext().AttachGuideByTransform(button.GetTransform());
				panel.SetEnableControl(false);
				button.SetEanbleControl(true);
			}
			else if (_field.sceneList.IsItemSynthesisTutorialRun() || _field.sceneList.IsPartnerPresentRun())
			{
				ImproveUISideMenuButton button = panel.GetMenuButton((int)SideMenuIndex.ItemSynthesis);
				_field.sceneList.itemSynthesisTutorial.AttachGuideByTransform(button.GetTransform());
				panel.SetEnableControl(false);
				button.SetEanbleControl(true);
			}
			else if (_field.sceneList.IsPresentTutorialRun())
			{
				ImproveUISideMenuButton button = panel.GetMenuButton((int)SideMenuIndex.PartnerPresent);
				_field.sceneList.presentTutorial.AttachGuideByTransform(button.GetTransform());
				panel.SetEnableControl(false);
				button.SetEanbleControl(true);
			}
			// The return comes after the tutorial setup, so a group battle suppresses only the
			// banner animation.
			if (_field.fieldContext.groupBattleInfo.IsActive())
			{
				return;
			}
			_uiField.uiShopBanner.StartOpenAnimation();
		}

		public void OnPointerUpMenuButton(ImproveUISidePanel panel, int index)
		{
			// Presses are dropped while field UI control is off, so no mode transition or banner
			// change happens.
			if (!_field.IsUIFieldControlEnabled())
			{
				return;
			}
			// The current panel is disabled before any transition, including when Other opens the
			// sub menu.
			_sidePanel.GetCurrentSidePanel().TotalizedEnableStatedChanged(false);
			switch ((SideMenuIndex)index)
			{
				case SideMenuIndex.Navi:
					_field.sceneDirector.TransitionQuestMenuMode(true);
					break;
				case SideMenuIndex.PartnerPresent:
					_field.sceneDirector.TransitionPartnerPresentMenuMode();
					break;
				case SideMenuIndex.PartnerBuildup:
					_field.sceneDirector.TransitionPartnerBuildUpMode();
					break;
				case SideMenuIndex.ItemSynthesis:
					_field.sceneDirector.TransitionItemSynthesisMenuMode();
					break;
				case SideMenuIndex.Blacksmith:
					_field.sceneDirector.TransitionBlacksmithMode(true,
						0,
						0,
						BlackSmithBootType.BuildUp);
					break;
				case SideMenuIndex.Other:
					// The sub menu is pushed onto the same controller, and the banner still closes
					// below.
					ImproveSidePanelSubOtherMenu menu = new ImproveSidePanelSubOtherMenu(_field, _message);
					menu.Open(_sidePanel);
					break;
			}
			_uiField.uiShopBanner.StartCloseAnimation();
		}

		public void OnPointerUpMenuBackButton(bool close)
		{
			// Pops this menu and re-enables the controller, then moves an auto-run guide back to
			// the controller's sub menu button.
			_sidePanel.PopPanel();
			_sidePanel.TotalizedEnableStatedChanged(true);
			if (_field.questAutoRunTutorial != null)
			{
				_field.questAutoRunTutorial.GetContext().AttachGuideByTransform(_sidePanel.GetSubMenuButton().GetTransform());
			}
			_uiField.uiShopBanner.StartCloseAnimation();
		}

		/// <summary>
		/// Runs when another panel is pushed over this one. The guide is detached here and
		/// reattached to the Navi button in PopOverPanel.
		/// </summary>
		public void PushOverPanel()
		{
			if (_field.questAutoRunTutorial != null)
			{
				_field.questAutoRunTutorial.GetContext().DetachGuide();
			}
			_uiField.uiShopBanner.StartCloseAnimation();
		}

		public void PopOverPanel()
		{
			if (_field.questAutoRunTutorial != null)
			{
				ImproveUISidePanel panel = _sidePanel.GetCurrentSidePanel();
				ImproveUISideMenuButton button = panel.GetMenuButton((int)SideMenuIndex.Navi);
				_field.questAutoRunTutorial.GetContext().AttachGuideByTransform(button.GetTransform());
			}
			if (_field.fieldContext.groupBattleInfo.IsActive())
			{
				return;
			}
			_uiField.uiShopBanner.StartOpenAnimation();
		}
	}
}
