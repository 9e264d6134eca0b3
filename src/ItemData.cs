/*
 * Describes one item record and reads the whole item table from a binary master asset.
 * MasterItemData.Load takes the bytes of a TextAsset. LoadBinary reads a two-int header, and the
 * version int chooses one of four record layouts. Each layout reader fills a fresh ItemData array
 * that replaces records at the end; an unknown version or a non-TextAsset input empties the table
 * instead. ItemData answers questions about its own fields: flag tests on flags and equipFlags,
 * category groupings, checks on the first effect's type, and the equip slot the item maps to.
 * GetById finds records by binary search, so the table must be sorted by id.
 */
using System;
using UnityEngine;

namespace Briletro
{
	// アイテムデータ
	public class ItemData : IdData
	{
		public string			name;								// 名称
		public string			explanation;						// 説明
		public int				needBaseLevel;						// 必要ベースレベル
		public ItemCategory		itemCategory;						// アイテムカテゴリ
		public ItemFamily		itemFamily;							// アイテムファミリ
		public MaterialCategory	materialCategory;					// 素材カテゴリ
		/// <summary>
		/// Bit set of equip positions. IsMainWeapon, IsSubWeapon, IsTwoHandWeapon and IsGauntlet
		/// compare the whole value for equality, while IsRightArm, IsLeftArm and the two conflict
		/// checks test individual bits.
		/// </summary>
		public ItemEquipFlag	equipFlags;							// 装備フラグ
		public ItemFlag			flags;								// フラグ
		public int				rareRank;							// レア度
		public int				favorability;						// 好感度
		public BazarPriceCategoryParameter bazarCurrency;					// バザー通貨
		public bool				banTradeInBazar;					// このアイテム一覧に載っていないアイテムはバザーに出品できない
		/// <summary>
		/// Versions 1, 3 and 4 read this from the file; the version 2 layout has no such field, so
		/// every record loaded from it gets 1.
		/// </summary>
		public int				bagSlotConsumption;					// かばん枠容量
		/// <summary>
		/// Only the version 4 layout reads this, so records from older layouts keep the enum's zero
		/// value.
		/// </summary>
		public ItemAwakenType	awakenType;							// 覚醒アイテムの種類
		/// <summary>
		/// Versions 2 to 4 read this, so version 1 records keep the zero value.
		/// </summary>
		public ElementalType		elementalType;						// 属性
		public CharacterStatusEquipParameter				status;				// ステータス
		public int				abilityId;							// 追加能力ID
		public int				maleEquipDisplayId;					// 男の装備表示ID
		public int				femaleEquipDisplayId;				// 女の装備表示ID
		public int				equipLevelupId;						// 装備レベルアップID
		public int				equipMaxstateId;					// 最大状態状態値
		/// <summary>
		/// Kept in milliseconds as read from a short in every layout; GetNoteIntervalTime converts
		/// it to seconds.
		/// </summary>
		public int				noteIntervalMsTime;					// 冒険メモの書き込み時間間隔(ミリ秒)
		public int				noteAnimationMsTime;				// 冒険メモのアニメーション時間(ミリ秒)
		/// <summary>
		/// Every loader in this file allocates exactly one entry. IsGachaTicket,
		/// IsPartnerBuildUpItem and IsHousing read index 0, so an ItemData built any other way
		/// needs at least one effect before those are called.
		/// </summary>
		public ItemEffectInfo[]	itemEffects;						// アイテム使用時の効果
		public int				gainExp;							// このアイテムの何かを得たときに、得られる経験値

