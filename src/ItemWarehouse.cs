
/*
 * Keeps a warehouse's items in a slot array together with counts, capacity limits, a sort choice
 * and four filter bitmasks, each held privately behind a getter and setter. AddItem and SetItem
 * write packet data at a given slot and grow the array through Resize when the slot is past its
 * end, so slots never written stay null. Lookups scan that array linearly by unique ID, master ID,
 * first item effect or attached slot data. Counts and capacities are stored exactly as set and are
 * never derived from the array. Filters arrive as a list, are folded into flag sets by
 * FilterListToFilterType and stored as ints.
 */
namespace Briletro
{
	/// <summary>
	/// 倉庫
	/// </summary>
	public class ItemWarehouse
	{
		/// <summary>
		/// Starts with an empty but non-null array, zero counts and capacities, and the
		/// ascending-category sort. The four filter fields all start at the same preset value,
		/// which SetFilterType replaces with whatever the list yields.
		/// </summary>
		public ItemWarehouse ()
		{
			items = new UniqueItemData[0];
			allItemCount = 0;
			itemCount = 0;
			capacity = 0;
			freeCapacity = 0;
			paidCapacity = 0;
			paidCapacityLimit = 0;
			sortType = SortItemStorageParameter.AscendCategory;
			filterAlchemyMaterial = 32768;
			filterWeapon = 32768;
			filterProtectors = 32768;
			filterOthers = 32768;
		}

		/// <summary>
		/// Returns the live backing array, not a copy, so callers see later writes and may meet
		/// null slots. After a Resize, an array returned earlier is no longer the one being
		/// updated.
		/// </summary>
		public UniqueItemData[] GetItemData ()
		{
			return items;
		}

		/// <summary>
		/// Only the upper bound is tested. An index at or past the end returns null rather than
		/// growing the array, and a slot that was never written also returns null.
		/// </summary>
		public UniqueItemData GetItemDataByIndex (int _index)
		{
			if (items != null && _index < items.Length) {
				return items [_index];
			}
			return null;
		}

