/*
 * Builds the "other" side-menu panel and turns its button presses into scene transitions. Open
 * keeps the controller, fills a SidePanelData with one button per available entry, and pushes it
 * as a new panel. The pushed panel then calls back into OnPointerUpMenuButton or
 * OnPointerUpMenuBackButton, and both use the controller stored by Open, so Open must run first.
 */
using UnityEngine;

namespace Briletro
{
	public class ImproveSidePanelSubOtherMenu : ISidePanelMenu
	{
		/// <summary>
		/// Values serve as button tags, not positions: PresentBox is 1 through AlstCard 5. None (0)
		/// is never pushed, so a tag still names its entry when earlier entries were skipped.
		/// </summary>
		private enum SideMenuType
		{
			None = 0,

			PresentBox,
			RaidReward,
			Dictionaly,
			Album,
			AlstCard,
		}

		FieldMain _field;
		FieldMessageResource _message;

		private ImproveUISidePanelController _sidePanel;



		public ImproveSidePanelSubOtherMenu(FieldMain field, FieldMessageResource message)
		{
			_field = field;
			_message = message;
		}








		public void Open(ImproveUISidePanelController sidePanel)
		{
			_sidePanel = sidePanel;

			SidePanelData panelData = new SidePanelData(this);

			// The present box button is always added; the rest are added in enum order only when
			// their condition holds.
			panelData.PushButtonData((int)SideMenuType.PresentBox, SideMenuIcon.General, _message.fieldMessage.GetMessage(10203));
			if (_field.gameConfigData.IsNetworkVersionLater(GameConfigData._VERSION_25))
			{
				panelData.PushButtonData((int)SideMenuType.RaidReward, SideMenuIcon.General, _message.systemMenuMessage.GetMessage(SystemMenuMsgNo.SYSTEM_MENU_MSG_SIDE_MENU_RAID_REWARD_TITLE));
			}
			if (_field.gameConfigData.IsNetworkVersionLater(GameConfigData._VERSION_17))
			{
				panelData.PushButtonData((int)SideMenuType.Dictionaly, SideMenuIcon.General, _message.fishingDictionaryMessage.GetMessage(FishingDictionaryMsgNo.FISH_DICT_ROOT_TITLE));
			}
			if (_field.fieldContext.housingManager.IsActive() == false)
			{
				panelData.PushButtonData((int)SideMenuType.Album, SideMenuIcon.General, _message.systemMenuMessage.GetMessage(SystemMenuMsgNo.SYSTEM_MENU_MSG_SIDE_MENU_ALBUM));
			}

			// Shown only when IsNetworkVersionLater returns true for 9998; its label is a literal,
			// not a message lookup.
			if (_field.gameConfigData.IsNetworkVersionLater(9998))
			{
				panelData.PushButtonData((int)SideMenuType.AlstCard, SideMenuIcon.General, "カード");
			}

			ImproveUISidePanel newPanel = sidePanel.PushPanel(panelData);

			// SelectButton matches by tag, and 0 is None, which no button here carries, so every
			// button starts unselected.
			newPanel.SelectButton(0);
		}




		public void OnPointerUpMenuButton(ImproveUISidePanel panel, int index)
		{
			// Presses are ignored while field UI control is off. Otherwise input on the current
			// panel is switched off before the transition, and OnPointerUpMenuBackButton switches
			// it back on through the controller.
			if (_field.IsUIFieldControlEnabled() == false)
			{
				return;
			}

			// 特定条件で入力を防ぐ。 isMapLoading
			_sidePanel.GetCurrentSidePanel().TotalizedEnableStatedChanged(false);

			switch ((SideMenuType)index)
			{
			case SideMenuType.PresentBox:
				{
					_field.sceneDirector.TransitionPresentBoxMenuMode(true);
				}
				break;
			case SideMenuType.RaidReward:
				{
					_field.sceneDirector.TransitionRaidRewardMenuMode(true, 0);
				}
				break;
			case SideMenuType.Dictionaly:
				{
					_field.sceneDirector.TransitionDictionarySelectMode(true);
				}
				break;
			case SideMenuType.Album:
				{
					_field.sceneDirector.TransitionAlbumMode();
				}
				break;
			case SideMenuType.AlstCard:
				{
					_field.sceneDirector.TransitionAlstCardMenuMode();
				}
				break;
			}
		}

		public void OnPointerUpMenuBackButton(bool close)
		{
			_sidePanel.PopPanel();

			_sidePanel.TotalizedEnableStatedChanged(true);
		}
	}
}
