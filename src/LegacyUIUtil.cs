/*
 * Maps item data and game enums to icon indices, and icon indices to pixel rectangles on a shared
 * texture atlas through SetUVPixel. The index helpers return -1 for "no icon". GetItemIcon chains
 * them: it tries the first effect's type, then a category-specific lookup, then a fixed fallback,
 * so its result is never negative. Several setters return false and leave the image unchanged when
 * the input has no icon; SetSlotType hides the image instead. The file also holds two easing
 * curves, colour helpers that change only alpha or only RGB, and factories for a standard button,
 * a translucent panel and shadowed text.
 */
namespace Briletro
{
	public static class LegacyUIUtil
	{
		/// <summary>
		/// アイテムからアイコン取得
		/// </summary>
		public static ItemIconType GetItemIcon(ItemData itemData,MasterDatas masterDatas)
		{
			//最初の効果を見る
			ItemEffectInfo info = itemData.itemEffects[0];
			
			//コマンドの効果でのアイコン取得
			int icon = GetItemIconByCommandEffectType(info.type);
			
			// The first effect is read without a bounds check, so every item needs at least one
			// effect. A negative icon here means the effect type has no icon. Slot cores and slot
			// expand tools are then resolved by colour through master data: cores by the item's
			// id, expand tools by the first effect's value1.
			if(icon < 0) {
				//コマンド効果で情報がなかった場合
				
				//アイテムカテゴリによって
				//切り替えていくもの
				switch(itemData.itemCategory) {
					case ItemCategory.EquipSlotCore:
					//装備のスロットコア
					EquipCoreData equipCoreData = masterDatas.masterEquipCoreData.GetById(itemData.id);
					if(equipCoreData != null) {
						icon = GetEquipCoreItemIcon(equipCoreData);
					}
					break;
					
					case ItemCategory.EquipSlotExpandTool:
					//装備のスロット拡張ツール
					EquipSlotExpandToolData equipSlotExpandToolData = masterDatas.masterEquipSlotExpandToolData.GetById(info.value1);
					if(equipSlotExpandToolData != null) {
						icon = GetEquipSlotExpandToolItemIcon(equipSlotExpandToolData);
					}
					break;

					default:
					//その他はアイテムカテゴリから取得
					icon = GetItemIconByItemCategory(itemData.itemCategory);
					break;
				}
			}
			
			// Execution reaches this point with -1 when the effect, the colour lookup or the
			// category map gave nothing. For slot items, a failed master lookup lands here rather
			// than on GetItemIconByItemCategory.
			if(icon < 0) {
				//それでもない場合
				//仮のアイコン
				icon = 35;
			}
			
			return (ItemIconType)icon;
		}
		