		public UniqueItemData GetItemData (long _uniqueId)
		{
			if (items == null) {
				return null;
			}
			for (int i = 0; i < items.Length; i++) {
				var item = items [i];
				// Null entries left by Resize or an out-of-order AddItem are skipped.
				if (item != null && item.uniqueId == _uniqueId) {
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// Scans from the last slot down, so when several entries share the master ID the one in
		/// the highest slot wins; with matches at slots 1 and 4, slot 4 is returned. Entries are
		/// read without a null check, so this relies on every slot having been written.
		/// </summary>
		public UniqueItemData GetItemDataByMstId (int _masterId)
		{
			if (items == null) {
				return null;
			}
			for (int i = items.Length - 1; i >= 0 ; i--) {
				var item = items [i];
				if (item.itemId == _masterId) {
					return item;
				}
			}
			return null;
		}
		/// <summary>
		/// 指定エフェクトの持ち物を取得
		/// </summary>
		public UniqueItemData GetItemDataByItemEffect(CommandEffectType _effectType, MasterDatas _masterDatas){
			if (items == null) {
				return null;
			}
			for (int i = 0; i < items.Length; i++) {
				var item = items [i];
				var itemData = item.GetItemData (_masterDatas);
				if (itemData.itemEffects [0].type == _effectType) {
					return item;
				}
			}
			return null;
		}
		/// <summary>
		/// そのアイテムが装着スロットにアタッチされているか判定
		/// </summary>
		public bool IsAttachEquipSlot (long uniqueId)
		{
			for (int i = 0; i < items.Length; i++) {
				var item = items [i];
				var slots = item.itemSlotDatas;
				if (slots != null) {
					for (int j = 0; j < slots.Length; j++) {
						var slot = slots [j];
						if (slot.uniqueId == uniqueId) {
							return true;
						}
					}
				}
			}
			return false;
		}
		/// <summary>
		/// そのアイテムが装着スロットにアタッチされている数をカウント
		/// </summary>
		public int GetAttachEquipSlotCount (long uniqueId)
		{
			var cnt = 0;
			for (int i = 0; i < items.Length; i++) {
				var item = items [i];
				var slots = item.itemSlotDatas;
				if (slots != null) {
					for (int j = 0; j < slots.Length; j++) {
						var slot = slots [j];
						if (slot.uniqueId == uniqueId) {
							cnt++;
						}
					}
				}
			}
			return cnt;
		}

		/// <summary>
		/// 追加
		/// </summary>
		public void AddItem (int _index, ItemDataPacketParameter _packet)
		{
			if (_index >= items.Length) {
				Resize (_index + 1);
			}
			UniqueItemData data = new UniqueItemData ();
			data.FromPacket (_packet);
			items [_index] = (data);
		}

		/// <summary>
		/// 上書きに対応
		/// </summary>
		public void SetItem (int _index, ItemDataPacketParameter _packet)
		{
			if (_index < items.Length) {
				var data = items [_index];
				if (data == null) {
					data = new UniqueItemData ();
				} else if (data.itemId != _packet.itemId) {
					data.itemData = null;
				}
				data.FromPacket (_packet);
				items [_index] = (data);
			} else {
				AddItem (_index, _packet);
			}
		}

		/// <summary>
		/// itemCount and allItemCount hold whatever the caller last set and are never recomputed,
		/// so they can differ from the number of filled slots.
		/// </summary>
		public int GetItemCount ()
		{
			return itemCount;
		}

		public void SetItemCount (int _count)
		{
			itemCount = _count;
		}

		public int GetAllItemCount ()
		{
			return allItemCount;
		}

		public void SetAllItemCount (int _count)
		{
			allItemCount = _count;
		}

		/// <summary>
		/// Each capacity getter pairs with a setter of a different name: capacity with SetMaxNum,
		/// freeCapacity with SetFreeMaxNum, paidCapacity with SetPaidMaxNum and paidCapacityLimit
		/// with SetPaidLimitNum. None of the setters checks ranges or relates the values to one
		/// another.
		/// </summary>
		public int GetCapacity ()
		{
			return capacity;
		}

		public void SetMaxNum (int _num)
		{
			capacity = _num;
		}

		public int GetFreeCapacity ()
		{
			return freeCapacity;
		}

		public void SetFreeMaxNum (int _num)
		{
			freeCapacity = _num;
		}

		public int GetPaidCapacity ()
		{
			return paidCapacity;
		}

		public void SetPaidMaxNum (int _num)
		{
			paidCapacity = _num;
		}

		public int GetPaidCapacityLimit ()
		{
			return paidCapacityLimit;
		}

		public void SetPaidLimitNum (int _num)
		{
			paidCapacityLimit = _num;
		}


		/// <summary>
		/// ソート
		/// </summary>
		public void SetSortType(SortItemStorageParameter _sortType)
		{
			sortType = _sortType;
		}

		/// <summary>
		/// Maps each ascending or descending ItemSortType one-to-one onto the matching
		/// SortItemStorageParameter; for example, LevelDesc becomes DescendBuildUp and
		/// TotalPowerAsc becomes AscendTotalPower. An ItemSortType value with no case leaves the
		/// current sortType unchanged.
		/// </summary>
		public void SetSortType (ItemSortType _sortType)
		{
			switch (_sortType) {
			case ItemSortType.DefaultAsc:
				sortType = SortItemStorageParameter.AscendCategory;
				break;
			case ItemSortType.DefaultDesc:
				sortType = SortItemStorageParameter.DescendCategory;
				break;
			case ItemSortType.ObtainedTimeAsc:
				sortType = SortItemStorageParameter.AscendObtained;
				break;
			case ItemSortType.ObtainedTimeDesc:
				sortType = SortItemStorageParameter.DescendObtained;
				break;
			case ItemSortType.RareRankAsc:
				sortType = SortItemStorageParameter.AscendRare;
				break;
			case ItemSortType.RareRankDesc:
				sortType = SortItemStorageParameter.DescendRare;
				break;
			case ItemSortType.PhysicalAttackAsc:
				sortType = SortItemStorageParameter.AscendPhyAtk;
				break;
			case ItemSortType.PhysicalAttackDesc:
				sortType = SortItemStorageParameter.DescendPhyAtk;
				break;
			case ItemSortType.MagicAttackAsc:
				sortType = SortItemStorageParameter.AscendMagAtk;
				break;
			case ItemSortType.MagicAttackDesc:
				sortType = SortItemStorageParameter.DescendMagAtk;
				break;
			case ItemSortType.PhysicalDefenseAsc:
				sortType = SortItemStorageParameter.AscendPhyDef;
				break;
			case ItemSortType.PhysicalDefenseDesc:
				sortType = SortItemStorageParameter.DescendPhyDef;
				break;
			case ItemSortType.MagicDefenseAsc:
				sortType = SortItemStorageParameter.AscendMagDef;
				break;
			case ItemSortType.MagicDefenseDesc:
				sortType = SortItemStorageParameter.DescendMagDef;
				break;
			case ItemSortType.LimitBreakAsc:
				sortType = SortItemStorageParameter.AscendLimitBreak;
				break;
			case ItemSortType.LimitBreakDesc:
				sortType = SortItemStorageParameter.DescendLimitBreak;
				break;
			case ItemSortType.LevelAsc:
				sortType = SortItemStorageParameter.AscendBuildUp;
				break;
			case ItemSortType.LevelDesc:
				sortType = SortItemStorageParameter.DescendBuildUp;
				break;
			case ItemSortType.TotalPowerAsc:
				sortType = SortItemStorageParameter.AscendTotalPower;
				break;
			case ItemSortType.TotalPowerDesc:
				sortType = SortItemStorageParameter.DescendTotalPower;
				break;
			}
		}

		public SortItemStorageParameter GetSortType()
		{
			return sortType;
		}

		/// <summary>
		/// フィルター
		/// </summary>
		public static void FilterListToFilterType(SortFilterTypeData[] _filterList
			, out FilterAlchemyMaterialType filterAlchemyMaterialWork
			, out FilterWeaponType filterWeaponWork
			, out FilterProtectorsType filterProtectorsWork
			, out FilterOthers filterOthersWork)
		{
			// 初期値
			if (_filterList.Length <= 0) {
				// An empty list means no filtering, so every group is set to All. The list itself
				// must be non-null, because its Length is read first.
				filterAlchemyMaterialWork = FilterAlchemyMaterialType.All;
				filterWeaponWork = FilterWeaponType.All;
				filterProtectorsWork = FilterProtectorsType.All;
				filterOthersWork = FilterOthers.All;
			} else {
				// A non-empty list starts every group at zero and sets only the bits it names, so
				// a group the list never mentions stays 0 rather than All. A list holding only
				// None, All or element entries therefore yields 0 in all four groups.
				filterAlchemyMaterialWork = 0;
				filterWeaponWork = 0;
				filterProtectorsWork = 0;
				filterOthersWork = 0;
			}

			// フィルター条件を設定する
			for (int i = 0; i < _filterList.Length; i++) {
				// Each entry is cast to ItemFilterType and ORed into the one group it belongs to,
				// so repeated entries are harmless. For example, [Sword, Sword, Armor] gives
				// weapon = Sword and protectors = Armor, with the alchemy and other groups at 0.
				// None, All, the element types and unknown values set nothing.
				ItemFilterType filterType = (ItemFilterType)_filterList [i].type;
				switch (filterType) {
				// 条件：なし
				case ItemFilterType.None:
					break;
				case ItemFilterType.All:
					break;
				case ItemFilterType.NoneElemental:
					break;
				case ItemFilterType.FireElemental:
					break;
				case ItemFilterType.WaterElemental:
					break;
				case ItemFilterType.EarthElemental:
					break;
				case ItemFilterType.WindElemental:
					break;
				// 装備品
				case ItemFilterType.Weapon:
					filterWeaponWork |= FilterWeaponType.Weapon;
					break;
				case ItemFilterType.Sword:	// 剣
					filterWeaponWork |= FilterWeaponType.Sword;
					break;
				case ItemFilterType.TwoHandSword:	// 両手剣
					filterWeaponWork |= FilterWeaponType.TwoHandSword;
					break;
				case ItemFilterType.Dagger:	// ダガー
					filterWeaponWork |= FilterWeaponType.Dagger;
					break;
				case ItemFilterType.Axe:		// チカラ系
					filterWeaponWork |= FilterWeaponType.Axe;
					break;
				case ItemFilterType.TwoHandAxe:	// 両手チカラ系
					filterWeaponWork |= FilterWeaponType.TwoHandAxe;
					break;
				case ItemFilterType.Mallet:	// カナヅチ系
					filterWeaponWork |= FilterWeaponType.Mallet;
					break;
				case ItemFilterType.TwoHandMallet:	// 両手カナヅチ系
					filterWeaponWork |= FilterWeaponType.TwoHandMallet;
					break;
				case ItemFilterType.Spear:	// 槍
					filterWeaponWork |= FilterWeaponType.Spear;
					break;
				case ItemFilterType.TwoHandSpear:	// 両手槍
					filterWeaponWork |= FilterWeaponType.TwoHandSpear;
					break;
				case ItemFilterType.Rod:	// スタッフ
					filterWeaponWork |= FilterWeaponType.Rod;
					break;
				case ItemFilterType.Bow:		// ボウガン
					filterWeaponWork |= FilterWeaponType.Bow;
					break;
				case ItemFilterType.BareHands:	// 素手
					filterWeaponWork |= FilterWeaponType.BareHands;
					break;
				case ItemFilterType.Blade:	// 足元に付けるブレード
					filterWeaponWork |= FilterWeaponType.Blade;
					break;
				case ItemFilterType.Armor:	// アーマー
					filterProtectorsWork |= FilterProtectorsType.Armor;
					break;
				case ItemFilterType.Top:		// トップ
					filterProtectorsWork |= FilterProtectorsType.Top;
					break;
				case ItemFilterType.Bottom:	// ボトム
					filterProtectorsWork |= FilterProtectorsType.Bottom;
					break;
				case ItemFilterType.HalfHelm:	// 半帽子
					filterProtectorsWork |= FilterProtectorsType.HalfHelm;
					break;
				case ItemFilterType.FullFace:	// フルフェイス
					filterProtectorsWork |= FilterProtectorsType.FullFace;
					break;
				case ItemFilterType.Helm:	// ヘルム
					filterProtectorsWork |= FilterProtectorsType.Helm;
					break;
				case ItemFilterType.Body:	// ボディ
					filterProtectorsWork |= FilterProtectorsType.Body;
					break;
				case ItemFilterType.Set:	// セット
					filterProtectorsWork |= FilterProtectorsType.Set;
					break;
				case ItemFilterType.FullSet:	// フルセット
					filterProtectorsWork |= FilterProtectorsType.FullSet;
					break;
				case ItemFilterType.Suits:	// スーツ
					filterProtectorsWork |= FilterProtectorsType.Suits;
					break;
				case ItemFilterType.Shield:	// シールド
					filterProtectorsWork |= FilterProtectorsType.Shield;
					break;
				case ItemFilterType.HeadAccessory:	// 頭に付けるアクセ
					filterProtectorsWork |= FilterProtectorsType.HeadAccessory;
					break;
				case ItemFilterType.Accessory:	// 足元に付けるアクセ
					filterProtectorsWork |= FilterProtectorsType.Accessory;
					break;
				// 錬金素材
				case ItemFilterType.Alchemy:
					filterAlchemyMaterialWork |= FilterAlchemyMaterialType.Alchemy;
					break;
				case ItemFilterType.AlchemyBone:	// 錬金素材：骨
					filterAlchemyMaterialWork |= FilterAlchemyMaterialType.AlchemyBone;
					break;
				case ItemFilterType.AlchemyScale:	// 錬金素材：皮（鱗）
					filterAlchemyMaterialWork |= FilterAlchemyMaterialType.AlchemyScale;
					break;
				case ItemFilterType.AlchemyFluid:	// 錬金素材：体液
					filterAlchemyMaterialWork |= FilterAlchemyMaterialType.AlchemyFluid;
					break;
				case ItemFilterType.AlchemyCloth:	// 錬金素材：布
					filterAlchemyMaterialWork |= FilterAlchemyMaterialType.AlchemyCloth;
					break;
				case ItemFilterType.AlchemySkin:	// 錬金素材：革
					filterAlchemyMaterialWork |= FilterAlchemyMaterialType.AlchemySkin;
					break;
				case ItemFilterType.AlchemyWood:	// 錬金素材：木材
					filterAlchemyMaterialWork |= FilterAlchemyMaterialType.AlchemyWood;
					break;
				case ItemFilterType.AlchemyPlant:	// 錬金素材：植物
					filterAlchemyMaterialWork |= FilterAlchemyMaterialType.AlchemyPlant;
					break;
				case ItemFilterType.AlchemyStone:	// 錬金素材：鉱石
					filterAlchemyMaterialWork |= FilterAlchemyMaterialType.AlchemyStone;
					break;
				case ItemFilterType.AlchemyGem:	// 錬金素材：宝石
					filterAlchemyMaterialWork |= FilterAlchemyMaterialType.AlchemyGem;
					break;
				case ItemFilterType.AlchemyAlchemy:	// 錬金素材：錬金素材
					filterAlchemyMaterialWork |= FilterAlchemyMaterialType.AlchemyAlchemy;
					break;
				case ItemFilterType.AlchemyOther:	// 錬金素材：その他
					filterAlchemyMaterialWork |= FilterAlchemyMaterialType.AlchemyOther;
					break;
				case ItemFilterType.UseItem:
					filterOthersWork |= FilterOthers.UseItem;
					break;
				case ItemFilterType.BuildupMaterial:
					filterOthersWork |= FilterOthers.BuildupMaterial;
					break;
				case ItemFilterType.Housing:
					filterOthersWork |= FilterOthers.Housing;
					break;
				case ItemFilterType.BuildingMaterial:	// 建築素材
					filterOthersWork |= FilterOthers.BuildingMaterial;
					break;
				case ItemFilterType.Furniture:	// 家具
					filterOthersWork |= FilterOthers.Furniture;
					break;
				// コア
				case ItemFilterType.EquipSlotCore:	// スロットコア
					filterOthersWork |= FilterOthers.EquipSlotCore;
					break;
				// 拡張工具
				case ItemFilterType.EquipSlotExpandTool:
					filterOthersWork |= FilterOthers.EquipSlotExpandTool;
					break;
				default:
					break;
				}
			}
		}

		/// <summary>
		/// Runs the list through FilterListToFilterType and stores each resulting flag set as an
		/// int, replacing all four filters at once. The getters below return those ints unchanged.
		/// </summary>
		public void SetFilterType (SortFilterTypeData[] _filterList)
		{
			FilterAlchemyMaterialType filterAlchemyMaterialWork;
			FilterWeaponType filterWeaponWork;
			FilterProtectorsType filterProtectorsWork;
			FilterOthers filterOthersWork;
			FilterListToFilterType (_filterList, out filterAlchemyMaterialWork, out filterWeaponWork, out filterProtectorsWork, out filterOthersWork);
			filterAlchemyMaterial = (int)filterAlchemyMaterialWork;
			filterWeapon = (int)filterWeaponWork;
			filterProtectors = (int)filterProtectorsWork;
			filterOthers = (int)filterOthersWork;
		}

		public int GetFilterAlchemyMaterial()
		{
			return filterAlchemyMaterial;
		}

		public int GetFilterWeapon()
		{
			return filterWeapon;
		}

		public int GetFilterProtectors()
		{
			return filterProtectors;
		}

		public int GetFilterOthers()
		{
			return filterOthers;
		}

		/// <summary>
		/// Allocates an array of the requested size and copies the overlapping front part, walking
		/// down from the highest shared index. Growing from 3 to 5 copies slots 0 to 2 and leaves 3
		/// and 4 null; shrinking from 5 to 2 drops slots 2 to 4.
		/// </summary>
		public void Resize (int size)
		{
			UniqueItemData[] array = new UniqueItemData[size];
			for (var i = UnityEngine.Mathf.Min(array.Length, items.Length) - 1; i >= 0; i--) {
				array [i] = items [i];
			}
			items = array;
		}

		/// <summary>
		/// The index is the storage position, not a dense count, so gaps are null.
		/// </summary>
		private UniqueItemData [] items;
		private int allItemCount;
		private int itemCount;		// 現在格納しているアイテム数
		private int capacity;		// 収納最大数
		private int freeCapacity;	// 無料で増やせるメーター
		private int paidCapacity;	// 拡張パス実装分
		private int paidCapacityLimit;
		private SortItemStorageParameter 	sortType;

		/// <summary>
		/// Each field holds one flag set from FilterListToFilterType, cast to int.
		/// </summary>
		private int filterAlchemyMaterial;
		private int filterWeapon;
		private int filterProtectors;
		private int filterOthers;
	}
}
