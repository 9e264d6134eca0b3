/*
 * Builds and drives a box gacha information panel. It has a framed window with a name, an exchange
 * period and a banner, a cost label showing what the player holds, and two exchange buttons, each
 * with its own cost text and icon. The constructor creates every element under one animated root
 * that slides in from the right. SetBoxGachaData fills the elements from master data and the
 * inventory, and starts loading the banner. Update must keep being called so that a banner not
 * ready at once is applied when it finishes loading. Callers poll GetExchangePushedFlag, and the
 * enable state combines this panel's own flag with an outside state.
 */
using UnityEngine;

namespace Briletro {
	public class LegacyUIBoxGachaInformation {
		private const int Width = 560;
		private const int Height = 560;
		private const float ExchangeButtonPositionY = -100.0f;
		/// <summary>
		/// Evaluates to -154, so each cost line sits 54 units below its button centre at -100.
		/// </summary>
		private const float ExchangeCostPositionY = -100.0f - 32 - 22;

		/// <summary>
		/// Root of the panel. Every other element is parented to its transform, so moving, sizing
		/// or animating it carries them all.
		/// </summary>
		private LegacyUIAnimationObjectNew _animObject = null;
		private CustomText _nameText = null;
		private LegacyUIRawImage _lineImage = null;
		private LegacyUIRawImage _windowImage = null;
		private LegacyUIRawImage _windowCenterImage = null;
		private LegacyUIRawImage _windowTopImage = null;
		private LegacyUIRawImage _windowBottomImage = null;
		private LegacyUIRawImageButton _leftExchangeButton = null;
		private CustomText _leftExchangeCostText = null;
		private LegacyUIRawImage _leftExchangeCostIcon = null;
		private LegacyUIRawImageButton _rightExchangeButton = null;
		private CustomText _rightExchangeCostText = null;
		private LegacyUIRawImage _rightExchangeCostIcon = null;
		private LegacyUIBoxGachaInformationCostLabel _costLabel = null;
		private CustomText _exchangePeriod = null;
		private LegacyUIRawImage _iconImage = null;
		/// <summary>
		/// Non-null only while a banner load is pending. Update polls it, and SetIconImage clears
		/// it once the image is applied.
		/// </summary>
		private IResource _loadingResource = null;
		private UIResourceManager _uiResourceManager = new UIResourceManager(1);
		/// <summary>
		/// This panel's own enable state, kept so that an outside enable in
		/// TotalizedEnableStatedChanged cannot switch the buttons on while this panel has them off.
		/// </summary>
		private bool _enableControl = true;

		public LegacyUIBoxGachaInformation(UICanvas uiCanvas, LegacyUICreator uiCreator) {
			_animObject = new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform, string.Empty);
			_animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromRight);
			_animObject.SetAnchor(RectTransformAnchor.CenterRight);
			_animObject.SetActive(false);

			// Texts are attached with transform.SetParent, which puts each one last among its
			// siblings, so later elements draw over the window built first.
			var parentTransform = _animObject.GetTransform();
			CreateWindow(parentTransform, uiCreator);
			_leftExchangeButton = CreateExchangeButton(parentTransform, uiCreator);
			// The buttons sit at x -140 and x 140, and the cost texts below them use the same x
			// values, so each cost lines up under its own button.
			_leftExchangeButton.SetPosition(-140, ExchangeButtonPositionY);
			_rightExchangeButton = CreateExchangeButton(parentTransform, uiCreator);
			_rightExchangeButton.SetPosition(140, ExchangeButtonPositionY);
			_leftExchangeCostIcon = CreateExchangeCostIcon(parentTransform, uiCreator);
			_rightExchangeCostIcon = CreateExchangeCostIcon(parentTransform, uiCreator);

			_costLabel = new LegacyUIBoxGachaInformationCostLabel(parentTransform, uiCreator);
			_costLabel.SetPosition(0.0f, -200.0f);

			_leftExchangeCostText = CreateExchangeCostText(parentTransform, uiCreator);
			_leftExchangeCostText.SetPosition(-140, ExchangeCostPositionY);
			_rightExchangeCostText = CreateExchangeCostText(parentTransform, uiCreator);
			_rightExchangeCostText.SetPosition(140, ExchangeCostPositionY);

			_exchangePeriod = uiCreator.CreateText();
			_exchangePeriod.transform.SetParent(parentTransform, false);
			_exchangePeriod.alignment = TextAnchor.UpperCenter;
			_exchangePeriod.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_exchangePeriod.SetFontSize(22);
			_exchangePeriod.SetPosition(0.0f, 35.0f);

