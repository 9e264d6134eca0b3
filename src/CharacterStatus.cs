/*
 * Builds a character's status from a server packet and computes its final parameters from base
 * stats, equipment, sub-equipment and passive effects. FromPacket fills growth, skills, decks,
 * equipment ids and ride data. CalculateParameterAll then resolves equipment through an ItemBag
 * and master data, adds ability effects from several sources into passiveBonus, and combines
 * everything into totalStatus. A second pass re-applies only effects based on the character's own
 * values, now read from totalStatus, into passiveBonusAfterEquip, and CalculateParameterAfterEquip
 * turns these into parameter. Equipment must be resolved before passives, because passive
 * conditions and equipment-based targets read the cached item data and per-part effects.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Briletro{
public class CharacterStatus {
	/// <summary>
	/// Indexes equipEffects: each entry collects the equip parameters of one body part, with the
	/// three accessory slots summed into the single Accessory entry; Max gives the array length.
	/// </summary>
	private enum EquipEffectParts{
		MainWeapon,
		SubWeapon,
		Head,
		Top,
		Bottom,
		Accessory, 
		Max
	}

	//成長によるパラメータ
	public CharacterGrowth growth = new CharacterGrowth();
	//以下の加算パラメータない素値
	public CharacterStatusBaseParameter baseParameter = new CharacterStatusBaseParameter();
	public StatusSkill statusSkill = new StatusSkill();
	/// <summary>
	/// Eight slots of equipped item unique ids; FromPacket copies at most this many, and
	/// CalculateParameterByEquip resolves them through the bag in slot order.
	/// </summary>
	public EquipData equipData = new EquipData(8);
	public EquipData avatarData = new EquipData(8);
	/// <summary>
	/// Starts with no slots; FromPacket sizes it to the packet, and CalculateParameterAll resizes
	/// it to the sub-equip slot count granted by owned-skill passives.
	/// </summary>
	public EquipData subEquipData = new EquipData(0);
	public PartnerBuildData buildData = new PartnerBuildData();
	/// <summary>
	/// Not assigned in this class; it is handed by ref to
	/// CharacterStatusUtil.CalculateParameterAfterEquip together with totalStatus and
	/// passiveBonusAfterEquip.
	/// </summary>
	public PassiveBonus battleActiveBonus;
	/// <summary>
	/// Combined main and sub weapon equip parameters, rebuilt by CalculateParameterByEquip and read
	/// by effects that target Weapon.
	/// </summary>
	private PassiveBonus cacheWeaponEquipEffect;

	private PassiveBonus[] equipEffects = new PassiveBonus[(int)EquipEffectParts.Max];
	//副装備
	private PassiveBonus subEquipEffect;
	//パッシブによるパラメータ実数値化
	private PassiveBonus passiveBonus;
	//合計パラメータ
	private PassiveBonus totalStatus;
	// 装備変経後に計算される値
	private PassiveBonus passiveBonusAfterEquip;

	/// <summary>
	/// Final values, written by CharacterStatusUtil.CalculateParameterAfterEquip from the stored
	/// totals and bonuses.
	/// </summary>
	public CharacterParameter parameter = new CharacterParameter();

	//装備情報ID
	private ItemData[] equipItemDatas;
	/// <summary>
	/// Parallel to equipItemDatas: slot i holds the bag entry and master item for
	/// equipData.itemUniqueIds[i], or null when either lookup failed. AddPassive and CalculateEquip
	/// read both arrays, so they hold the right items only after CalculateParameterByEquip has run.
	/// </summary>
	private UniqueItemData[] equipUniqueItemDatas;
	//装備情報能力ID 
	public List<List<AbilityEffectData>> equipAbilityIds = new List<List<AbilityEffectData>>();
	/// <summary>
	/// Filled by CalculateParameterBySubEquip; CalculateParameterBySubEquipPassive applies only
	/// those effects whose IsSubEquipEnabled returns true.
	/// </summary>
	public List<List<AbilityEffectData>> subEquipAbilityIds = new List<List<AbilityEffectData>>();
	//ドレッサー装備情報
	public UniqueItemData[] dresserEquipItems = new UniqueItemData[0];

	//ハンドアビリティ
	public List<int> handSkillIds = new List<int>();

	public NationType nation;

	public int hitPoint;

	public CharacterJob jobData = new CharacterJob();

	public RidePassiveList ridePassive = new RidePassiveList();
	public ActiveFieldBuff fieldBuff = new ActiveFieldBuff();
	public ActiveBondBuff bondBuff = new ActiveBondBuff();

	/// <summary>
	/// Replaces skill decks and dresser items outright, but writes equipment slot by slot through
	/// ChangeEquip, so the handling of lengths differs between the equipment kinds below.
	/// </summary>
	public void FromPacket (PlayerStatusPacket packet) {
		hitPoint = packet.hitPoint;
		growth.FromPacket(packet);
		baseParameter.FromPacket(packet.baseStatus);
		statusSkill.FromPacket(packet.haveSkills);
		statusSkill.currentSkillDeckIndex = packet.currentSkillDeckIndex;
		
		int skillDeckNum = packet.skillDecks.Length;
		statusSkill.skillDecks = new SkillDeck[skillDeckNum];
		for (int i = 0; i < skillDeckNum; i++) {
			SkillDeck value = new SkillDeck();
			value.FromPacket(packet.skillDecks[i]);
			statusSkill.skillDecks[i] = value;
		}
		statusSkill.maxSkillSetNum = packet.MaxSkillSetNum;
		statusSkill.maxDeckNum = packet.MaxDeckNum;

		// Copies min(local, packet) ids: with eight local slots and a ten-id packet the last two
		// ids are dropped, and with a five-id packet local slots 5 to 7 keep their previous ids.
		int lengthGuard = Mathf.Min(equipData.itemUniqueIds.Length, packet.equipItemUniqueIds.Length);
		for(int i = 0; i < lengthGuard; i++) {
			equipData.ChangeEquip(i, packet.equipItemUniqueIds[i]);
		}
		// Sub-equipment takes the packet's length instead, so its slot count follows the packet
		// until CalculateParameterAll resizes it.
		subEquipData.itemUniqueIds = new long[packet.subEquipItemUniqueIds.Length];
		for (int i = 0; i < subEquipData.itemUniqueIds.Length; i++) {
			subEquipData.ChangeEquip(i, packet.subEquipItemUniqueIds[i]);
		}
		lengthGuard = Mathf.Min(avatarData.itemUniqueIds.Length, packet.avatarEquipItemUniqueIds.Length);
		for(int i = 0; i < lengthGuard; i++) {
			avatarData.ChangeEquip(i, packet.avatarEquipItemUniqueIds[i]);
		}
		// A null dresser list counts as zero items and replaces any previous dresser items with an
		// empty array.
		int equipDresserC = packet.equippedDresserItem != null ? packet.equippedDresserItem.Length : 0;
		dresserEquipItems = new UniqueItemData[equipDresserC];
		for(int i = 0; i < dresserEquipItems.Length; i++) {
			UniqueItemData data = new UniqueItemData();
			data.FromPacket(packet.equippedDresserItem[i]);
			dresserEquipItems[i] = data;
		}
		// Without riding data the previous ride passives stay in place.
		if(packet.ridingCharacterParam != null){
			ridePassive.FromPacket(packet.ridingCharacterParam);
		}
	}

	/// <summary>
	/// An explicit nation is stored as given. With None, a null name gives None, and any other name
	/// is mapped to A or B from an XOR of its UTF-8 bytes; C is never produced here.
	/// </summary>
	public void SetNation(NationType nationType, string name) {
		if (nationType == NationType.None) {
			if (name == null) {
				this.nation = NationType.None;
				return;
			}
			// The XOR folds every byte into one value, e.g. for "AB" the bytes 0x41 and 0x42 give
			// 3, and 3 % 3 is 0, so the nation becomes A.
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(name);
			byte sum = 0;
			foreach(byte b in bytes) {
				sum ^= b;
			}
			// 一旦 3 で通常の A B C に分けて 3 で割り切れない数の場合は A B に
			byte rem = (byte)(sum % 3);
			if (rem == 0) {
				this.nation =  NationType.A;
			} else if (rem == 1) {
				this.nation = NationType.B;
			} else {
				// Remainder 2 occurs only for sums that are 2 or 5 modulo 6; 2 goes to A and 5
				// goes to B, so a sum of 8 gives A and a sum of 5 gives B.
				if (sum % 6 < 3) {
					this.nation = NationType.A;
				} else {
					this.nation =  NationType.B;
				}
			}
		} else {
			this.nation = nationType;
		}
	}

	/// <summary>
	/// Only CARD skills count as usable; no other character state is checked.
	/// </summary>
	public bool CheckUsableSkill(SkillData skillData) {
		if (skillData.type != SkillData.SkillDataType.CARD) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// A skill jobId of 0 means any job; otherwise it must equal growth.jobId. Only the owned-skill
	/// pass uses this check; deck and hand passives skip it.
	/// </summary>
	public bool CheckJobPassive(SkillData skillData) {
		// スキルデータのジョブがあり、このキャラクターのジョブとマッチしない場合 false
		if ((skillData.jobId != 0) && skillData.jobId != growth.jobId) {
			return false;
		}
		return true;
	}
	public bool CheckEquipItem(ItemData itemData) {		
		return true;
	}

	/// <summary>
	/// Order matters: equipment first, then owned-skill passives, then slot resizing driven by
	/// those passives, then sub-equipment and the remaining passive sources, and finally the totals
	/// and the second pass.
	/// </summary>
	public void CalculateParameterAll(MasterDatas masterDatas, SaveData saveData, ItemBag bag) {

		// The partner's status is passed down so Partner targets can read its totalStatus, which
		// holds the result of the partner's own latest calculation.
		CharacterStatus partnerStatus = saveData.GetCharacterStatus(saveData.GetPartner().id);
		// Fills equipItemDatas, the per-part effects and equipAbilityIds, which every AddPassive
		// call below reads.
		CalculateParameterByEquip(bag, equipData.itemUniqueIds, masterDatas);

		//装備以外の計算
		{
			// パッシブ必要
			passiveBonus.Clear();
			// Owned-skill passives go first because the deck and sub-equip slot counts read right
			// after come from passiveBonus at this point; bonuses added by later sources do not
			// change those counts.
			CalculateParameterByHavePassive(statusSkill, false, masterDatas, partnerStatus, ref passiveBonus);

			//スキルデッキのスロット数
			for (int i = 0; i < statusSkill.skillDecks.Length; i++) { 
				// Each deck gets 6 slots plus deckNum, e.g. a deckNum of 2 gives 8 skill ids per
				// deck.
				ArrayExtension.Resize(ref statusSkill.skillDecks[i].skillIds, 6 + passiveBonus.add.deckNum);
			}
			//副装備
			ArrayExtension.Resize<long>(ref subEquipData.itemUniqueIds, passiveBonus.add.subEquipSlot);
			CalculateParameterBySubEquip(bag, subEquipData.itemUniqueIds, masterDatas);
			
			// From here AddPassive's dual-weapon checks read passiveBonus as accumulated so far,
			// since HasDualWeaponPassive reads the same field these calls write.
			CalculateParameterByEquipPassive(statusSkill, false, masterDatas, partnerStatus, ref passiveBonus);
			CalculateParameterBySubEquipPassive(statusSkill,false, masterDatas, partnerStatus, ref passiveBonus);			
			CalculateParameterByDeckPassive(statusSkill.GetCurrentSkillDeck(), false, masterDatas, partnerStatus, ref passiveBonus);
			CalculateParameterByHandPassive (statusSkill, false, masterDatas, partnerStatus, ref passiveBonus);
			// The partner build bonus is added only in this first pass; the second pass in
			// CalculateParameter has no counterpart.
			CalculateParameterByPartnerPassive(ref passiveBonus);
			CalculateParameterByFieldBuff(fieldBuff, false, masterDatas, partnerStatus, ref passiveBonus);
			CalculateParameterByBondBuff(bondBuff, false, masterDatas, partnerStatus, ref passiveBonus);
			
			CalculateParameterByRidePassive(ridePassive, false, masterDatas, partnerStatus, ref passiveBonus);

			CalculateParameter(masterDatas, partnerStatus);
		}
	}

	//装備変更時に能力計算を再度する用
	public void CalculateParameterAfterEquip() {
		// Reads only the stored totalStatus, passiveBonusAfterEquip and battleActiveBonus, so it
		// can be rerun on its own and reflects the last full calculation.
		CharacterStatusUtil.CalculateParameterAfterEquip(ref totalStatus, ref passiveBonusAfterEquip, ref battleActiveBonus, parameter);
	}

	private void CalculateParameter(MasterDatas masterDatas, CharacterStatus partnerStatus) {

		// totalStatus is built first because the second pass below reads its equip parameters for
		// CharacterOrigin effects.
		CharacterStatusUtil.CalculateParameter(ref baseParameter, ref equipEffects, ref subEquipEffect, ref passiveBonus, ref totalStatus);
		passiveBonusAfterEquip.Clear();
		// Second pass with isAfterEquip true: AddPassive applies only CharacterOrigin effects, now
		// based on totalStatus rather than raw base values, into a separate bonus so passiveBonus
		// keeps the values used to build totalStatus.
		CalculateParameterByHavePassive(statusSkill, true, masterDatas, partnerStatus, ref passiveBonusAfterEquip);
		CalculateParameterByEquipPassive(statusSkill, true, masterDatas, partnerStatus, ref passiveBonusAfterEquip);
		CalculateParameterBySubEquipPassive(statusSkill,true, masterDatas, partnerStatus, ref passiveBonusAfterEquip);
		CalculateParameterByDeckPassive(statusSkill.GetCurrentSkillDeck(), true, masterDatas, partnerStatus, ref passiveBonusAfterEquip);
		CalculateParameterByHandPassive (statusSkill, true, masterDatas, partnerStatus, ref passiveBonusAfterEquip);
		CalculateParameterByFieldBuff(fieldBuff, true, masterDatas, partnerStatus, ref passiveBonusAfterEquip);
		CalculateParameterByBondBuff(bondBuff, true, masterDatas, partnerStatus, ref passiveBonusAfterEquip);
		CalculateParameterByRidePassive(ridePassive, true, masterDatas, partnerStatus, ref passiveBonusAfterEquip);

		//変動パラメータ
		CalculateParameterAfterEquip();
	}

	/// <summary>
	/// Adds the level-up state of one equipment slot to the given part effect; empty or unresolved
	/// slots add nothing. The effect accumulates, so several calls on one part sum, as the three
	/// accessory slots do.
	/// </summary>
	private void CalculateEquip(ref PassiveBonus equipEffect, EquipsIndex equipIndex, MasterDatas masterDatas){
		UniqueItemData uniqueData = equipUniqueItemDatas[(int)equipIndex];
		ItemData equipData = equipItemDatas[(int)equipIndex];
		if(uniqueData == null || equipData == null){
			return;
		}
		CharacterStatusEquipParameter percentageParameter = CharacterStatusUtil.GetEquipLevelupState(uniqueData, masterDatas);
		CharacterStatusEquipParameter.Add(ref equipEffect.add.equipParam, ref percentageParameter, out equipEffect.add.equipParam);
	}

	/// <summary>
	/// Rebuilds all equipment-derived state from the given ids: item caches, ability lists,
	/// per-part effects and the weapon cache.
	/// </summary>
	private void CalculateParameterByEquip(ItemBag bag, long[] equipItemUniqueIds, MasterDatas masterDatas){

		equipAbilityIds.Clear();

		for(int i = 0; i < equipEffects.Length; i++){
			equipEffects[i].Clear();
		}
		cacheWeaponEquipEffect.Clear();
		// Both arrays are recreated on every call, so items from a previous loadout do not remain.
		equipItemDatas = new ItemData[equipItemUniqueIds.Length];
		equipUniqueItemDatas = new UniqueItemData[equipItemUniqueIds.Length];

		for(int i = 0; i < equipItemUniqueIds.Length; i++){
			// An id the bag does not know, or whose master item is missing, leaves the slot null
			// and contributes neither abilities nor stats.
			UniqueItemData uniqueData = bag.GetItemData(equipItemUniqueIds[i]);
			if(uniqueData == null){
				continue;
			}
			ItemData equipData = uniqueData.GetItemData(masterDatas);
			if(equipData != null){
				equipItemDatas[i] = equipData;
				equipUniqueItemDatas[i] = uniqueData;
				CharacterStatusUtil.AddAbilityByEquip(uniqueData, equipData, masterDatas, equipAbilityIds);
				CharacterStatusUtil.AddAbilityByEquipCore(uniqueData, bag, masterDatas, equipAbilityIds);
			}
		}
		CalculateEquip(ref equipEffects[(int)EquipEffectParts.MainWeapon], EquipsIndex.MainWeapon, masterDatas);
		CalculateEquip(ref equipEffects[(int)EquipEffectParts.SubWeapon], EquipsIndex.SubWeapon, masterDatas);
		CalculateEquip(ref equipEffects[(int)EquipEffectParts.Head], EquipsIndex.Head, masterDatas);
		CalculateEquip(ref equipEffects[(int)EquipEffectParts.Top], EquipsIndex.Top, masterDatas);
		CalculateEquip(ref equipEffects[(int)EquipEffectParts.Bottom], EquipsIndex.Bottom, masterDatas);
		
		// All three accessory slots accumulate into the single Accessory entry.
		CalculateEquip(ref equipEffects[(int)EquipEffectParts.Accessory], EquipsIndex.Accessory1, masterDatas);
		CalculateEquip(ref equipEffects[(int)EquipEffectParts.Accessory], EquipsIndex.Accessory2, masterDatas);
		CalculateEquip(ref equipEffects[(int)EquipEffectParts.Accessory], EquipsIndex.Accessory3, masterDatas);
		// Main and sub weapon parameters are combined here so Weapon-targeted effects see both
		// hands at once.
		CharacterStatusEquipParameter.Add(ref equipEffects[(int)EquipEffectParts.MainWeapon].add.equipParam, ref equipEffects[(int)EquipEffectParts.SubWeapon].add.equipParam, out cacheWeaponEquipEffect.add.equipParam);
	}
	/// <summary>
	/// Collects sub-equipment abilities and adds each sub item's level-up state, scaled down, into
	/// subEquipEffect.
	/// </summary>
	private void CalculateParameterBySubEquip(ItemBag bag, long[] subEquipItemUniqueIds, MasterDatas masterDatas){

		subEquipAbilityIds.Clear();
		subEquipEffect.Clear();

		// The job is looked up once; a null job or a weaponLimit of 0 means no item gets the
		// full-value exception below.
		JobData job = masterDatas.masterJobData.GetById(growth.jobId);

		for(int i = 0; i < subEquipItemUniqueIds.Length; i++){
			UniqueItemData uniqueData = bag.GetItemData(subEquipItemUniqueIds[i]);
			if(uniqueData == null){
				continue;
			}
			ItemData equipData = uniqueData.GetItemData(masterDatas);
			if(equipData != null){
				CharacterStatusUtil.AddAbilityByEquip(uniqueData, equipData, masterDatas, subEquipAbilityIds);
				CharacterStatusUtil.AddAbilityByEquipCore(uniqueData, bag, masterDatas, subEquipAbilityIds);
				CharacterStatusEquipParameter uniqueEquipBaseLevelup = CharacterStatusUtil.GetEquipLevelupState(uniqueData, masterDatas);
				CharacterStatusEquipParameter subEquipLevelup;
				// Each sub item's level-up state goes through PercentageCeil with 50 before it is
				// added.
				CharacterStatusEquipParameter.PercentageCeil(ref uniqueEquipBaseLevelup, 50, out subEquipLevelup);

				// もし装備可能な武器ならばそれを優先して加算する
				if (job != null && job.weaponLimit != 0 && masterDatas.masterWeaponFamilyRelationData.CheckUsableWeapon(job.weaponLimit, equipData.itemCategory)) {
					subEquipLevelup.attack = uniqueEquipBaseLevelup.attack;
					subEquipLevelup.defense = uniqueEquipBaseLevelup.defense;
					subEquipLevelup.magicAttack = uniqueEquipBaseLevelup.magicAttack;
					subEquipLevelup.magicDefense = uniqueEquipBaseLevelup.magicDefense;
				}
				CharacterStatusEquipParameter.Add(ref subEquipEffect.add.equipParam, ref subEquipLevelup, out subEquipEffect.add.equipParam);
			}
		}

	}

	/// <summary>
	/// 補正前のステータスを参照します。
	/// </summary>
	int GetBaseParameter(AbilityEffectParameter target, CharacterStatus partnerStatus) {
		// Reads raw baseParameter values, the job level from growth and the partner's totalStatus
		// base values; any other target yields 0. Partner targets dereference partnerStatus.
		int baseParam = 0;
		switch (target) {
		case AbilityEffectParameter.MaxHP                 : baseParam = baseParameter.life; break;
		case AbilityEffectParameter.PhysicalAttack        : baseParam = baseParameter.power; break;
		case AbilityEffectParameter.PhysicalDefense       : baseParam = baseParameter.vitality; break;
		case AbilityEffectParameter.MagicAttack           : baseParam = baseParameter.magicPower; break;
		case AbilityEffectParameter.MagicDefense          : baseParam = baseParameter.magicVitality; break;
		case AbilityEffectParameter.FireAttack            : baseParam = baseParameter.attackElemental.fire; break;
		case AbilityEffectParameter.WaterAttack           : baseParam = baseParameter.attackElemental.water; break;
		case AbilityEffectParameter.EarthAttack           : baseParam = baseParameter.attackElemental.earth; break;
		case AbilityEffectParameter.WindAttack            : baseParam = baseParameter.attackElemental.wind; break;
		case AbilityEffectParameter.EtherAttack           : baseParam = baseParameter.attackElemental.ether; break;
		case AbilityEffectParameter.PrimaMateriaAttack    : baseParam = baseParameter.attackElemental.primaMateria; break;
		case AbilityEffectParameter.FireDefense           : baseParam = baseParameter.defenseElemental.fire; break;
		case AbilityEffectParameter.WaterDefense          : baseParam = baseParameter.defenseElemental.water; break;
		case AbilityEffectParameter.EarthDefense          : baseParam = baseParameter.defenseElemental.earth; break;
		case AbilityEffectParameter.WindDefense           : baseParam = baseParameter.defenseElemental.wind; break;
		case AbilityEffectParameter.EtherDefense          : baseParam = baseParameter.defenseElemental.ether; break;
		case AbilityEffectParameter.PrimaMateriaDefense   : baseParam = baseParameter.defenseElemental.primaMateria; break;
		case AbilityEffectParameter.CurrentJobLevel       : baseParam = growth.baseLevel; break;
		case AbilityEffectParameter.PartnerMaxHp          : baseParam = partnerStatus.totalStatus.add.baseParam.life; break;
		case AbilityEffectParameter.PartnerPhyAtk         : baseParam = partnerStatus.totalStatus.add.baseParam.power; break;
		case AbilityEffectParameter.PartnerPhyDef         : baseParam = partnerStatus.totalStatus.add.baseParam.vitality; break;
		case AbilityEffectParameter.PartnerMagAtk         : baseParam = partnerStatus.totalStatus.add.baseParam.magicPower; break;
		case AbilityEffectParameter.PartnerMagDef         : baseParam = partnerStatus.totalStatus.add.baseParam.magicVitality; break;
		default							                              : baseParam = 0; break;
		}
		return baseParam;
	}
	/// <summary>
	/// Same target mapping as above, but reads the equip parameters of the given bonus: a part
	/// effect, the weapon cache, the sub-equip effect or totalStatus. Job level and partner values
	/// come from the same places as above.
	/// </summary>
	int GetBaseParameter(AbilityEffectParameter target, CharacterStatus partnerStatus, ref PassiveBonus effect) {
		int baseParam = 0;
		switch (target) {
		case AbilityEffectParameter.MaxHP                 : baseParam = effect.add.equipParam.maxHitPoint; break;
		case AbilityEffectParameter.PhysicalAttack        : baseParam = effect.add.equipParam.attack; break;
		case AbilityEffectParameter.PhysicalDefense       : baseParam = effect.add.equipParam.defense; break;
		case AbilityEffectParameter.MagicAttack           : baseParam = effect.add.equipParam.magicAttack; break;
		case AbilityEffectParameter.MagicDefense          : baseParam = effect.add.equipParam.magicDefense; break;
		case AbilityEffectParameter.FireAttack            : baseParam = effect.add.equipParam.attackElemental.fire; break;
		case AbilityEffectParameter.WaterAttack           : baseParam = effect.add.equipParam.attackElemental.water; break;
		case AbilityEffectParameter.EarthAttack           : baseParam = effect.add.equipParam.attackElemental.earth; break;
		case AbilityEffectParameter.WindAttack            : baseParam = effect.add.equipParam.attackElemental.wind; break;
		case AbilityEffectParameter.EtherAttack           : baseParam = effect.add.equipParam.attackElemental.ether; break;
		case AbilityEffectParameter.PrimaMateriaAttack    : baseParam = effect.add.equipParam.attackElemental.primaMateria; break;
		case AbilityEffectParameter.FireDefense           : baseParam = effect.add.equipParam.defenseElemental.fire; break;
		case AbilityEffectParameter.WaterDefense          : baseParam = effect.add.equipParam.defenseElemental.water; break;
		case AbilityEffectParameter.EarthDefense          : baseParam = effect.add.equipParam.defenseElemental.earth; break;
		case AbilityEffectParameter.WindDefense           : baseParam = effect.add.equipParam.defenseElemental.wind; break;
		case AbilityEffectParameter.EtherDefense          : baseParam = effect.add.equipParam.defenseElemental.ether; break;
		case AbilityEffectParameter.PrimaMateriaDefense   : baseParam = effect.add.equipParam.defenseElemental.primaMateria; break;
		case AbilityEffectParameter.CurrentJobLevel       : baseParam = growth.baseLevel; break;
		case AbilityEffectParameter.PartnerMaxHp          : baseParam = partnerStatus.totalStatus.add.baseParam.life; break;
		case AbilityEffectParameter.PartnerPhyAtk         : baseParam = partnerStatus.totalStatus.add.baseParam.power; break;
		case AbilityEffectParameter.PartnerPhyDef         : baseParam = partnerStatus.totalStatus.add.baseParam.vitality; break;
		case AbilityEffectParameter.PartnerMagAtk         : baseParam = partnerStatus.totalStatus.add.baseParam.magicPower; break;
		case AbilityEffectParameter.PartnerMagDef         : baseParam = partnerStatus.totalStatus.add.baseParam.magicVitality; break;
		default							                              : baseParam = 0; break;
		}
		return baseParam;
	}
	/// <summary>
	/// Checks the effect's condition against the cached equipment, picks the value it scales, and
	/// adds the result to the given bonus under the effect's target parameter.
	/// </summary>
	void AddPassive(AbilityEffectData abilityEffect, bool isAfterEquip, MasterDatas masterDatas, CharacterStatus partnerStatus, ref PassiveBonus passive) {
		bool hitCondition = false;
		switch (abilityEffect.abilityPeriod) {
		case AbilityEffectCondition.Always:
			hitCondition = true;
			break;
		case AbilityEffectCondition.EquippedWeapon:
			// Met when any equipped slot, weapon or not, holds the item whose id is ConditionArg1.
			for (int i = 0; i < equipItemDatas.Length; i++) {
				ItemData itemData = equipItemDatas[i];
				if (itemData == null) {
					continue;
				}
				if (abilityEffect.ConditionArg1 == itemData.id) {
					hitCondition = true;
					break;
				}
			}
			break;
		case AbilityEffectCondition.EquippedWeaponFamily:
			bool completed = false;
			// With dual weapons enabled and slots 0 and 1 both filled, the pair is checked as a
			// combination first. A matching pair meets the condition; a pair that is a valid
			// combination but does not match sets completed, so the single-item loop below skips
			// its matches and the effect is not applied.
			if (HasDualWeaponPassive() && equipItemDatas.Length > 1) {
				ItemData weaponItemData = equipItemDatas[0];
				ItemData subWeaponItemData = equipItemDatas[1];
				if (weaponItemData != null && subWeaponItemData != null) {
					if (masterDatas.masterComplexWeaponFamilyData.CheckUsableWeapon(abilityEffect.ConditionArg1, weaponItemData.itemCategory, subWeaponItemData.itemCategory)) {
						hitCondition = true;
						completed = true;
					} else if (masterDatas.masterComplexWeaponFamilyData.IsValid(weaponItemData.itemCategory, subWeaponItemData.itemCategory)) {
						completed = true;
					}
				}
			}
			
			for (int i = 0; i < equipItemDatas.Length; i++) {
				ItemData itemData = equipItemDatas[i];
				if (itemData == null) {
					if (i == 0) {
						// Only slot 0 falls back to master item 21001 when empty; other empty
						// slots are skipped.
						itemData = masterDatas.masterItemData.GetById(21001);
					}
					if (itemData == null) {
						continue;
					}
				}

				if (masterDatas.masterWeaponFamilyRelationData.CheckUsableWeapon(abilityEffect.ConditionArg1, itemData.itemCategory)) {
					if (completed) {
						continue;
					} else {
						hitCondition = true;
						break;
					}
				
				}
			}
			break;
		case AbilityEffectCondition.DualWeaponMainEquippedWeaponFamily:
			// 二刀流かつ、スロット
			ItemData mainEquippedWeaponData = equipItemDatas[(int)EquipsIndex.MainWeapon];
			if (mainEquippedWeaponData == null) {
				mainEquippedWeaponData = masterDatas.masterItemData.GetById(21001);
				if (mainEquippedWeaponData == null) {
					break;
				}
			}
			if (masterDatas.masterWeaponFamilyRelationData.CheckUsableWeapon(abilityEffect.ConditionArg1, mainEquippedWeaponData.itemCategory)) {
				hitCondition = true;
			} else break;
			break;
		case AbilityEffectCondition.DualWeaponSubEquippedWeaponFamily:

			// 二刀流かつ、スロット
			ItemData subEquippedWeaponData = equipItemDatas[(int)EquipsIndex.SubWeapon];;
			if (subEquippedWeaponData == null) {
				//二刀流の際は素手を持っているわけではないので、何もしない
			}  else if (masterDatas.masterWeaponFamilyRelationData.CheckUsableWeapon(abilityEffect.ConditionArg1, subEquippedWeaponData.itemCategory)) {
				hitCondition = true;
			} else break;
			break;
		}

		// Conditions not handled above also leave hitCondition false, so the effect adds nothing.
		if (hitCondition == false) return;//条件が非対応の場合

		int targetParam = 0;
		// The after-equip pass takes only CharacterOrigin effects, reading totalStatus equip
		// parameters; every other target returns without adding anything.
		if (isAfterEquip) {
			// 装備変更した場合は大元の値のみ
			switch (abilityEffect.targetExp) {
				case CharacterBuffTargetExpression.CharacterOrigin:
					targetParam = GetBaseParameter(abilityEffect.baseParam, partnerStatus, ref totalStatus);
					break;
				default:
					return;
			}
		} else {
			// First pass: CharacterOrigin reads raw base values, part targets read that part's
			// equip effect, Weapon reads the main and sub cache, and SubEquip reads the
			// sub-equipment effect.
			switch (abilityEffect.targetExp) {
				case CharacterBuffTargetExpression.CharacterOrigin:
					targetParam = GetBaseParameter(abilityEffect.baseParam, partnerStatus);
					break;
				case CharacterBuffTargetExpression.Head:
					targetParam = GetBaseParameter(abilityEffect.baseParam, partnerStatus, ref equipEffects[(int)EquipEffectParts.Head]);
					break;
				case CharacterBuffTargetExpression.Top:
					targetParam = GetBaseParameter(abilityEffect.baseParam, partnerStatus, ref equipEffects[(int)EquipEffectParts.Top]);
					break;
				case CharacterBuffTargetExpression.Bottom:
					targetParam = GetBaseParameter(abilityEffect.baseParam, partnerStatus, ref equipEffects[(int)EquipEffectParts.Bottom]);
					break;
				case CharacterBuffTargetExpression.Weapon:
					targetParam = GetBaseParameter(abilityEffect.baseParam, partnerStatus, ref cacheWeaponEquipEffect);
					break;
				case CharacterBuffTargetExpression.Accessory:
					targetParam = GetBaseParameter(abilityEffect.baseParam, partnerStatus, ref equipEffects[(int)EquipEffectParts.Accessory]);
					break;
				case CharacterBuffTargetExpression.MainWeapon:
					targetParam = GetBaseParameter(abilityEffect.baseParam, partnerStatus, ref equipEffects[(int)EquipEffectParts.MainWeapon]);
					break;
				case CharacterBuffTargetExpression.SubWeapon:
					targetParam = GetBaseParameter(abilityEffect.baseParam, partnerStatus, ref equipEffects[(int)EquipEffectParts.SubWeapon]);
					break;
				case CharacterBuffTargetExpression.SubEquip:
					targetParam = GetBaseParameter(abilityEffect.baseParam, partnerStatus, ref subEquipEffect);
					break;
				default:
					return;
			}
		}

		// The value is Percentage(mul1, base + add1) + add2; e.g. base 100, add1 20 and add2 5
		// give Percentage(mul1, 120) + 5.
		targetParam += abilityEffect.add1;
		targetParam = MathHelper.Percentage(abilityEffect.mul1, targetParam);
		targetParam += abilityEffect.add2;
		passive.AddValue(abilityEffect.targetParam, targetParam);
	}

	/// <summary>
	/// Decides whether the equipped weapons satisfy weaponLimit, reading the bag directly instead
	/// of the cached equipment arrays.
	/// </summary>
	public bool CanUseWeaponSkill(int weaponLimit,  ItemBag bag, MasterDatas masterDatas) {

		UniqueItemData mainEquipUniqueItemData = equipData.GetItemUniqueData(EquipsIndex.MainWeapon, bag);
		ItemData mainEquipItemData;
		if (mainEquipUniqueItemData != null) {
			mainEquipItemData = mainEquipUniqueItemData.GetItemData(masterDatas);
		} else {
			// An empty main slot is judged as master item 21001.
			mainEquipItemData = masterDatas.masterItemData.GetById(21001);
		}

		// With dual weapons and a sub weapon present, the pair decides: a match gives true, and a
		// valid combination that does not match gives false; any other pair falls through to the
		// single-item checks.
		if (HasDualWeaponPassive()) {
			UniqueItemData subEquipUniqueItemData = equipData.GetItemUniqueData(EquipsIndex.SubWeapon, bag);
			if (subEquipUniqueItemData != null) {
				// 両方武器を持っている場合のみ判断可能
				ItemData subEquipItemData = subEquipUniqueItemData.GetItemData(masterDatas);
				if (masterDatas.masterComplexWeaponFamilyData.CheckUsableWeapon(weaponLimit, mainEquipItemData.itemCategory, subEquipItemData.itemCategory)) {
					return true;
				} else if (masterDatas.masterComplexWeaponFamilyData.IsValid(mainEquipItemData.itemCategory, subEquipItemData.itemCategory)) {
					// 二刀流として有効な場合はfalse
					return false;
				}
			}
		}
		// メインだけのマッチを確認
		if (masterDatas.masterWeaponFamilyRelationData.CheckUsableWeapon(weaponLimit, mainEquipItemData.itemCategory)) {
			return true;
		} else {
			// When the main item does not match, an equipped sub weapon that matches still allows
			// the skill; no sub weapon gives false.
			UniqueItemData subEquipUniqueItemData = equipData.GetItemUniqueData(EquipsIndex.SubWeapon, bag);
			if (subEquipUniqueItemData != null) {
				ItemData subEquipItemData = subEquipUniqueItemData.GetItemData(masterDatas);
				if (!masterDatas.masterWeaponFamilyRelationData.CheckUsableWeapon(weaponLimit, subEquipItemData.itemCategory)) {
					return false;
				}
			} else return false;
		}

		return true;
	}

	/// <summary>
	/// Walks the first haveSkillNum owned skills; each must resolve in master data, pass
	/// CheckJobPassive and carry a Have passive before its effects are applied.
	/// </summary>
	void CalculateParameterByHavePassive(StatusSkill statusSkill, bool isAfterEquip, MasterDatas masterDatas, CharacterStatus partnerStatus, ref PassiveBonus passive) {
		int count = statusSkill.haveSkillNum;
		for (int i = 0; i < count; i++) {
			SkillData skillData = statusSkill.haveSkills[i].GetSkillData(masterDatas);
			if (skillData != null && CheckJobPassive(skillData) &&
				skillData.IsHaveEffectPassiveType(EffectPassiveType.Have, masterDatas.masterAbilityEffectData)) {

				List<AbilityEffectData> abilityEffects = (skillData.GetAbilityEffects(masterDatas.masterAbilityEffectData));
				if(abilityEffects != null){
					for(int index = 0, num = abilityEffects.Count; index < num; index++){
						AbilityEffectData abilityEffect = abilityEffects[index];
						AddPassive(abilityEffect, isAfterEquip, masterDatas, partnerStatus, ref passive);
					}
				}
			}
		}
	}
	/// <summary>
	/// Uses the deck it is given; ids of 0 are empty slots and are skipped.
	/// </summary>
	void CalculateParameterByDeckPassive(SkillDeck skillDeck, bool isAfterEquip, MasterDatas masterDatas, CharacterStatus partnerStatus, ref PassiveBonus passive) {
		int length = skillDeck.skillIds.Length;
		for (int i = 0; i < length; ++i) {

			int skillId = skillDeck.skillIds[i];
			if (skillId != 0) {
				SkillData skillData = masterDatas.masterSkillData.GetById(skillId);
				if (skillData != null && skillData.IsHaveEffectPassiveType(EffectPassiveType.Deck, masterDatas.masterAbilityEffectData)) {
					List<AbilityEffectData> abilityEffects = (skillData.GetAbilityEffects(masterDatas.masterAbilityEffectData));
					if(abilityEffects != null){
						for(int index = 0, num = abilityEffects.Count; index < num; index++){
							AbilityEffectData abilityEffect = abilityEffects[index];
							AddPassive(abilityEffect, isAfterEquip, masterDatas, partnerStatus, ref passive);
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Applies every effect collected from main equipment with no further filter beyond
	/// AddPassive's own conditions.
	/// </summary>
	void CalculateParameterByEquipPassive(StatusSkill statusSkill, bool isAfterEquip, MasterDatas masterDatas, CharacterStatus partnerStatus, ref PassiveBonus passive) {
		
		for(int i = 0, num = equipAbilityIds.Count; i < num; i++){
			List<AbilityEffectData> abilityEffects = equipAbilityIds[i];
			for(int index = 0, v = abilityEffects.Count; index < v; index++){
				AbilityEffectData abilityEffect = abilityEffects[index];
				AddPassive(abilityEffect, isAfterEquip, masterDatas, partnerStatus, ref passive);
			}
		}
	}
	/// <summary>
	/// Sub-equipment effects pass through an extra filter: only those whose IsSubEquipEnabled
	/// returns true are applied.
	/// </summary>
	void CalculateParameterBySubEquipPassive(StatusSkill statusSkill, bool isAfterEquip, MasterDatas masterDatas, CharacterStatus partnerStatus, ref PassiveBonus passive) {
		
		//副装備
		for(int i = 0, num = subEquipAbilityIds.Count; i < num; i++){
			List<AbilityEffectData> abilityEffects = subEquipAbilityIds[i];
			for(int index = 0, v = abilityEffects.Count; index < v; index++){
				AbilityEffectData abilityEffect = abilityEffects[index];
				if(abilityEffect.IsSubEquipEnabled()){
					AddPassive(abilityEffect, isAfterEquip, masterDatas, partnerStatus, ref passive);
				}
			}
		}
	}

	/// <summary>
	/// Applies the Hand passives of the skills listed in handSkillIds; ids missing from master data
	/// are skipped.
	/// </summary>
	void CalculateParameterByHandPassive(StatusSkill statusSkill, bool isAfterEquip, MasterDatas masterDatas, CharacterStatus partnerStatus, ref PassiveBonus passive) {
		int count = handSkillIds.Count;
		for (int i = 0; i < count; i++) {
			SkillData skillData = masterDatas.masterSkillData.GetById(handSkillIds[i]);
			if (skillData != null && skillData.IsHaveEffectPassiveType(EffectPassiveType.Hand, masterDatas.masterAbilityEffectData)) {
				List<AbilityEffectData> abilityEffects = (skillData.GetAbilityEffects(masterDatas.masterAbilityEffectData));
				if(abilityEffects != null){
					for(int index = 0, num = abilityEffects.Count; index < num; index++){
						AbilityEffectData abilityEffect = abilityEffects[index];
						AddPassive(abilityEffect, isAfterEquip, masterDatas, partnerStatus, ref passive);
					}
				}
			}
		}
	}

	/// <summary>
	/// Adds a share of buildData.buildState to the base parameters through AddPercentage2 with 10
	/// and 100.
	/// </summary>
	void CalculateParameterByPartnerPassive(ref PassiveBonus passive){
		CharacterStatusBaseParameter.AddPercentage2(ref passive.add.baseParam, ref buildData.buildState, 10, 100, out passive.add.baseParam);
	}

	/// <summary>
	/// Each active buff's fieldBuffId is used directly as an ability effect id; ids with no effects
	/// are skipped.
	/// </summary>
	void CalculateParameterByFieldBuff(ActiveFieldBuff fieldBuff, bool isAfterEquip, MasterDatas masterDatas, CharacterStatus partnerStatus, ref PassiveBonus passive){
		for(int i = 0; i < fieldBuff.buffList.Count; i++){
			ActiveFieldBuffData range = fieldBuff.buffList[i];
			List<AbilityEffectData> abilityEffects = masterDatas.masterAbilityEffectData.GetById(range.fieldBuffId);
			if(abilityEffects != null){
				for(int index = 0, num = abilityEffects.Count; index < num; index++){
					AbilityEffectData abilityEffect = abilityEffects[index];
					AddPassive(abilityEffect, isAfterEquip, masterDatas, partnerStatus, ref passive);
				}
			}
		}
	}

	/// <summary>
	/// Same as the field buffs, keyed by bondBuffId.
	/// </summary>
	void CalculateParameterByBondBuff(ActiveBondBuff bondBuff, bool isAfterEquip, MasterDatas masterDatas, CharacterStatus partnerStatus, ref PassiveBonus passive){
		for(int i = 0; i < bondBuff.buffList.Count; i++){
			ActiveBondBuffData range = bondBuff.buffList[i];
			List<AbilityEffectData> abilityEffects = masterDatas.masterAbilityEffectData.GetById(range.bondBuffId);
			if(abilityEffects != null){
				for(int index = 0, num = abilityEffects.Count; index < num; index++){
					AbilityEffectData abilityEffect = abilityEffects[index];
					AddPassive(abilityEffect, isAfterEquip, masterDatas, partnerStatus, ref passive);
				}
			}
		}
	}

	/// <summary>
	/// Does nothing when HasPassive is false; otherwise each listed id is looked up as an ability
	/// effect id.
	/// </summary>
	void CalculateParameterByRidePassive(RidePassiveList ridePassive, bool isAfterEquip, MasterDatas masterDatas, CharacterStatus partnerStatus, ref PassiveBonus passive){
		if(!ridePassive.HasPassive()){
			return;
		}
		for(int i = 0, num = ridePassive.passiveList.Count; i < num; i++){
			int passiveId = ridePassive.passiveList[i];
			List<AbilityEffectData> abilityEffects = masterDatas.masterAbilityEffectData.GetById(passiveId);
			if(abilityEffects != null){
				for(int index = 0, v = abilityEffects.Count; index < v; index++){
					AddPassive(abilityEffects[index], isAfterEquip, masterDatas, partnerStatus, ref passive);
				}
			}
		}
	}

	/// <summary>
	/// Reads the flag from passiveBonus, so it reflects the last first pass, or the part of it
	/// accumulated so far while CalculateParameterAll is running.
	/// </summary>
	public bool HasDualWeaponPassive() {
		return passiveBonus.add.dualWeaponEnabled;
	}
}

} //namespace
