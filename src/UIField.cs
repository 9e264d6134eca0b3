/*
 * Holds the field screen's overlay parts and drives them together as one UIBase. createField
 * builds the side panel, shop banner and icon, icon menu, assistant window and both exit buttons,
 * and takes over the touch panel the field already owns. updateNormal ticks the parts that need
 * per-frame work, and destroyObjects destroys them and clears each reference. startFullScreen and
 * stopFullScreen hide and restore the parts around full-screen menus. They share _sidePanelHidden,
 * so a side-menu screen opened over another menu brings the side panel back. _targetMenuVisible
 * remembers the last showTargetMenu choice so that restoring the parts does not undo it.
 */
using UnityEngine;

namespace Briletro
{
	// フィールド画面の UI をまとめて持つ (サイドパネル、ショップ、ミニマップ、対象メニュー...)
	public class UIField : UIBase
	{
		public ImproveUISidePanelController uiImproveSidePanel;
		public LegacyUIFieldTouchPanel uiFieldCharacterManager;
		public LegacyUIShopBanner uiShopBanner;
		public LegacyUIShopIcon uiShopIcon;
		public LegacyUIFieldIconMenu uiIconMenu;
		public UIFieldMiniMap uiMiniMap = new UIFieldMiniMap();
		/// <summary>
		/// The group finder parts are built together with this object, not in createField, so
		/// updateNormal and destroyObjects call them without null checks; their own Create fills in
		/// the screen parts later.
		/// </summary>
		public UIGroupFinderStateInfo uiGroupFinderStateInfo = new UIGroupFinderStateInfo();
		public UIGroupFinderExitButton uiGroupFinderExitButton = new UIGroupFinderExitButton();
		// ダンジョンの階層から出るボタン (FieldMain が出す)
		public LegacyUIRawImageButton uiDungeonExitButton;
		public UIFieldAssistant uiAssistantPopWindow;
		public UIReceiveAssistantInfoMessage uiFieldAssistantMessage;

		// クエストイベントのマップにいる間 true
		public bool IsQuestEvent { get; set; }

		/// <summary>
		/// Starts true so the target menu is allowed by default; SetPartsActive ANDs it with the
		/// parts' state, so leaving a full-screen menu does not reopen a menu that
		/// showTargetMenu(false) switched off.
		/// </summary>
		private bool _targetMenuVisible = true;
		private bool _autoRunButtonVisible;
		private bool _cameraSnapMenuOpen;
		// 全画面のメニューが開いたときにサイドパネルを隠した (閉じるときに戻す: 閉じ方がサイドメニューからのものでも)
		private bool _sidePanelHidden;

		public UIField(UICanvas uiCanvas) : base(uiCanvas)
		{
		}

		// 助っ人に決まったときの知らせ (最初のマッチングで作る。数え終わると呼んだプレイヤーのところへ移る)
		public UIReceiveAssistantInfoMessage ShowAssistantMessage(FieldMain field, Message message)
		{
			// Built once on the first call and reused afterwards; later calls only resume the same
			// window, so the field and message passed then are not applied to it.
			if (uiFieldAssistantMessage == null)
			{
				uiFieldAssistantMessage = new UIReceiveAssistantInfoMessage(uiCanvas, message, field);
				addOptionalUIAndInstantiate(uiFieldAssistantMessage);
			}
			uiFieldAssistantMessage.resume();
			return uiFieldAssistantMessage;
		}

		/// <summary>
		/// Needs field.saveData, masterDatas, fieldContext and uiTouchPanel to be set already; the
		/// touch panel is the field's own object, which is why destroyObjects never destroys it.
		/// </summary>
		public void createField(FieldMain field, FieldMessageResource message, LegacyUICreator uiCreator)
		{
			RectTransform parent = uiCanvas.canvasTransform;
			uiImproveSidePanel = new ImproveUISidePanelController(uiCanvas, this, message, field, field.saveData, uiCreator);
			uiShopBanner = new LegacyUIShopBanner(parent, uiCreator, field.saveData);
			// 今の時刻に出すバナー (表のないときはガチャのバナー 1 つ)
			uiShopBanner.UpdateBannerList(field.masterDatas.masterShopBannerData, field.fieldContext.serverDateTime.Ticks);
			uiShopIcon = new LegacyUIShopIcon(parent, uiCreator);
			uiIconMenu = new LegacyUIFieldIconMenu(parent, uiCreator);
			uiAssistantPopWindow = new UIFieldAssistant(message);
			uiFieldCharacterManager = field.uiTouchPanel;
			uiGroupFinderStateInfo.Create(field, message, uiCreator);
			// Both exit buttons come from CreateExitButton at the same spot and start hidden; the
			// group finder one is labelled with the quest exit confirmation text.
			uiGroupFinderExitButton.button = CreateExitButton(message.groupFinderMenuMessage.GetMessage(GroupFinderMenuMessage.QUEST_EXIT_CONFIRM), uiCreator);
			uiDungeonExitButton = CreateExitButton(message.fieldMessage.GetMessage(FieldMessage.DUNGEON_EXIT_BUTTON), uiCreator);
		}

