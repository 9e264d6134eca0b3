/*
 * Builds a character's final stats, resolves an equipment piece's stats and ability ids from
 * master data, and scores items and characters for a total-power figure. CalculateParameter seeds
 * the equipment stats from the base stats plus passive bonus, sums every equip effect, and stores
 * the result in resultPassive. CalculateParameterAfterEquip takes that resultPassive, adds the
 * after-equip and active bonuses, and writes clamped values into a CharacterParameter.
 * GetEquipLevelupState interpolates between master level entries and adds limit-break stats, and
 * the item scorers reuse it together with GetAbilityId and GetCoreAbilityId. AddExp walks the
 * job's level table, and the GetEquipItem lookups search the temporary dresser, then the dresser,
 * then the bag.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Briletro {
	/// <summary>
	/// キャラクターステータスユーティリティ
	/// </summary>
	public static class CharacterStatusUtil {
		#region static

		/// <summary>
		/// プレイヤーパラメータ計算
		/// </summary>
		/// <param name="baseStatus">計算用基本ステータス</param>
		/// <param name="equipEffects">装備効果</param>
		/// <param name="subEquipEffect">サブ装備効果</param>
		/// <param name="passiveBonus">パッシブボーナス</param>
		/// <param name="resultPassive">計算結果の出力先</param>
		public static void CalculateParameter (ref CharacterStatusBaseParameter baseStatus, ref PassiveBonus[] equipEffects, ref PassiveBonus subEquipEffect, ref PassiveBonus passiveBonus, ref PassiveBonus resultPassive) {
			// The passive bonus's base part is folded in first, so it also raises the equipment
			// stats seeded from the base stats below.
			CharacterStatusBaseParameter.Add( ref baseStatus, ref passiveBonus.add.baseParam, out CharacterStatusBaseParameter baseParam );
			CharacterStatusEquipParameter   equipParam;
			// The seeding maps each base stat onto its equipment counterpart: life to maxHitPoint,
			// power to attack, vitality to defense, magicPower to magicAttack and magicVitality to
			// magicDefense. Elementals are copied unchanged.
			equipParam.maxHitPoint  = baseParam.life;
			equipParam.attack       = baseParam.power;
			equipParam.defense      = baseParam.vitality;
			equipParam.magicAttack  = baseParam.magicPower;
			equipParam.magicDefense = baseParam.magicVitality;
			equipParam.attackElemental  = baseParam.attackElemental;
			equipParam.defenseElemental = baseParam.defenseElemental;

			// Every main equip effect is added in array order, then the sub-equip effect, then the
			// passive bonus's equip part. An empty equipEffects array just skips this loop.
			for (int i = 0; i < equipEffects.Length; i++) {
				CharacterStatusEquipParameter.Add( ref equipParam, ref equipEffects[i].add.equipParam, out equipParam );
			}
			CharacterStatusEquipParameter.Add( ref equipParam, ref subEquipEffect.add.equipParam, out equipParam );
			CharacterStatusEquipParameter.Add( ref equipParam, ref passiveBonus.add.equipParam, out equipParam );

			// Only these four members of resultPassive.add are written. The other members of
			// resultPassive keep their previous values, and CalculateParameterAfterEquip later
			// reads resultPassive.add in full.
			resultPassive.add.baseParam     = baseParam;
			resultPassive.add.equipParam    = equipParam;
			resultPassive.add.subEquipSlot  = passiveBonus.add.subEquipSlot;
			resultPassive.add.deckNum       = passiveBonus.add.deckNum;
		}

		/// <summary>
		/// 装備変更後の最終パラメータを計算する
		/// </summary>
		/// <param name="resultPassive">割合計算用</param>
		/// <param name="passiveBonusAfterEquip">割合計算用</param>
		/// <param name="activeBonus">能動パッシブ</param>
		public static void CalculateParameterAfterEquip (ref PassiveBonus resultPassive, ref PassiveBonus passiveBonusAfterEquip, ref PassiveBonus activeBonus, CharacterParameter result) {
			// All three bonus sets are summed through PassiveData.Add before any clamping. A
			// negative bonus therefore offsets positive ones first, and only the final sum is
			// limited.
			PassiveData.Add( ref resultPassive.add, ref passiveBonusAfterEquip.add, out PassiveData passiveData );
			PassiveData.Add( ref passiveData, ref activeBonus.add, out passiveData );

			result.baseParam	=	passiveData.baseParam;
			// maxHitPoint is kept at 1 or more, and the four combat stats at 0 or more. For
			// example, a summed maxHitPoint of -20 becomes 1 and an attack of -5 becomes 0.
			// baseParam, the elementals and the timing and limit fields below are copied without
			// any bounds.
			result.equipParam.maxHitPoint	=	passiveData.equipParam.maxHitPoint < 1 ? 1 : passiveData.equipParam.maxHitPoint;
			result.equipParam.attack		=	passiveData.equipParam.attack < 0 ? 0 : passiveData.equipParam.attack;
			result.equipParam.defense		=	passiveData.equipParam.defense < 0 ? 0 : passiveData.equipParam.defense;
			result.equipParam.magicAttack	=	passiveData.equipParam.magicAttack < 0 ? 0 : passiveData.equipParam.magicAttack;
			result.equipParam.magicDefense	=	passiveData.equipParam.magicDefense < 0 ? 0 : passiveData.equipParam.magicDefense;
			result.equipParam.attackElemental	=	passiveData.equipParam.attackElemental;
			result.equipParam.defenseElemental	=	passiveData.equipParam.defenseElemental;
			result.subEquipSlot	=	passiveData.subEquipSlot;
			result.deckNum		=	passiveData.deckNum;
			result.castMsTime	=	passiveData.castMsTime;
			result.coolDownMsTime	=	passiveData.coolDownMsTime;
			result.criticalCheckMsTime	=	passiveData.criticalCheckMsTime;
			result.stun		=	passiveData.stun;
			result.damageLimit	=	passiveData.damageLimit;
			result.attackCountLimit	=	passiveData.attackCountLimit;
			result.attackCount	=	passiveData.attackCount;
		}


		/// <summary>
		/// ぱーせんと。
		/// </summary>
		/// <returns>The ceil.</returns>
		/// <param name="percent">Percent.</param>
		/// <param name="value">Value.</param>
		public static int PercentageCeil (int percent, int value) {
			// The value is scaled by percent first and then divided by 100, so 40 gives 40% and
			// percents above 100 scale the value up.
			return MathHelper.Ceil( value * percent, 100 );
		}

		/// <summary>
		/// 装備のステータスを取得
		/// </summary>
		/// <param name="itemData">アイテム-データ</param>
		/// <param name="limitBreak">リミット突破回数</param>
		/// <returns>装備のステータス</returns>
		public static CharacterStatusEquipParameter GetEquipLevelupState (ItemData itemData, int buildupValue, int limitBreak, MasterDatas masterDatas) {
			// The item's own master status is the default result. It is returned unchanged when
			// equipMaxstateId is 0, when no level entry brackets buildupValue, and when no
			// limit-break entry matches.
			var equipState = itemData.status;
			if ( itemData.equipMaxstateId != 0 ) {
				var levelList = masterDatas.masterEquipMaxStateData.GetListByGrowthId(itemData.equipMaxstateId);
				EquipMaxStateData levelBeforeData = null;
				EquipMaxStateData levelAfterData  = null;
				if (levelList != null) {
					// Level up
					for (int i = 0; i < levelList.Count; i++) {
						var levelData = levelList[i];
						// Within the list's order, levelBeforeData ends up as the last entry whose
						// maxLevel is at or below buildupValue, and levelAfterData as the first
						// entry above it. These are the nearest pair on both sides only if the
						// list is ascending by maxLevel. An exact maxLevel match also sets
						// equipState to that entry's status directly.
						if ( levelData.maxLevel <= buildupValue ) levelBeforeData = levelData;
						if ( levelData.maxLevel  > buildupValue && levelAfterData == null ) levelAfterData = levelData;
						if ( levelData.maxLevel == buildupValue ) equipState = levelData.status;
					}
				}
				// Min-Max
				if (levelAfterData != null && levelBeforeData != null) {
					// Interpolation between the bracketing entries replaces any exact-match status
					// set in the loop. Example: before maxLevel 10, after maxLevel 20, buildup 15
					// gives gap = after.status minus before.status, numerator 5, denominator 10,
					// and result = before.status plus that share of the gap. When buildup is past
					// the last maxLevel there is no after entry, so this step is skipped.
					equipState = levelAfterData.status;
					CharacterStatusEquipParameter.Subtract( ref equipState, ref levelBeforeData.status, out equipState );
					int percentage = buildupValue - levelBeforeData.maxLevel;
					int denominator = levelAfterData.maxLevel - levelBeforeData.maxLevel;
					CharacterStatusEquipParameter.AddPercentage2( ref levelBeforeData.status, ref equipState, percentage, denominator, out equipState );
				}

				// 限界突破
				var limitBreakList = masterDatas.masterEquipLimitBreakData.GetListByGrowthId ( itemData.equipMaxstateId );
				// Only the first entry whose limitBreak equals the requested count is used. Its
				// status is added on top of the level-derived stats.
				EquipLimitBreakData limitBreakData = null;
				if ( limitBreakList != null ) {
					for ( int i = 0, iMax = limitBreakList.Count ; i < iMax ; i++ ) {
						var limitBreakDataAt = limitBreakList[i];
						if ( limitBreakDataAt.limitBreak == limitBreak ) {
							limitBreakData = limitBreakDataAt;
							break;
						}
					}
				}
				// 限界突破データがあれば
				if ( limitBreakData != null ) {
					// A limit-break count with no matching entry leaves the stats as computed so
					// far.
					CharacterStatusEquipParameter.Add ( ref equipState, ref limitBreakData.status, out equipState );
				}
			}

			return equipState;
		}

		/// <summary>
		/// 装備のステータスを取得
		/// </summary>
		/// <param name="item">アイテム-プレイヤー</param>
		/// <returns>装備のステータス</returns>
		public static CharacterStatusEquipParameter GetEquipLevelupState (UniqueItemData item, MasterDatas masterDatas) {
			// Convenience overload that takes the item's master data, buildup level and
			// limit-break count from the player's item instance.
			return GetEquipLevelupState ( item.GetItemData ( masterDatas ), item.buildup, item.overLimit, masterDatas );
		}

		// アビリティIDを返す
		public static int GetAbilityId( ItemData equipItemData , int overLimit, MasterDatas masterDatas)
		{
			// The item's base ability id is the default result. A matching limit-break entry
			// replaces it only when that entry's abilityId is non-zero.
			int resultAbilityId = equipItemData.abilityId;
			if ( equipItemData.equipMaxstateId != 0 ) {
				var limitBreakList = masterDatas.masterEquipLimitBreakData.GetListByGrowthId ( equipItemData.equipMaxstateId );
				if ( limitBreakList != null ) {
					for ( int i = 0, iMax = limitBreakList.Count ; i < iMax ; i++ ) {
						var limitBreakDataAt = limitBreakList[i];
						if ( limitBreakDataAt.limitBreak == overLimit ) {
							if ( limitBreakDataAt.abilityId != 0 ) {
								resultAbilityId = limitBreakDataAt.abilityId;
							}
							// The search stops at the first matching limitBreak even when its
							// abilityId is 0. In that case the base id is kept and later entries
							// are not examined.
							break;
						}
					}
				}
			}
			return resultAbilityId;
		}
		// ユニーク。
		public static int GetAbilityId( UniqueItemData equipItem, ItemData equipItemData , MasterDatas masterDatas)
		{
			return GetAbilityId(equipItemData, equipItem.overLimit, masterDatas);
		}

		// アビリティを返す。
		public static int GetCoreAbilityId( ItemData equipCoreItemData, int buildupValue, MasterDatas masterDatas)
		{
			// Returns 0 when the item has no core master entry or no level entry matches
			// buildupValue exactly. Otherwise it returns the abilityId of the first matching level
			// entry.
			int resultAbilityId = 0;
			var coreData = masterDatas.masterEquipCoreData.GetById(equipCoreItemData.id);
			if ( coreData != null ) {
				for(int i = 0 ; i < coreData.levels.Length ; i++ ) {
					var coreLevelData = coreData.levels[i];
					if ( coreLevelData.coreLevel == buildupValue ) {
						resultAbilityId = coreLevelData.abilityId;
						break;
					}
				}
			}
			return resultAbilityId;
		}
		// ユニーク。
		public static int GetCoreAbilityId( UniqueItemData equipCoreItem, ItemData equipCoreItemData , MasterDatas masterDatas)
		{
			return GetCoreAbilityId(equipCoreItemData, equipCoreItem.buildup, masterDatas);
		}

		/// <summary>
		/// 装備からアビリティを追加する。
		/// </summary>
		/// <param name="equipItem">Equip item.</param>
		/// <param name="abilityIds">Ability List.</param>
		public static void AddAbilityByEquip(UniqueItemData equipItem, ItemData equipItemData , MasterDatas masterDatas, List<List<AbilityEffectData>> abilityIds)
		{
			var itemAbilityId = CharacterStatusUtil.GetAbilityId(equipItem, equipItemData, masterDatas);
			// An id of 0 means there is no ability. An id that has no ability-effect master entry
			// is also skipped, so only resolved effect lists are appended.
			if (itemAbilityId != 0) {
				var abilityData = masterDatas.masterAbilityEffectData.GetById( itemAbilityId );
				if ( abilityData != null ) {
					abilityIds.Add( abilityData );
				}
			}
		}

		/// <summary>
		/// 装備からアビリティを追加する。
		/// </summary>
		/// <param name="equipItem">Equip item.</param>
		/// <param name="abilityIds">Ability List.</param>
		public static void AddAbilityByEquipCore(UniqueItemData equipItem, ItemBag bag, MasterDatas masterDatas, List<List<AbilityEffectData>> abilityIds)
		{
			// Each slot holds a core item's uniqueId, which is looked up in the bag. Slots whose
			// item is not in the bag, whose master data is missing, or whose core ability resolves
			// to 0 or to no effect entry add nothing.
			var itemSlotDatas = equipItem.itemSlotDatas;
			if (itemSlotDatas != null) {
				for (int i = 0; i < itemSlotDatas.Length; i++) {
					var itemSlotData = itemSlotDatas [i];
					var equipCoreItem = bag.GetItemData (itemSlotData.uniqueId);
					if (equipCoreItem != null) {
						var equipCoreItemData = equipCoreItem.GetItemData(masterDatas);
						if (equipCoreItemData != null) {
							var itemAbilityId = CharacterStatusUtil.GetCoreAbilityId(equipCoreItem, equipCoreItemData, masterDatas);
							if (itemAbilityId != 0) {
								var abilityData = masterDatas.masterAbilityEffectData.GetById( itemAbilityId );
								if ( abilityData != null ) {
									abilityIds.Add( abilityData );
								}
							}
						}
					}
				}
			}
		}

		public static int GetTotalPowerForItemVersion2(ItemData itemData, int buildup, int overLimit, ItemSlotData[] item_slot_datas, MasterDatas masterDatas, ItemBag bag){
			// Item score: maxHitPoint + (attack + magicAttack) × (1 + attackElementPower) +
			// (defense + magicDefense) × (1 + defenseElementPower) + 100 per resolved ability,
			// truncated toward zero by the int cast. Here attackElementPower is the sum of squared
			// attack elements × 0.1, and defenseElementPower is the defense element sum × 0.01.
			// Example: maxHitPoint 100, power 20, fire attack 5 (25 × 0.1 = 2.5), vitality 10, no
			// defense elements, one ability gives 100 + 70 + 10 + 100 = 280.
			var equipState = GetEquipLevelupState (itemData, buildup, overLimit, masterDatas);
			int power = equipState.attack + equipState.magicAttack;
			int vitality = equipState.defense + equipState.magicDefense;
			double attackElementPower = (equipState.attackElemental.fire * equipState.attackElemental.fire + equipState.attackElemental.water * equipState.attackElemental.water + equipState.attackElemental.wind * equipState.attackElemental.wind + equipState.attackElemental.earth * equipState.attackElemental.earth + equipState.attackElemental.ether * equipState.attackElemental.ether + equipState.attackElemental.primaMateria * equipState.attackElemental.primaMateria) * 0.1;
			double defenseElementPower = (equipState.defenseElemental.fire * 0.1 + equipState.defenseElemental.water * 0.1 + equipState.defenseElemental.wind * 0.1 + equipState.defenseElemental.earth * 0.1 + equipState.defenseElemental.ether * 0.1 + equipState.defenseElemental.primaMateria * 0.1) *0.1;
			// Counts the item's own resolved ability plus one for each socketed core whose ability
			// resolves, following the same lookups as AddAbilityByEquip and AddAbilityByEquipCore.
			int equipAbilityCount = 0;
			var abilityId = GetAbilityId(itemData, overLimit, masterDatas);
			if (abilityId != 0)
			{
				var abilityData = masterDatas.masterAbilityEffectData.GetById(abilityId);
				if (abilityData != null)
				{
					equipAbilityCount++;
				}
			}
			if (item_slot_datas != null) {
				for (int i = 0; i < item_slot_datas.Length; i++) {
					var itemSlotData = item_slot_datas [i];
					var equipCoreItem = bag.GetItemData (itemSlotData.uniqueId);
					if (equipCoreItem != null) {
						var equipCoreItemData = equipCoreItem.GetItemData(masterDatas);
						if (equipCoreItemData != null) {
							var itemAbilityId = CharacterStatusUtil.GetCoreAbilityId(equipCoreItem, equipCoreItemData, masterDatas);
							if (itemAbilityId != 0) {
								var abilityData = masterDatas.masterAbilityEffectData.GetById( itemAbilityId );
								if ( abilityData != null ) {
									equipAbilityCount++;
								}
							}
						}
					}
				}
			}
			equipAbilityCount *= 100;
			return (int)(equipState.maxHitPoint + power * (1+attackElementPower) + vitality * (1+defenseElementPower) + equipAbilityCount);
		}
		public static int GetTotalPowerForItemVersion3(ItemData itemData, int buildup, int overLimit, ItemSlotData[] item_slot_datas, MasterDatas masterDatas, ItemBag bag){
			// Same score shape as Version2, but both elemental factors are the plain element sums
			// × 0.01. Example: attack elements summing to 50 give 0.5, so a power of 20
			// contributes 30.
			var equipState = GetEquipLevelupState (itemData, buildup, overLimit, masterDatas);
			int power = equipState.attack + equipState.magicAttack;
			int vitality = equipState.defense + equipState.magicDefense;
			double attackElementPower = (equipState.attackElemental.fire + equipState.attackElemental.water + equipState.attackElemental.wind + equipState.attackElemental.earth + equipState.attackElemental.ether + equipState.attackElemental.primaMateria) *0.01;
			double defenseElementPower = (equipState.defenseElemental.fire + equipState.defenseElemental.water + equipState.defenseElemental.wind + equipState.defenseElemental.earth + equipState.defenseElemental.ether + equipState.defenseElemental.primaMateria) *0.01;
			int equipAbilityCount = 0;
			var abilityId = GetAbilityId(itemData, overLimit, masterDatas);
			if (abilityId != 0)
			{
				var abilityData = masterDatas.masterAbilityEffectData.GetById(abilityId);
				if (abilityData != null)
				{
					equipAbilityCount++;
				}
			}
			if (item_slot_datas != null) {
				for (int i = 0; i < item_slot_datas.Length; i++) {
					var itemSlotData = item_slot_datas [i];
					var equipCoreItem = bag.GetItemData (itemSlotData.uniqueId);
					if (equipCoreItem != null) {
						var equipCoreItemData = equipCoreItem.GetItemData(masterDatas);
						if (equipCoreItemData != null) {
							var itemAbilityId = CharacterStatusUtil.GetCoreAbilityId(equipCoreItem, equipCoreItemData, masterDatas);
							if (itemAbilityId != 0) {
								var abilityData = masterDatas.masterAbilityEffectData.GetById( itemAbilityId );
								if ( abilityData != null ) {
									equipAbilityCount++;
								}
							}
						}
					}
				}
			}
			equipAbilityCount *= 100;
			return (int)(equipState.maxHitPoint + power * (1+attackElementPower) + vitality * (1+defenseElementPower) + equipAbilityCount);
		}

		public static int GetTotalPowerForUniqueItemVersion2(UniqueItemData equipItem, MasterDatas masterDatas, ItemBag bag){
			// Scores a player-owned item using its master data, buildup level, limit-break count
			// and socketed slot data.
			return GetTotalPowerForItemVersion2(equipItem.GetItemData(masterDatas), equipItem.buildup, equipItem.overLimit, equipItem.itemSlotDatas, masterDatas ,bag);
		}
		public static int GetTotalPowerForUniqueItemVersion3(UniqueItemData equipItem, MasterDatas masterDatas, ItemBag bag){
			return GetTotalPowerForItemVersion3(equipItem.GetItemData(masterDatas), equipItem.buildup, equipItem.overLimit, equipItem.itemSlotDatas, masterDatas ,bag);
		}

		/// <summary>
		/// Same Version2 weighting applied to base stats, with life in place of maxHitPoint and
		/// power plus magicPower as the power term. The ability term here is always 0.
		/// </summary>
		public static int GetTotalPowerForBaseParameterVersion2(ref CharacterStatusBaseParameter baseParam){
			var power = baseParam.power + baseParam.magicPower;
			var vitality = baseParam.vitality + baseParam.magicVitality;
			double attackElementPower = (baseParam.attackElemental.fire * baseParam.attackElemental.fire + baseParam.attackElemental.water * baseParam.attackElemental.water + baseParam.attackElemental.wind * baseParam.attackElemental.wind + baseParam.attackElemental.earth * baseParam.attackElemental.earth + baseParam.attackElemental.ether * baseParam.attackElemental.ether + baseParam.attackElemental.primaMateria * baseParam.attackElemental.primaMateria) * 0.1;
			double defenseElementPower = (baseParam.defenseElemental.fire * 0.1 + baseParam.defenseElemental.water * 0.1 + baseParam.defenseElemental.wind * 0.1 + baseParam.defenseElemental.earth * 0.1 + baseParam.defenseElemental.ether * 0.1 + baseParam.defenseElemental.primaMateria * 0.1) *0.1;
			int equipAbilityCount = 0;
			equipAbilityCount *= 100;
			return (int)(baseParam.life + power * (1+attackElementPower) + vitality * (1+defenseElementPower) + equipAbilityCount);
		}
		/// <summary>
		/// Version3 weighting on base stats: linear element sums × 0.01. The ability term is always
		/// 0, so the score is life plus the two weighted sums.
		/// </summary>
		public static int GetTotalPowerForBaseParameterVersion3(ref CharacterStatusBaseParameter baseParam){
			var power = baseParam.power + baseParam.magicPower;
			var vitality = baseParam.vitality + baseParam.magicVitality;
			double attackElementPower = (baseParam.attackElemental.fire + baseParam.attackElemental.water + baseParam.attackElemental.wind + baseParam.attackElemental.earth + baseParam.attackElemental.ether + baseParam.attackElemental.primaMateria) * 0.01;
			double defenseElementPower = (baseParam.defenseElemental.fire + baseParam.defenseElemental.water + baseParam.defenseElemental.wind + baseParam.defenseElemental.earth + baseParam.defenseElemental.ether + baseParam.defenseElemental.primaMateria) *0.01;
			int equipAbilityCount = 0;
			equipAbilityCount *= 100;
			return (int)(baseParam.life + power * (1+attackElementPower) + vitality * (1+defenseElementPower) + equipAbilityCount);
		}

		/// <summary>
		/// Scores an already computed character status with the Version2 weights. Each entry in
		/// equipAbilityIds and subEquipAbilityIds adds 100, instead of abilities being resolved
		/// from master data.
		/// </summary>
		public static int GetTotalPowerForStatusVersion2(CharacterStatus status){
			var equipState = status.parameter.equipParam;
			int power = equipState.attack + equipState.magicAttack;
			int vitality = equipState.defense + equipState.magicDefense;
			double attackElementPower = (equipState.attackElemental.fire * equipState.attackElemental.fire + equipState.attackElemental.water * equipState.attackElemental.water + equipState.attackElemental.wind * equipState.attackElemental.wind + equipState.attackElemental.earth * equipState.attackElemental.earth + equipState.attackElemental.ether * equipState.attackElemental.ether + equipState.attackElemental.primaMateria * equipState.attackElemental.primaMateria) * 0.1;
			double defenseElementPower = (equipState.defenseElemental.fire * 0.1 + equipState.defenseElemental.water * 0.1 + equipState.defenseElemental.wind * 0.1 + equipState.defenseElemental.earth * 0.1 + equipState.defenseElemental.ether * 0.1 + equipState.defenseElemental.primaMateria * 0.1) *0.1;
			int equipAbilityCount = status.equipAbilityIds.Count + status.subEquipAbilityIds.Count;
			equipAbilityCount *= 100;
			return (int)(equipState.maxHitPoint + power * (1+attackElementPower) + vitality * (1+defenseElementPower) + equipAbilityCount);
		}
		/// <summary>
		/// Version3 weights on the computed status. The ability bonus is 100 per entry in the two
		/// ability lists.
		/// </summary>
		public static int GetTotalPowerForStatusVersion3(CharacterStatus status){
			var equipState = status.parameter.equipParam;
			int power = equipState.attack + equipState.magicAttack;
			int vitality = equipState.defense + equipState.magicDefense;
			double attackElementPower = (equipState.attackElemental.fire + equipState.attackElemental.water + equipState.attackElemental.wind + equipState.attackElemental.earth + equipState.attackElemental.ether + equipState.attackElemental.primaMateria) *0.01;
			double defenseElementPower = (equipState.defenseElemental.fire + equipState.defenseElemental.water + equipState.defenseElemental.wind + equipState.defenseElemental.earth + equipState.defenseElemental.ether + equipState.defenseElemental.primaMateria) *0.01;
			int equipAbilityCount = status.equipAbilityIds.Count + status.subEquipAbilityIds.Count;
			equipAbilityCount *= 100;
			return (int)(equipState.maxHitPoint + power * (1+attackElementPower) + vitality * (1+defenseElementPower) + equipAbilityCount);
		}

		/// <summary>
		/// Adds the exp.
		/// </summary>
		/// <returns>The exp.</returns>
		/// <param name="growth">Growth.</param>
		/// <param name="gainExp">Gain exp.</param>
		/// <param name="masterDatas">Master datas.</param>
		/// <param name="nextStatus">Next status.</param>
		public static int AddExp (CharacterGrowth growth, int gainExp, MasterDatas masterDatas, out JobStatusLevelData nextStatus) {
			int resultExp;
			// If the job has no master level table, the method returns 0 exp and a null
			// nextStatus.
			JobStatusData willpowerData = masterDatas.masterJobStatusData.GetById( growth.jobId );
			if (willpowerData != null) {
				int baseLevel                  = growth.baseLevel;
				// Levels are indexed by level − 1, so baseLevel must be between 1 and the table
				// length.
				JobStatusLevelData levelData   = willpowerData.levels[baseLevel - 1];

				// Adding at most Int32.MaxValue minus baseExp keeps the sum from exceeding
				// Int32.MaxValue when gainExp is non-negative.
				resultExp = growth.baseExp + Mathf.Min( gainExp, System.Int32.MaxValue - growth.baseExp );
				while (true) {
					// Carries leftover exp across as many level-ups as it covers. Example: level 1
					// needs 100 and level 2 needs 150; baseExp 80 plus gain 200 = 280 → 180 at
					// level 2 → 30 at level 3. The method then returns 30 with level 3's data.
					if (resultExp >= levelData.nextExp) {
						if ( baseLevel < willpowerData.levels.Length ) {
							resultExp -= levelData.nextExp;
							levelData = willpowerData.levels[ baseLevel ];
							baseLevel = levelData.level;
						} else {
							// At the last level in the table, any exp reaching that level's
							// nextExp is reset to 0 rather than kept.
							resultExp = 0;
							break;
						}
					} else {
						break;
					}
				}
				// nextStatus is the level data reached after the gain. growth itself is not
				// modified, so the caller must apply the returned level and exp.
				nextStatus = levelData;
			} else {
				resultExp  = 0;
				nextStatus = null;
			}
			return resultExp;
		}

		/// <summary>
		/// Gets the equip item.
		/// </summary>
		/// <returns>The equip item.</returns>
		/// <param name="equipsIndex">Equips index.</param>
		/// <param name="temporaryDresser">Temporary dresser.</param>
		/// <param name="currentDresser">Current dresser.</param>
		public static UniqueItemData GetEquipItem( long uniqueId, EquipsIndex equipIndex, ItemBag bag, CharacterInventory charaInventory)
		{
			UniqueItemData resultItemData = null;		
			// Lookup order is temporary dresser, then dresser, then bag. The first non-null result
			// wins, so an item in the temporary dresser shadows the same uniqueId elsewhere.
			resultItemData = charaInventory.GetTemporaryDresser (uniqueId, equipIndex);

			if ( resultItemData == null) {
				resultItemData = charaInventory.GetDresserItem(uniqueId, equipIndex);
			}
			
			if ( resultItemData == null) {
				resultItemData = bag.GetItemData(uniqueId);
			}
			
			return resultItemData;
		}
				/// <summary>
		/// Gets the equip item.
		/// </summary>
		/// <returns>The equip item.</returns>
		/// <param name="equipsIndex">Equips index.</param>
		/// <param name="temporaryDresser">Temporary dresser.</param>
		/// <param name="currentDresser">Current dresser.</param>
		public static ItemData GetEquipItemData( long uniqueId, EquipsIndex equipIndex, ItemBag bag, CharacterInventory charaInventory, MasterDatas masterDatas)
		{
			// Same lookup order as GetEquipItem, but the found item is converted to its master
			// ItemData. Null is returned when none of the three sources has the uniqueId.
			var itemData = charaInventory.GetTemporaryDresser ( uniqueId, equipIndex );
			
			if (itemData == null) {
				itemData = charaInventory.GetDresserItem( uniqueId, equipIndex );
			}
			
			if (itemData == null) {
				itemData = bag.GetItemData(uniqueId);
			}
			if (itemData == null) {
				return null;
			}
			
			return itemData.GetItemData(masterDatas);
		}
	}
	#endregion static
}