		/// <summary>
		/// アイテムカテゴリからアイテムアイコンを取得
		/// </summary>
		public static int GetItemIconByItemCategory(ItemCategory itemCategory)
		{
			// Categories that share an icon are grouped by fall-through cases; for example, Blade,
			// DualWeapon and TwoHandSword all give TwoHandSword. Any category not listed returns
			// -1.
			int icon = -1;
			
			switch(itemCategory) {
				case ItemCategory.Sword:
				//片手剣
				icon = (int)ItemIconType.OneHandSword;
				break;
				
				case ItemCategory.Blade:
				//片手刀
				case ItemCategory.DualWeapon:
				//双銃
				case ItemCategory.TwoHandSword:
				//両手剣
				icon = (int)ItemIconType.TwoHandSword;
				break;
				
				case ItemCategory.Dagger:
				//短剣
				icon = (int)ItemIconType.Dagger;
				break;
				
				case ItemCategory.Axe:
				//片手斧
				case ItemCategory.Mallet:
				//片手槌
				icon = (int)ItemIconType.OneHandAxe;
				break;
				
				case ItemCategory.TwoHandAxe:
				//両手斧
				case ItemCategory.TwoHandMallet:
				//両手槌
				icon = (int)ItemIconType.TwoHandAxe;
				break;
				
				case ItemCategory.Spear:
				//槍
				case ItemCategory.TwoHandSpear:
				//両手槍
				icon = (int)ItemIconType.Spear;
				break;
				
				case ItemCategory.Rod:
				//杖
				icon = (int)ItemIconType.Rod;
				break;
				
				case ItemCategory.Hands:
				//素手
				case ItemCategory.BareHands:
				//ビーストまたは素手
				icon = (int)ItemIconType.Hands;
				break;
				
				case ItemCategory.Bow:
				//弓
				icon = (int)ItemIconType.Bow;
				break;
					
				case ItemCategory.Top:
				//浴衣
				icon = (int)ItemIconType.Top;
				break;

				case ItemCategory.Bottom:
				//袴
				icon = (int)ItemIconType.Bottom;
				break;
				
				case ItemCategory.Body:
				//体上着
				case ItemCategory.Set:
				//上下セット
				case ItemCategory.FullSet:
				//フルセット
				case ItemCategory.Suits:
				//スーツ
				icon = (int)ItemIconType.Body;
				break;
				
				case ItemCategory.HalfHelm:
				//ハーフヘルム
				icon = (int)ItemIconType.HalfHelm;
				break;
				
				case ItemCategory.FullFace:
				//フルフェイス
				icon = (int)ItemIconType.FullFace;
				break;
				
				case ItemCategory.Helm:
				//頭装備
				case ItemCategory.HeadAccessory:
				//頭アクセサリ
				icon = (int)ItemIconType.HeadAccessory;
				break;
				
				case ItemCategory.Shield:
				//盾
				icon = (int)ItemIconType.Shield;
				break;
				
				case ItemCategory.Accessory:
				//アクセサリ
				icon = (int)ItemIconType.Accessory;
				break;
				
				case ItemCategory.Alchemy01Bone:
				//骨（錬金素材）
				icon = (int)ItemIconType.AlchemyBone;
				break;
				
				case ItemCategory.Alchemy02Scale:
				//甲殻（錬金素材）
				icon = (int)ItemIconType.AlchemyScale;
				break;
				
				case ItemCategory.Alchemy03Fluid:
				//体液（錬金素材）
				icon = (int)ItemIconType.AlchemyFluid;
				break;
				
				case ItemCategory.Alchemy04Cloth:
				//繊維（錬金素材）
				icon = (int)ItemIconType.AlchemyCloth;
				break;
				
				case ItemCategory.Alchemy05Skin:
				//皮（錬金素材）
				icon = (int)ItemIconType.AlchemySkin;
				break;
				
				case ItemCategory.Alchemy06Wood:
				//木材（錬金素材）
				icon = (int)ItemIconType.AlchemyWood;
				break;
				
				case ItemCategory.Alchemy07Plant:
				//植物（錬金素材）
				icon = (int)ItemIconType.AlchemyPlant;
				break;
				
				case ItemCategory.Alchemy08Stone:
				//鉱石（錬金素材）
				icon = (int)ItemIconType.AlchemyStone;
				break;
				
				case ItemCategory.Alchemy09Gem:
				//宝石（錬金素材）
				icon = (int)ItemIconType.AlchemyGem;
				break;
				
				case ItemCategory.Alchemy10Alchemy:
				//錬金素材（錬金素材）
				icon = (int)ItemIconType.AlchemyAlchemy;
				break;
				
				case ItemCategory.Alchemy11Other:
				//その他（錬金素材）
				icon = (int)ItemIconType.AlchemyOther;
				break;
					
				case ItemCategory.Recipe:
				//レシピ
				icon = (int)ItemIconType.Recipe;
				break;
				
				case ItemCategory.Buildup:
				//ステータスアップアイテム
				icon = (int)ItemIconType.Buildup;
				break;
				
				case ItemCategory.BuildingMaterial:
				//建築素材
				icon = (int)ItemIconType.BuildingMaterial;
				break;
				
				case ItemCategory.Furniture:
				//内装家具
				icon = (int)ItemIconType.Furniture;
				break;
				
				// GetItemIcon never reaches this case or the next one, because it routes these two
				// categories to the colour-specific helpers.
				case ItemCategory.EquipSlotCore:
				//装備スロットコア
				icon = (int)ItemIconType.EquipSlotRedCore;
				break;
					
				case ItemCategory.EquipSlotExpandTool:
				//装備スロット拡張ツール
				icon = (int)ItemIconType.EquipSlotExpandToolYellow;
				break;
			}
			
			return icon;
		}
		
		
		