		// 冒険メモの書き込み時間間隔(秒)
		public float GetNoteIntervalTime() {
			// Dividing by 1000f makes this float division: 1500 ms gives 1.5 seconds, where
			// integer division would give 1.
			return noteIntervalMsTime / 1000f;
		}
		// 冒険メモのアニメーション時間(秒)
		public float GetNoteAnimationTime() {
			return noteAnimationMsTime / 1000f;
		}
		// 装備表示IDを取得する
		public int GetEquipDisplayId(GenderType gender) {
			// Any gender value other than Male falls through to the female display id, not only
			// Female.
			return gender == GenderType.Male ? maleEquipDisplayId : femaleEquipDisplayId;
		}
		// ガチャチケットか？
		public bool IsGachaTicket() {
			// Only the first effect entry decides the result.
			if (itemEffects[0].type == CommandEffectType.GachaTicketId) {
				return true;
			}
			return false;
		}
		// パートナー育成アイテムか？
		public bool IsPartnerBuildUpItem() {
			// Looks only at the first effect's type; any one of the five partner stat increases
			// makes this true.
			switch (itemEffects[0].type) {
			case CommandEffectType.AddPartnerMaxHp:
			case CommandEffectType.AddPartnerPhysicalAttack:
			case CommandEffectType.AddPartnerPhysicalDefense:
			case CommandEffectType.AddPartnerMagicAttack:
			case CommandEffectType.AddPartnerMagicDefense:
				return true;
			default:
				return false;
			}
		}
		// 錬金アイテムのタイプか？
		public bool IsAlchemyMaterial() {
			// Decided by category alone; equip flags and effects are ignored.
			switch (itemCategory) {
			case ItemCategory.Alchemy01Bone:
			case ItemCategory.Alchemy02Scale:
			case ItemCategory.Alchemy03Fluid:
			case ItemCategory.Alchemy04Cloth:
			case ItemCategory.Alchemy05Skin:
			case ItemCategory.Alchemy06Wood:
			case ItemCategory.Alchemy07Plant:
			case ItemCategory.Alchemy08Stone:
			case ItemCategory.Alchemy09Gem:
			case ItemCategory.Alchemy10Alchemy:
			case ItemCategory.Alchemy11Other:
				return true;
			default:
				return false;
			}
		}
		// 武器か？
		public bool IsWeapon() {
			// Weapon membership here is by category only, while GetEquipIndex places weapons by
			// their exact equipFlags value.
			switch (itemCategory) {
			case ItemCategory.Sword:
			case ItemCategory.TwoHandSword:
			case ItemCategory.Dagger:
			case ItemCategory.Axe:
			case ItemCategory.TwoHandAxe:
			case ItemCategory.Mallet:
			case ItemCategory.TwoHandMallet:
			case ItemCategory.Spear:
			case ItemCategory.TwoHandSpear:
			case ItemCategory.Rod:
			case ItemCategory.Bow:
			case ItemCategory.BareHands:
			case ItemCategory.Blade:
			case ItemCategory.DualWeapon:
			case ItemCategory.Hands:
				return true;
			default:
				return false;
			}
		}
		// 防具か？
		public bool IsArmor() {
			// Shield is in this armor list, yet GetEquipIndex sends shields to the SubWeapon slot
			// rather than an armor slot.
			switch (itemCategory) {
			case ItemCategory.Top:
			case ItemCategory.Bottom:
			case ItemCategory.HalfHelm:
			case ItemCategory.FullFace:
			case ItemCategory.Helm:
			case ItemCategory.Body:
			case ItemCategory.Set:
			case ItemCategory.FullSet:
			case ItemCategory.Suits:
			case ItemCategory.HeadAccessory:
			case ItemCategory.Shield:
			case ItemCategory.Accessory:
				return true;
			default:
				return false;
			}
		}
		// 住宅か？
		public bool IsHousing() {
			switch (itemEffects[0].type) {
			case CommandEffectType.HousingObject:
			case CommandEffectType.HousingRoomBlueprint:
				return true;
			default:
				return false;
			}
		}
		// 装備スロットコアか？
		public bool IsEquipSlotCore() {
			return itemCategory == ItemCategory.EquipSlotCore;
		}
		// 右腕に装備するか？
		public bool IsRightArm() {
			// Bit test: true whenever the RightArm bit is set, whatever other bits come with it.
			return (equipFlags & ItemEquipFlag.RightArm) != 0;
		}
		// 左腕に装備するか？
		public bool IsLeftArm() {
			return (equipFlags & ItemEquipFlag.LeftArm) != 0;
		}
		// 主武器か？
		public bool IsMainWeapon() {
			// Exact match on the whole flag value rather than a bit test, so a value with any
			// extra or missing bit is not a main weapon. The next three checks follow the same
			// rule with their own values.
			return equipFlags == (ItemEquipFlag)160;
		}
		// 副武器か？
		public bool IsSubWeapon() {
			return equipFlags == (ItemEquipFlag)144;
		}
		// 両手武器か？
		public bool IsTwoHandWeapon() {
			return equipFlags == (ItemEquipFlag)176;
		}
		// ガントレットか？
		public bool IsGauntlet() {
			return equipFlags == (ItemEquipFlag)112;
		}
		// 他の装備品と競合するか？ (指輪と競合する問題は無視する)
		public bool IsConflictParts(ItemData itemData) {
			// The bits in checkFlag are cleared from both items before the overlap test, so two
			// items that share only those bits never conflict.
			ItemEquipFlag checkFlag = (ItemEquipFlag)192;
			ItemEquipFlag aItemEquipFlag = equipFlags & ~checkFlag;
			ItemEquipFlag bItemEquipFlag = itemData.equipFlags & ~checkFlag;
			// Any shared bit left after masking means a conflict. For example, if one item keeps
			// bits 0110 and the other 0100, the AND is 0100, which is non-zero, so the result is
			// true.
			if ((int)(aItemEquipFlag & bItemEquipFlag) > 0) {
				return true;
			}
			return false;
		}
		// 他の装備品と競合するか？ (指輪と競合する問題は無視する)
		public bool IsConflictPartsByIndex(int partsIndex) {
			ItemEquipFlag thisItemEquipFlag = equipFlags;
			ItemEquipFlag equipItemEquipFlag = ItemEquipFlag.None;
			// Maps the slot index to the single flag bit that slot uses. Any other index,
			// including the accessory slots, leaves None, so the AND is zero and the result is
			// false.
			switch ((EquipsIndex)partsIndex) {
			case EquipsIndex.MainWeapon: equipItemEquipFlag = ItemEquipFlag.RightArm; break;
			case EquipsIndex.SubWeapon: equipItemEquipFlag = ItemEquipFlag.LeftArm; break;
			case EquipsIndex.Head: equipItemEquipFlag = ItemEquipFlag.Head; break;
			case EquipsIndex.Top: equipItemEquipFlag = ItemEquipFlag.Top; break;
			case EquipsIndex.Bottom: equipItemEquipFlag = ItemEquipFlag.Bottom; break;
			}
			if ((int)(thisItemEquipFlag & equipItemEquipFlag) > 0) {
				return true;
			}
			return false;
		}
		// 使用可能か？
		public bool IsUse() {
			return (flags & ItemFlag.UseEnabled) != 0;
		}
		// 破棄可能か？
		public bool IsDrop() {
			return (flags & ItemFlag.DropEnabled) != 0;
		}
		// 取引可能か？
		public bool IsTrade() {
			return (flags & ItemFlag.TradeEnabled) != 0;
		}
		// かばんの同じ場所に複数所持可能か？
		public bool IsStack() {
			// Drives GetMaxStack: stackable items hold up to 9999 in one bag slot, all others hold
			// 1.
			return (flags & ItemFlag.StackEnabled) != 0;
		}
		// 戦闘で使用可能か？
		public bool IsBattleUse() {
			return (flags & ItemFlag.BattleUseEnabled) != 0;
		}
		// 無制限
		public bool IsUnlimited() {
			return (flags & ItemFlag.Unlimited) != 0;
		}
		// バザー出品できるか？
		public bool IsBazar() {
			return (flags & ItemFlag.BazarEnabled) != 0;
		}
		// アバターか？
		public bool IsAvatar() {
			return (flags & ItemFlag.AvatarEnabled) != 0;
		}
		// 貴重品か？ (true=かばんでソートしても他のアイテムの前に来る)
		public bool IsValuables() {
			return (flags & ItemFlag.Valuables) != 0;
		}
		// サブ装備可能か？
		public bool IsSubEquip() {
			return (flags & ItemFlag.SubEquipEnabled) != 0;
		}
		// 倉庫に保管可能か？
		public bool IsWarehouse() {
			return (flags & ItemFlag.WarehouseEnabled) != 0;
		}
		// 衣装箱に保管可能か？
		public bool IsDresser() {
			return (flags & ItemFlag.DresserEnabled) != 0;
		}
		// かばんで表示されるか？
		public bool IsShownInItemBag() {
			// Recipes are the only category hidden from the bag; every other category is shown.
			if (itemCategory == ItemCategory.Recipe) {
				return false;
			}
			return true;
		}
		// 重ね合わせ最大枚数を取得する
		public int GetMaxStack() {
			if (IsStack()) {
				return 9999;
			} else {
				return 1;
			}
		}
		// 装備箇所を取得する
		public EquipsIndex GetEquipIndex() {
			// The checks run in order and the first match wins. Exact equip-flag weapon shapes are
			// tested before any category, so an item whose flags match the main-weapon, two-hand
			// or gauntlet value goes to MainWeapon whatever its category.
			if (IsMainWeapon() || IsTwoHandWeapon() || IsGauntlet()) {
				return EquipsIndex.MainWeapon;
			} else if (itemCategory == ItemCategory.Shield || IsSubWeapon()) {
				return EquipsIndex.SubWeapon;
			} else if (itemCategory == ItemCategory.Helm || itemCategory == ItemCategory.HalfHelm || 
					itemCategory == ItemCategory.FullFace || itemCategory == ItemCategory.HeadAccessory) {
				return EquipsIndex.Head;
			} else if (itemCategory == ItemCategory.Top || itemCategory == ItemCategory.Body || 
					itemCategory == ItemCategory.Set || itemCategory == ItemCategory.FullSet || 
					itemCategory == ItemCategory.Suits) {
				return EquipsIndex.Top;
			} else if (itemCategory == ItemCategory.Bottom) {
				return EquipsIndex.Bottom;
			} else if (itemCategory == ItemCategory.Accessory) {
				// Accessories always map to Accessory1; this method never returns any other
				// accessory slot.
				return EquipsIndex.Accessory1;
			} else {
				// None covers everything else. That includes items IsWeapon reports as weapons
				// whose equipFlags match none of the exact values checked above.
				return EquipsIndex.None;
			}
		}
	}

