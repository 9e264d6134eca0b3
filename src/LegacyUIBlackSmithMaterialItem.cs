/*
 * Shows one table-view row for a required cost. Each row has a base strip, an underline, an icon
 * and four texts: name, required enhancement level, needed amount and owned amount. A row is built
 * either from scratch by CreateObjects, or by Duplicate, which binds to an instantiated clone of a
 * built row by reading its children in creation order. SetData then fills the row. It chooses
 * between the currency icon, a material-category icon or an item-type icon, and colours the
 * needed-amount text red when the owned amount falls short.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletro {
	public class LegacyUIBlackSmithMaterialItem : LegacyUITableViewItemBase {
		// アイテムの大きさ
		public const int Width = 432;
		public const int Height = 72;

		/// <summary>
		/// Holds the last data passed to SetData. The list's SetGold changes this object's amounts
		/// and then calls SetData again with it.
		/// </summary>
		public UIBlackSmithMaterialItemData data;

		private LegacyUIRawImage _baseImage;	// ベース
		private LegacyUIRawImage _lineImage;	// ベースの下の線
		private LegacyUIRawImage _iconImage;	// 所持アイコン
		private CustomText _nameText;			// 何のアイテムが必要か
		private CustomText _needLevelText;		// 何の強化レベルが必要か
		private CustomText _needNumText;		// 何個必要か
		private CustomText _haveNumText;		// 何個所持しているか

		/// <summary>
		/// The parameterless constructor leaves rectTransform and gameObject unset; Duplicate
		/// assigns them.
		/// </summary>
		public LegacyUIBlackSmithMaterialItem() {
		}

		public LegacyUIBlackSmithMaterialItem(RectTransform parent)
			: base(parent) {
			rectTransform.SetAnchor(RectTransformAnchor.UpperLeft);
		}

		public void CreateObjects(LegacyUICreator uiCreator) {
			// 共通のResource
			UnityEngine.Object commonResource = UIResource.getResource(
							UIPreset.GetCommonTexture());

			// BaseImage
			_baseImage = new LegacyUIRawImage(
				LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);

			_baseImage.SetParent(rectTransform);
			_baseImage.SetImage(commonResource);
			// The 72 x 72 texture area is stretched to 432 px wide. The 40 px left and right
			// borders keep their size, so only the middle stretches.
			_baseImage.SetUVPixel(600, 512, Height, Height);
			_baseImage.SetNinePatchBorder(40, 0, 40, 0);
			_baseImage.SetSize(Width, Height);

			// LineImage
			_lineImage = new LegacyUIRawImage(
				LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);

			_lineImage.SetParent(rectTransform);
			_lineImage.SetImage(commonResource);
			_lineImage.SetUVPixel(512, 496, 24, 8);
			_lineImage.SetNinePatchBorder(8, 0, 8, 0);	// 左右を引き伸ばさない
			_lineImage.SetSize(336, 8);
			// The underline is 336 px wide, starting 32 px from the row's anchor.
			_lineImage.SetPosition(32, 0);

			// iconImage
			_iconImage = new LegacyUIRawImage(
				LegacyUIRawImage.ImageType.ClipRect, uiCreator);

			_iconImage.SetParent(rectTransform);
			_iconImage.SetAnchor(RectTransformAnchor.Center);
			_iconImage.SetSize(56, 56);
			// The icon is centre-anchored, 172 px left of the row's centre.
			_iconImage.SetPosition(-172, 0);

			// nameText
			_nameText = uiCreator.CreateClipRectText();

			RectTransformExtension.SetAnchor(_nameText.rectTransform, RectTransformAnchor.Center);
			_nameText.alignment = TextAnchor.MiddleLeft;
			_nameText.transform.SetParent(rectTransform, false);
			_nameText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_nameText.SetFontSize(22);

			var nameDelta = new Vector2(330, 22);
			_nameText.rectTransform.sizeDelta = nameDelta;
			// The position is the box centre. With the 330 x 22 box, x = -136 + 165 = 29, so the
			// left edge sits at -136 from the row centre; y = 5 + 11 = 16 puts the text on the
			// upper line.
			_nameText.rectTransform.anchoredPosition = new Vector2(
				-136f + nameDelta.x * 0.5f,
				5f + nameDelta.y * 0.5f);

			// needLevelText
			_needLevelText = uiCreator.CreateClipRectText();
			RectTransformExtension.SetAnchor(_needLevelText.rectTransform, RectTransformAnchor.Center);
			_needLevelText.alignment = TextAnchor.MiddleLeft;
			_needLevelText.transform.SetParent(rectTransform, false);
			_needLevelText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_needLevelText.SetFontSize(22);

			var needLevelTextDelta = new Vector2(330, 22);
			_needLevelText.rectTransform.sizeDelta = needLevelTextDelta;
			_needLevelText.rectTransform.anchoredPosition = new Vector2(
				-136f + needLevelTextDelta.x * 0.5f,
				-(5f + needLevelTextDelta.y * 0.5f));

			// needNumText
			_needNumText = uiCreator.CreateClipRectText();
			RectTransformExtension.SetAnchor(_needNumText.rectTransform, RectTransformAnchor.Center);
			_needNumText.alignment = TextAnchor.MiddleRight;
			_needNumText.transform.SetParent(rectTransform, false);
			_needNumText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_needNumText.SetFontSize(22);

			var needNumTextDelta = new Vector2(330, 22);
			_needNumText.rectTransform.sizeDelta = needNumTextDelta;
			// The same box as the name text but right-aligned, so the needed amount shares the
			// upper line at its right end.
			_needNumText.rectTransform.anchoredPosition = new Vector2(
				-136f + needNumTextDelta.x * 0.5f,
				5f + needNumTextDelta.y * 0.5f);

			// haveNumText
			_haveNumText = uiCreator.CreateClipRectText();
			RectTransformExtension.SetAnchor(_haveNumText.rectTransform, RectTransformAnchor.Center);
			_haveNumText.alignment = TextAnchor.MiddleRight;
			_haveNumText.transform.SetParent(rectTransform, false);
			_haveNumText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_haveNumText.SetFontSize(22);

			var haveNumTextDelta = new Vector2(330, 22);
			_haveNumText.rectTransform.sizeDelta = haveNumTextDelta;
			// This box matches the level text's box but is right-aligned, putting the owned amount
			// at the right of the lower line.
			_haveNumText.rectTransform.anchoredPosition = new Vector2(
				-136f + haveNumTextDelta.x * 0.5f,
				-(5f + haveNumTextDelta.y * 0.5f));
			
			SetSize(Width, Height);
		}

		public void Duplicate(RectTransform parent, GameObject res) {
			_parent = parent;
			gameObject = res;
			// The clone's root RectTransform becomes this row's transform. It is reparented with
			// worldPositionStays false, so it keeps its local layout.
			this.rectTransform = res.GetComponent<RectTransform>();
			this.rectTransform.SetParent(parent, false);

			int idx = 0;
			Transform tr = res.transform;

			// The child order must match the parenting order in CreateObjects: base, line, icon,
			// then the name, level, needed and owned texts.
			_baseImage = new LegacyUIRawImage(tr.GetChild(idx++).GetComponent<UnityEngine.UI.RawImage>());
			_lineImage = new LegacyUIRawImage(tr.GetChild(idx++).GetComponent<UnityEngine.UI.RawImage>());
			_iconImage = new LegacyUIRawImage(
				LegacyUIRawImage.ImageType.ClipRect, tr.GetChild(idx++).GetComponent<UnityEngine.UI.RawImage>());
			_nameText = tr.GetChild(idx++).GetComponent<CustomText>();
			_needLevelText = tr.GetChild(idx++).GetComponent<CustomText>();
			_needNumText = tr.GetChild(idx++).GetComponent<CustomText>();
			_haveNumText = tr.GetChild(idx++).GetComponent<CustomText>();
		}

		public void SetData(UIBlackSmithMaterialItemData data, FieldMessageResource message) {
			this.data = data;

			bool iconFlag = false;

			// For currency, the needed and owned texts use the same message template. Only the
			// number differs: needNum or haveNum.
			if (data.isZell) {
				// ゼニーだった場合
				_nameText.text = message.blacksmithMessage.GetMessage(BlackSmithMsgNo.BLACKSMITH_MENU_MSG_MATERIAL_ZELL_NAME); // "ゼニー";
				_needNumText.text = TextUtil.Replace(message.blacksmithMessage.GetMessage(BlackSmithMsgNo.BLACKSMITH_MENU_MSG_MATERIAL_ZELL), data.needNum.ToString());		// "{0} ゼニー必要";
				_haveNumText.text = TextUtil.Replace(message.blacksmithMessage.GetMessage(BlackSmithMsgNo.BLACKSMITH_MENU_MSG_MATERIAL_ZELL), data.haveNum.ToString());		// "{0} ゼニー必要";

				// 画像
				UnityEngine.Object common = UIResource.getResource(UIPreset.GetCommonTexture());

				_iconImage.SetImage(common);
				_iconImage.SetUVPixel(968, 592, 56, 56);
				// The currency icon is always shown; the item branches below depend on what the
				// icon helpers return.
				iconFlag = true;
			} else {
				_nameText.text = data.itemData.name;
				_needNumText.text = TextUtil.Replace(message.blacksmithMessage.GetMessage(BlackSmithMsgNo.BLACKSMITH_MENU_MSG_MATERIAL_ITEM), data.needNum.ToString());	// "{0} 個必要";
				_haveNumText.text = TextUtil.Replace(message.blacksmithMessage.GetMessage(BlackSmithMsgNo.BLACKSMITH_MENU_MSG_MATERIAL_ITEM), data.haveNum.ToString());	// "{0} 個必要";

				if (data.itemData.materialCategory != MaterialCategory.None) {
					// なんらかの素材
					UnityEngine.Object common = UIResource.getResource(UIPreset.GetCommonTexture());

					_iconImage.SetImage(common);
					// Items with a material category take their icon from the common texture. If
					// the helper returns false, the icon is hidden at the SetActive call below.
					iconFlag = LegacyUIUtil.SetItemIconByMaterialCategory(data.itemData.materialCategory, _iconImage);
				} else {
					// アイテムの種類Resource利用
					UnityEngine.Object itemIconResource = UIResource.getResource(
							UIPreset.GetLocalizeTexture());

					_iconImage.SetImage(itemIconResource);
					iconFlag = LegacyUIUtil.SetItemIcon(data.itemIconType, _iconImage);
				}
			}

			_iconImage.SetActive(iconFlag);

			// 強化レベル情報
			if (data.needLevel > 0) {
				_needLevelText.text = TextUtil.Replace(message.blacksmithMessage.GetMessage(BlackSmithMsgNo.BLACKSMITH_MENU_MSG_MATERIAL_ITEM_NEED_LEVEL), data.needLevel.ToString());	// "金属+{0}以上";
			} else {
				_needLevelText.text = string.Empty;
			}

			// 必要な分を持っていなければ赤くする
			if (data.needNum > data.haveNum) {
				_needNumText.color = new Color32(255, 58, 58, 255);
			} else {
				_needNumText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			}
		}
	}
}