		/// <summary>
		/// CommandEffectTypeのアイコン取得
		/// </summary>
		public static int GetItemIconByCommandEffectType(CommandEffectType commandEffectType)
		{
			// Returns -1 for effect types without an icon, which makes GetItemIcon fall back to
			// the item category. Several effects share an icon: all the rename and salon effects
			// give BeautySalon, and HousingRoomBlueprint reuses Ticket.
			int icon = -1;
			
			switch(commandEffectType) {
				case CommandEffectType.AddCureHitPoint:
				case CommandEffectType.RateCureHitPoint:
				//回復のとき
				icon = (int)ItemIconType.Cure;
				break;
				
				case CommandEffectType.BuffId:
				//強化バフのとき
				icon = (int)ItemIconType.Buff;
				break;
				
				case CommandEffectType.DyeingId:
				//染色のとき
				icon = (int)ItemIconType.Dyeing;
				break;

				case CommandEffectType.ItemBoxId:
				//アイテムボックスのとき
				icon = (int)ItemIconType.OpenableBox;
				break;
				
				case CommandEffectType.GachaTicketId:
				case CommandEffectType.ExhibitTicket:
				case CommandEffectType.QuestTicket:
				//チケット系
				icon = (int)ItemIconType.Ticket;
				break;
				
				case CommandEffectType.Teleport:
				//テレポートのとき
				icon = (int)ItemIconType.Teleport;
				break;
				
				case CommandEffectType.BeautySalonForPlayer:
				case CommandEffectType.BeautySalonForPartner:
				case CommandEffectType.PlayerRename:
				case CommandEffectType.PartnerRename:
				case CommandEffectType.OddEyeBeautySalonForPlayer:
				case CommandEffectType.OddEyeBeautySalonForPartner:
				//ビューティーサロン系
				icon = (int)ItemIconType.BeautySalon;
				break;
				
				case CommandEffectType.FishingBait:
				//釣り用のエサのとき
				icon = (int)ItemIconType.FishingBait;
				break;
				
				case CommandEffectType.Fish:
				//魚のとき
				icon = (int)ItemIconType.Fish;
				break;
				
				case CommandEffectType.MiningTool:
				//採取ツールのとき
				icon = (int)ItemIconType.MiningTool;
				break;
				
				case CommandEffectType.HousingRoomBlueprint:
				//ハウジング部屋の設計図のとき
				icon = (int)ItemIconType.Ticket;
				break;
				
				case CommandEffectType.CasinoMedal:
				//カジノメダル
				icon = (int)ItemIconType.CasinoMedal;
				break;
			}
			
			return icon;
		}

		/// <summary>
		/// スロットコアアイコン取得
		/// </summary>
		public static int GetEquipCoreItemIcon(EquipCoreData equipCoreData)
		{
			int icon;
			// Any slot colour not listed yields -1, which GetItemIcon turns into its fallback
			// icon.
			switch(equipCoreData.slotType) {
				case ItemSlotType.Red:
				icon = (int)ItemIconType.EquipSlotRedCore;
				break;
				case ItemSlotType.Blue:
				icon = (int)ItemIconType.EquipSlotBlueCore;
				break;
				case ItemSlotType.Yellow:
				icon = (int)ItemIconType.EquipSlotYellowCore;
				break;
				case ItemSlotType.Green:
				icon = (int)ItemIconType.EquipSlotGreenCore;
				break;
				default:
				icon = -1;
				break;
			}
			return icon;
		}

		/// <summary>
		/// スロット拡張ツールアイコン取得
		/// </summary>
		public static int GetEquipSlotExpandToolItemIcon(EquipSlotExpandToolData equipSlotExpandToolData)
		{
			int icon;
			switch(equipSlotExpandToolData.slotType) {
				case ItemSlotType.Red:
				icon = (int)ItemIconType.EquipSlotExpandToolRed;
				break;
				case ItemSlotType.Blue:
				icon = (int)ItemIconType.EquipSlotExpandToolBlue;
				break;
				case ItemSlotType.Yellow:
				icon = (int)ItemIconType.EquipSlotExpandToolYellow;
				break;
				case ItemSlotType.Green:
				icon = (int)ItemIconType.EquipSlotExpandToolGreen;
				break;
				default:
				icon = -1;
				break;
			}
			return icon;
		}


		/// <summary>
		/// アイテム種別アイコンをRawImageに設定
		/// </summary>
		public static bool SetItemIcon(ItemIconType iconType,LegacyUIRawImage rawImage)
		{
			// The atlas uses 48-pixel cells, ten per row, starting at y = 640. Icon 23 maps to
			// column 3, row 2, which is pixel (144, 736).
			int icon = (int)iconType;
			if(icon < 0) {
				return false;
			}
			rawImage.SetUVPixel(0 + 48 * (icon % 10), 640 + 48 * (icon / 10), 48, 48);
			return true;
		}