	/// <summary>
	/// Holds the item table loaded from one asset. Each successful load and each Unload replaces
	/// records as a whole.
	/// </summary>
	public class MasterItemData
	{
		public ItemData[]	records;

		public bool Load(UnityEngine.Object res) {
			// The as cast gives null both for a null argument and for any object that is not a
			// TextAsset; either way the table is emptied and false returned.
			TextAsset textAsset = res as TextAsset;
			if (textAsset == null) {
				Unload();
				return false;
			}
			return LoadBinary(textAsset.bytes);
		}

		public bool LoadBinary(byte[] data) {
			ByteArrayInputStream stream = new ByteArrayInputStream(data);

			// The header is two ints. The second selects the record layout, and an unrecognised
			// value empties the table and reports failure.
			int signature = stream.ReadInt();							// シグネチャ
			int version = stream.ReadInt();								// バージョン
			switch (version) {
			case 1:	LoadForVersion1(stream, out records); break;
			case 2:	LoadForVersion2(stream, out records); break;
			case 3:	LoadForVersion3(stream, out records); break;
			case 4:	LoadForVersion4(stream, out records); break;
			default: Unload(); return false;
			}
			return true;
		}

		/// <summary>
		/// Leaves an empty array rather than null, so code that reads records.Length or loops over
		/// records still works after a failed load.
		/// </summary>
		public void Unload() {
			// テーブルのクリアは変数レベルで行う
			records = new ItemData[0];
		}

