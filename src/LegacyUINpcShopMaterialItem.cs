/*
 * Builds and fills one fixed-size row, 432 by 72, that shows a single purchase cost: a background,
 * a divider line, an icon and four text fields. A row is either built from scratch by
 * CreateObjects or attached to a cloned copy by Duplicate. Duplicate finds the children by their
 * index, so both methods depend on the same child order. SetData then picks the texts and the icon
 * by the cost kind (Zell, casino medal or item) and turns the needed amount red when the held
 * amount is short.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	public class LegacyUINpcShopMaterialItem : LegacyUITableViewItemBase
	{
		/// <summary>
		/// Row size in pixels; the list's scroll area uses the same 432 width and a 72 pixel row
		/// pitch, so these values must stay in step with it.
		/// </summary>
		public const int Width = 432;
		public const int Height = 72;
		LegacyUIRawImage _baseImage;
		LegacyUIRawImage _lineImage;
		LegacyUIRawImage _iconImage;
		CustomText _nameText;
		CustomText _needLevelText;
		CustomText _needNumText;
		CustomText _haveNumText;

		public LegacyUINpcShopMaterialItem()
		{}
		public LegacyUINpcShopMaterialItem(RectTransform parent)
		: base(parent)
		{
			rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
		}

		/// <summary>
		/// Creates the children in this exact order: base, line, icon, name, level, need count,
		/// have count. Duplicate reads them back by that index, so adding or reordering a child
		/// here must be mirrored there.
		/// </summary>
		public void CreateObjects(LegacyUICreator uiCreator)
		{
			Object commonTex = UIResource.getResource(UIPreset.GetCommonTexture());
			_baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
			_baseImage.SetParent(rectTransform);
			_baseImage.SetImage(commonTex);
			_baseImage.SetUVPixel(600, 512, Height, Height);
			_baseImage.SetNinePatchBorder(40, 0, 40, 0);
			_baseImage.SetSize(Width, Height);
			_lineImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
			_lineImage.SetParent(rectTransform);
			_lineImage.SetImage(commonTex);
			_lineImage.SetUVPixel(512, 496, 24, 8);
			_lineImage.SetNinePatchBorder(8, 0, 8, 0);
			_lineImage.SetSize(336, 8);
			_lineImage.SetPosition(32, 0);
			_iconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
			_iconImage.SetParent(rectTransform);
			_iconImage.SetAnchor(RectTransformAnchor.Center);
			_iconImage.SetSize(56, 56);
			// Anchored at the centre and placed at x -172, the 56 wide icon spans -200 to -144,
			// which lies inside the row's half-width of 216.
			_iconImage.SetPosition(-172, 0);
			_nameText = uiCreator.CreateClipRectText();
			_nameText.rectTransform.SetAnchor(RectTransformAnchor.Center);
			_nameText.alignment = TextAnchor.MiddleLeft;
			_nameText.transform.SetParent(rectTransform, false);
			_nameText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_nameText.SetFontSize(22);
			Vector2 nameSize = new Vector2(330, 22);
			_nameText.rectTransform.sizeDelta = nameSize;
			// Each text is placed by its left and bottom edges. x = -136 + 330/2 = 29 puts the
			// left edge at -136, just right of the icon. y = 5 + 22/2 = 16 puts the bottom edge 5
			// above the centre line.
			_nameText.rectTransform.anchoredPosition = new Vector2(-136 + (nameSize.x * 0.5f), 5 + (nameSize.y * 0.5f));
			_needLevelText = uiCreator.CreateClipRectText();
			_needLevelText.rectTransform.SetAnchor(RectTransformAnchor.Center);
			_needLevelText.alignment = TextAnchor.MiddleLeft;
			_needLevelText.transform.SetParent(rectTransform, false);
			_needLevelText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_needLevelText.SetFontSize(22);
			Vector2 needLeveSize = new Vector2(330, 22);
			_needLevelText.rectTransform.sizeDelta = needLeveSize;
			// Mirrored below the centre: y = -16 puts the top edge 5 under the centre line, which
			// forms the second line of text.
			_needLevelText.rectTransform.anchoredPosition = new Vector2(-136 + (needLeveSize.x * 0.5f), -(5 + (needLeveSize.y * 0.5f)));
			_needNumText = uiCreator.CreateClipRectText();
			_needNumText.rectTransform.SetAnchor(RectTransformAnchor.Center);
			_needNumText.alignment = TextAnchor.MiddleRight;
			_needNumText.transform.SetParent(rectTransform, false);
			_needNumText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_needNumText.SetFontSize(22);
			Vector2 needNumSize = new Vector2(330, 22);
			_needNumText.rectTransform.sizeDelta = needNumSize;
			// Uses the same rect as the name but is right-aligned, so the needed count sits at the
			// right end of the first line. The held count below pairs with the level line in the
			// same way.
			_needNumText.rectTransform.anchoredPosition = new Vector2(-136 + (needNumSize.x * 0.5f), 5 + (needNumSize.y * 0.5f));
			_haveNumText = uiCreator.CreateClipRectText();
			_haveNumText.rectTransform.SetAnchor(RectTransformAnchor.Center);
			_haveNumText.alignment = TextAnchor.MiddleRight;
			_haveNumText.transform.SetParent(rectTransform, false);
			_haveNumText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_haveNumText.SetFontSize(22);
			Vector2 haveNumSize = new Vector2(330, 22);
			_haveNumText.rectTransform.sizeDelta = haveNumSize;
			_haveNumText.rectTransform.anchoredPosition = new Vector2(-136 + (haveNumSize.x * 0.5f), -(5 + (haveNumSize.y * 0.5f)));
			SetSize(Width, Height);
		}

		/// <summary>
		/// Takes over a GameObject cloned from a row built by CreateObjects instead of building new
		/// children. It sets the base-class parent, object and transform fields directly and
		/// reparents without keeping the world position.
		/// </summary>
		public void Duplicate(RectTransform parent, GameObject res)
		{
			_parent = parent;
			gameObject = res;
			rectTransform = res.GetComponent<RectTransform>();
			rectTransform.SetParent(parent, false);
			int i = 0;
			Transform tf = res.transform;
			_baseImage = new LegacyUIRawImage(tf.GetChild(i++).GetComponent<RawImage>());
			_lineImage = new LegacyUIRawImage(tf.GetChild(i++).GetComponent<RawImage>());
			// Only the icon is given the ClipRect type, matching how CreateObjects made it; the
			// text components are picked up as they are.
			_iconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, tf.GetChild(i++).GetComponent<RawImage>());
			_nameText = tf.GetChild(i++).GetComponent<CustomText>();
			_needLevelText = tf.GetChild(i++).GetComponent<CustomText>();
			_needNumText = tf.GetChild(i++).GetComponent<CustomText>();
			_haveNumText = tf.GetChild(i++).GetComponent<CustomText>();
		}

		/// <summary>
		/// Fills the row from one cost entry. Every path sets the name, both counts, the icon, the
		/// level line and the need colour, so a reused row keeps nothing from the data it showed
		/// before.
		/// </summary>
		public void SetData(UINpcShopMaterialItemData data, FieldMessageResource message)
		{
			bool isSucceedSetIcon = false;
			if (data.materialType == UINpcShopMaterialItemData.MaterialType.Zell) {
				_nameText.text = message.npcShopMenuMessage.GetMessage((int)UINpcShopNpcShopMenu.ZELL_NAME);
				_needNumText.text = TextUtil.Replace(message.npcShopMenuMessage.GetMessage((int)UINpcShopNpcShopMenu.GIL_NUM_FORMAT), data.needNum.ToString());
				_haveNumText.text = TextUtil.Replace(message.npcShopMenuMessage.GetMessage((int)UINpcShopNpcShopMenu.GIL_NUM_FORMAT), data.haveNum.ToString());
				Object commonTex = UIResource.getResource(UIPreset.GetCommonTexture());
				_iconImage.SetImage(commonTex);
				// Zell uses a fixed region of the common texture, so its icon is always shown.
				_iconImage.SetUVPixel(968, 592, 56, 56);
				isSucceedSetIcon = true;
			} else if (data.materialType == UINpcShopMaterialItemData.MaterialType.CasinoMedal) {
				_nameText.text = message.npcShopMenuMessage.GetMessage((int)UINpcShopNpcShopMenu.CASINO_MEDAL_NUM);
				_needNumText.text = TextUtil.Replace(message.npcShopMenuMessage.GetMessage((int)UINpcShopNpcShopMenu.CASINO_MEDAL_NUM_FORMAT), data.needNum.ToString());
				_haveNumText.text = TextUtil.Replace(message.npcShopMenuMessage.GetMessage((int)UINpcShopNpcShopMenu.CASINO_MEDAL_NUM_FORMAT), data.haveNum.ToString());
				Object localizeTex = UIResource.getResource(UIPreset.GetLocalizeTexture());
				_iconImage.SetImage(localizeTex);
				ItemIconType iitp = (ItemIconType)LegacyUIUtil.GetItemIconByCommandEffectType(CommandEffectType.CasinoMedal);
				isSucceedSetIcon = LegacyUIUtil.SetItemIcon(iitp, _iconImage);
			} else {
				_nameText.text = data.itemData.name;
				_needNumText.text = TextUtil.Replace(message.npcShopMenuMessage.GetMessage((int)UINpcShopNpcShopMenu.NUM_FORMAT), data.needNum.ToString());
				_haveNumText.text = TextUtil.Replace(message.npcShopMenuMessage.GetMessage((int)UINpcShopNpcShopMenu.NUM_FORMAT), data.haveNum.ToString());
				// A nonzero material category picks the icon from the common texture; otherwise
				// the precomputed itemIconType is looked up on the localized texture.
				if (data.itemData.materialCategory != 0) {
					Object commonTex = UIResource.getResource(UIPreset.GetCommonTexture());
					_iconImage.SetImage(commonTex);
					isSucceedSetIcon = LegacyUIUtil.SetItemIconByMaterialCategory(data.itemData.materialCategory, _iconImage);
				} else {
					Object localizeTex = UIResource.getResource(UIPreset.GetLocalizeTexture());
					_iconImage.SetImage(localizeTex);
					isSucceedSetIcon = LegacyUIUtil.SetItemIcon(data.itemIconType, _iconImage);
				}
			}
			// Hides the icon whenever the lookup reports failure.
			_iconImage.SetActive(isSucceedSetIcon);
			// A level of zero or less clears the level line.
			if (data.needLevel > 0) {
				_needLevelText.text = TextUtil.Replace(message.npcShopMenuMessage.GetMessage((int)UINpcShopNpcShopMenu.NEED_LEVEL), data.needLevel.ToString());
			} else {
				_needLevelText.text = string.Empty;
			}
			// Red only when strictly short: need 5 and have 3 gives red, while need 3 and have 3
			// stays white.
			if (data.needNum > data.haveNum) {
				_needNumText.color = new Color32(255, 58, 58, 255);
			} else {
				_needNumText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			}
		}
	}
}
