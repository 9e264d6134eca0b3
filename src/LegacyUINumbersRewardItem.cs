/*
 * Builds and fills one 512x72 row of the reward list, which shows either a reward line (icon,
 * rarity, name with count) or a group header line. A row is made either from scratch with
 * CreateObjects or by binding Duplicate to a cloned copy of such a row, and both paths must agree
 * on the order of child objects. SetData is then called again and again on the same row object as
 * the list scrolls, so it resets every visible part on each call.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletro
{
	/// <summary>
	/// 報酬アイテム
	/// </summary>
	public class LegacyUINumbersRewardItem : LegacyUITableViewItemBase
	{
		/// <summary>
		/// サイズ横
		/// </summary>
		public const int Width = 512;

		/// <summary>
		/// サイズ縦
		/// </summary>
		public const int Height = 72;

		/// <summary>
		/// 報酬データ
		/// </summary>
		public UINumbersRewardItemData data;

		/// <summary>
		/// ベース画像
		/// </summary>
		LegacyUIRawImage _baseImage;

		/// <summary>
		/// ライン画像
		/// </summary>
		LegacyUIRawImage _lineImage;

		/// <summary>
		/// アイコン画像
		/// </summary>
		LegacyUIRawImage _iconImage;

		/// <summary>
		/// アイテム名テキスト
		/// </summary>
		CustomText _nameText;

		/// <summary>
		/// ヘッダーテキスト
		/// </summary>
		CustomText _headerText;

		/// <summary>
		/// レア度マネージャー
		/// </summary>
		LegacyUIRarity _rarity = new LegacyUIRarity();

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public LegacyUINumbersRewardItem()
		{
			// Do nothing.
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="parent">親トランスフォーム</param>
		public LegacyUINumbersRewardItem(RectTransform parent)
			: base(parent)
		{
			this.rectTransform.SetAnchor(RectTransformAnchor.BottomLeft);
		}

		/// <summary>
		/// オブジェクトの作成
		/// </summary>
		/// <param name="uiCreator">UI生成オブジェクト</param>
		public void CreateObjects(LegacyUICreator uiCreator)
		{
			// One shared texture supplies both the base and line images; each takes its own pixel
			// rectangle from it with SetUVPixel.
			Object tex = UIResource.getResource(UIPreset.GetCommonTexture());

			// テキスト描画色
			Color textColor = UIPreset.GetNormalTextColor();

			// ベース画像の作成
			_baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
			// Children are parented in a fixed order (base, line, rarity parts, icon, name,
			// header). Duplicate reads them back by child index in that same order, so reordering
			// or adding a child here needs the same change there.
			_baseImage.SetParent(this.rectTransform);
			_baseImage.SetAnchor(RectTransformAnchor.Center);
			_baseImage.SetImage(tex);
			_baseImage.SetUVPixel(Width, 88, 56, 56);
			_baseImage.SetNinePatchBorder(24.0f, 0.0f, 24.0f, 0.0f);
			// The base is 488 wide, 24 less than Width, and is centred, which leaves 12 on each
			// side.
			_baseImage.SetSize(488.0f, 72.0f);
			
			// ライン画像を作成
			_lineImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
			_lineImage.SetParent(this.rectTransform);
			_lineImage.SetAnchor(RectTransformAnchor.Center);
			_lineImage.SetImage(tex);
			_lineImage.SetUVPixel(536, 496, 24, 8);
			_lineImage.SetNinePatchBorder(8.0f, 0.0f, 8.0f, 0.0f);
			_lineImage.SetSize(488.0f, 8.0f);
			// The line sits 12 below the centre; SetData shows it only on header rows, in place of
			// the base image.
			_lineImage.SetPosition(0.0f, -12.0f);

			// レア度マネージャー作成
			_rarity.CreateObjects(this.rectTransform, uiCreator);
			_rarity.SetAnchor(RectTransformAnchor.Top);
			_rarity.SetPosition(-149.0f, -16.0f);

			// アイコン画像作成
			_iconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
			_iconImage.SetParent(this.rectTransform);
			_iconImage.SetAnchor(RectTransformAnchor.Center);
			// The icon gets no texture here; SetData picks the texture and rectangle for each row.
			_iconImage.SetSize(48.0f, 48.0f);
			_iconImage.SetPosition(-196.0f, 0.0f);

			// テキスト作成
			_nameText = uiCreator.CreateClipRectText();
			_nameText.rectTransform.SetAnchor(RectTransformAnchor.Center);
			_nameText.alignment = TextAnchor.MiddleLeft;				// 左中揃え
			_nameText.transform.SetParent(this.rectTransform, false);
			_nameText.color = textColor;
			_nameText.SetFontSize(22);

			// テキストのサイズを調整したい
			Vector2 nameTextSize = new Vector2(264, 22);
			// With a 264x22 box and a centre anchor, the position set next puts the box centre at
			// (-160 + 132, -11 + 11) = (-28, 0). Its left edge is then at x = -160 and it is
			// centred vertically, and left alignment starts the text at that edge.
			_nameText.rectTransform.sizeDelta = nameTextSize;

			// テキストの位置調整
			_nameText.rectTransform.anchoredPosition = new Vector2(-160.0f + nameTextSize.x * 0.5f, -11.0f + nameTextSize.y * 0.5f);



			// テキスト作成
			_headerText = uiCreator.CreateClipRectText();
			_headerText.rectTransform.SetAnchor(RectTransformAnchor.Center);
			_headerText.alignment = TextAnchor.MiddleLeft;				// 左中揃え
			_headerText.transform.SetParent(this.rectTransform, false);
			_headerText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_headerText.SetFontSize(22);

			// テキストのサイズを調整したい
			Vector2 headerTextSize = new Vector2(0, 22);
			// The header box is 0 wide, so the position below resolves to x = -244 + 0 = -244 and
			// y = -3 + 11 = 8. The header uses white text, while the name uses the preset text
			// colour.
			_headerText.rectTransform.sizeDelta = headerTextSize;

			// テキストの位置調整
			_headerText.rectTransform.anchoredPosition = new Vector2(-244.0f + headerTextSize.x * 0.5f, -3.0f + nameTextSize.y * 0.5f);



			// 大きさを再設定
			SetSize(Width, Height);
		}

		/// <summary>
		/// オブジェクトの複製
		/// </summary>
		/// <param name="parent">親トランスフォーム</param>
		/// <param name="res">複製するオブジェクト</param>
		public void Duplicate(RectTransform parent, GameObject res)
		{
			// ルートオブジェクトをペアレントに追加する
			_parent = parent;
			gameObject = res;
			rectTransform = res.GetComponent<RectTransform>();
			rectTransform.SetParent(parent, false);

			// depth is the running child index. It is passed by reference to _rarity.Duplicate,
			// which moves it past the rarity's own children so the icon and texts are read from
			// the right indices.
			int depth = 0;

			// 子テクスチャをリソースから各自取得
			Transform t = res.transform;
			_baseImage = new LegacyUIRawImage(t.GetChild(depth++).GetComponent<RawImage>());
			_lineImage = new LegacyUIRawImage(t.GetChild(depth++).GetComponent<RawImage>());

			// レア度マネージャー
			_rarity.Duplicate(t, ref depth);

			// アイコン画像
			_iconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, t.GetChild(depth++).GetComponent<RawImage>());

			// テキスト
			_nameText = t.GetChild(depth++).GetComponent<CustomText>();
			_headerText = t.GetChild(depth++).GetComponent<CustomText>();
		}

		/// <summary>
		/// データ設定
		/// </summary>
		/// <param name="data">UIリストの情報</param>
		/// <param name="message">テキストデータ</param>
		public void SetData(UINumbersRewardItemData data, FieldMessageResource message)
		{
			// Each switch branch assigns all five locals, so the shared code after the switch can
			// apply them in one place.
			this.data = data;

			bool isIconEnable;
			int rareRank;
			ItemAwakenType awakenType;
			string itemName;
			bool isHeader;

			// Every branch sets all of them because rows are reused, and a value left over from
			// the previous data would otherwise stay on screen.
			switch (data.rewardItemType)
			{
				case UINumbersRewardItemData.RewardItemType.Item:
					// アイテムアイコン
					if (data.itemData.materialCategory != MaterialCategory.None)
					{
						// 素材アイテムなら素材アイコンで設定
						Object texture = UIResource.getResource(UIPreset.GetCommonTexture());
						// Material items take their icon from the common texture through their
						// material category. Other items use the localized texture and
						// data.itemIconType. In both cases the helper's return value decides
						// whether the icon is shown.
						_iconImage.SetImage(texture);

						// 素材アイテムならアイコン表示
						isIconEnable = LegacyUIUtil.SetItemIconByMaterialCategory(data.itemData.materialCategory, _iconImage);
					}
					else
					{
						// アイテムアイコン
						Object texture = UIResource.getResource(UIPreset.GetLocalizeTexture());
						_iconImage.SetImage(texture);
						isIconEnable = LegacyUIUtil.SetItemIcon(data.itemIconType, _iconImage);
					}
					

					// レア度
					rareRank = data.itemData.rareRank;

					// 覚醒
					awakenType = data.itemData.awakenType;

					// アイテムを鍛えた数
					if (0 < data.buildup)
					{
						// When buildup is above 0, message 1071 combines the name and the buildup.
						// That result then replaces the %s of the stack template below, so the row
						// carries name, buildup and count together.
						itemName = TextUtil.Replace(message.fieldMessage.GetMessage (1071),		// %sp+%d
							data.itemData.name,
							data.buildup.ToString());
					}
					else
					{
						itemName = data.itemData.name;
					}

					// 「%sx%d」のフォーマットを通す
					itemName = TextUtil.Replace(message.casinoMessage.GetMessage(CasinoMsgNo.NUMBERS_REWARD_LIST_LINEUP_ITEM_NAME_AND_STACK),		// %sx%d
						itemName,
						data.stack.ToString());

					isHeader = false;
					break;
				// Gold, Gem, KariGold and CasinoMedal rows share one pattern: a fixed texture
				// rectangle, rarity 0, no awakening, an icon that is always shown, and a name from
				// a fixed message put into the same stack template.
				case UINumbersRewardItemData.RewardItemType.Gold:
					// アイテムアイコン
					{
						// 素材アイテムを読み込んだテクスチャ
						Object texture = UIResource.getResource(UIPreset.GetCommonTexture());
						_iconImage.SetImage(texture);

						// アイコンの種類は設定せず、ここで設定
						_iconImage.SetUVPixel(968, 592, 56, 56);
					}

					// レア度
					rareRank = 0;

					// 覚醒は設定なし
					awakenType = ItemAwakenType.None;

					// 常時表示
					isIconEnable = true;

					// アイテム名
					itemName = message.fieldMessage.GetMessage(1537);		// 所持金

					// 「%sx%d」のフォーマットを通す
					itemName = TextUtil.Replace(message.casinoMessage.GetMessage(CasinoMsgNo.NUMBERS_REWARD_LIST_LINEUP_ITEM_NAME_AND_STACK),		// %sx%d
						itemName,
						data.stack.ToString());

					isHeader = false;
					break;
				case UINumbersRewardItemData.RewardItemType.Gem:
					// アイテムアイコン
					{
						// 素材アイテムを読み込んだテクスチャ
						Object texture = UIResource.getResource(UIPreset.GetCommonTexture());
						_iconImage.SetImage(texture);

						// アイコンの種類は設定せず、ここで設定
						_iconImage.SetUVPixel(800, 816, 56, 56);
					}

					// レア度
					rareRank = 0;

					// 覚醒は設定なし
					awakenType = ItemAwakenType.None;

					// 常時表示
					isIconEnable = true;

					// アイテム名
					itemName = message.fieldMessage.GetMessage(1128);		// 魔法石

					// 「%sx%d」のフォーマットを通す
					itemName = TextUtil.Replace(message.casinoMessage.GetMessage(CasinoMsgNo.NUMBERS_REWARD_LIST_LINEUP_ITEM_NAME_AND_STACK),		// %sx%d
						itemName,
						data.stack.ToString());

					isHeader = false;
					break;
				case UINumbersRewardItemData.RewardItemType.KariGold:
					// アイテムアイコン
					{
						// 素材アイテムを読み込んだテクスチャ
						Object texture = UIResource.getResource(UIPreset.GetCommonTexture());
						_iconImage.SetImage(texture);

						// アイコンの種類は設定せず、ここで設定
						_iconImage.SetUVPixel(856, 816, 56, 56);
					}

					// レア度
					rareRank = 0;

					// 覚醒は設定なし
					awakenType = ItemAwakenType.None;

					// 常時表示
					isIconEnable = true;

					// アイテム名
					itemName = message.fieldMessage.GetMessage(1131);		// せれすコイン

					// 「%sx%d」のフォーマットを通す
					itemName = TextUtil.Replace(message.casinoMessage.GetMessage(CasinoMsgNo.NUMBERS_REWARD_LIST_LINEUP_ITEM_NAME_AND_STACK),		// %sx%d
						itemName,
						data.stack.ToString());

					isHeader = false;
					break;
				case UINumbersRewardItemData.RewardItemType.CasinoMedal:
					// アイテムアイコン
					{
						// 素材アイテムを読み込んだテクスチャ
						Object texture = UIResource.getResource(UIPreset.GetLocalizeTexture());
						// Unlike the other currency rows, the casino medal icon comes from the
						// localized texture and is 48x48 rather than 56x56.
						_iconImage.SetImage(texture);

						// アイコンの種類は設定せず、ここで設定
						_iconImage.SetUVPixel(240, 832, 48, 48);
					}

					// レア度
					rareRank = 0;

					// 覚醒は設定なし
					awakenType = ItemAwakenType.None;

					// 常時表示
					isIconEnable = true;

					// アイテム名
					itemName = message.fieldMessage.GetMessage(1703);		// カジノメダル

					// 「%sx%d」のフォーマットを通す
					itemName = TextUtil.Replace(message.casinoMessage.GetMessage(CasinoMsgNo.NUMBERS_REWARD_LIST_LINEUP_ITEM_NAME_AND_STACK),		// %sx%d
						itemName,
						data.stack.ToString());

					isHeader = false;
					break;
				// Any other type becomes a header, including the None type that GetRewardData
				// gives header rows. A header has no icon, an empty name, and a label chosen by
				// digitType.
				default:
					rareRank = 0;

					// 覚醒は設定なし
					awakenType = ItemAwakenType.None;

					isIconEnable = false;
					itemName = string.Empty;
					isHeader = true;

						// ヘッダーテキスト
						string headerText;
						if (NumbersMatchDigitType.Num1 <= data.digitType && data.digitType <= NumbersMatchDigitType.JackpotNum3)
						{
							// Message numbers start at 324 for Num1 and rise by one for each enum
							// step, because the offset (int)digitType - (int)Num1 is added; the
							// enum value one after Num1 uses 325. Types outside Num1..JackpotNum3
							// get an empty header.
							headerText = message.casinoMessage.GetMessage(324 + ((int)data.digitType - (int)NumbersMatchDigitType.Num1));
						}
						else
						{
							headerText = string.Empty;
						}
						
						// ヘッダーテキスト
						_headerText.text = headerText;
						break;
			}

			// レア度
			_rarity.SetAwaken(awakenType);
			// Header and currency rows reach here with rank 0 and ItemAwakenType.None.
			_rarity.SetRareRank(rareRank);

			// アイコン設定
			_iconImage.SetActive(isIconEnable);

			// 名前設定
			_nameText.text = itemName;

			// ヘッダー設定
			_baseImage.SetActive(!isHeader);
			// Header rows swap the base image for the line image and show the header label; reward
			// rows do the reverse. On reward rows the header text keeps its old string but stays
			// hidden.
			_lineImage.SetActive(isHeader);
			_headerText.SetActive(isHeader);

		}
	}
}