		/// <summary>
		/// Binary search, so records must already be sorted by id in the file; the loaders keep
		/// file order and do not sort.
		/// </summary>
		public ItemData GetById(int id) {
			return MasterHelper.BinarySearch<ItemData>(id, records);
		}
		
		/// <summary>
		/// Oldest layout. The bazar currency is an int, some fields after the bazar flag and before
		/// and after the status block are read and discarded, and there is no elemental type and no
		/// second effect value.
		/// </summary>
		static void LoadForVersion1(ByteArrayInputStream stream, out ItemData[] records) {
			int count = stream.ReadInt();								// データ数
			// Records go into a local array that is assigned to the out parameter only after the
			// loop. So the field passed in as records keeps its old contents until every record
			// has been read.
			ItemData[] _records = new ItemData[count];					// 必要なレコード数で再定義する
			for (int i = 0; i < count; i++) {
				ItemData record = new ItemData();

				record.id = stream.ReadInt();							// ID
				record.name = stream.ReadCompressedUTF16();				// 名称
				record.explanation = stream.ReadCompressedUTF16();		// 説明
				record.needBaseLevel = stream.ReadShort();				// 必要ベースレベル
				record.itemCategory = (ItemCategory)stream.ReadShort();	// アイテムカテゴリ
				record.itemFamily = (ItemFamily)stream.ReadShort();		// アイテムファミリ
				record.materialCategory = (MaterialCategory)stream.ReadByte();	// 素材カテゴリ
				record.equipFlags = (ItemEquipFlag)stream.ReadShort();	// 装備フラグ
				record.flags = (ItemFlag)stream.ReadShort();			// フラグ
				record.rareRank = stream.ReadShort();					// レア度
				record.favorability = stream.ReadShort();				// 好感度
				record.bazarCurrency = (BazarPriceCategoryParameter)stream.ReadInt();// バザー通貨
				record.banTradeInBazar = stream.ReadBool();						// このアイテム一覧に載っていないアイテムはバザーに出品できない
				// These reads only move the stream past fields this class does not keep. They must
				// stay in file order, or every later field is read from the wrong offset.
				stream.ReadInt();						// 身長(マクロ値)
				stream.ReadInt();						// 最小下駄の高さの値
				stream.ReadInt();						// 最大下駄の高さの値
				record.bagSlotConsumption = stream.ReadInt();						// かばん枠容量

				stream.ReadShort();										// ステータス値01
				CharacterStatusEquipParameter.Read(stream, out record.status);	// ステータス

				record.abilityId = stream.ReadInt();					// 追加能力 ID
				record.maleEquipDisplayId = stream.ReadInt();			// 男の装備表示 ID
				record.femaleEquipDisplayId = stream.ReadInt();			// 女の装備表示 ID
				record.equipLevelupId = stream.ReadInt();				// 装備レベルアップ ID
				record.equipMaxstateId = stream.ReadInt();				// 最大状態状態値 ID
				stream.ReadInt();										// 特技 ID
				stream.ReadInt();										// 過労獲得量 ID
				record.noteIntervalMsTime = stream.ReadShort();			// 冒険メモの書き込み時間間隔(ミリ秒)
				record.noteAnimationMsTime = stream.ReadShort();		// 冒険メモのアニメーション時間(ミリ秒)
				record.itemEffects = new ItemEffectInfo[1];
				for (int j = 0; j < record.itemEffects.Length; j++) {
					// wk is a struct declared without new, so every field must be assigned before
					// it is stored. This layout has no second value, so value2 is set to 0.
					ItemEffectInfo wk;
					wk.selectType = (SelectType)stream.ReadByte();		// 選択種類
					wk.type = (CommandEffectType)stream.ReadShort();	// 種類
					wk.value1 = stream.ReadInt();						// 値1
					wk.value2 = 0;										// 値2
					record.itemEffects[j] = wk;
				}
				record.gainExp = stream.ReadInt();						// このアイテムの何かを得たときに得られる経験値
				_records[i] = record;
			}
			records = _records;
		}