		/// <summary>
		/// 補助素材アイテムカテゴリからアイテムアイコンに設定
		/// </summary>
		public static bool SetItemIconByMaterialCategory(MaterialCategory materialCategory,LegacyUIRawImage rawImage)
		{
			int icon = (int)materialCategory;
			// Category values are laid out from 1, six per row, with a 56-pixel pitch from origin
			// (688, 648). Value 1 gives (688, 648), and value 7 starts the second row at (688,
			// 704).
			int u = 688 + ((icon-1) % 6) * (48 + 8);
			int v = 648 + ((icon-1) / 6) * (48 + 8);

			rawImage.SetUVPixel(u, v, 56, 56);
			return true;
		}

		/// <summary>
		/// 属性アイコンを設定
		/// </summary>
		public static bool SetElementalIcon(ElementalType elementalType,LegacyUIRawImage rawImage)
		{
			// Elements sit in a single row of 32-pixel cells from x = 144 at y = 368; Wind (3)
			// gives x = 240. Any other element returns false.
			int icon = -1;
			switch(elementalType) {
				case ElementalType.Fire:
				icon = 0;
				break;
				case ElementalType.Water:
				icon = 1;
				break;
				case ElementalType.Earth:
				icon = 2;
				break;
				case ElementalType.Wind:
				icon = 3;
				break;
				case ElementalType.Ether:
				icon = 4;
				break;
				case ElementalType.PrimaMateria:
				icon = 5;
				break;
			}
			if(icon < 0) {
				return false;
			}
			rawImage.SetUVPixel(144 + 32 * icon, 368, 32, 32);
			return true;
		}
		
		/// <summary>
		/// スロットコア、スロット拡張ツールの表示設定
		/// </summary>
		public static void SetSlotType(ItemSlotType slotType,bool opened,bool attached,LegacyUIRawImage rawImage)
		{
			// Each colour owns three consecutive cells: the base cell, +1 for opened and +2 for
			// attached, with attached taking priority over opened. Cells run six per row at 24
			// pixels from (624, 816), so Blue attached is cell 8, at (672, 840).
			int icon = -1;
			switch(slotType) {
				case ItemSlotType.Red:
				icon = 0;
				break;
				case ItemSlotType.Blue:
				icon = 6;
				break;
				case ItemSlotType.Yellow:
				icon = 3;
				break;
				case ItemSlotType.Green:
				icon = 9;
				break;
			}
			// An unknown colour hides the image; SetActive(true) at the end shows it again for any
			// valid colour.
			if(icon < 0) {
				rawImage.SetActive(false);
				return;
			}
			
			if(attached) {
				//追加済
				icon = icon + 2;
			}
			else {
				if(opened) {
					//開放済
					icon = icon + 1;
				}
			}
			rawImage.SetUVPixel(624 + 24 * (icon % 6), 816 + 24 * (icon / 6), 24, 24);
			rawImage.SetActive(true);
		}
		
		
		/// <summary>
		/// コストアイコンを設定
		/// </summary>
		public static bool SetCostIcon(CostIconType costIconType,LegacyUIRawImage image)
		{
			// retValue starts true and only the default case clears it, so an unlisted cost type
			// returns false and leaves the image unchanged.
			bool retValue = true;
			switch(costIconType) {
			default:
			retValue = false;
			break;
			
			case CostIconType.Gem:
			image.SetUVPixel(928, 472, 32, 32);
			break;
			
			case CostIconType.Money:
			image.SetUVPixel(896, 472, 32, 32);
			break;
			
			case CostIconType.GachaTicket:
			image.SetUVPixel(992, 472, 32, 32);
			break;
			
			case CostIconType.AlchemyStone:
			image.SetUVPixel(960, 472, 32, 32);
			break;
				
			case CostIconType.Like:
			image.SetUVPixel(960, 504, 32, 32);
			break;
			
			case CostIconType.CasinoMedal:
			image.SetUVPixel(408, 872, 32, 32);
			break;
			}
			
			return retValue;
		}
		
			
			
		/// <summary>
		/// アイテムロックアイコンを表示設定
		/// </summary>
		public static void SetItemLockedIcon(ItemData itemData,bool locked,LegacyUIRawImage rawImage)
		{
			// The two states use adjacent 56-pixel cells on the same row.
			if(locked) {
				rawImage.SetUVPixel(352, 872, 56, 56);
			}
			else {
				rawImage.SetUVPixel(296, 872, 56, 56);
			}
		}
		
		
		/// <summary>
		/// ブリンクアニメーション
		/// </summary>
		public static float BlinkAnim(float t)
		{
			// Folding t past 0.5 makes the curve symmetric over 0..1. It starts at cos 0 = 1, dips
			// to cos(0.4π) ≈ 0.31 at t = 0.5, and returns to 1 at t = 1.
			if(t >= 0.5f) {
				t = 1.0f - t;
			}
			return (UnityEngine.Mathf.Cos(UnityEngine.Mathf.PI * 0.8f * t));
		}
		