		// マッチング待ち表示の上に出す出口のボタン (はじめは隠す)
		private static LegacyUIRawImageButton CreateExitButton(string text, LegacyUICreator uiCreator)
		{
			// A bottom offset of 185 is 60 above the 125 that UIGroupFinderStateInfo.Create uses,
			// so this 56-tall button sits just above the matching state button.
			LegacyUIRawImageButton button = UIGroupFinderStateInfo.CreateButton(uiCreator, 185);
			button.SetText(text);
			button.SetActive(false);
			return button;
		}

		override protected void destroyObjects()
		{
			if (uiImproveSidePanel != null)
			{
				uiImproveSidePanel.Destroy();
				uiImproveSidePanel = null;
			}
			if (uiShopBanner != null)
			{
				uiShopBanner.Destroy();
				uiShopBanner = null;
			}
			if (uiShopIcon != null)
			{
				uiShopIcon.Destroy();
				uiShopIcon = null;
			}
			if (uiIconMenu != null)
			{
				uiIconMenu.Destroy();
				uiIconMenu = null;
			}
			if (uiAssistantPopWindow != null)
			{
				uiAssistantPopWindow.Destroy();
				uiAssistantPopWindow = null;
			}
			// These two objects are never null; their own Destroy checks the button it holds.
			uiGroupFinderStateInfo.Destroy();
			uiGroupFinderExitButton.Destroy();
			if (uiDungeonExitButton != null)
			{
				uiDungeonExitButton.Destroy();
				uiDungeonExitButton = null;
			}
		}

		/// <summary>
		/// Only the parts with per-frame logic are ticked here; the group finder's Update is where
		/// a press on its button sends the entry cancel.
		/// </summary>
		protected override void updateNormal()
		{
			if (uiImproveSidePanel != null)
			{
				uiImproveSidePanel.Update();
			}
			if (uiShopBanner != null)
			{
				uiShopBanner.Update();
			}
			if (uiShopIcon != null)
			{
				uiShopIcon.Update();
			}
			uiGroupFinderStateInfo.Update();
		}

		// 対象 (他のキャラクター) をタップしたときのメニューを出すか
		public void showTargetMenu(bool show)
		{
			// The flag is stored even while the menu does not exist, so the choice still holds the
			// next time SetPartsActive runs.
			_targetMenuVisible = show;
			if (uiFieldCharacterManager != null && uiFieldCharacterManager.uiFieldTargetMenu != null)
			{
				uiFieldCharacterManager.uiFieldTargetMenu.setShowFlag(show);
			}
		}

		// フルスクリーンのメニューが開いた: フィールドの部品を隠す (サイドメニューからならサイドパネルは残す)
		public void startFullScreen(bool isSideMenu)
		{
			// While suspended nothing changes, including the _sidePanelHidden bookkeeping.
			if (getSuspendFlag())
			{
				return;
			}
			SetPartsActive(false);
			// サイドメニューの画面はサイドパネルに乗る: 先に開いた画面が隠していれば出し直す
			if ((!isSideMenu || _sidePanelHidden) && uiImproveSidePanel != null)
			{
				uiImproveSidePanel.SetActive(isSideMenu);
				_sidePanelHidden = !isSideMenu;
			}
		}

		public void stopFullScreen(bool isSideMenu)
		{
			if (getSuspendFlag())
			{
				return;
			}
			SetPartsActive(true);
			// Mirrors startFullScreen: closing a normal menu always shows the panel again, while
			// closing a side menu does so only if an earlier menu had hidden it.
			if ((!isSideMenu || _sidePanelHidden) && uiImproveSidePanel != null)
			{
				// shown again, it takes input again (a menu may have disabled it before it closed)
				uiImproveSidePanel.SetActive(true);
				uiImproveSidePanel.TotalizedEnableStatedChanged(true);
				_sidePanelHidden = false;
			}
		}

		// 出口のボタンは歩行に戻ると FieldMain が出し直す
		private void SetPartsActive(bool active)
		{
			if (uiShopIcon != null)
			{
				uiShopIcon.SetActive(active);
			}
			// Both exit buttons are switched off under the dungeon button's null check, since
			// createField makes them together; nothing here turns them back on.
			if (!active && uiDungeonExitButton != null)
			{
				uiGroupFinderExitButton.button.SetActive(false);
				uiDungeonExitButton.SetActive(false);
			}
			if (uiFieldCharacterManager != null && uiFieldCharacterManager.uiFieldTargetMenu != null)
			{
				// Shown only while the parts are active and showTargetMenu last allowed it.
				uiFieldCharacterManager.uiFieldTargetMenu.setShowFlag(active && _targetMenuVisible);
			}
		}

		public void ShowAutoRunButton()
		{
			_autoRunButtonVisible = true;
		}

		public void HideAutoRunButton()
		{
			_autoRunButtonVisible = false;
		}

		public void CloseCameraSnapMenu()
		{
			_cameraSnapMenuOpen = false;
		}
	}
}