			_iconImage = new LegacyUIRawImage(
				LegacyUIRawImage.ImageType.Normal,
				uiCreator
				);
			_iconImage.SetParent(parentTransform);
			_iconImage.SetAnchor(RectTransformAnchor.Center);
			_iconImage.SetSize(512, 160);
			_iconImage.SetPosition(0.0f, 130.0f);

			// Sizes the root to the same 560 by 560 used for the window frame.
			SetSize(Width, Height);
		}
		/// <summary>
		/// The null check makes a second call skip the root, but deleteAll still runs on every
		/// call.
		/// </summary>
		public void Destroy() {
			if (_animObject != null) {
				_animObject.Destroy();
				_animObject = null;
			}
			_uiResourceManager.deleteAll();
		}
		/// <summary>
		/// Does work only while a banner load is pending.
		/// </summary>
		public void Update() {
			if (_loadingResource != null) {
				SetIconImage();
			}
		}
		/// <summary>
		/// Expects boxGachaSets to hold at least two entries: index 0 fills the left button and
		/// index 1 the right. The cost type is chosen in priority order: a non-zero item id first,
		/// then costKariGold above zero, then costZell above zero. For example, with no item, no
		/// kari gold and costZell 500, the label shows the player's gold with commas and the Money
		/// icon type.
		/// </summary>
		public void SetBoxGachaData(UIBoxGachaData boxGachaData, MasterDatas masterDatas, SaveData saveData, Inventory inventory, FieldMessageResource message) {
			var masterData = boxGachaData.boxGachaData;
			_nameText.text = masterData.name;
			_exchangePeriod.text = TextUtil.Replace(message.boxGachaMenuMessage.GetMessage(BoxGachaMenuMsgNo.BOX_GACHA_MENU_MSG_EXCHANGE_PERIOD), masterData.startTimeIntervalString, masterData.endTimeIntervalString);

			string costName = string.Empty;
			string costCount = string.Empty;
			CostIconType costIconType = CostIconType.None;
			// For an item cost the label shows the item name, or nothing if master data lacks the
			// id, plus the owned count. costIconType stays None and is passed on to the label and
			// both buttons.
			if (masterData.costItemId != 0) {
				var itemData = masterDatas.masterItemData.GetById(masterData.costItemId);
				if (itemData != null) {
					costName = itemData.name;
				}
				else {
					costName = string.Empty;
				}
				costCount = inventory.bag.CheckExistCountByMstId(masterData.costItemId).ToString();
			}
			else if (masterData.costKariGold > 0) {
				costName = string.Empty;
				costCount = TextUtil.GetNumberTextWithComma(inventory.kariGold.money);
				costIconType = CostIconType.AlchemyStone;
			}
			else if (masterData.costZell > 0) {
				costName = string.Empty;
				costCount = TextUtil.GetNumberTextWithComma(inventory.gold.money);
				costIconType = CostIconType.Money;
			}
			else {
				costName = string.Empty;
				costCount = string.Empty;
			}
			_costLabel.SetLabel(costIconType, costName, costCount);

			var leftData = boxGachaData.boxGachaSets[0];
			var leftText = GetExchangeCostText(masterData, leftData.stack, message);
			// The button label puts this set's stack count into the exchange-count message.
			_leftExchangeButton.SetText(TextUtil.Replace(message.boxGachaMenuMessage.GetMessage(BoxGachaMenuMsgNo.BOX_GACHA_MENU_MSG_EXCHANGE_COUNT), leftData.stack.ToString()));
			SetExchangeButtonCost(leftText, costIconType, _leftExchangeCostText, _leftExchangeCostIcon);

			var rightData = boxGachaData.boxGachaSets[1];
			var rightText = GetExchangeCostText(masterData, rightData.stack, message);
			_rightExchangeButton.SetText(TextUtil.Replace(message.boxGachaMenuMessage.GetMessage(BoxGachaMenuMsgNo.BOX_GACHA_MENU_MSG_EXCHANGE_COUNT), rightData.stack.ToString()));
			SetExchangeButtonCost(rightText, costIconType, _rightExchangeCostText, _rightExchangeCostIcon);

			// Hides the previous banner and drops any pending load before SetIcon, so a load
			// started for earlier data is never applied. With a bannerId of 0 the icon stays
			// hidden.
			_iconImage.SetActive(false);
			_loadingResource = null;
			SetIcon(masterData.bannerId, saveData);
		}
		/// <summary>
		/// The left button is checked first, so if both report a push, index 0 wins. index is -1
		/// when neither was pushed.
		/// </summary>
		public bool GetExchangePushedFlag(out int index) {
			if (_leftExchangeButton.GetPushedFlag()) {
				index = 0;
				return true;
			}
			else if (_rightExchangeButton.GetPushedFlag()) {
				index = 1;
				return true;
			}
			else {
				index = -1;
				return false;
			}
		}
		/// <summary>
		/// Any index other than 0 or 1 is ignored.
		/// </summary>
		public void SetExchangeButtonEnabled(int index, bool b) {
			if (index == 0) {
				SetExchangeButtonEnabled(b, _leftExchangeButton, _leftExchangeCostText, _leftExchangeCostIcon);
			}
			else if (index == 1) {
				SetExchangeButtonEnabled(b, _rightExchangeButton, _rightExchangeCostText, _rightExchangeCostIcon);
			}
		}
		public void SetPosition(float x, float y) {
			_animObject.SetPosition(x, y);
		}
		public void SetSize(float width, float height) {
			_animObject.SetSize(width, height);
		}
		public Vector2 GetSize() {
			return _animObject.GetSize();
		}
		/// <summary>
		/// Stores the flag and applies it straight to both buttons.
		/// </summary>
		public void SetEnableControl(bool b) {
			_enableControl = b;
			_leftExchangeButton.SetEnableControl(b);
			_rightExchangeButton.SetEnableControl(b);
		}
		/// <summary>
		/// An outside false always disables the buttons. An outside true only enables them if this
		/// panel's own flag is also true, so true with false gives false.
		/// </summary>
		public void TotalizedEnableStatedChanged(bool enable) {
			if (enable) {
				enable = _enableControl;
			}
			_leftExchangeButton.SetEnableControl(enable);
			_rightExchangeButton.SetEnableControl(enable);
		}
		public void StartOpenAnimation() {
			_animObject.StartOpenAnimation();
			SetEnableControl(true);
		}
		/// <summary>
		/// Control is turned off as the panel starts sliding out, so the buttons cannot be pressed
		/// while closing.
		/// </summary>
		public void StartCloseAnimation() {
			_animObject.StartCloseAnimation();
			SetEnableControl(false);
		}
		public bool IsAnimation() {
			return _animObject.IsAnimation();
		}

		/// <summary>
		/// All window pieces come from the common texture, cut by pixel rectangles. The tiled
		/// centre is inset 24 on each side (560 - 48 = 512), and the top strip sits at y = 560 / 2
		/// - 48 = 232.
		/// </summary>
		private void CreateWindow(RectTransform parent, LegacyUICreator uiCreator) {
			var listdesign = UIResource.getResource(UIPreset.GetCommonTexture());

			// ウィンドウ（中心）画像
			_windowCenterImage = new LegacyUIRawImage(
				LegacyUIRawImage.ImageType.Tile,
				uiCreator
				);
			_windowCenterImage.SetParent(parent);
			_windowCenterImage.SetImage(listdesign);
			_windowCenterImage.SetUVPixel(624, 152, 64, 64);
			_windowCenterImage.SetSize(Width - 48, Height - 48);

			// ウィンドウ上部
			_windowTopImage = new LegacyUIRawImage(
				LegacyUIRawImage.ImageType.Normal,
				uiCreator
				);
			_windowTopImage.SetParent(parent);
			_windowTopImage.SetImage(listdesign);
			_windowTopImage.SetUVPixel(656, 592, 8, 48);
			_windowTopImage.SetSize(Width - 48, 48);
			_windowTopImage.SetPosition(0.0f, Height / 2 - 48);
			// ウィンドウ下部
			_windowBottomImage = new LegacyUIRawImage(
				LegacyUIRawImage.ImageType.NinePatch,
				uiCreator
				);
			_windowBottomImage.SetParent(parent);
			// Anchored to the parent's bottom edge and lifted by 24 plus half its own height.
			_windowBottomImage.SetAnchor(RectTransformAnchor.Bottom);
			_windowBottomImage.SetImage(listdesign);
			_windowBottomImage.SetUVPixel(656, 640, 8, 48);
			_windowBottomImage.SetNinePatchBorder(0, 40, 0, 0);
			_windowBottomImage.SetSize(Width - 48, 48);
			_windowBottomImage.SetPosition(0.0f, 24 + _windowBottomImage.GetSize().y / 2);
			// ウィンドウ全体
			_windowImage = new LegacyUIRawImage(
				LegacyUIRawImage.ImageType.NinePatch,
				uiCreator
				);
			_windowImage.SetParent(parent);
			_windowImage.SetImage(listdesign);
			_windowImage.SetUVPixel(512, 512, 88, 88);
			// The 40-pixel borders keep the corners of the 88-pixel source unscaled when it is
			// stretched to 560 by 560.
			_windowImage.SetNinePatchBorder(40, 40, 40, 40);
			_windowImage.SetSize(Width, Height);

			// 名前
			_nameText = uiCreator.CreateText();
			_nameText.transform.SetParent(parent, false);
			_nameText.rectTransform.SetAnchor(RectTransformAnchor.Center);
			_nameText.alignment = TextAnchor.MiddleCenter;
			_nameText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_nameText.SetFontSize(22);
			// The name sits at y 245, just above the divider line at y 228.
			_nameText.rectTransform.anchoredPosition = new Vector2(0.0f, 245.0f);

			// ライン画像
			_lineImage = new LegacyUIRawImage(
				LegacyUIRawImage.ImageType.NinePatch,
				uiCreator
				);
			_lineImage.SetParent(parent);
			_lineImage.SetImage(listdesign);
			_lineImage.SetUVPixel(512, 496, 24, 8);
			_lineImage.SetNinePatchBorder(8, 0, 8, 0);
			// The line is 560 - 112 = 448 wide, leaving 56 on each side. Its 8-pixel left and
			// right borders keep the ends unstretched.
			_lineImage.SetSize(Width - (56 * 2), 8);
			_lineImage.SetPosition(0.0f, 228.0f);
		}
		private LegacyUIRawImageButton CreateExchangeButton(RectTransform parent, LegacyUICreator uiCreator) {
			var listdesign = UIResource.getResource(UIPreset.GetCommonTexture());
			var button = new LegacyUIRawImageButton(uiCreator);
			button.SetParent(parent);
			button.SetAnchor(RectTransformAnchor.Center);
			button.baseImage.SetImage(listdesign);
			button.baseImage.SetUVPixel(512, 88, 56, 56);
			button.baseImage.SetNinePatchBorder(24, 24, 24, 24);
			button.SetSize(160, 80);
			// The collider matches the 160 by 80 drawn size, so the hit area is the visible
			// button.
			button.SetColliderSize(160, 80);
			button.SetFontSize(28);
			button.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
			return button;
		}
		private CustomText CreateExchangeCostText(RectTransform parent, LegacyUICreator uiCreator) {
			var text = uiCreator.CreateText();
			text.transform.SetParent(parent, false);
			text.alignment = TextAnchor.UpperCenter;
			text.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			text.SetFontSize(22);
			text.rectTransform.sizeDelta = new Vector2(0.0f, 22);
			text.SetOutlineEnabled(true);
			text.SetOutlineColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
			return text;
		}
		private LegacyUIRawImage CreateExchangeCostIcon(RectTransform parent, LegacyUICreator uiCreator) {
			var listdesign = UIResource.getResource(UIPreset.GetCommonTexture());
			var icon = new LegacyUIRawImage(
				LegacyUIRawImage.ImageType.Normal,
				uiCreator
				);
			icon.SetParent(parent);
			icon.SetAnchor(RectTransformAnchor.Center);
			icon.SetImage(listdesign);
			icon.SetSize(32, 32);
			return icon;
		}
		/// <summary>
		/// Colours are always computed from the base black and white, never from the current
		/// colour, so repeated disabling does not darken them further. Enabling restores the base
		/// colours and a white icon.
		/// </summary>
		private void SetExchangeButtonEnabled(bool b, LegacyUIRawImageButton button, CustomText costText, LegacyUIRawImage costIcon) {
			button.SetEnableControlReserve(b);
			button.SetEnableControlColor(b);
			var buttonColor = UIGlobal.NORMAL_TEXT_COLOR_BLACK;
			var textColor = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			if (b) {
				button.SetTextColor(buttonColor);
				costText.color = textColor;
				costIcon.SetColor(Color.white);
			}
			else {
				button.SetTextColor(buttonColor * UIGlobal.DISABLED_COLOR);
				costText.color = textColor * UIGlobal.DISABLED_COLOR;
				costIcon.SetColor(UIGlobal.DISABLED_COLOR);
			}
		}
		/// <summary>
		/// The icon is placed left of the cost text's centre. The text width is estimated at half
		/// the font size (11) per byte and then halved to get the half width. Half the icon width
		/// and a 2-unit gap are then added. For example, if GetStringLengthByte gives 5 for
		/// "1,000": 55, then 27.5, then 43.5, then 45.5. The left icon then lands at x -185.5. When
		/// no icon is shown, its position is left unchanged.
		/// </summary>
		private void SetExchangeButtonCost(string text, CostIconType costIconType, CustomText costText, LegacyUIRawImage costIcon) {
			costText.text = text;
			var b = LegacyUIUtil.SetCostIcon(costIconType, costIcon);
			costIcon.SetActive(b);
			if (b) {
				var costPosition = costText.rectTransform.anchoredPosition;
				var costLength = CharCode.GetStringLengthByte(text);
				var costTextWidth = costLength * 22 * 0.5f;
				costTextWidth *= 0.5f;
				costTextWidth += costIcon.GetSize().x * 0.5f;
				costTextWidth += 2;
				costIcon.SetPosition(costPosition.x - costTextWidth, costPosition.y);
			}
		}
		/// <summary>
		/// Uses the same cost priority as SetBoxGachaData and multiplies the per-exchange cost by
		/// the set's stack. For example, costZell 300 with stack 10 gives "3,000". An item cost is
		/// put into a message instead of being shown as a bare number.
		/// </summary>
		private string GetExchangeCostText(BoxGachaData boxGachaData, int stack, FieldMessageResource message) {
			string s;
			if (boxGachaData.costItemId != 0) {
				s = TextUtil.Replace(message.boxGachaMenuMessage.GetMessage(BoxGachaMenuMsgNo.BOX_GACHA_MENU_MSG_EXCHANGE_COST_ITEM), (boxGachaData.costItemNum * stack).ToString());
			}
			else if (boxGachaData.costKariGold > 0) {
				s = TextUtil.GetNumberTextWithComma(boxGachaData.costKariGold * stack);
			}
			else if (boxGachaData.costZell > 0) {
				s = TextUtil.GetNumberTextWithComma(boxGachaData.costZell * stack);
			}
			else {
				s = string.Empty;
			}
			return s;
		}
		/// <summary>
		/// Builds a language-specific path from the banner id and clears the image before loading.
		/// It then tries once straight away, so a resource that is already ready shows without
		/// waiting for Update. A bannerId of 0 loads nothing.
		/// </summary>
		private void SetIcon(int bannerId, SaveData saveData) {
			if (bannerId != 0) {
				var path = saveData.GetLanguagePath("013_bana_" + bannerId);
				_iconImage.SetImageForDefaultMaterial(null);
				_loadingResource = _uiResourceManager.startLoading(path);
				SetIconImage();
			}
		}
		/// <summary>
		/// Requires _loadingResource to be non-null, which both callers check. Once the resource is
		/// ready, the full 512 by 160 region is shown, matching the icon's size.
		/// </summary>
		private void SetIconImage() {
			if (_loadingResource.IsReady()) {
				_iconImage.SetImage(_loadingResource.GetResource());
				_iconImage.SetUVPixel(0, 0, 512, 160);
				_iconImage.SetActive(true);
				_loadingResource = null;
			}
		}
	}

	/// <summary>
	/// One cost row: a base plate, a title plate, an icon, a name and a count. The pieces are
	/// parented straight to the given parent with no container of their own, so SetPosition has to
	/// offset each piece from a shared origin.
	/// </summary>
	public class LegacyUIBoxGachaInformationCostLabel {
		private CustomText _costName = null;
		private CustomText _costCount = null;
		private LegacyUIRawImage _costIcon = null;
		private LegacyUIRawImage _coseBaseImage = null;
		private LegacyUIRawImage _coseBaseTitleImage = null;

		/// <summary>
		/// Pieces are created at default positions. Their owner places them afterwards through
		/// SetPosition, for example (0, -200): base plate at x 131, title plate and name at x 60,
		/// icon at x 32, count at x 220.
		/// </summary>
		public LegacyUIBoxGachaInformationCostLabel(RectTransform parent, LegacyUICreator uiCreator) {
			var listdesign = UIResource.getResource(UIPreset.GetCommonTexture());

			_coseBaseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_coseBaseImage.SetParent(parent);
			_coseBaseImage.SetAnchor(RectTransformAnchor.Center);
			_coseBaseImage.SetImage(listdesign);
			_coseBaseImage.SetUVPixel(832, 328, 16, 24);
			_coseBaseImage.SetNinePatchBorder(0, 0, 8, 0);
			_coseBaseImage.SetSize(200, 40);

			_coseBaseTitleImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_coseBaseTitleImage.SetParent(parent);
			_coseBaseTitleImage.SetAnchor(RectTransformAnchor.Center);
			_coseBaseTitleImage.SetImage(listdesign);
			_coseBaseTitleImage.SetUVPixel(800, 328, 24, 24);
			_coseBaseTitleImage.SetNinePatchBorder(8, 0, 8, 0);
			_coseBaseTitleImage.SetSize(90, 40);

			_costIcon = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
			_costIcon.SetParent(parent);
			_costIcon.SetAnchor(RectTransformAnchor.Center);
			_costIcon.SetImage(listdesign);
			_costIcon.SetSize(40, 40);

			_costName = uiCreator.CreateText();
			_costName.transform.SetParent(parent, false);
			_costName.alignment = TextAnchor.UpperRight;
			_costName.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_costName.SetFontSize(22);
			_costName.rectTransform.sizeDelta = new Vector2(0.0f, 22);
			_costName.SetOutlineEnabled(true);
			_costName.SetOutlineColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);

			_costCount = uiCreator.CreateText();
			_costCount.transform.SetParent(parent, false);
			_costCount.alignment = TextAnchor.UpperRight;
			_costCount.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_costCount.SetFontSize(22);
			_costCount.rectTransform.sizeDelta = new Vector2(0.0f, 22);
			_costCount.SetOutlineEnabled(true);
			_costCount.SetOutlineColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
		}
		/// <summary>
		/// The texts are removed with DestroyImmediate. Each reference is nulled, so repeated calls
		/// skip anything already gone.
		/// </summary>
		public void Destroy() {
			if (_coseBaseImage != null) {
				_coseBaseImage.Destroy();
				_coseBaseImage = null;
			}
			if (_coseBaseTitleImage != null) {
				_coseBaseTitleImage.Destroy();
				_coseBaseTitleImage = null;
			}
			if (_costIcon != null) {
				_costIcon.Destroy();
				_costIcon = null;
			}
			if (_costName != null) {
				Object.DestroyImmediate(_costName.gameObject);
				_costName = null;
			}
			if (_costCount != null) {
				Object.DestroyImmediate(_costCount.gameObject);
				_costCount = null;
			}
		}
		/// <summary>
		/// The title plate's width comes from the name's byte length, with a floor of 3: length ×
		/// 11 + 16. It is then shifted left by half that width plus 8, measured from the
		/// right-aligned name's x. For example, an empty name counts as 3, giving width 49. With
		/// the name at x 60, the plate lands at 60 - 24.5 + 8 = 43.5. The plate's y is kept as it
		/// was.
		/// </summary>
		public void SetLabel(CostIconType costIconType, string costName, string costCountStr) {
			_costName.text = costName;
			_costCount.text = costCountStr;

			var nameLength = CharCode.GetStringLengthByte(costName);
			if (nameLength < 3) {
				nameLength = 3;
			}
			var coseBaseTitlePosition = _coseBaseTitleImage.GetPosition();
			var coseBaseTitleSize = _coseBaseTitleImage.GetSize();
			coseBaseTitleSize.x = nameLength * 22 * 0.5f;
			coseBaseTitleSize.x += 16;
			coseBaseTitlePosition.x = _costName.rectTransform.anchoredPosition.x;
			coseBaseTitlePosition.x -= coseBaseTitleSize.x * 0.5f;
			coseBaseTitlePosition.x += 8;
			_coseBaseTitleImage.SetSize(coseBaseTitleSize.x, coseBaseTitleSize.y);
			_coseBaseTitleImage.SetPosition(coseBaseTitlePosition.x, coseBaseTitlePosition.y);

			// Both plates appear only when a count is given. The title plate is also hidden
			// whenever the icon shows, so the icon and the title plate never appear together.
			var iconActive = LegacyUIUtil.SetCostIcon(costIconType, _costIcon);
			_costIcon.SetActive(iconActive);
			var isCount = !string.IsNullOrEmpty(costCountStr);
			_coseBaseTitleImage.SetActive(isCount && !iconActive);
			_coseBaseImage.SetActive(isCount);
		}
		public void SetPosition(float x, float y) {
			_coseBaseImage.SetPosition(x + 131.0f, y);
			_coseBaseTitleImage.SetPosition(x + 60.0f, y);
			_costIcon.SetPosition(x + 32, y);
			_costName.SetPosition(x + 60, y);
			_costCount.SetPosition(x + 220, y);
		}
	}
}
