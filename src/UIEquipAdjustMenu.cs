/*
 * Provides an editor for the position, rotation and scale offsets of a character's head or
 * accessory equipment, with three tabs that share one set of three sliders. Open copies the item's
 * stored offsets into the working state. Update is polled each frame: it reads the sliders,
 * applies changes to the character's model, and handles the sync, tab and reset buttons. Close
 * writes any changed offsets back to the item and the save data and sends them to the server.
 * Values are kept in three forms: the opening values, the values on the model, and slider-unit
 * copies that the active tab's sliders show.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Briletro {
	public class UIEquipAdjustMenu {

		private const float TabWidth = 180;
		private const float TabHeight = 64;
		private const float Width = 540;
		private const float Height = 630;
		/// <summary>
		/// Sliders store integers at ten times the shown value, which gives one decimal place.
		/// GetSliderValue divides by this factor and SetSlider multiplies the ranges by it.
		/// </summary>
		private const int SliderScale = 10;
		private const int SliderNum = 3;
		private const int DefaultSyncButtonIndex = -1;


		private StatusMenuContext _context;

		private LegacyUIRawImage _baseImage;

		/// <summary>
		/// Holds one button for each TabType below Max, indexed by the enum value, so the enum
		/// order is the tab order from left to right.
		/// </summary>
		private LegacyUIRawImageButton[] _tabButtons = new LegacyUIRawImageButton[(int)TabType.Max];

		private LegacyUIEquipItemAdjustSlider[] _sliders = new LegacyUIEquipItemAdjustSlider[SliderNum];
		/// <summary>
		/// Holds one sync toggle for each slider axis, shown only on the Scale tab. _isSyncs[i]
		/// records whether axis i follows changes made to another synced axis.
		/// </summary>
		private LegacyUIRawImageButton[] _buttons = new LegacyUIRawImageButton[SliderNum];
		private LegacyUIRawImageButton _decisionButton;
		private LegacyUIRawImageButton _resetButton;
		private LegacyUIRawImageButton _allResetButton;
		private bool[] _isSyncs = new bool[SliderNum];

		private TabType _tabType;

		//アクセアジャストバフ用
		private Character _currentCharacter;
		private UIEquipPartsMenuItemData _currentItemData;
		/// <summary>
		/// Offsets as they were when Open ran. The reset button returns to these values, and it is
		/// shown only while the current values differ from them.
		/// </summary>
		private Vector3 _prevAcceAdjustPos;
		private Vector3 _prevAcceAdjustRot;
		private Vector3 _prevAcceAdjustScale;
		/// <summary>
		/// Offsets applied to the model: position in model units, rotation as Euler degrees, and
		/// scale as a factor.
		/// </summary>
		private Vector3 _currentAcceAdjustPos;
		private Vector3 _currentAcceAdjustRot;
		private Vector3 _currentAcceAdjustScale;
		/// <summary>
		/// Targets for the reset-all button, which applies only the one that matches the active
		/// tab.
		/// </summary>
		private Vector3 _defaultAcceAdjustPos = Vector3.zero;
		private Vector3 _defaultAcceAdjustRot = Vector3.zero;
		private Vector3 _defaultAcceAdjustScale = Vector3.one;
		/// <summary>
		/// The same offsets in slider display units: position times 500 (0.1 becomes 50), rotation
		/// unchanged in degrees, and scale as a percentage (1.0 becomes 100).
		/// </summary>
		private Vector3 _currentAcceAdjustPosSlider;
		private Vector3 _currentAcceAdjustRotSlider;
		private Vector3 _currentAcceAdjustScaleSlider;

		public OnPointerUpFilterButtonCallBack pointerUpFilterButtonCallBack;
		public delegate void OnPointerUpFilterButtonCallBack();

		public enum TabType : int {
			Position = 0,
			Rotation = 1,
			Scale = 2,
			Max = 3,
		}

		/// <summary>
		/// Every control is parented to _baseImage, so it has to be built first. The whole menu
		/// stays hidden until Open.
		/// </summary>
		public UIEquipAdjustMenu(RectTransform parent, StatusMenuContext context, LegacyUICreator uiCreator) {
			_context = context;

			UnityEngine.Object resource = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);

			_baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_baseImage.SetParent(parent);
			_baseImage.SetAnchor(RectTransformAnchor.Bottom);
			_baseImage.SetImage(resource);
			_baseImage.SetUVPixel(426, 290, 16, 10);
			_baseImage.SetNinePatchBorder(8f, 0, 8f, 8f);
			_baseImage.SetColor(UIGlobal.IMAGE_COLOR_BLACK);
			_baseImage.SetAlphaColor(0.75f);
			_baseImage.SetActive(false);

			// ウィンドウのボタン
			CreateWindowButtons(uiCreator);

			// タブ
			CreateTabs(uiCreator);

			// スライダー
			CreateSliders(uiCreator);

			// 同時調整するかどうかのボタン
			CreateButtons(uiCreator);

			// Height includes the tab strip, which SetSize subtracts.
			SetSize(Width, Height);
			LocateObjects();
		}

		/// <summary>
		/// Only the base image is destroyed here; all the other controls were created under its
		/// transform.
		/// </summary>
		public void Destroy() {
			if (_baseImage != null) {
				_baseImage.Destroy();
				_baseImage = null;
			}
		}

		/// <summary>
		/// Does nothing until Open has set a character. Slider edits are applied to the model
		/// before the sliders run their own Update.
		/// </summary>
		public void Update() {
			if (_currentCharacter == null) {
				return;
			}

			UpdateAcceAdjust();

			// スライダーの数値を更新
			for (int i = 0; i < _sliders.Length; i++) {
				_sliders[i].Update();
			}

			// 同時調整するかどうかのボタン
			for (int i = 0; i < _buttons.Length; i++) {
				// 有効なボタンが押されたら
				if (_buttons[i].gameObject.activeSelf && _buttons[i].GetPushedFlag()) {
					if (!_isSyncs[i]) {
						SoundManager.PlaySE(1004);
						_buttons[i].baseImage.SetUVPixel(568, 88, 56, 56);
						_isSyncs[i] = true;
					} else {
						SoundManager.PlaySE(1001);
						_buttons[i].baseImage.SetUVPixel(512, 88, 56, 56);
						_isSyncs[i] = false;
					}
					break;
				}
			}

			// タブ切り替え
			for (int i = 0; i < _tabButtons.Length; i++) {
				// Pressing the tab that is already selected is ignored, so ChangeTab does not run
				// again and the sync toggles are not cleared.
				if (_tabType != (TabType)i && _tabButtons[i].GetPushedFlag()) {
					SoundManager.PlaySE(1004);
					ChangeTab((TabType)i);
					break;
				}
			}

			// Reset brings back all three opening vectors and hides itself, since nothing differs
			// afterwards.
			if (_resetButton.GetPushedFlag()) {
				SoundManager.PlaySE(1004);
				RestoreAcceAdjust();

				_resetButton.SetEnableControl(false);
				_resetButton.SetActive(false);

			} else if (_allResetButton.GetPushedFlag()) {
				SoundManager.PlaySE(1004);
				// Reset-all restores defaults only for the active tab's vector. It always shows
				// the reset button, so the opening values can be brought back even if nothing
				// changed.
				DefaultAcceAdjust();

				_resetButton.SetEnableControl(true);
				_resetButton.SetActive(true);
			}

		}

		/// <summary>
		/// The base image's visibility is the menu's open state.
		/// </summary>
		public bool IsActive() {
			return _baseImage.IsActive();
		}

		public void SetSize(float width, float height) {
			// The base image is shortened by TabHeight so the tab strip fits within the given
			// height; a height of 630 becomes 566.
			_baseImage.SetSize(width, height - TabHeight);
			LocateObjects();
		}

		public void SetPosition(float x, float y) {
			_baseImage.SetPosition(x, y);
			LocateObjects();
		}

		private void LocateObjects() {
			for (int i = 0; i < _tabButtons.Length; i++) {
				// Tabs sit side by side, centred on the anchor: x is -180, 0 and 180, and y is
				// half the tab height.
				_tabButtons[i].SetPosition(i * TabWidth - TabWidth, _tabButtons[i].GetSize().y * 0.5f);
			}

			_baseImage.SetPosition(0, _baseImage.GetSize().y * 0.5f);

			float offsetY = 20f;
			// スライダー
			for (int i = 0; i < _sliders.Length; i++) {
				// Rows are 136 apart; with the 20 offset, the sliders land at y -90, -226 and
				// -362.
				_sliders[i].SetPosition2(0, -(110 + (i * 136)) + offsetY);
			}
			// ボタン
			for (int i = 0; i < _buttons.Length; i++) {
				// Each sync button sits 65 above its slider's row at x 150, giving y -25, -161 and
				// -297.
				_buttons[i].SetPosition(150f, -(110 + (i * 136) - 65) + offsetY);
			}
		}

		/// <summary>
		/// Only the tabs are affected; the sliders and the window buttons keep their state.
		/// </summary>
		public void SetEnableControl(bool b) {
			for (int i = 0; i < _tabButtons.Length; i++) {
				_tabButtons[i].SetEnableControl(b);
			}
		}

		public void SetEnableControlReserve(bool b) {
			for (int i = 0; i < _tabButtons.Length; i++) {
				_tabButtons[i].SetEnableControlReserve(b);
			}
		}

		public void SetCurrentCharacterStatus(CharacterStatus status) {

		}

		/// <summary>
		/// Copies the stored offsets into both the opening set and the current set, derives the
		/// slider units, and hides reset because nothing differs yet. The slot being edited comes
		/// from the context's selectPartsIndex, not from itemData.
		/// </summary>
		public void Open(Character currentCharacter, UIEquipPartsMenuItemData itemData) {
			_currentCharacter = currentCharacter;
			_currentItemData = itemData;

			UniqueItemData uniqueItemData = itemData.uniqueItemData;
			_prevAcceAdjustPos = uniqueItemData.accessoryPosition;
			_prevAcceAdjustRot = uniqueItemData.accessoryRotation;
			_prevAcceAdjustScale = uniqueItemData.accessoryScale;
			_currentAcceAdjustPos = _prevAcceAdjustPos;
			_currentAcceAdjustRot = _prevAcceAdjustRot;
			_currentAcceAdjustScale = _prevAcceAdjustScale;

			// Must run after the copies above, since it derives the slider units from the current
			// offsets.
			RestoreAcceAdjustSlider();

			_resetButton.SetEnableControl(false);
			_resetButton.SetActive(false);

			// Always opens on the Position tab, which also clears the sync toggles.
			ChangeTab(TabType.Position);
			_baseImage.SetActive(true);
		}

		/// <summary>
		/// Closing commits the edit: any change from the opening values is saved and sent before
		/// the menu hides. Button presses are cleared so a stale press is not read after the next
		/// Open.
		/// </summary>
		public void Close() {
			SaveAdjustData();

			_baseImage.SetActive(false);
			_decisionButton.ClearPushedStatus();
			_resetButton.ClearPushedStatus();
			_allResetButton.ClearPushedStatus();
		}


		/// <summary>
		/// Restyles the old and new tabs, then sets up the three shared sliders for the new tab's
		/// axes and ranges. If the new tab equals _tabType, as on the first Open where _tabType
		/// starts at Position, prev and next are the same button. The selected style wins because
		/// it is applied last.
		/// </summary>
		public void ChangeTab(TabType tabType) {
			LegacyUIRawImageButton prev = _tabButtons[(int)_tabType];
			LegacyUIRawImageButton next = _tabButtons[(int)tabType];

			// 前のタブはデフォルトの色に戻す
			prev.baseImage.SetColor(UIGlobal.IMAGE_COLOR_BLACK);
			prev.baseImage.SetAlphaColor(0.75f);
			prev.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
			prev.SetTextOutlineColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);

			// 選択中のタブは色を反転する
			next.baseImage.SetColor(UIGlobal.IMAGE_COLOR_ORANGE);
			next.baseImage.SetAlphaColor(0.75f);
			next.SetTextColor(new Color32(255, 255, 204, 255));
			next.SetTextOutlineColor(new Color32(180, 77, 6, 255));

			// Sync toggles are cleared on every tab change, including a switch back to Scale.
			InitSyncButton();

			// Must be set before SetSlider, which picks the unit from _tabType, and before
			// SetCurrentValueSlider, which picks which vector to show.
			_tabType = tabType;

			// 現在の数値をスライダーに設定
			switch (_tabType) {
			// Ranges are in display units and SetSlider scales them by SliderScale. Position
			// -200..200 maps to -0.4..0.4 on the model, rotation is -180..180 degrees, and scale
			// is 50..200 percent (0.5..2.0).
			case TabType.Position:
				SetSlider(0, _context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_MSG_ADJUST_POS_X), -200, 200);
				SetSlider(1, _context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_MSG_ADJUST_POS_Y), -200, 200);
				SetSlider(2, _context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_MSG_ADJUST_POS_Z), -200, 200);
				SetButtonsActive(false);
				break;
			case TabType.Rotation:
				SetSlider(0, _context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_MSG_ADJUST_ROT_X), -180, 180);
				SetSlider(1, _context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_MSG_ADJUST_ROT_Y), -180, 180);
				SetSlider(2, _context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_MSG_ADJUST_ROT_Z), -180, 180);
				SetButtonsActive(false);
				break;
			case TabType.Scale:
				SetSlider(0, _context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_MSG_ADJUST_SCALE_X), 50, 200);
				SetSlider(1, _context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_MSG_ADJUST_SCALE_Y), 50, 200);
				SetSlider(2, _context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_MSG_ADJUST_SCALE_Z), 50, 200);
				SetButtonsActive(true);
				break;
			}

			// Values are pushed only after SetSlider has set this tab's ranges.
			SetCurrentValueSlider();
		}

		public TabType GetTabType() {
			return _tabType;
		}

		public bool GetPushedFlagDecisionButton() {
			return _decisionButton.GetPushedFlag();
		}


		/// <summary>
		/// Returns the model to the opening values and runs the save step. It does nothing when the
		/// context has a negative part index.
		/// </summary>
		public void RestoreAcceAdjustAndSave() {
			if (_context.selectPartsIndex >= 0) {
				RestoreAcceAdjust();
				SaveAdjustData();
			}
		}


		// 以下、プライベートメソッド --------------------------------

		private void CreateWindowButtons(LegacyUICreator uiCreator){
			UnityEngine.Object resource = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);
			//　決定ボタン
			_decisionButton = new LegacyUIRawImageButton(uiCreator);
			_decisionButton.SetParent(_baseImage.GetRectTransform());
			_decisionButton.SetAnchor(RectTransformAnchor.BottomCenter);
			_decisionButton.baseImage.SetImage(resource);
			_decisionButton.baseImage.SetUVPixel(268, 250, 44, 44);
			_decisionButton.baseImage.SetNinePatchBorder(21, 21, 21, 21);
			_decisionButton.baseImage.SetColor(UIGlobal.IMAGE_COLOR_ORANGE);
			_decisionButton.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
			_decisionButton.SetSize(130, 50);
			_decisionButton.SetPosition(-80f, 37f);
			_decisionButton.SetText(_context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.EQUIP_ADJUST_DECISION_BUTTON));

			//　戻るボタン
			_resetButton = new LegacyUIRawImageButton(uiCreator);
			_resetButton.SetParent(_baseImage.GetRectTransform());
			_resetButton.SetAnchor(RectTransformAnchor.BottomCenter);
			_resetButton.baseImage.SetImage(resource);
			_resetButton.baseImage.SetUVPixel(268, 250, 44, 44);
			_resetButton.baseImage.SetNinePatchBorder(21, 21, 21, 21);
			_resetButton.baseImage.SetColor(UIGlobal.IMAGE_COLOR_BLACK);
			_resetButton.SetTextColor(UIGlobal.IMAGE_COLOR_WHITE);
			_resetButton.SetSize(130, 50);
			_resetButton.SetPosition(-220f, 37f);
			_resetButton.SetText(_context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.EQUIP_ADJUST_CANCEL_BUTTON));

			//　全補正リセットボタン
			_allResetButton = new LegacyUIRawImageButton(uiCreator);
			_allResetButton.SetParent(_baseImage.GetRectTransform());
			_allResetButton.SetAnchor(RectTransformAnchor.BottomRight);
			_allResetButton.baseImage.SetImage(resource);
			_allResetButton.baseImage.SetUVPixel(268, 250, 44, 44);
			_allResetButton.baseImage.SetNinePatchBorder(21, 21, 21, 21);
			_allResetButton.baseImage.SetColor(UIGlobal.IMAGE_COLOR_BLACK);
			_allResetButton.SetTextColor(UIGlobal.IMAGE_COLOR_WHITE);
			_allResetButton.SetSize(130, 50);
			_allResetButton.SetPosition(80f, 37f);
			_allResetButton.SetText(_context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.EQUIP_ADJUST_RESET_BUTTON));
		}

		private void CreateTabs(LegacyUICreator uiCreator) {
			UnityEngine.Object resource = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);

			for (int i = 0; i < _tabButtons.Length; i++) {
				LegacyUIRawImageButton button = new LegacyUIRawImageButton(uiCreator);
				_tabButtons[i] = button;
				button.SetParent(_baseImage.GetRectTransform());
				button.SetAnchor(RectTransformAnchor.Top);
				button.baseImage.SetImage(resource);
				button.baseImage.SetColor(UIGlobal.IMAGE_COLOR_BLACK);
				button.baseImage.SetAlphaColor(0.75f);
				button.SetSize(TabWidth, TabHeight);
				button.SetColliderSize(TabWidth, TabHeight);
				button.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
				button.SetFontSize(20);

				if (i == 0) {
					// 左端
					button.baseImage.SetUVPixel(374, 244, 24, 24);
					button.baseImage.SetNinePatchBorder(22, 22, 1, 1);
				} else if (i == _tabButtons.Length - 1) {
					// 右端
					button.baseImage.SetUVPixel(374, 244, 24, 24);
					button.baseImage.SetNinePatchBorder(22, 22, 1, 1);
					button.baseImage.SetRotation(0, 180f, 0f);
				} else {
					// 真ん中
					button.baseImage.SetUVPixel(392, 244, 6, 6);
					button.baseImage.SetNinePatchBorder(2, 2, 2, 2);
				}
			}

			_tabButtons[0].SetText(_context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_MSG_ADJUST_TAB_MOVE));
			_tabButtons[1].SetText(_context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_MSG_ADJUST_TAB_ROTATE));
			_tabButtons[2].SetText(_context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_MSG_ADJUST_TAB_SCALE));
		}

		private void CreateSliders(LegacyUICreator uiCreator) {
			for (int i = 0; i < _sliders.Length; i++) {
				LegacyUIEquipItemAdjustSlider slider = new LegacyUIEquipItemAdjustSlider(_baseImage.GetRectTransform(), uiCreator);
				_sliders[i] = slider;
				slider.SetValueScale(SliderScale);
				slider.SetFormat("0.0");
			}
		}

		private void CreateButtons(LegacyUICreator uiCreator) {
			UnityEngine.Object resource = UIResource.getResource(UIPreset.GetCommonTexture());

			for (int i = 0; i < _buttons.Length; i++) {
				LegacyUIRawImageButton button = new LegacyUIRawImageButton(uiCreator);
				_buttons[i] = button;
				button.SetParent(_baseImage.GetRectTransform());
				button.SetAnchor(RectTransformAnchor.Top);
				button.baseImage.SetImage(resource);
				button.baseImage.SetUVPixel(512, 88, 56, 56);
				button.baseImage.SetNinePatchBorder(24, 24, 24, 24);
				button.SetSize(150, 50);
				button.SetColliderSize(150, 50);
				button.SetText(_context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_MSG_ADJUST_SYNC_BUTTON));
				button.SetTextColor(UIPreset.GetNormalTextColor());
			}
		}

		private void InitSyncButton() {
			for (int i = 0; i < _buttons.Length; i++) {
				_buttons[i].baseImage.SetUVPixel(512, 88, 56, 56);
				_isSyncs[i] = false;
			}
		}

		private void SetButtonsActive(bool b) {
			for (int i = 0; i < _buttons.Length; i++) {
				_buttons[i].gameObject.SetActive(b);
			}
		}


		/// <summary>
		/// Maps the selected slot to the model's accessory object. Only Head and the three
		/// accessory slots have one; any other slot yields null. For the accessory slots, the enum
		/// value minus 5 is the index passed to GetAccessory.
		/// </summary>
		private ModelAccessoryData GetAccessoryModel(EquipsIndex partsId) {
			switch (partsId) {
			case EquipsIndex.Head:
				return _currentCharacter.modelObject.GetHeadAccessory();
			case EquipsIndex.Accessory1:
			case EquipsIndex.Accessory2:
			case EquipsIndex.Accessory3:
				int accessoryArrayIndex = (int)partsId - 5;
				return _currentCharacter.modelObject.GetAccessory(accessoryArrayIndex);
			default:
				return null;
			}
		}

		/// <summary>
		/// Reads the active tab's three sliders and finds which axes moved since the last read. It
		/// converts them to model units and applies only the vector that changed. Values are
		/// compared as exact floats, so any slider step counts as a change.
		/// </summary>
		private void UpdateAcceAdjust() {
			int partsIndex = _context.selectPartsIndex;

			bool isUpdatePos = false;
			bool isUpdateRot = false;
			bool isUpdateScale = false;

			switch (_tabType) {
			case TabType.Position:
				float positionX = GetSliderValue(0);
				if (_currentAcceAdjustPosSlider.x != positionX) {
					_currentAcceAdjustPosSlider.x = positionX;
					isUpdatePos = true;
				}
				float positionY = GetSliderValue(1);
				if (_currentAcceAdjustPosSlider.y != positionY) {
					_currentAcceAdjustPosSlider.y = positionY;
					isUpdatePos = true;
				}
				float positionZ = GetSliderValue(2);
				if (_currentAcceAdjustPosSlider.z != positionZ) {
					_currentAcceAdjustPosSlider.z = positionZ;
					isUpdatePos = true;
				}
				break;
			case TabType.Rotation:
				float rotationX = GetSliderValue(0);
				if (_currentAcceAdjustRotSlider.x != rotationX) {
					_currentAcceAdjustRotSlider.x = rotationX;
					isUpdateRot = true;
				}
				float rotationY = GetSliderValue(1);
				if (_currentAcceAdjustRotSlider.y != rotationY) {
					_currentAcceAdjustRotSlider.y = rotationY;
					isUpdateRot = true;
				}
				float rotationZ = GetSliderValue(2);
				if (_currentAcceAdjustRotSlider.z != rotationZ) {
					_currentAcceAdjustRotSlider.z = rotationZ;
					isUpdateRot = true;
				}
				break;
			case TabType.Scale:
				float scaleX = GetSliderValue(0);
				float scaleY = GetSliderValue(1);
				float scaleZ = GetSliderValue(2);
				float value = 0f;
				int updateIndex = -1;

				// Only the first changed axis, in x, y, z order, is handled on each call. Another
				// axis moved in the same frame is picked up on the next call, because its stored
				// copy still holds the old value.
				if (_currentAcceAdjustScaleSlider.x != scaleX) {
					_currentAcceAdjustScaleSlider.x = scaleX;
					value = scaleX;
					isUpdateScale = true;
					updateIndex = 0;
				} else if (_currentAcceAdjustScaleSlider.y != scaleY) {
					_currentAcceAdjustScaleSlider.y = scaleY;
					value = scaleY;
					isUpdateScale = true;
					updateIndex = 1;
				} else if (_currentAcceAdjustScaleSlider.z != scaleZ) {
					_currentAcceAdjustScaleSlider.z = scaleZ;
					value = scaleZ;
					isUpdateScale = true;
					updateIndex = 2;
				}

				// When the changed axis is synced, every synced slider takes its raw value and its
				// stored copy is updated. For example, with x and z synced, moving x to 150% also
				// sets z to 150%; unsynced axes keep their values.
				if(updateIndex != -1 && _isSyncs[updateIndex]){
					if (_isSyncs[0]) {
						_sliders[0].slider.SetValue(_sliders[updateIndex].slider.GetValue());
						_currentAcceAdjustScaleSlider.x = value;
					}
					if (_isSyncs[1]) {
						_sliders[1].slider.SetValue(_sliders[updateIndex].slider.GetValue());
						_currentAcceAdjustScaleSlider.y = value;
					}
					if (_isSyncs[2]) {
						_sliders[2].slider.SetValue(_sliders[updateIndex].slider.GetValue());
						_currentAcceAdjustScaleSlider.z = value;
					}
				}
				break;
			}

			ModelAccessoryData model = GetAccessoryModel((EquipsIndex)partsIndex);

			if (isUpdatePos) {
				// Slider units times 0.002: a slider showing 50 gives 0.1.
				_currentAcceAdjustPos.x = _currentAcceAdjustPosSlider.x * 0.002f;
				_currentAcceAdjustPos.y = _currentAcceAdjustPosSlider.y * 0.002f;
				_currentAcceAdjustPos.z = _currentAcceAdjustPosSlider.z * 0.002f;
				model.SetPosition(_currentAcceAdjustPos);
			}
			if (isUpdateRot) {
				_currentAcceAdjustRot.x = _currentAcceAdjustRotSlider.x;
				_currentAcceAdjustRot.y = _currentAcceAdjustRotSlider.y;
				_currentAcceAdjustRot.z = _currentAcceAdjustRotSlider.z;
				// Rotation is kept as Euler degrees and turned into a quaternion only for the
				// model.
				model.SetRotation(Quaternion.Euler(_currentAcceAdjustRot));
			}
			if (isUpdateScale) {
				// Converts a percentage to a factor: 150 becomes 1.5.
				_currentAcceAdjustScale.x = _currentAcceAdjustScaleSlider.x / 100f;
				_currentAcceAdjustScale.y = _currentAcceAdjustScaleSlider.y / 100f;
				_currentAcceAdjustScale.z = _currentAcceAdjustScaleSlider.z / 100f;
				model.SetScale(_currentAcceAdjustScale);
			}
			// Reset is offered only while the applied offsets differ from the opening values. The
			// edit sound plays once per call that changed anything, not once per axis.
			if (isUpdatePos || isUpdateRot || isUpdateScale) {
				bool enableReset = false;
				if (_prevAcceAdjustPos != _currentAcceAdjustPos
				    || _prevAcceAdjustRot != _currentAcceAdjustRot
				    || _prevAcceAdjustScale != _currentAcceAdjustScale) {
					enableReset = true;
				}

				_resetButton.SetEnableControl(enableReset);
				_resetButton.SetActive(enableReset);
				SoundManager.PlaySE(1003);
			}
		}

		/// <summary>
		/// Brings back all three opening vectors whatever the active tab, then refreshes the slider
		/// copies and the model.
		/// </summary>
		private void RestoreAcceAdjust() {
			_currentAcceAdjustPos = _prevAcceAdjustPos;
			_currentAcceAdjustRot = _prevAcceAdjustRot;
			_currentAcceAdjustScale = _prevAcceAdjustScale;

			RestoreAcceAdjustSlider();

			SetModel ();
		}

		/// <summary>
		/// Only the active tab's vector is replaced; the other two keep their current values.
		/// </summary>
		private void DefaultAcceAdjust() {

			switch (_tabType) {
			case TabType.Position:
				_currentAcceAdjustPos = _defaultAcceAdjustPos;
				break;
			case TabType.Rotation:
				_currentAcceAdjustRot = _defaultAcceAdjustRot;
				break;
			case TabType.Scale:
				_currentAcceAdjustScale = _defaultAcceAdjustScale;
				break;
			}


			RestoreAcceAdjustSlider();

			SetModel ();
		}


		/// <summary>
		/// Reverses the conversions in UpdateAcceAdjust: position times 500 (0.1 becomes 50),
		/// rotation unchanged, and scale times 100 (1.5 becomes 150). It then pushes the active
		/// tab's values into the sliders.
		/// </summary>
		private void RestoreAcceAdjustSlider() {
			_currentAcceAdjustPosSlider.x = _currentAcceAdjustPos.x * 500f;
			_currentAcceAdjustPosSlider.y = _currentAcceAdjustPos.y * 500f;
			_currentAcceAdjustPosSlider.z = _currentAcceAdjustPos.z * 500f;
			_currentAcceAdjustRotSlider = _currentAcceAdjustRot;
			_currentAcceAdjustScaleSlider.x = _currentAcceAdjustScale.x * 100f;
			_currentAcceAdjustScaleSlider.y = _currentAcceAdjustScale.y * 100f;
			_currentAcceAdjustScaleSlider.z = _currentAcceAdjustScale.z * 100f;
			SetCurrentValueSlider();
		}

		/// <summary>
		/// Applies all three current vectors at once, whereas UpdateAcceAdjust sets only the vector
		/// that changed.
		/// </summary>
		private void SetModel() {
			int partsIndex = _context.selectPartsIndex;

			ModelAccessoryData model = GetAccessoryModel((EquipsIndex)partsIndex);
			model.SetPosition (_currentAcceAdjustPos);
			model.SetRotation (Quaternion.Euler (_currentAcceAdjustRot));
			model.SetScale (_currentAcceAdjustScale);
		}

		/// <summary>
		/// Multiplies the slider copies by 10 and rounds them to the integer the slider stores:
		/// 150% becomes 1500, and a position of 50 becomes 500.
		/// </summary>
		private void SetCurrentValueSlider() {
			switch (_tabType) {
			case TabType.Position:
				_sliders[0].SetValue(MathHelper.RoundToInt(_currentAcceAdjustPosSlider.x * 10));
				_sliders[1].SetValue(MathHelper.RoundToInt(_currentAcceAdjustPosSlider.y * 10));
				_sliders[2].SetValue(MathHelper.RoundToInt(_currentAcceAdjustPosSlider.z * 10));
				break;
			case TabType.Rotation:
				_sliders[0].SetValue(MathHelper.RoundToInt(_currentAcceAdjustRotSlider.x * 10));
				_sliders[1].SetValue(MathHelper.RoundToInt(_currentAcceAdjustRotSlider.y * 10));
				_sliders[2].SetValue(MathHelper.RoundToInt(_currentAcceAdjustRotSlider.z * 10));
				break;
			case TabType.Scale:
				_sliders[0].SetValue(MathHelper.RoundToInt(_currentAcceAdjustScaleSlider.x * 10));
				_sliders[1].SetValue(MathHelper.RoundToInt(_currentAcceAdjustScaleSlider.y * 10));
				_sliders[2].SetValue(MathHelper.RoundToInt(_currentAcceAdjustScaleSlider.z * 10));
				break;
			}
		}


		/// <summary>
		/// Does nothing when no vector differs from the opening values. Otherwise it writes the
		/// offsets to the item's uniqueItemData and to the saved avatar entry for the selected
		/// slot, calls SetCustomize, and sends the item.
		/// </summary>
		private void SaveAdjustData(){
			if (_prevAcceAdjustPos != _currentAcceAdjustPos
				|| _prevAcceAdjustRot != _currentAcceAdjustRot
				|| _prevAcceAdjustScale != _currentAcceAdjustScale) {

				int partsIndex = _context.selectPartsIndex;
				// 補正を保存する
				UniqueItemData next = _currentItemData.uniqueItemData;
				next.accessoryPosition = _currentAcceAdjustPos;
				next.accessoryRotation = _currentAcceAdjustRot;
				next.accessoryScale = _currentAcceAdjustScale;
				CharacterData characterData = GlobalData.saveData.GetCharacterData (_currentCharacter.NetworkId);
				HumanAvatarData avatarData = characterData.humanAvatar;
				switch ((EquipsIndex)partsIndex) {
				case EquipsIndex.Head:
					// The info is read, changed and assigned back, so the stored entry holds the
					// new values.
					AvatarAccessoryInfo head = avatarData.headAccessory;
					head.position = _currentAcceAdjustPos;
					head.rotation = _currentAcceAdjustRot;
					head.scale = _currentAcceAdjustScale;
					avatarData.headAccessory = head;
					break;
				case EquipsIndex.Accessory1:
				case EquipsIndex.Accessory2:
				case EquipsIndex.Accessory3:
					// Uses the same enum-minus-5 slot mapping as GetAccessoryModel.
					int accessoryArrayIndex = partsIndex - 5;
					AvatarAccessoryInfo acce = avatarData.accessories[accessoryArrayIndex];
					acce.position = _currentAcceAdjustPos;
					acce.rotation = _currentAcceAdjustRot;
					acce.scale = _currentAcceAdjustScale;
					avatarData.accessories[accessoryArrayIndex] = acce;
					break;
				}
				next.SetCustomize ();

				// サーバに送信
				_context.fieldContext.sendBuffer.SendCustomize (next);
			}
		}

		/// <summary>
		/// Sets the title and range for each tab. Min and max are in display units and are scaled
		/// by SliderScale; a step of 1 is 0.1 in display units.
		/// </summary>
		private void SetSlider(int index, string title, int min, int max) {
			_sliders[index].SetTitle(title);
			_sliders[index].slider.SetMin(min * SliderScale);
			_sliders[index].slider.SetMax(max * SliderScale);
			_sliders[index].slider.SetStep(1);

			if (_tabType == TabType.Scale) {
				_sliders[index].SetUnit(LegacyUIEquipItemAdjustSlider.UnitType.Percentage);
			} else {
				_sliders[index].SetUnit(LegacyUIEquipItemAdjustSlider.UnitType.None);
			}
		}

		/// <summary>
		/// Turns the slider's stored integer back into display units: 1500 becomes 150.
		/// </summary>
		private float GetSliderValue(int index) {
			return ((float)_sliders[index].slider.GetValue()) / SliderScale;
		}
	}
}