		/// <summary>
		/// Version 2 layout: the bazar currency shrinks to one byte, the elemental type is added,
		/// the discarded fields are gone, and each effect carries a second int value.
		/// </summary>
		static void LoadForVersion2(ByteArrayInputStream stream, out ItemData[] records) {
			int count = stream.ReadInt();								// データ数
			ItemData[] _records = new ItemData[count];					// 必要なレコード数で再定義する
			for (int i = 0; i < count; i++) {
				ItemData record = new ItemData();
				
				record.id = stream.ReadInt();							// ID
				record.name = stream.ReadCompressedUTF16();				// 名称
				record.explanation = stream.ReadCompressedUTF16();		// 説明
				record.needBaseLevel = stream.ReadShort();				// 必要ベースレベル
				record.itemCategory = (ItemCategory)stream.ReadShort();	// アイテムカテゴリ
				record.itemFamily = (ItemFamily)stream.ReadShort();		// アイテムファミリ
				record.materialCategory = (MaterialCategory)stream.ReadByte();	// 素材カテゴリ
				record.equipFlags = (ItemEquipFlag)stream.ReadShort();	// 装備フラグ
				record.flags = (ItemFlag)stream.ReadShort();			// フラグ
				record.rareRank = stream.ReadShort();					// レア度
				record.favorability = stream.ReadShort();				// 好感度
				record.bazarCurrency = (BazarPriceCategoryParameter)stream.ReadByte();// バザー通貨
				record.banTradeInBazar = stream.ReadBool();						// このアイテム一覧に載っていないアイテムはバザーに出品できない
				// This layout has no capacity field, so every item takes one bag slot.
				record.bagSlotConsumption = 1;							// かばん枠容量
				record.elementalType = (ElementalType)stream.ReadByte();// 属性

				CharacterStatusEquipParameter.Read(stream, out record.status);	// ステータス

				record.abilityId = stream.ReadInt();					// 追加能力 ID
				record.maleEquipDisplayId = stream.ReadInt();			// 男の装備表示 ID
				record.femaleEquipDisplayId = stream.ReadInt();			// 女の装備表示 ID
				record.equipLevelupId = stream.ReadInt();				// 装備レベルアップ ID
				record.equipMaxstateId = stream.ReadInt();				// 最大状態状態値 ID
				record.noteIntervalMsTime = stream.ReadShort();			// 冒険メモの書き込み時間間隔(ミリ秒)
				record.noteAnimationMsTime = stream.ReadShort();		// 冒険メモのアニメーション時間(ミリ秒)
				record.itemEffects = new ItemEffectInfo[1];
				for (int j = 0; j < record.itemEffects.Length; j++) {
					ItemEffectInfo wk;
					wk.selectType = (SelectType)stream.ReadByte();		// 選択種類
					wk.type = (CommandEffectType)stream.ReadShort();	// 種類
					wk.value1 = stream.ReadInt();						// 値1
					wk.value2 = stream.ReadInt();						// 値2
					record.itemEffects[j] = wk;
				}
				record.gainExp = stream.ReadInt();						// このアイテムの何かを得たときに得られる経験値
				_records[i] = record;
			}
			records = _records;
		}

