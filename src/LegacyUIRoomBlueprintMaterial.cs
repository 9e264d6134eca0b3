/*
 * Renders one row of a room's required materials as a 432×72 item with a background strip, a
 * divider line, an icon and three texts. The row is built either from scratch by CreateObjects or
 * by Duplicate, which wraps an existing object whose children are expected in the same order
 * CreateObjects adds them. SetRecipeData then fills the texts and icon from a
 * UIRoomBlueprintMaterialData and turns the required count red when more are needed than held.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	/// <summary>
	/// 作成する部屋の必要アイテム
	/// </summary>
	public class LegacyUIRoomBlueprintMaterial : LegacyUITableViewItemBase {
		public const int Width = 432;
		public const int Height = 72;

		private FieldMessageResource _message;
		private LegacyUIRawImage _baseImage;
		private LegacyUIRawImage _lineImage;
		private LegacyUIRawImage _iconImage;
		private CustomText _nameText;
		private CustomText _needNumText;
		private CustomText _haveNumText;

		/// <summary>
		/// Sets no parent or anchor, so gameObject and rectTransform have to come from elsewhere,
		/// such as Duplicate.
		/// </summary>
		public LegacyUIRoomBlueprintMaterial(FieldMessageResource message) {
			_message = message;
		}

		public LegacyUIRoomBlueprintMaterial(RectTransform parent, FieldMessageResource message) : base(parent) {
			_message = message;
			rectTransform.SetAnchor(RectTransformAnchor.LeftMiddle);
		}

		/* UI作成 */
		public void CreateObjects(LegacyUICreator uiCreator) {
			Object image_res = UIResource.getResource(UIPreset.GetCommonTexture());

			_baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
			_baseImage.SetParent(rectTransform);
			_baseImage.SetImage(image_res);
			_baseImage.SetUVPixel(600, 512, Height, Height);
			_baseImage.SetNinePatchBorder(40, 0, 40, 0);
			_baseImage.SetSize(Width, Height);

			_lineImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
			_lineImage.SetParent(rectTransform);
			_lineImage.SetImage(image_res);
			_lineImage.SetUVPixel(512, 496, 24, 8);
			_lineImage.SetNinePatchBorder(8, 0, 8, 0);
			_lineImage.SetSize(336, 8);
			_lineImage.SetPosition(32, 0);

			_iconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
			_iconImage.SetParent(rectTransform);
			_iconImage.SetAnchor(RectTransformAnchor.Center);
			_iconImage.SetSize(56, 56);
			// The row is 432 wide, so -172 puts the icon's center 44 from the left edge, and the
			// 56-wide icon spans 16 to 72.
			_iconImage.SetPosition(-172, 0);

			_nameText = uiCreator.CreateClipRectText();
			_nameText.rectTransform.SetAnchor(RectTransformAnchor.Center);
			_nameText.alignment = TextAnchor.MiddleLeft;
			_nameText.transform.SetParent(rectTransform, false);
			_nameText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_nameText.SetFontSize(22);
			Vector2 name_area_size = new Vector2(330, 22);
			_nameText.rectTransform.sizeDelta = name_area_size;
			// The box's left edge lands at -136 and its vertical span at 5 to 27 above the middle,
			// so the name sits on the upper line.
			_nameText.rectTransform.anchoredPosition = new Vector2(-136 + name_area_size.x * 0.5f, 5 + name_area_size.y * 0.5f);

			_needNumText = uiCreator.CreateClipRectText();
			_needNumText.rectTransform.SetAnchor(RectTransformAnchor.Center);
			_needNumText.alignment = TextAnchor.MiddleRight;
			_needNumText.transform.SetParent(rectTransform, false);
			_needNumText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_needNumText.SetFontSize(22);
			Vector2 num_area_size = new Vector2(330, 22);
			_needNumText.rectTransform.sizeDelta = num_area_size;
			// Same box as the name but right-aligned, so the required count ends at the upper
			// line's right edge, 194 from center.
			_needNumText.rectTransform.anchoredPosition = new Vector2(-136 + num_area_size.x * 0.5f, 5 + num_area_size.y * 0.5f);

			_haveNumText = uiCreator.CreateClipRectText();
			_haveNumText.rectTransform.SetAnchor(RectTransformAnchor.Center);
			_haveNumText.alignment = TextAnchor.MiddleRight;
			_haveNumText.transform.SetParent(rectTransform, false);
			_haveNumText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_haveNumText.SetFontSize(22);
			Vector2 have_area_size = new Vector2(330, 22);
			_haveNumText.rectTransform.sizeDelta = have_area_size;
			// Mirror of the box above: spans 5 to 27 below the middle, right-aligned.
			_haveNumText.rectTransform.anchoredPosition = new Vector2(-136 + have_area_size.x * 0.5f, - (5 + have_area_size.y * 0.5f));

			SetSize(Width, Height);
		}

		/* 複製して作成 */
		public void Duplicate(RectTransform parent, GameObject res) {
			// Children are read by index, so the source object must hold base, line, icon, name,
			// required and held in that exact order.
			_parent = parent;
			gameObject = res;
			rectTransform = res.GetComponent<RectTransform>();
			rectTransform.transform.SetParent(parent, false);
			int r_no = 0;
			var transform = res.transform;

			// 画像
			_baseImage = new LegacyUIRawImage(transform.GetChild(r_no++).GetComponent<RawImage>());
			_lineImage = new LegacyUIRawImage(transform.GetChild(r_no++).GetComponent<RawImage>());
			_iconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, transform.GetChild(r_no++).GetComponent<RawImage>());

			// テキスト
			_nameText = transform.GetChild(r_no++).GetComponent<CustomText>();
			_needNumText = transform.GetChild(r_no++).GetComponent<CustomText>();
			_haveNumText = transform.GetChild(r_no++).GetComponent<CustomText>();
		}

		public RectTransform GetTransform() {
			return rectTransform;
		}

		public override void SetSize(float _width, float _height) {
			base.SetSize(_width, _height);
		}

		/* 部屋作成必要素材情報セット */
		public void SetRecipeData(UIRoomBlueprintMaterialData data) {
			bool enable_icon = false;
			_nameText.text = data.itemData.name;
			// Both counts are put into the same message template, so they share one format.
			_needNumText.text = TextUtil.Replace(this._message.itemSynthesisMenuMessage.GetMessage(3003), data.needNum.ToString());
			_haveNumText.text = TextUtil.Replace(this._message.itemSynthesisMenuMessage.GetMessage(3003), data.haveNum.ToString());
			// 素材カテゴリは一部アイテムアイコンと被っているのでどちらか片方のみ表示
			if (data.itemData.materialCategory != MaterialCategory.None) {
				Object image_res = UIResource.getResource(UIPreset.GetCommonTexture());
				_iconImage.SetImage(image_res);
				enable_icon = LegacyUIUtil.SetItemIconByMaterialCategory(data.itemData.materialCategory, _iconImage);
			} else {
				Object image_res = UIResource.getResource(UIPreset.GetLocalizeTexture());
				_iconImage.SetImage(image_res);
				enable_icon = LegacyUIUtil.SetItemIcon(data.itemIconType, _iconImage);
			}
			_iconImage.SetActive(enable_icon);
			// Red only when short: need 3 with 2 held turns red, while need 2 with 2 held stays
			// white. The held count's color is never changed here.
			if (data.needNum > data.haveNum) {
				_needNumText.color = new Color32(255, 58, 58, 255);
			} else {
				_needNumText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			}
		}
	}

}
