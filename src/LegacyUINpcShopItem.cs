/*
 * One row of the NPC shop list. A row is built either by CreateObjects or by Duplicate on a copy
 * of a built row's GameObject, which reads the children back in creation order. SetData fills the
 * row from one item's data. GetPushedButtonType tells the caller which part of the row a pointer
 * hit.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletro
{
	/// <summary>
	/// NPC ショップの 1 行 (品物の名前、必要なもの、残り回数、交換ボタン、ヘルプボタン)
	/// </summary>
	public class LegacyUINpcShopItem : LegacyUITableViewItemBase
	{
		public enum PushedButtonType
		{
			None,
			Base,
			Use,
			Help,
		}

		public const int Width = 512;
		public const int Height = 136;

		/// <summary>
		/// The data last given to SetData, which the row currently shows.
		/// </summary>
		public UINpcShopItemData data;

		private LegacyUIRarity _rarity = new LegacyUIRarity();
		private LegacyUIRawImage _baseImage;
		private LegacyUIRawImage _selectedImage;
		private LegacyUIRawImage _iconImage;
		private LegacyUIRawImage _useButton;
		private LegacyUIRawImage _helpButton;
		private CustomText _nameText;
		private CustomText _costText;
		private CustomText _chargeText;

		/// <summary>
		/// Used with Duplicate, which supplies the parent and GameObject.
		/// </summary>
		public LegacyUINpcShopItem()
		{
		}

		public LegacyUINpcShopItem(RectTransform parent)
			: base(parent)
		{
			rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
		}

		public void CreateObjects(LegacyUICreator uiCreator)
		{
			// The base and the selection overlay share a 488 by 128 frame inside the 512 by 136
			// row. The overlay is created later, so its tint draws over the base.
			_baseImage = LegacyUIItemRowUtil.CreateImage(this.rectTransform, LegacyUIRawImage.ImageType.NinePatchClipRect, null, RectTransformAnchor.Center, 488f, 128f, 0f, 0f, uiCreator);
			_baseImage.SetColor(new Color(0f, 0f, 0f, 0.4f));
			_selectedImage = LegacyUIItemRowUtil.CreateImage(this.rectTransform, LegacyUIRawImage.ImageType.NinePatchClipRect, null, RectTransformAnchor.Center, 488f, 128f, 0f, 0f, uiCreator);
			_selectedImage.SetColor(new Color32(255, 180, 61, 96));

			_rarity.CreateObjects(this.rectTransform, uiCreator);
			_rarity.SetAnchor(RectTransformAnchor.Top);
			_rarity.SetPosition(-149.0f, -16.0f);

			_iconImage = LegacyUIItemRowUtil.CreateImage(this.rectTransform, LegacyUIRawImage.ImageType.ClipRect, null, RectTransformAnchor.Center, 48f, 48f, -196f, 24f, uiCreator);
			_useButton = LegacyUIItemRowUtil.CreateImage(this.rectTransform, LegacyUIRawImage.ImageType.ClipRect, null, RectTransformAnchor.Center, 112f, 48f, 180f, -32f, uiCreator);
			_helpButton = LegacyUIItemRowUtil.CreateImage(this.rectTransform, LegacyUIRawImage.ImageType.ClipRect, null, RectTransformAnchor.Center, 48f, 48f, 92f, -32f, uiCreator);

			_nameText = LegacyUIItemRowUtil.CreateText(this.rectTransform, RectTransformAnchor.Center, TextAnchor.MiddleLeft, 22, UIPreset.GetNormalTextColor(), 280f, 28f, -20f, 24f, uiCreator);
			_costText = LegacyUIItemRowUtil.CreateText(this.rectTransform, RectTransformAnchor.Center, TextAnchor.MiddleLeft, 22, UIPreset.GetNormalTextColor(), 280f, 24f, -80f, -32f, uiCreator);
			_chargeText = LegacyUIItemRowUtil.CreateText(this.rectTransform, RectTransformAnchor.Center, TextAnchor.MiddleRight, 22, UIPreset.GetNormalTextColor(), 120f, 24f, 180f, 24f, uiCreator);

			SetSize(Width, Height);
		}

		/// <summary>子の順は CreateObjects と同じ: 背景、選択、レア度、アイコン、交換、ヘルプ、名前、コスト、回数</summary>
		public void Duplicate(RectTransform parent, GameObject res)
		{
			_parent = parent;
			gameObject = res;
			rectTransform = res.GetComponent<RectTransform>();
			rectTransform.SetParent(parent, false);

			int depth = 0;
			Transform t = res.transform;
			_baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, t.GetChild(depth++).GetComponent<RawImage>());
			_selectedImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, t.GetChild(depth++).GetComponent<RawImage>());
			// The rarity object reads its own children and advances depth by ref, so the later
			// indices shift by however many children it owns.
			_rarity.Duplicate(t, ref depth);
			_iconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, t.GetChild(depth++).GetComponent<RawImage>());
			_useButton = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, t.GetChild(depth++).GetComponent<RawImage>());
			_helpButton = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, t.GetChild(depth++).GetComponent<RawImage>());
			_nameText = t.GetChild(depth++).GetComponent<CustomText>();
			_costText = t.GetChild(depth++).GetComponent<CustomText>();
			_chargeText = t.GetChild(depth++).GetComponent<CustomText>();
		}

		public void SetData(UINpcShopItemData data, FieldMessageResource message)
		{
			this.data = data;
			_nameText.text = data.npcShopData != null ? data.npcShopData.name : string.Empty;
			_rarity.SetRareRank(data.rareRank);
			_rarity.SetAwaken(data.awakenType);
			// The && skips SetItemIcon when there is no icon type. The icon shows only when
			// SetItemIcon returns true.
			_iconImage.SetActive(data.itemIconType != ItemIconType.None && LegacyUIUtil.SetItemIcon(data.itemIconType, _iconImage));

			// 払うもの: 金貨、メダル、素材の順
			System.Text.StringBuilder cost = new System.Text.StringBuilder();
			// Example: 1500 gold plus one material named Ore, with 2 owned of 5 needed, gives the
			// formatted 1500 followed by "G Ore 2/5". TrimEnd drops the trailing space.
			if (data.costGold > 0) cost.Append(TextUtil.GetNumberTextWithComma(data.costGold)).Append("G ");
			if (data.costCasinoMedal > 0) cost.Append(TextUtil.GetNumberTextWithComma(data.costCasinoMedal)).Append(" Medal ");
			for (int i = 0; data.costItemDatas != null && i < data.costItemDatas.Length; i++)
			{
				// A null material entry is skipped, but i still indexes costExistItemNums and
				// costItemNums, so the three arrays must stay parallel.
				if (data.costItemDatas[i] == null) continue;
				cost.Append(data.costItemDatas[i].name).Append(" ").Append(data.costExistItemNums[i]).Append("/").Append(data.costItemNums[i]).Append(" ");
			}
			_costText.text = cost.ToString().TrimEnd();
			// A row whose materials fall short by IsLackMaterial shows its cost in red.
			_costText.color = data.IsLackMaterial() ? Color.red : UIPreset.GetNormalTextColor();
			// 回数制限のある品だけ残り回数を出す
			_chargeText.text = data.maxCharge > 0 ? TextUtil.CommonFraction(data.maxCharge - data.nowCharge, data.maxCharge) : string.Empty;
		}

		public void SetSelected(bool b)
		{
			_selectedImage.SetActive(b);
		}

		public PushedButtonType GetPushedButtonType(PointerEventData e)
		{
			// The use and help buttons are tested before the whole row, so a press on them is
			// never reported as Base.
			if (_useButton.GetRectTransform().RectangleContainsScreenPoint(e.position, e.pressEventCamera)) return PushedButtonType.Use;
			if (_helpButton.GetRectTransform().RectangleContainsScreenPoint(e.position, e.pressEventCamera)) return PushedButtonType.Help;
			if (this.rectTransform.RectangleContainsScreenPoint(e.position, e.pressEventCamera)) return PushedButtonType.Base;
			return PushedButtonType.None;
		}
	}
}
