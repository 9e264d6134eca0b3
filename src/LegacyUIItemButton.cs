/*
 * Builds and fills one 512x136 item-list row: a background, a selected overlay, a select/remove
 * button, rarity marks, icons, and texts for the name, stack, explanation, level, slot count and
 * button label. A row is made in one of two ways. Either the parent constructor is followed by
 * CreateObjects, which creates every child, or the message-only constructor is followed by
 * Duplicate, which binds a cloned row's children by index. After that the owner assigns itemData
 * and calls the Set methods, several of which read itemData directly. The owner then asks
 * GetPushedButtonType where a pointer release landed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletro
{
	/// <summary>
	/// アイテム一覧の1行(512x136)。選択/解除ボタン付き。Duplicate は CreateObjects の子の順に依存する
	/// </summary>
	public class LegacyUIItemButton : LegacyUITableViewItemBase
	{
		/// <summary>
		/// Chooses the button's texture, outline colour and label in SetButtonType.
		/// </summary>
		public enum ButtonType
		{
			Select,
			Remove,
		}
		/// <summary>
		/// Result of GetPushedButtonType: None for outside the row, Base for the row body, Use for
		/// the button.
		/// </summary>
		public enum PushedButtonType
		{
			None,
			Base,
			Use,
		}
		public const int Width = 512;
		public const int Height = 136;
		private FieldMessageResource _message;
		private ButtonType _buttonType;
		private LegacyUIRarity _rarity = new LegacyUIRarity();
		public UIItemListData itemData;
		private LegacyUIRawImage _baseImage;
		private LegacyUIRawImage _selectedImage;
		private LegacyUIRawImage _button;
		private LegacyUIRawImage _iconImage;
		private LegacyUIRawImage _elementalIconImage;
		private LegacyUIRawImage _lockImage;
		private LegacyUIRawImage _acceAdjustImage;
		private LegacyUIRawImage _helpImage;
		private CustomText _itemName;
		private CustomText _itemStack;
		private CustomText _itemExplanation;
		private CustomText _itemLevel;
		private CustomText _slotText;
		private CustomText _buttonText;
		/// <summary>
		/// Cleared by SetEnabled(false); GetPushedButtonFlag then never reports the button, and a
		/// release on it counts as Base.
		/// </summary>
		private bool _enabled = true;

		public LegacyUIItemButton(FieldMessageResource message)
		{
			_message = message;
		}

		/// <summary>
		/// Used for the first row; the message-only constructor is for rows bound later by
		/// Duplicate.
		/// </summary>
		public LegacyUIItemButton(RectTransform parent, FieldMessageResource message) : base(parent)
		{
			_message = message;
			this.rectTransform.SetAnchor(RectTransformAnchor.LeftTop);
		}

		public void CreateObjects(LegacyUICreator uiCreator)
		{
			Object resource = UIResource.getResource(UIPreset.GetCommonTexture());
			Color normalTextColor = UIPreset.GetNormalTextColor();
			// Children are created in this order and Duplicate reads them back in the same order,
			// so adding, removing or moving one here must be mirrored there.
			_baseImage = LegacyUIItemRowUtil.CreateImage(this.rectTransform, LegacyUIRawImage.ImageType.NinePatchClipRect, resource, RectTransformAnchor.Center, 512f, 136f, 0f, 0f, uiCreator);
			_baseImage.SetUVPixel(512, 88, 56, 56);
			_baseImage.SetNinePatchBorder(24f, 24f, 24f, 24f);
			_selectedImage = LegacyUIItemRowUtil.CreateImage(this.rectTransform, LegacyUIRawImage.ImageType.NinePatchClipRect, resource, RectTransformAnchor.Center, 512f, 136f, 0f, 0f, uiCreator);
			_selectedImage.SetUVPixel(568, 88, 56, 56);
			_selectedImage.SetNinePatchBorder(24f, 24f, 24f, 24f);
			_selectedImage.SetActive(false);
			_button = LegacyUIItemRowUtil.CreateImage(this.rectTransform, LegacyUIRawImage.ImageType.NinePatchClipRect, resource, RectTransformAnchor.RightBottom, 104f, 48f, -76f, 56f, uiCreator);
			_rarity.CreateObjects(this.rectTransform, uiCreator);
			_rarity.SetAnchor(RectTransformAnchor.LeftTop);
			_rarity.SetPosition(120f, -16f);
			// The icon starts with no texture; SetIcon supplies one.
			_iconImage = LegacyUIItemRowUtil.CreateImage(this.rectTransform, LegacyUIRawImage.ImageType.ClipRect, null, RectTransformAnchor.LeftTop, 48f, 48f, 72f, -27f, uiCreator);
			_elementalIconImage = LegacyUIItemRowUtil.CreateImage(this.rectTransform, LegacyUIRawImage.ImageType.ClipRect, resource, RectTransformAnchor.LeftTop, 24f, 24f, 90f, -39f, uiCreator);
			_lockImage = LegacyUIItemRowUtil.CreateImage(this.rectTransform, LegacyUIRawImage.ImageType.ClipRect, resource, RectTransformAnchor.LeftTop, 24f, 24f, 54f, -39f, uiCreator);
			_acceAdjustImage = LegacyUIItemRowUtil.CreateImage(this.rectTransform, LegacyUIRawImage.ImageType.ClipRect, resource, RectTransformAnchor.LeftTop, 24f, 24f, 54f, -15f, uiCreator);
			_acceAdjustImage.SetUVPixel(240, 872, 56, 56);
			// Each offset is a margin plus half the element's size, e.g. 108 + 132 for the
			// 264-wide name and -(25 + 11) for its 22-high text.
			_itemName = LegacyUIItemRowUtil.CreateText(this.rectTransform, RectTransformAnchor.LeftTop, TextAnchor.UpperLeft, 22, normalTextColor, 264f, 22f, 108f + 132f, -(25f + 11f), uiCreator);
			_itemStack = LegacyUIItemRowUtil.CreateText(this.rectTransform, RectTransformAnchor.RightTop, TextAnchor.UpperRight, 22, normalTextColor, 44f, 22f, -(28f + 22f), -(30f + 11f), uiCreator);
			_itemExplanation = LegacyUIItemRowUtil.CreateText(this.rectTransform, RectTransformAnchor.LeftTop, TextAnchor.UpperLeft, 22, normalTextColor, 286f, 66f, 19f + 143f, -(55f + 33f), uiCreator);
			_itemLevel = LegacyUIItemRowUtil.CreateText(this.rectTransform, RectTransformAnchor.RightTop, TextAnchor.UpperRight, 16, normalTextColor, 80f, 16f, -(80f + 40f), -(8f + 8f), uiCreator);
			_slotText = LegacyUIItemRowUtil.CreateText(this.rectTransform, RectTransformAnchor.RightBottom, TextAnchor.MiddleCenter, 16, normalTextColor, 80f, 16f, -(36f + 40f), 12f + 8f, uiCreator);
			_buttonText = LegacyUIItemRowUtil.CreateText(this.rectTransform, RectTransformAnchor.RightBottom, TextAnchor.MiddleCenter, 22, UIGlobal.NORMAL_TEXT_COLOR_WHITE, 66f, 22f, -(44f + 33f), 47f + 11f, uiCreator);
			_buttonText.SetOutlineEnabled(true);
			_helpImage = LegacyUIItemRowUtil.CreateImage(this.rectTransform, LegacyUIRawImage.ImageType.ClipRect, UIResource.getResource(UIPreset.GetLocalizeTexture()), RectTransformAnchor.LeftTop, 32f, 32f, 24f, -30f, uiCreator);
			_helpImage.SetUVPixel(112, 304, 32, 32);
			_helpImage.SetActive(false);
			// Runs last because the SetSize override also resizes the base and selected images,
			// which must exist by now.
			this.SetSize(512f, 136f);
		}

		/// <summary>
		/// Rebinds a copied GameObject by child index, in the order CreateObjects made the children.
		/// </summary>
		public void Duplicate(RectTransform parent, GameObject res)
		{
			this._parent = parent;
			this.gameObject = res;
			this.rectTransform = res.GetComponent<RectTransform>();
			this.rectTransform.SetParent(parent, false);
			// num walks the children in creation order, and the rarity marks consume their own run
			// of indices through ref num; the clone keeps the sizes copied from its source, since
			// no SetSize runs here.
			int num = 0;
			Transform transform = res.transform;
			_baseImage = new LegacyUIRawImage(transform.GetChild(num++).GetComponent<RawImage>());
			_selectedImage = new LegacyUIRawImage(transform.GetChild(num++).GetComponent<RawImage>());
			_button = new LegacyUIRawImage(transform.GetChild(num++).GetComponent<RawImage>());
			_rarity.Duplicate(transform, ref num);
			_iconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, transform.GetChild(num++).GetComponent<RawImage>());
			_elementalIconImage = new LegacyUIRawImage(transform.GetChild(num++).GetComponent<RawImage>());
			_lockImage = new LegacyUIRawImage(transform.GetChild(num++).GetComponent<RawImage>());
			_acceAdjustImage = new LegacyUIRawImage(transform.GetChild(num++).GetComponent<RawImage>());
			_itemName = transform.GetChild(num++).GetComponent<CustomText>();
			_itemStack = transform.GetChild(num++).GetComponent<CustomText>();
			_itemExplanation = transform.GetChild(num++).GetComponent<CustomText>();
			_itemLevel = transform.GetChild(num++).GetComponent<CustomText>();
			_slotText = transform.GetChild(num++).GetComponent<CustomText>();
			_buttonText = transform.GetChild(num++).GetComponent<CustomText>();
			_helpImage = new LegacyUIRawImage(transform.GetChild(num++).GetComponent<RawImage>());
		}

		public override void SetSize(float _width, float _height)
		{
			// Needs CreateObjects or Duplicate to have run first, since the base and selected
			// images are resized along with the row.
			base.SetSize(_width, _height);
			_baseImage.SetSize(_width, _height);
			_selectedImage.SetSize(_width, _height);
		}

		public void SetItemName(string text)
		{
			_itemName.text = text;
		}

		public void SetItemStack(string text)
		{
			_itemStack.text = text;
		}

		public void SetItemExplanation(string text)
		{
			_itemExplanation.text = text;
		}

		public void SetRareRank(int rareRank)
		{
			_rarity.SetRareRank(rareRank);
		}

		public void SetAwaken(ItemAwakenType awakenType)
		{
			_rarity.SetAwaken(awakenType);
		}

		/// <summary>
		/// 素材カテゴリのアイコン、なければアイテムのアイコン種別
		/// </summary>
		public void SetIcon()
		{
			// Requires itemData. flag turns true only when a helper reports that an image was set,
			// so an item with no material category and icon type None ends with the icon hidden.
			bool flag = false;
			if (itemData.masterData != null && itemData.masterData.materialCategory != MaterialCategory.None)
			{
				_iconImage.SetImage(UIResource.getResource(UIPreset.GetCommonTexture()));
				flag = LegacyUIUtil.SetItemIconByMaterialCategory(itemData.masterData.materialCategory, _iconImage);
			}
			if (!flag && itemData.itemIconType != ItemIconType.None)
			{
				_iconImage.SetImage(UIResource.getResource(UIResource.NUM.LOGO_BISHAMON));
				flag = LegacyUIUtil.SetItemIcon(itemData.itemIconType, _iconImage);
			}
			_iconImage.SetActive(flag);
		}

		/// <summary>
		/// アイテムIDのアイコン。0 は空、見つからなければ false
		/// </summary>
		public bool SetIcon(int itemId, MasterDatas masterDatas)
		{
			// Id 0 means an empty slot and skips the lookup. The result is true for 0 or for a
			// found item even when the icon stays hidden, e.g. a found item with category None
			// returns true and shows no icon.
			ItemData data = itemId != 0 ? masterDatas.masterItemData.GetById(itemId) : null;
			bool flag = false;
			if (data != null && data.materialCategory != MaterialCategory.None)
			{
				_iconImage.SetImage(UIResource.getResource(UIPreset.GetCommonTexture()));
				flag = LegacyUIUtil.SetItemIconByMaterialCategory(data.materialCategory, _iconImage);
			}
			_iconImage.SetActive(flag);
			return itemId == 0 || data != null;
		}

		public void SetElementalIcon(ElementalType elementalType)
		{
			_elementalIconImage.SetActive(LegacyUIUtil.SetElementalIcon(elementalType, _elementalIconImage));
		}

		public void SetAcceAdjust(bool b)
		{
			_acceAdjustImage.SetActive(b);
		}

		/// <summary>
		/// 強化値(+N)。強化していなければ出さない
		/// </summary>
		public void SetItemLevel(MasterDatas masterDatas)
		{
			// Every link is checked before buildup is read; buildup 3 shows "+3", while 0 or a
			// missing item hides the text.
			bool show = itemData != null && itemData.uniqueData != null && itemData.uniqueData.GetItemData(masterDatas) != null && itemData.uniqueData.buildup > 0;
			_itemLevel.text = show ? "+" + itemData.uniqueData.buildup : string.Empty;
			_itemLevel.gameObject.SetActive(show);
		}

		/// <summary>
		/// 装備スロットの数
		/// </summary>
		public void SetSlot()
		{
			// A row with three slot entries shows "3"; no unique data or no slot array counts as 0
			// and hides the text.
			int num = (itemData != null && itemData.uniqueData != null && itemData.uniqueData.itemSlotDatas != null) ? itemData.uniqueData.itemSlotDatas.Length : 0;
			_slotText.text = num > 0 ? num.ToString() : string.Empty;
			_slotText.gameObject.SetActive(num > 0);
		}

		/// <summary>
		/// ロックできるアイテムだけロックアイコンを出す
		/// </summary>
		public void SetItemLocked()
		{
			// The list sets canLockItem for weapons and armour only, and uniqueData.locked is read
			// only in that case.
			bool canLock = itemData != null && itemData.canLockItem;
			_lockImage.SetActive(canLock);
			if (canLock)
			{
				LegacyUIUtil.SetItemLockedIcon(itemData.masterData, itemData.uniqueData.locked, _lockImage);
			}
		}

		public void SetSelected(bool b)
		{
			_selectedImage.SetActive(b);
		}

		// ヘルプ(?)印の表示
		public void SetHelp(bool b)
		{
			_helpImage.SetActive(b);
		}

		public void SetColor(Color color)
		{
			_baseImage.SetColor(color);
			_iconImage.SetColor(color);
			// Text colours are multiplied by the normal text colour, so white keeps the usual
			// colour and a grey tint dims it; the selected overlay, the button and the other texts
			// are not tinted.
			_itemName.color = color * UIPreset.GetNormalTextColor();
			_itemExplanation.color = color * UIPreset.GetNormalTextColor();
		}

		public void SetEnabled(bool b)
		{
			_enabled = b;
			// Hiding the button and its label goes with _enabled, which GetPushedButtonFlag
			// checks.
			_button.SetActive(b);
			_buttonText.gameObject.SetActive(b);
		}

		/// <summary>
		/// 有効な行の選択/解除ボタンの内側で離されたか
		/// </summary>
		public bool GetPushedButtonFlag(PointerEventData e)
		{
			return _enabled && _button.GetRectTransform().RectangleContainsScreenPoint(e.position, e.pressEventCamera);
		}

		public void SetButtonText(string text)
		{
			_buttonText.text = text;
		}

		/// <summary>
		/// 離された場所: ボタンの上なら Use、行の上なら Base
		/// </summary>
		public PushedButtonType GetPushedButtonType(PointerEventData e)
		{
			// The button is tested first because it lies inside the row, so a release on it
			// reports Use rather than Base.
			if (GetPushedButtonFlag(e))
			{
				return PushedButtonType.Use;
			}
			if (this.rectTransform.RectangleContainsScreenPoint(e.position, e.pressEventCamera))
			{
				return PushedButtonType.Base;
			}
			return PushedButtonType.None;
		}

		public void SetButtonType(ButtonType type)
		{
			if (type == ButtonType.Select)
			{
				_button.SetUVPixel(584, 400, 56, 48);
				_buttonText.SetOutlineColor(new Color32(180, 68, 1, 255));
				_buttonText.text = _message.fieldMessage.GetMessage(605);
			}
			else
			{
				_button.SetUVPixel(640, 400, 56, 48);
				_buttonText.SetOutlineColor(new Color32(1, 68, 180, 255));
				_buttonText.text = _message.fieldMessage.GetMessage(606);
			}
			// Both types share the same borders: 24 on the left and right and 0 on the top and
			// bottom.
			_button.SetNinePatchBorder(24f, 0f, 24f, 0f);
			// Stored for GetButtonType; the label set above is replaced by any later
			// SetButtonText.
			_buttonType = type;
		}

		public ButtonType GetButtonType()
		{
			return _buttonType;
		}
	}
}
