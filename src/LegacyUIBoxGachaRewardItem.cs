/*
 * Builds and fills one row of the box gacha reward list. A row shows either a reward or a section
 * header. A reward row has an icon, a rarity mark, a name with quantity and a remaining-count text
 * over a background panel. A header row has header text, a thin line and the same count text.
 * CreateObjects builds the child widgets from nothing, while Duplicate binds to an instantiated
 * copy of an already built row by reading its children by sibling index, so the order of children
 * made in CreateObjects must stay in step with the reads in Duplicate. One of the two must run
 * before SetData, which picks icon and texts from the reward type and then switches which widgets
 * are visible.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro {
	public class LegacyUIBoxGachaRewardItem : LegacyUITableViewItemBase {
		/// <summary>
		/// Row size in UI units; the list view also uses Width as its scroll area width and Height
		/// as the item height.
		/// </summary>
		public const int Width = 512;
		public const int Height = 72;

		public UIBoxGachaRewardItemData data;

		private LegacyUIRawImage _baseImage;
		private LegacyUIRawImage _lineImage;
		/// <summary>
		/// Created with the row because both CreateObjects and Duplicate call into it rather than
		/// assigning it.
		/// </summary>
		private LegacyUIRarity _rarity = new LegacyUIRarity();
		private LegacyUIRawImage _iconImage;
		private CustomText _nameText;
		private CustomText _stackText;
		private CustomText _headerText;

		/// <summary>
		/// Used for cloned rows; parent, game object and rect transform are only set later by
		/// Duplicate.
		/// </summary>
		public LegacyUIBoxGachaRewardItem() {
		}

		public LegacyUIBoxGachaRewardItem (RectTransform parent) : base (parent) {
			this.rectTransform.SetAnchor (RectTransformAnchor.Left);
		}

		/// <summary>
		/// Child creation order here fixes the sibling order that Duplicate reads back by index.
		/// </summary>
		public void CreateObjects (LegacyUICreator uiCreator) {
			var commonTexture = UIResource.getResource (UIPreset.GetCommonTexture ());
			var normalTextColor = UIPreset.GetNormalTextColor ();

			// The panel is 24 narrower than the row (488), and the 24-pixel left and right
			// nine-patch borders keep its ends unstretched at that width.
			this._baseImage = new LegacyUIRawImage (LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
			this._baseImage.SetParent (this.rectTransform);
			this._baseImage.SetAnchor (RectTransformAnchor.Center);
			this._baseImage.SetImage (commonTexture);
			this._baseImage.SetUVPixel (LegacyUIBoxGachaRewardItem.Width, 88, 56, 56);
			this._baseImage.SetNinePatchBorder (24, 0, 24, 0);
			this._baseImage.SetSize (LegacyUIBoxGachaRewardItem.Width - 24, LegacyUIBoxGachaRewardItem.Height);

			this._lineImage = new LegacyUIRawImage (LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
			this._lineImage.SetParent (this.rectTransform);
			this._lineImage.SetAnchor (RectTransformAnchor.Center);
			this._lineImage.SetImage (commonTexture);
			this._lineImage.SetUVPixel (536, 496, 24, 8);
			this._lineImage.SetNinePatchBorder (8, 0, 8, 0);
			this._lineImage.SetSize (LegacyUIBoxGachaRewardItem.Width - 24, 8);
			this._lineImage.SetPosition (0, -LegacyUIBoxGachaRewardItem.Height / 6);

			_rarity.CreateObjects (rectTransform, uiCreator);
			_rarity.SetAnchor (RectTransformAnchor.Top);
			_rarity.SetPosition (-149, -16);

			this._iconImage = new LegacyUIRawImage (LegacyUIRawImage.ImageType.ClipRect, uiCreator);
			this._iconImage.SetParent (this.rectTransform);
			this._iconImage.SetAnchor (RectTransformAnchor.Center);
			this._iconImage.SetSize (48, 48);
			// Icon centre x = -512 * 0.5 + 60 = -196 from the row centre.
			this._iconImage.SetPosition (-LegacyUIBoxGachaRewardItem.Width * 0.5f + 60, 0);

			this._nameText = uiCreator.CreateClipRectText ();
			this._nameText.rectTransform.SetAnchor (RectTransformAnchor.Center);
			this._nameText.alignment = TextAnchor.MiddleLeft;
			this._nameText.transform.SetParent (this.rectTransform, false);
			this._nameText.color = normalTextColor;
			this._nameText.SetFontSize (22);
			{
				// Size is 264 × 22; position x = -160 + 132 = -28 and y = -11 + 11 = 0, so the
				// name sits on the row's vertical centre.
				var size = new Vector2 (LegacyUIBoxGachaRewardItem.Width * 0.5f + 8, 22);
				this._nameText.rectTransform.sizeDelta = size;
				this._nameText.rectTransform.anchoredPosition = new Vector2 (-(160) + size.x * 0.5f, -11 + size.y * 0.5f);
			}

			this._stackText = uiCreator.CreateClipRectText ();
			this._stackText.rectTransform.SetAnchor (RectTransformAnchor.Center);
			this._stackText.alignment = TextAnchor.MiddleRight;
			this._stackText.transform.SetParent (this.rectTransform, false);
			this._stackText.color = normalTextColor;
			this._stackText.SetFontSize (22);
			{
				// Zero-width box, right-aligned; x = 488 * 0.5 - 26 + 0 = 218. SetData later
				// rewrites only its y.
				var size = new Vector2 (0, 22);
				this._stackText.rectTransform.sizeDelta = size;
				this._stackText.rectTransform.anchoredPosition = new Vector2 ((LegacyUIBoxGachaRewardItem.Width - 24) * 0.5f - 26 + size.x * 0.5f, -11 + size.y * 0.5f);
			}

			this._headerText = uiCreator.CreateClipRectText ();
			this._headerText.rectTransform.SetAnchor (RectTransformAnchor.Center);
			this._headerText.alignment = TextAnchor.MiddleLeft;
			this._headerText.transform.SetParent (this.rectTransform, false);
			this._headerText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			this._headerText.SetFontSize (22);
			{
				var size = new Vector2 (0, 22);
				this._headerText.rectTransform.sizeDelta = size;
				// x = -244 and y = -3 + 11 = 8, so header text sits 8 above the name's line at 0.
				this._headerText.rectTransform.anchoredPosition = new Vector2 (-244 + size.x * 0.5f, -3 + size.y * 0.5f);
			}

			// Sized after the children are placed, with the full 512 × 72 row size.
			SetSize (LegacyUIBoxGachaRewardItem.Width, LegacyUIBoxGachaRewardItem.Height);
		}

		/// <summary>
		/// Adopts an instantiated copy of a built row instead of creating widgets.
		/// </summary>
		public void Duplicate (RectTransform parent, GameObject res) {
			this._parent = parent;
			this.gameObject = res;
			this.rectTransform = res.GetComponent<RectTransform> ();
			// Passing false keeps the clone's local layout values from the template.
			this.rectTransform.SetParent (parent, false);

			// Running child index; the rarity part advances it by ref past however many children
			// it owns.
			var i = 0;
			var resTrans = res.transform;
			this._baseImage = new LegacyUIRawImage (resTrans.GetChild (i++).GetComponent<RawImage> ());
			this._lineImage = new LegacyUIRawImage (resTrans.GetChild (i++).GetComponent<RawImage> ());
			_rarity.Duplicate (resTrans, ref i);
			// The icon keeps the ClipRect image type used in CreateObjects; panel and line are
			// wrapped with the single-argument constructor.
			this._iconImage = new LegacyUIRawImage (LegacyUIRawImage.ImageType.ClipRect, resTrans.GetChild (i++).GetComponent<RawImage> ());
			this._nameText = resTrans.GetChild (i++).GetComponent<CustomText> ();
			this._stackText = resTrans.GetChild (i++).GetComponent<CustomText> ();
			this._headerText = resTrans.GetChild (i++).GetComponent<CustomText> ();
		}

		/// <summary>
		/// Called on each bind, so every widget state that differs between header and item rows is
		/// rewritten here rather than relied on from an earlier call.
		/// </summary>
		public void SetData (UIBoxGachaRewardItemData data, FieldMessageResource message) {
			this.data = data;

			var isItem = false;
			var isMessage = false;
			int rareRank;
			ItemAwakenType awakenType;
			string text;
			switch (data.rewardItemType) {
				case UIBoxGachaRewardItemData.RewardItemType.Item:
					// Material items take their icon from the common texture by category; other
					// items use the localize texture and the precomputed itemIconType. The icon
					// stays hidden if the setter returns false.
					if (data.itemData.materialCategory != MaterialCategory.None) {
						var dataPresetResource = UIResource.getResource (UIPreset.GetCommonTexture ());
						this._iconImage.SetImage (dataPresetResource);
						isItem = LegacyUIUtil.SetItemIconByMaterialCategory (data.itemData.materialCategory, this._iconImage);
					} else {
						var locTexture = UIResource.getResource (UIPreset.GetLocalizeTexture ());
						this._iconImage.SetImage (locTexture);
						isItem = LegacyUIUtil.SetItemIcon (data.itemIconType, this._iconImage);
					}
					rareRank = data.itemData.rareRank;
					awakenType = data.itemData.awakenType;
					// With a level above zero, message 1071 is filled with the item name and the
					// level, and message 107 then wraps that result with the quantity. For
					// example, buildup 3 and stack 2 fill 1071 with the name and "3", then 107
					// with that text and "2".
					if (data.buildup > 0) {
						text = TextUtil.Replace (message.fieldMessage.GetMessage (1071), data.itemData.name, data.buildup.ToString ());
					} else {
						text = data.itemData.name;
					}
					text = TextUtil.Replace (message.boxGachaMenuMessage.GetMessage (107), text, data.stack.ToString ());
					break;
				// The three currency cases differ only in the UV cell of the common texture and
				// the message id; they carry no rarity or awakening and always show the icon.
				case UIBoxGachaRewardItemData.RewardItemType.Gold:
					var dataPresetResourceGold = UIResource.getResource (UIPreset.GetCommonTexture ());
					this._iconImage.SetImage (dataPresetResourceGold);
					this._iconImage.SetUVPixel (968, 592, 56, 56);
					rareRank = 0;
					awakenType = ItemAwakenType.None;
					isItem = true;
					text = message.fieldMessage.GetMessage (1537);
					text = TextUtil.Replace (message.boxGachaMenuMessage.GetMessage (107), text, data.stack.ToString ());
					break;
				case UIBoxGachaRewardItemData.RewardItemType.Gem:
					var dataPresetResourceGem = UIResource.getResource (UIPreset.GetCommonTexture ());
					this._iconImage.SetImage (dataPresetResourceGem);
					this._iconImage.SetUVPixel (800, 816, 56, 56);
					rareRank = 0;
					awakenType = ItemAwakenType.None;
					isItem = true;
					text = message.fieldMessage.GetMessage (1128);
					text = TextUtil.Replace (message.boxGachaMenuMessage.GetMessage (107), text, data.stack.ToString ());
					break;
				case UIBoxGachaRewardItemData.RewardItemType.KariGold:
					var dataPresetResourceKariGold = UIResource.getResource (UIPreset.GetCommonTexture ());
					this._iconImage.SetImage (dataPresetResourceKariGold);
					this._iconImage.SetUVPixel (856, 816, 56, 56);
					rareRank = 0;
					awakenType = ItemAwakenType.None;
					isItem = true;
					text = message.fieldMessage.GetMessage (1131);
					text = TextUtil.Replace (message.boxGachaMenuMessage.GetMessage (107), text, data.stack.ToString ());
					break;
				// Header rows arrive with rewardItemType None from the list view. They get no name
				// or icon, and their header text comes from rewardType, falling back to empty for
				// any other value.
				default:
					rareRank = 0;
					awakenType = ItemAwakenType.None;
					isItem = false;
					text = string.Empty;
					isMessage = true;

					string headerText;
					switch (data.rewardType) {
						case UIBoxGachaRewardItemData.RewardType.Normal:
							headerText = message.boxGachaMenuMessage.GetMessage (110);
							break;
						case UIBoxGachaRewardItemData.RewardType.Complete:
							headerText = message.boxGachaMenuMessage.GetMessage (111);
							break;
						case UIBoxGachaRewardItemData.RewardType.Reset:
							headerText = message.boxGachaMenuMessage.GetMessage (112);
							break;
						default:
							headerText = string.Empty;
							break;
					}
					this._headerText.text = headerText;
					break;
			}
			// Set on every path, so header and currency rows reset rarity to rank 0 and no
			// awakening.
			this._rarity.SetAwaken(awakenType);
			this._rarity.SetRareRank (rareRank);
			this._iconImage.SetActive (isItem);
			this._nameText.text = text;

			string stackText;
			// Header rows give the count text the header colour and the header's y (8). Item rows
			// give it the name colour and y 0. Both branches write colour and position because the
			// same row object can switch between the two kinds.
			if (isMessage) {
				this._stackText.color = this._headerText.color;
				{
					var pos = this._stackText.rectTransform.anchoredPosition;
					pos.y = this._headerText.rectTransform.anchoredPosition.y;
					this._stackText.rectTransform.anchoredPosition = pos;
				}
				stackText = message.boxGachaMenuMessage.GetMessage (108);
			}
			else {
				this._stackText.color = this._nameText.color;
				{
					var pos = this._stackText.rectTransform.anchoredPosition;
					pos.y = this._nameText.rectTransform.anchoredPosition.y;
					this._stackText.rectTransform.anchoredPosition = pos;
				}
				stackText = message.boxGachaMenuMessage.GetMessage (109);
			}

			// Fills message 108 or 109 with the remaining count and then the limit; for example,
			// buyLimitRemain 2 and buyLimit 5 pass "2" and "5".
			this._stackText.text = TextUtil.Replace (stackText, data.buyLimitRemain.ToString (), data.buyLimit.ToString ());

			// The panel shows only on reward rows; the line and header text show only on header
			// rows.
			this._baseImage.SetActive (!isMessage);
			this._lineImage.SetActive (isMessage);
			this._headerText.SetActive (isMessage);
		}
	}
}