		/// <summary>
		/// Same as version 2, except that the bag slot capacity is read as an int instead of being
		/// fixed at 1.
		/// </summary>
		static void LoadForVersion3(ByteArrayInputStream stream, out ItemData[] records) {
			int count = stream.ReadInt();								// データ数
			ItemData[] _records = new ItemData[count];					// 必要なレコード数で再定義する
			for (int i = 0; i < count; i++) {
				ItemData record = new ItemData();
				
				record.id = stream.ReadInt();							// ID
				record.name = stream.ReadCompressedUTF16();				// 名称
				record.explanation = stream.ReadCompressedUTF16();		// 説明
				record.needBaseLevel = stream.ReadShort();				// 必要ベースレベル
				record.itemCategory = (ItemCategory)stream.ReadShort();	// アイテムカテゴリ
				record.itemFamily = (ItemFamily)stream.ReadShort();		// アイテムファミリ
				record.materialCategory = (MaterialCategory)stream.ReadByte();	// 素材カテゴリ
				record.equipFlags = (ItemEquipFlag)stream.ReadShort();	// 装備フラグ
				record.flags = (ItemFlag)stream.ReadShort();			// フラグ
				record.rareRank = stream.ReadShort();					// レア度
				record.favorability = stream.ReadShort();				// 好感度
				record.bazarCurrency = (BazarPriceCategoryParameter)stream.ReadByte();// バザー通貨
				record.banTradeInBazar = stream.ReadBool();						// このアイテム一覧に載っていないアイテムはバザーに出品できない
				record.bagSlotConsumption = stream.ReadInt();			// かばん枠容量
				record.elementalType = (ElementalType)stream.ReadByte();// 属性

				CharacterStatusEquipParameter.Read(stream, out record.status);	// ステータス

				record.abilityId = stream.ReadInt();					// 追加能力 ID
				record.maleEquipDisplayId = stream.ReadInt();			// 男の装備表示 ID
				record.femaleEquipDisplayId = stream.ReadInt();			// 女の装備表示 ID
				record.equipLevelupId = stream.ReadInt();				// 装備レベルアップ ID
				record.equipMaxstateId = stream.ReadInt();				// 最大状態状態値 ID
				record.noteIntervalMsTime = stream.ReadShort();			// 冒険メモの書き込み時間間隔(ミリ秒)
				record.noteAnimationMsTime = stream.ReadShort();		// 冒険メモのアニメーション時間(ミリ秒)
				record.itemEffects = new ItemEffectInfo[1];
				for (int j = 0; j < record.itemEffects.Length; j++) {
					ItemEffectInfo wk;
					wk.selectType = (SelectType)stream.ReadByte();		// 選択種類
					wk.type = (CommandEffectType)stream.ReadShort();	// 種類
					wk.value1 = stream.ReadInt();						// 値1
					wk.value2 = stream.ReadInt();						// 値2
					record.itemEffects[j] = wk;
				}
				record.gainExp = stream.ReadInt();						// このアイテムの何かを得たときに得られる経験値
				_records[i] = record;
			}
			records = _records;
		}

