using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// サイドパネルのメインメニュー(ステータス・スキル・アイテム・コミュニティ・システム等)
	/// </summary>
	public class ImproveSidePanelMainMenu : ISidePanelMenu, IOverSidePanelListener
	{
		/// <summary>
		/// The values are the button tags given to PushButtonData and received in OnPointerUpMenuButton.
		/// </summary>
		private enum SideMenuIndex
		{
			Status,
			Skill,
			Item,
			WorldMap,
			Friend,
			Party,
			Bond,
			Achieve,
			System,
			Other,
		}

		private FieldMain _field;
		private UIField _uiField;
		private FieldMessageResource _message;

		private ImproveUISidePanelController _sidePanel;

		public ImproveSidePanelMainMenu(FieldMain field, UIField uiField, FieldMessageResource message)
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
			data.PushButtonData((int)SideMenuIndex.Status, SideMenuIcon.General, _message.systemMenuMessage.GetMessage(2));
			data.PushButtonData((int)SideMenuIndex.Skill, SideMenuIcon.General, _message.systemMenuMessage.GetMessage(3));
			data.PushButtonData((int)SideMenuIndex.Item, SideMenuIcon.General, _message.systemMenuMessage.GetMessage(5));
			data.PushButtonData((int)SideMenuIndex.WorldMap, SideMenuIcon.General, _message.systemMenuMessage.GetMessage(211));
			data.PushButtonData((int)SideMenuIndex.Friend, SideMenuIcon.General, _message.systemMenuMessage.GetMessage(9));
			// A panel holds six buttons (SidePanelData): the rest are on a second page behind Other, as the navi menu does
			data.PushButtonData((int)SideMenuIndex.Other, SideMenuIcon.General, _message.systemMenuMessage.GetMessage(222));
			sidePanel.PushPanel(data);
			// the shop banner opens with the menu, as with the navi menu (not in a group battle); the gacha tutorial, waiting at
			// its menu button, guides on to the banner (the field moves it on at the banner's tap)
			if (!_field.fieldContext.groupBattleInfo.IsActive())
			{
				_uiField.uiShopBanner.StartOpenAnimation();
			}
			if (_field.sceneList.IsGachaTutorialRun() && _field.sceneList.gachaTutorial.GetSequence() == GachaTutorialFieldMain.SequenceSideMenu)
			{
				_field.sceneList.gachaTutorial.AttachGuideByTransform(_uiField.uiShopBanner.GetRectTransform());
			}
		}

		private void OpenOther()
		{
			SidePanelData data = new SidePanelData(this);
			data.PushButtonData((int)SideMenuIndex.Party, SideMenuIcon.General, _message.systemMenuMessage.GetMessage(223));
			data.PushButtonData((int)SideMenuIndex.Bond, SideMenuIcon.General, _message.systemMenuMessage.GetMessage(101));
			data.PushButtonData((int)SideMenuIndex.Achieve, SideMenuIcon.General, _message.systemMenuMessage.GetMessage(206));
			data.PushButtonData((int)SideMenuIndex.System, SideMenuIcon.General, _message.systemMenuMessage.GetMessage(102));
			_sidePanel.PushPanel(data);
		}

		public void OnPointerUpMenuButton(ImproveUISidePanel panel, int index)
		{
			if (!_field.IsUIFieldControlEnabled())
			{
				return;
			}
			_sidePanel.GetCurrentSidePanel().TotalizedEnableStatedChanged(false);
			switch ((SideMenuIndex)index)
			{
				case SideMenuIndex.Status:
					_field.sceneDirector.TransitionStatusMenuMode(true);
					break;
				case SideMenuIndex.Skill:
					_field.sceneDirector.TransitionSkillMenuMode();
					break;
				case SideMenuIndex.Item:
					_field.sceneDirector.TransitionItemMenuMode();
					break;
				case SideMenuIndex.WorldMap:
					_field.sceneDirector.TransitionWorldMapMenuMode(true);
					break;
				case SideMenuIndex.Friend:
					// the community menu: the friend list with the bond and party lists beside it (nothing else opens it)
					_field.sceneDirector.TransitionCommunityMenuMode();
					break;
				case SideMenuIndex.Party:
					_field.sceneDirector.TransitionPartyMenuMode(true);
					break;
				case SideMenuIndex.Bond:
					_field.sceneDirector.TransitionBondMenuMode(true, false);
					break;
				case SideMenuIndex.Achieve:
					_field.sceneDirector.TransitionAchieveMenuMode(true);
					break;
				case SideMenuIndex.System:
					_field.sceneDirector.TransitionSystemMenuMode();
					break;
				case SideMenuIndex.Other:
					OpenOther();
					break;
			}
			_uiField.uiShopBanner.StartCloseAnimation();
		}

		public void OnPointerUpMenuBackButton(bool close)
		{
			_sidePanel.PopPanel();
			_sidePanel.TotalizedEnableStatedChanged(true);
			_uiField.uiShopBanner.StartCloseAnimation();
		}

		public void PushOverPanel()
		{
			_uiField.uiShopBanner.StartCloseAnimation();
		}

		public void PopOverPanel()
		{
			if (!_field.fieldContext.groupBattleInfo.IsActive())
			{
				_uiField.uiShopBanner.StartOpenAnimation();
			}
		}
	}
}