		/// <summary>
		/// バックアウトアニメーション
		/// </summary>
		public static float BackOutAnim(float t)
		{
			// Maps t in 0..1 onto a parabola that overshoots: t = 0 gives 0, t = 2/3 gives the
			// peak 4/3, and t = 1 settles at 1.
			t = t * 3.0f - 2.0f;
			return (-t * t + 4.0f) / 3.0f;
		}

		/// <summary>
		/// UIグラフィックのAlpha設定
		/// </summary>
		public static void SetAlphaColor(UnityEngine.UI.Graphic graphic,float alpha)
		{
			// Color is a struct, so it must be copied, changed and assigned back; assigning to
			// graphic.color.a directly will not compile.
			UnityEngine.Color color = graphic.color;
			color.a = alpha;
			graphic.color = color;
		}

		/// <summary>
		/// UIグラフィックのRGB設定(Alphaは恒等)
		/// </summary>
		public static void SetRGBColor(UnityEngine.UI.Graphic graphic,UnityEngine.Color baseColor)
		{
			// Keeps the graphic's current alpha and ignores baseColor.a.
			graphic.color = new UnityEngine.Color(baseColor.r,baseColor.g,baseColor.b,graphic.color.a);
		}
		
		
		public static LegacyUIRawImageButton CreateGeneralButton(UnityEngine.Object texture,LegacyUICreator uiCreator)
		{
			LegacyUIRawImageButton button = new LegacyUIRawImageButton(uiCreator);
			button.SetAnchor(RectTransformAnchor.Middle_Center);
			button.baseImage.SetImage(texture);
			// Samples a 48-pixel tile at (111, 0), nine-sliced with 24-pixel borders, so the
			// corners stay fixed when it is stretched to 130 × 56. The 160 × 80 collider extends
			// beyond the drawn button.
			button.baseImage.SetUVPixel(0+111,0, 48, 48);
			button.baseImage.SetNinePatchBorder(24, 24, 24, 24);

			//影コンポーネント追加
			button.baseImage.AddShadowComponent();
			button.baseImage.SetShadowColor(UIGlobal.SHADOW_COLOR);
			button.baseImage.SetShadowOffset(UIGlobal.SHADOW_OFFSET);

			button.SetTextColor(UIGlobal.IMAGE_COLOR_WHITE);
			button.SetTextShadowEnabled(true);
			button.SetTextShadowColor(UIGlobal.SHADOW_COLOR);
			button.SetTextShadowOffset(UIGlobal.SHADOW_OFFSET);
			button.SetSize(130, 56);
			button.SetColliderSize(160,80);
			return button;
		}

		public static LegacyUIRawImage CreateBaseImage(LegacyUIRawImage.ImageType imageType,UnityEngine.Object texture,LegacyUICreator uiCreator)
		{
			LegacyUIRawImage baseImage = new LegacyUIRawImage(imageType,uiCreator);
			baseImage.SetImage(texture);
			// Uses an 18-pixel tile with 8-pixel nine-slice borders, tinted black at 75% alpha, so
			// it stretches to any panel size as a translucent backing.
			baseImage.SetUVPixel(425,283,18,18);
			baseImage.SetNinePatchBorder(8, 8, 8, 8);
			baseImage.SetColor(UIGlobal.IMAGE_COLOR_BLACK);
			baseImage.SetAlphaColor(0.75f);
			return baseImage;
		}
		
		public static CustomText CreateImproveText(LegacyUICreator uiCreator,bool isClipRect)
		{
			// isClipRect chooses the creator's clipping text or its plain text. Either way, the
			// text gets middle-left alignment, white colour and the shared shadow settings.
			CustomText text = isClipRect ? uiCreator.CreateClipRectText() : uiCreator.CreateText();
			text.alignment = UnityEngine.TextAnchor.MiddleLeft;
			text.color = UIGlobal.IMAGE_COLOR_WHITE;
			text.SetShadowEnabled(true);
			text.SetShadowOffset(UIGlobal.SHADOW_OFFSET);
			text.SetShadowColor(UIGlobal.SHADOW_COLOR);
			return text;
		}

		public static CustomText CreateImproveText(LegacyUICreator uiCreator)
		{
			// Shorthand for the non-clipping variant.
			return CreateImproveText(uiCreator, false);
		}
	}
}