		/// <summary>
		/// Same as version 3, plus a one-byte awaken type read before the elemental type. That byte
		/// shifts every later field, so the read order must match the file exactly.
		/// </summary>
		static void LoadForVersion4(ByteArrayInputStream stream, out ItemData[] records) {
			int count = stream.ReadInt();								// データ数
			ItemData[] _records = new ItemData[count];					// 必要なレコード数で再定義する
			for (int i = 0; i < count; i++) {
				ItemData record = new ItemData();
				
				record.id = stream.ReadInt();							// ID
				record.name = stream.ReadCompressedUTF16();				// 名称
				record.explanation = stream.ReadCompressedUTF16();		// 説明
				record.needBaseLevel = stream.ReadShort();				// 必要ベースレベル
				record.itemCategory = (ItemCategory)stream.ReadShort();	// アイテムカテゴリ
				record.itemFamily = (ItemFamily)stream.ReadShort();		// アイテムファミリ
				record.materialCategory = (MaterialCategory)stream.ReadByte();	// 素材カテゴリ
				record.equipFlags = (ItemEquipFlag)stream.ReadShort();	// 装備フラグ
				record.flags = (ItemFlag)stream.ReadShort();			// フラグ
				record.rareRank = stream.ReadShort();					// レア度
				record.favorability = stream.ReadShort();				// 好感度
				record.bazarCurrency = (BazarPriceCategoryParameter)stream.ReadByte();// バザー通貨
				record.banTradeInBazar = stream.ReadBool();						// このアイテム一覧に載っていないアイテムはバザーに出品できない
				record.bagSlotConsumption = stream.ReadInt();			// かばん枠容量
				record.awakenType = (ItemAwakenType)stream.ReadByte();	// 覚醒アイテムの種類
				record.elementalType = (ElementalType)stream.ReadByte();// 属性

				CharacterStatusEquipParameter.Read(stream, out record.status);	// ステータス

				record.abilityId = stream.ReadInt();					// 追加能力 ID
				record.maleEquipDisplayId = stream.ReadInt();			// 男の装備表示 ID
				record.femaleEquipDisplayId = stream.ReadInt();			// 女の装備表示 ID
				record.equipLevelupId = stream.ReadInt();				// 装備レベルアップ ID
				record.equipMaxstateId = stream.ReadInt();				// 最大状態状態値 ID
				record.noteIntervalMsTime = stream.ReadShort();			// 冒険メモの書き込み時間間隔(ミリ秒)
				record.noteAnimationMsTime = stream.ReadShort();		// 冒険メモのアニメーション時間(ミリ秒)
				record.itemEffects = new ItemEffectInfo[1];
				for (int j = 0; j < record.itemEffects.Length; j++) {
					ItemEffectInfo wk;
					wk.selectType = (SelectType)stream.ReadByte();		// 選択種類
					wk.type = (CommandEffectType)stream.ReadShort();	// 種類
					wk.value1 = stream.ReadInt();						// 値1
					wk.value2 = stream.ReadInt();						// 値2
					record.itemEffects[j] = wk;
				}
				record.gainExp = stream.ReadInt();						// このアイテムの何かを得たときに得られる経験値
				_records[i] = record;
			}
			records = _records;
		}
	}
}
