/*
 * Lays out one item row in the blacksmith lists and fills it from item data. CreateObjects builds
 * the children, or Duplicate binds them on a copy by child position, so the two must keep the same
 * order, including the children the rarity adds in between. SetData drives the name, rarity, icon,
 * marks and selection. SetEnabled hides the select button on rows that cannot be chosen, and
 * GetPushedButtonType reports which part a release landed on.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletro
{
	/// <summary>
	/// 鍛冶屋の装備・素材一覧の 1 行 (アイコン、名前と強化値、選択数、装着中・ロックの印、選択ボタン)
	/// </summary>
	public class LegacyUIBlackSmithItem : LegacyUITableViewItemBase
	{
		public enum PushedButtonType
		{
			None,
			Base,
			Use,
		}

		public const int Width = 512;
		public const int Height = 136;

		public UIBlackSmithItemData data;

		/// <summary>
		/// Supplies the format for the upgraded name and the select button labels.
		/// </summary>
		private FieldMessageResource _message;
		private LegacyUIRarity _rarity = new LegacyUIRarity();
		private LegacyUIRawImage _baseImage;
		private LegacyUIRawImage _selectedImage;
		private LegacyUIRawImage _button;
		private LegacyUIRawImage _iconImage;
		private LegacyUIRawImage _equipImage;
		private LegacyUIRawImage _lockImage;
		private CustomText _itemName;
		private CustomText _itemStack;
		private CustomText _buttonText;
		/// <summary>
		/// Kept so that GetPushedButtonType ignores the hidden button on disabled rows.
		/// </summary>
		private bool _enabled = true;

		public LegacyUIBlackSmithItem(FieldMessageResource message)
		{
			_message = message;
		}

		public LegacyUIBlackSmithItem(RectTransform parent, FieldMessageResource message) : base(parent)
		{
			_message = message;
			this.rectTransform.SetAnchor(RectTransformAnchor.LeftTop);
		}

		public void CreateObjects(LegacyUICreator uiCreator)
		{
			Color normalTextColor = UIPreset.GetNormalTextColor();
			// The creation order here sets the child order Duplicate relies on: base, selected
			// overlay, button, rarity children, icon, equip mark, lock mark, then the three texts.
			_baseImage = LegacyUIItemRowUtil.CreateImage(this.rectTransform, LegacyUIRawImage.ImageType.NinePatchClipRect, null, RectTransformAnchor.Center, Width, Height, 0f, 0f, uiCreator);
			_selectedImage = LegacyUIItemRowUtil.CreateImage(this.rectTransform, LegacyUIRawImage.ImageType.NinePatchClipRect, null, RectTransformAnchor.Center, Width, Height, 0f, 0f, uiCreator);
			// The overlay is translucent orange, the same hue the slot list uses for selected
			// rows, and stays hidden until SetSelected shows it.
			_selectedImage.SetColor(new Color32(255, 180, 61, 96));
			_selectedImage.SetActive(false);
			// The 104 by 48 button sits at the bottom right, and its label is centered on it at
			// -77, 58.
			_button = LegacyUIItemRowUtil.CreateImage(this.rectTransform, LegacyUIRawImage.ImageType.NinePatchClipRect, null, RectTransformAnchor.RightBottom, 104f, 48f, -76f, 56f, uiCreator);
			_rarity.CreateObjects(this.rectTransform, uiCreator);
			_rarity.SetAnchor(RectTransformAnchor.LeftTop);
			_rarity.SetPosition(120f, -16f);
			_iconImage = LegacyUIItemRowUtil.CreateImage(this.rectTransform, LegacyUIRawImage.ImageType.ClipRect, null, RectTransformAnchor.LeftTop, 48f, 48f, 72f, -27f, uiCreator);
			_equipImage = LegacyUIItemRowUtil.CreateImage(this.rectTransform, LegacyUIRawImage.ImageType.ClipRect, null, RectTransformAnchor.LeftTop, 24f, 24f, 54f, -15f, uiCreator);
			_lockImage = LegacyUIItemRowUtil.CreateImage(this.rectTransform, LegacyUIRawImage.ImageType.ClipRect, null, RectTransformAnchor.LeftTop, 24f, 24f, 54f, -39f, uiCreator);
			_itemName = LegacyUIItemRowUtil.CreateText(this.rectTransform, RectTransformAnchor.LeftTop, TextAnchor.UpperLeft, 22, normalTextColor, 264f, 22f, 240f, -36f, uiCreator);
			_itemStack = LegacyUIItemRowUtil.CreateText(this.rectTransform, RectTransformAnchor.RightTop, TextAnchor.UpperRight, 22, normalTextColor, 88f, 22f, -72f, -41f, uiCreator);
			_buttonText = LegacyUIItemRowUtil.CreateText(this.rectTransform, RectTransformAnchor.RightBottom, TextAnchor.MiddleCenter, 22, UIGlobal.NORMAL_TEXT_COLOR_WHITE, 66f, 22f, -77f, 58f, uiCreator);
			_buttonText.SetOutlineEnabled(true);
			this.SetSize(Width, Height);
		}

		/// <summary>CreateObjects の子の順で複製を結び直す</summary>
		public void Duplicate(RectTransform parent, GameObject res)
		{
			this._parent = parent;
			this.gameObject = res;
			this.rectTransform = res.GetComponent<RectTransform>();
			this.rectTransform.SetParent(parent, false);
			int num = 0;
			Transform t = res.transform;
			_baseImage = new LegacyUIRawImage(t.GetChild(num++).GetComponent<RawImage>());
			_selectedImage = new LegacyUIRawImage(t.GetChild(num++).GetComponent<RawImage>());
			_button = new LegacyUIRawImage(t.GetChild(num++).GetComponent<RawImage>());
			// The rarity advances num by as many children as it owns, so the indexes after it
			// still line up.
			_rarity.Duplicate(t, ref num);
			// The icon is bound with the ClipRect type it was created with.
			_iconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, t.GetChild(num++).GetComponent<RawImage>());
			_equipImage = new LegacyUIRawImage(t.GetChild(num++).GetComponent<RawImage>());
			_lockImage = new LegacyUIRawImage(t.GetChild(num++).GetComponent<RawImage>());
			_itemName = t.GetChild(num++).GetComponent<CustomText>();
			_itemStack = t.GetChild(num++).GetComponent<CustomText>();
			_buttonText = t.GetChild(num++).GetComponent<CustomText>();
		}

		public void SetData(UIBlackSmithItemData data)
		{
			this.data = data;
			ItemData item = data.masterData;
			// 強化済みなら「名前+n」
			_itemName.text = data.uniqueData.buildup > 0
				? TextUtil.Replace(_message.fieldMessage.GetMessage(1071), item.name, data.uniqueData.buildup.ToString())
				: item.name;
			_rarity.SetRareRank(item.rareRank);
			_rarity.SetAwaken(item.awakenType);
			// The icon shows only when a type is set and SetItemIcon reports success; the && keeps
			// SetItemIcon from being called for None.
			_iconImage.SetActive(data.itemIconType != ItemIconType.None && LegacyUIUtil.SetItemIcon(data.itemIconType, _iconImage));
			_equipImage.SetActive(data.equipType != UIItemListData.EquipType.None);
			// The lock mark follows the locked flag of the unique item.
			_lockImage.SetActive(data.uniqueData.locked);
			// Also relabels the button to match the selection.
			SetSelected(data.selected);
		}

		public void SetItemStack(string text)
		{
			_itemStack.text = text;
		}

		public void SetSelected(bool b)
		{
			_selectedImage.SetActive(b);
			// Before SetData the label is left alone; once data is set, it uses message 606 when
			// selected and 605 otherwise.
			if (data != null) _buttonText.text = _message.fieldMessage.GetMessage(b ? 606 : 605);
		}

		/// <summary>選べない行は選択ボタンを隠し、暗く見せる</summary>
		public void SetEnabled(bool b)
		{
			_enabled = b;
			_button.SetActive(b);
			_buttonText.gameObject.SetActive(b);
			// Only the base and icon are dimmed; the name, rarity and marks keep their colors.
			Color color = b ? Color.white : UIGlobal.GRAYOUT_COLOR;
			_baseImage.SetColor(color);
			_iconImage.SetColor(color);
		}

		/// <summary>離された場所: 選択ボタンの上なら Use、行の上なら Base</summary>
		public PushedButtonType GetPushedButtonType(PointerEventData e)
		{
			// The button is tested first because it lies inside the row; a disabled row skips this
			// test, so a release over the hidden button counts as Base.
			if (_enabled && _button.GetRectTransform().RectangleContainsScreenPoint(e.position, e.pressEventCamera)) return PushedButtonType.Use;
			// The event's press camera maps the screen point into the row's rectangle.
			if (this.rectTransform.RectangleContainsScreenPoint(e.position, e.pressEventCamera)) return PushedButtonType.Base;
			return PushedButtonType.None;
		}
	}
}
