/*
 * Builds and owns the status menu's UI pieces. Init creates the always-shown parts and records
 * each party member's field position, rotation and scale. Destroy puts those back and tears down
 * every piece that exists, nulling each field so a second Destroy skips it. The equip windows are
 * public fields set from outside, so each method null-checks them. Each popup creator replaces its
 * field and registers the new popup with the global UI manager.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// ステータスメニューの画面部品。StatusMenuMain と各ステートが共有し、装備関係の
	/// ウィンドウは初めて開くときに各ステートが作る
	/// </summary>
	public class StatusMenuUI
	{
		public LegacyUIFullScreenMenuBG bg;
		/// <summary>
		/// Created with the object and never nulled, so methods use it without a null check.
		/// </summary>
		public LegacyUICharacterLoadAndGesture characterLoadAndGesture = new LegacyUICharacterLoadAndGesture();
		public UICharacterSelectMenu uiCharacterSelect;
		public UIProfileWindow uiProfileWindow;
		public UIMoneyHeader uiMoneyHeader;
		public LegacyUIRawImageButton courseButton;
		public LegacyUIRawImageButton visibleHeadButton;

		public UIEquipPartsMenu uiEquipPartsMenu;
		public UISubEquipMenu uiSubEquipMenu;
		public UIEquipStatusMenu uiEquipStatusMenu;
		public UIEquipAdjustWindow uiEquipAdjustWindow;
		public UIEquipItemListMenu uiEquipItemListWindow;
		public UIEquipTemplateMenu uiEquipTemplateMenu;
		public LegacyUIRawImageButton equipTemplateButton;

		public UIPopupWindow okPopup;
		public UIPopupWindow noYesPopup;
		public UIPopupWindow uiInputNumberPopup;
		public UIPopupWindow uiMoodMessageWindow;

		private UICanvas _uiCanvas;
		private StatusMenuContext _context;
		private LegacyUICreator _uiCreator;

		public StatusMenuUI(UICanvas uiCanvas, StatusMenuContext context, LegacyUICreator uiCreator)
		{
			_uiCanvas = uiCanvas;
			_context = context;
			_uiCreator = uiCreator;
		}

		// 常に出ている部品を作る (キャラ選択・プロフィール・所持金・ボタン)
		public void Init()
		{
			// Canvas order and camera are set before the store data and drag area are attached.
			characterLoadAndGesture.Init(_uiCanvas.getOrderInLayer(), _uiCanvas.getWorldCamera());
			characterLoadAndGesture.characterStoreDatas = CreateCharacterStoreDatas();
			// The drag area is parented to the canvas and fed the model gesture, and Destroy
			// removes its GameObject.
			characterLoadAndGesture.modelDragArea = _uiCreator.CreateGestureView(_uiCanvas.canvasTransform, characterLoadAndGesture.modelAreaGesture);

			RectTransform parent = _uiCanvas.canvasTransform;
			uiCharacterSelect = new UICharacterSelectMenu(parent, _context, _uiCreator);
			uiProfileWindow = new UIProfileWindow(parent, _context, _uiCreator);
			uiMoneyHeader = new UIMoneyHeader(parent, _uiCreator, _context.userData.inventory);

			courseButton = new LegacyUIRawImageButton(_uiCreator);
			courseButton.SetParent(parent);
			// The course button starts hidden, while the visible-head button keeps its default
			// state.
			courseButton.SetActive(false);

			visibleHeadButton = new LegacyUIRawImageButton(_uiCreator);
			visibleHeadButton.SetParent(parent);
		}

		// パーティ全員分の表示初期化フラグと、フィールドでの位置・向き・大きさ
		private LegacyUICharacterStoreData[] CreateCharacterStoreDatas()
		{
			// One entry per saved character, in saveData order, and an empty party gives an empty
			// array.
			LegacyUICharacterStoreData[] datas = new LegacyUICharacterStoreData[_context.saveData.characterDatas.Length];
			for (int i = 0; i < datas.Length; i++)
			{
				datas[i] = new LegacyUICharacterStoreData();
				datas[i].characterId = _context.saveData.characterDatas[i].id;
				datas[i].character = _context.characterManager.GetUserById(datas[i].characterId);
				// A character not found on the field keeps default pose values, and Destroy skips
				// it on restore because character stays null.
				if (datas[i].character != null) { datas[i].position = datas[i].character.Position; datas[i].rotation = datas[i].character.Rotation; datas[i].scale = datas[i].character.GetScale(); }
			}
			return datas;
		}

		/// <summary>
		/// bg and the money header may not exist yet, so both are checked before the model area is
		/// resized.
		/// </summary>
		public void LocateObjects()
		{
			if (bg != null)
			{
				bg.LocateObjects();
			}
			if (uiMoneyHeader != null)
			{
				uiMoneyHeader.CalledChangedScreenSize();
			}
			characterLoadAndGesture.Resize();
		}

		/// <summary>
		/// Only these five parts are told of the enable change, and layout is then redone.
		/// </summary>
		public void TotalizedEnableStatedChanged(bool enable)
		{
			if (uiCharacterSelect != null) uiCharacterSelect.TotalizedEnableStatedChanged(enable);
			if (uiProfileWindow != null) uiProfileWindow.TotalizedEnableStatedChanged(enable);
			if (uiMoneyHeader != null) uiMoneyHeader.TotalizedEnableStatedChanged(enable);
			if (uiEquipItemListWindow != null) uiEquipItemListWindow.TotalizedEnableStatedChanged(enable);
			if (uiEquipTemplateMenu != null) uiEquipTemplateMenu.TotalizedEnableStatedChanged(enable);
			LocateObjects();
		}

		/// <summary>
		/// Title and message come from the caller, and the button label comes from the common
		/// messages.
		/// </summary>
		public void CreateOkPopup(string title, string message)
		{
			okPopup = UIPopupWindow.createNewPopupWindowWithOK(title, message, _context.message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
			UIGlobal.uiManager.instantiateAndAdd(okPopup);
		}

		public void CreateNoYesPopup(string title, string message)
		{
			noYesPopup = UIPopupWindow.createNewPopupWindowWithNoYes(title, message, _context.message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_NO), _context.message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_YES));
			UIGlobal.uiManager.instantiateAndAdd(noYesPopup);
		}

		public void CreateInputText(string title, string message, string initText, int lengthMax)
		{
			uiMoodMessageWindow = UIPopupWindow.createNewPopupWindowWithForInputText(title, message, _context.message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_CANCEL), _context.message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_ENTER));
			// The length cap and initial text are set before the window is added to the UI
			// manager.
			uiMoodMessageWindow.getUIInputText().setEditLength(lengthMax);
			uiMoodMessageWindow.getUIInputText().setText(initText);
			UIGlobal.uiManager.instantiateAndAdd(uiMoodMessageWindow);
		}

		public void CreateInputNumber(string title, string message, int min, int max)
		{
			uiInputNumberPopup = UIPopupWindow.createNewPopupWindowForInputNumber(_uiCanvas, title, message, _context.message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_CANCEL), _context.message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_ENTER));
			uiInputNumberPopup.setInputedNumberLimit(min, max);
			// The input starts at the lower limit, so min 1 and max 10 show 1.
			uiInputNumberPopup.setInputedNumber(min);
			UIGlobal.uiManager.instantiateAndAdd(uiInputNumberPopup);
		}

		public void Destroy()
		{
			// 表示に使ったフィールドのキャラを元の位置・向き・大きさへ戻す
			foreach (LegacyUICharacterStoreData data in characterLoadAndGesture.characterStoreDatas ?? new LegacyUICharacterStoreData[0])
			{
				if (data.character != null) { data.character.Position = data.position; data.character.Rotation = data.rotation; data.character.SetScale(data.scale); }
			}
			if (bg != null) { bg.Destroy(); bg = null; }
			// DestroyImmediate removes the drag area's GameObject at once, and the reference is
			// then cleared.
			if (characterLoadAndGesture.modelDragArea != null) { Object.DestroyImmediate(characterLoadAndGesture.modelDragArea.gameObject); characterLoadAndGesture.modelDragArea = null; }
			if (uiCharacterSelect != null) { uiCharacterSelect.Destroy(); uiCharacterSelect = null; }
			if (uiProfileWindow != null) { uiProfileWindow.Destroy(); uiProfileWindow = null; }
			if (uiMoneyHeader != null) { uiMoneyHeader.Destroy(); uiMoneyHeader = null; }
			if (courseButton != null) { courseButton.Destroy(); courseButton = null; }
			if (visibleHeadButton != null) { visibleHeadButton.Destroy(); visibleHeadButton = null; }
			if (uiEquipPartsMenu != null) { uiEquipPartsMenu.Destroy(); uiEquipPartsMenu = null; }
			if (uiSubEquipMenu != null) { uiSubEquipMenu.Destroy(); uiSubEquipMenu = null; }
			if (uiEquipStatusMenu != null) { uiEquipStatusMenu.Destroy(); uiEquipStatusMenu = null; }
			if (uiEquipAdjustWindow != null) { uiEquipAdjustWindow.Destroy(); uiEquipAdjustWindow = null; }
			if (uiEquipItemListWindow != null) { uiEquipItemListWindow.Destroy(); uiEquipItemListWindow = null; }
			if (uiEquipTemplateMenu != null) { uiEquipTemplateMenu.Destroy(); uiEquipTemplateMenu = null; }
			if (equipTemplateButton != null) { equipTemplateButton.Destroy(); equipTemplateButton = null; }
		}
	}
}
