/*
 * Works out how a human character should look from its equipment and its appearance items, then
 * writes that result into avatar data and can also rebuild the model. UpdateEquipDatasByEquipData
 * fills _equipDatas and _avatarDatas from the character's saved status. SetUpdateAvatarData then
 * merges both into _updateAvatarDatas, one entry per EquipsIndex slot, running the appearance pass
 * before the equipment pass. UpdateModel compares each entry with the character's current
 * humanAvatar and asks the CharacterLoader to rebuild the parts that differ. UpdateHumanAvatarData
 * then copies ids, colors and transforms into the avatar data. The three arrays are shared state
 * reused across calls, so the refresh must run before the merge, and the model comparison must run
 * before the data write.
 */
using UnityEngine;

namespace Briletro
{
	public class UpdateAvatar
	{
		/// <summary>
		/// Builds weapon, armor, hair, face and accessory parts on a Character; only UpdateModel
		/// calls it.
		/// </summary>
		private CharacterLoader _characterLoader;

		/// <summary>
		/// Real equipment per slot, indexed by EquipsIndex (eight slots). Its contents are whatever
		/// the last UpdateEquipData call left.
		/// </summary>
		private EquippedData[] _equipDatas = new EquippedData[8];

		/// <summary>
		/// Appearance items per slot, with the same layout as _equipDatas. GetVisibleEquipData and
		/// SetUpdateAvatarData let these win over equipment in the same slot.
		/// </summary>
		private EquippedData[] _avatarDatas = new EquippedData[8];

		/// <summary>
		/// Merged per-slot result that SetUpdateAvatarData clears and rebuilds. It holds the id to
		/// show, its category, the previous and next armor types, the dyeing colors, the transform,
		/// and the update and changed flags.
		/// </summary>
		private UpdateAvatarData[] _updateAvatarDatas = new UpdateAvatarData[8];

		/// <summary>
		/// Chooses which branch UpdateModel and UpdateHumanAvatarData take for a slot. With None,
		/// both the weapon or accessory part and the armor part of that slot are removed.
		/// </summary>
		public enum AvatarDataCategory
		{
			None,
			Armor,
			Weapon,
			Accessory
		}

		public UpdateAvatar(CharacterLoader characterLoader)
		{
			_characterLoader = characterLoader;

			// Each slot gets its own two-entry color array. UpdateTop and the other copy helpers
			// index it by the destination's color count, so a destination color array must hold at
			// most two entries.
			for (int i = 0; i < _updateAvatarDatas.Length; i++)
			{
				_updateAvatarDatas[i].dyeingColors = new Color32[2];
			}
		}

		/// <summary>
		/// Returns the shared array itself, so a caller's writes change what the next merge sees.
		/// </summary>
		public EquippedData[] GetEquipDatas()
		{
			return _equipDatas;
		}

		public EquippedData[] GetAvatarDatas()
		{
			return _avatarDatas;
		}

		/// <summary>
		/// Picks, slot by slot, the item that is actually on show. It starts from the appearance
		/// items, and then, for every equipped item in equipIndexList, lets the equipment through
		/// unless an appearance item claims that slot. The result is a new array on each call, but
		/// its entries come from the two shared arrays.
		/// </summary>
		public EquippedData[] GetVisibleEquipData()
		{
			EquippedData[] result = new EquippedData[8];

			EquippedData[] equipDatas = GetEquipDatas();
			EquippedData[] avatarDatas = GetAvatarDatas();

			// デフォルトでは外見を使用
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = avatarDatas[i];
			}

			// 装備を使用するかチェック
			for (int i = 0; i < UpdateAvatarUtil.equipIndexList.Length; i++)
			{
				// Only slots listed in equipIndexList are considered here; any other slot keeps
				// its appearance entry, even if that entry is empty.
				int equipIndex = UpdateAvatarUtil.equipIndexList[i];

				ItemData equipedItem = equipDatas[equipIndex].itemData;

				if (equipedItem == null)
				{
					continue;
				}

				// Accessory slots don't cover each other. An equipped ring in Accessory2 shows
				// only when Accessory2 has no appearance item; appearance items in Accessory1 or
				// Accessory3 have no effect on it.
				if (equipIndex == (int)EquipsIndex.Accessory1 || equipIndex == (int)EquipsIndex.Accessory2 || equipIndex == (int)EquipsIndex.Accessory3)
				{
					ItemData avatarItem = avatarDatas[equipIndex].itemData;

					if (avatarItem == null)
					{
						result[equipIndex] = equipDatas[equipIndex];
					}
				}
				else
				{
					// Set when any appearance item reports a conflict with this equipment slot.
					// The appearance copy placed in result by the first loop then stays.
					bool flag = false;

					for (int j = 0; j < UpdateAvatarUtil.avatarIndexList.Length; j++)
					{
						int avatarIndex = UpdateAvatarUtil.avatarIndexList[j];

						ItemData avatarItem = avatarDatas[avatarIndex].itemData;

						if (avatarItem == null)
						{
							continue;
						}

						// For example, an appearance item that reports a conflict with the Bottom
						// index hides an equipped Bottom item, even though the appearance Bottom
						// slot itself may be empty.
						if (avatarItem.IsConflictPartsByIndex(equipIndex))
						{
							flag = true;
							break;
						}
					}

					if (!flag)
					{
						result[equipIndex] = equipDatas[equipIndex];
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Refreshes both arrays from the same bag and character inventory, so equipment and
		/// appearance always describe the same moment.
		/// </summary>
		private void UpdateEquipDatasByEquipData(EquipData equipData, EquipData avatarData, MasterDatas masterDatas, ItemBag bag, CharacterInventory charaInventory)
		{
			UpdateEquipData(_equipDatas, equipData, masterDatas, bag, charaInventory);
			UpdateEquipData(_avatarDatas, avatarData, masterDatas, bag, charaInventory);
		}

		/// <summary>
		/// Runs for every slot 0 to 7. A slot with no unique item gets a null itemData, and the
		/// later passes skip null slots. prevItemData is not touched here.
		/// </summary>
		private void UpdateEquipData(EquippedData[] equippedDatas, EquipData equipData, MasterDatas masterDatas, ItemBag bag, CharacterInventory charaInventory)
		{
			for (int i = 0; i < equippedDatas.Length; i++)
			{
				UniqueItemData uniqueItemData = equipData.GetItemUniqueData((EquipsIndex)i, bag, charaInventory);

				equippedDatas[i].uniqueData = uniqueItemData;

				if (uniqueItemData != null)
				{
					equippedDatas[i].itemData = uniqueItemData.GetItemData(masterDatas);
				}
				else
				{
					equippedDatas[i].itemData = null;
				}
			}
		}

		/// <summary>
		/// Refreshes only the equipment and appearance arrays; _updateAvatarDatas is left as the
		/// last merge produced it.
		/// </summary>
		public void UpdateEquipDatasByCharacterId(int characterId, MasterDatas masterDatas, SaveData saveData, UserData userData)
		{
			CharacterData charaData = saveData.GetCharacterData(characterId);

			CharacterStatus status = charaData.status;

			UpdateEquipDatasByEquipData(status.equipData, status.avatarData, masterDatas, userData.inventory.bag, charaData.inventory);
		}

		/// <summary>
		/// Full path: refresh, merge, then, per slot, optionally rebuild the model and then write
		/// the avatar data. The character's NetworkId serves as the save-data character id.
		/// </summary>
		public void UpdateHumanAvatarByCharacter(Character character, bool updateModel, MasterDatas masterDatas, SaveData saveData, UserData userData)
		{
			CharacterData charaData = saveData.GetCharacterData(character.NetworkId);

			CharacterStatus status = charaData.status;

			// avatar is the live character's data and saveAvatar is the saved copy. Both receive
			// the same values in UpdateHumanAvatarData.
			HumanAvatarData avatar = character.avatarData.GetHumanAvatar();

			HumanAvatarData saveAvatar = charaData.humanAvatar;

			UpdateEquipDatasByCharacterId(character.NetworkId, masterDatas, saveData, userData);

			// The saved gender picks the display ids, so a male and a female character can show
			// different models for the same item.
			SetUpdateAvatarData(saveAvatar.gender, _updateAvatarDatas, _equipDatas, _avatarDatas, masterDatas, status.HasDualWeaponPassive());

			// Pre-scan over every slot that shows something. Any HalfHelm, FullFace, FullSet or
			// Suits turns off hair restoring in UpdateModel, and FullFace or Suits also turns off
			// face restoring. For example, a Suits top blocks the Head case from rebuilding hair
			// or face.
			bool updateHair = true;
			bool updateFace = true;

			for (int i = 0; i < _updateAvatarDatas.Length; i++)
			{
				UpdateAvatarData updateData = _updateAvatarDatas[i];

				if (updateData.avatarId != 0)
				{
					if (updateData.nextArmorType == ArmorType.HalfHelm || updateData.nextArmorType == ArmorType.FullFace || updateData.nextArmorType == ArmorType.FullSet || updateData.nextArmorType == ArmorType.Suits)
					{
						updateHair = false;
					}

					if (updateData.nextArmorType == ArmorType.FullFace || updateData.nextArmorType == ArmorType.Suits)
					{
						updateFace = false;
					}
				}

			}

			// The data pass keeps its own flags, starting at true. UpdateModel clears its flags
			// once it has rebuilt hair, and sharing the flags would stop the data pass from
			// writing the hair ids.
			bool updateHair2 = true;
			bool updateFace2 = true;

			for (int i = 0; i < _updateAvatarDatas.Length; i++)
			{
				UpdateAvatarData updateData = _updateAvatarDatas[i];

				// UpdateModel compares against charaData.humanAvatar, the same object
				// UpdateHumanAvatarData writes as saveAvatar. It must run first for each slot, or
				// it would see no difference and rebuild nothing.
				if (updateModel == true)
				{
					UpdateModel((EquipsIndex)i, character, charaData, ref updateData, ref updateHair, ref updateFace);
				}

				UpdateHumanAvatarData((EquipsIndex)i, avatar, saveAvatar, charaData, ref updateData, ref updateHair2, ref updateFace2);
			}
		}

		/// <summary>
		/// Data-only variant that never touches the model. It reads _equipDatas and _avatarDatas as
		/// they are, so the caller must refresh them first, as UpdateHumanAvatarByCharacterId does.
		/// </summary>
		public void UpdateHumanAvatar(HumanAvatarData targetHumanAvatar, HumanAvatarData saveHumanAvatar, CharacterData characterData, MasterDatas masterDatas)
		{
			CharacterStatus status = characterData.status;

			SetUpdateAvatarData(saveHumanAvatar.gender, _updateAvatarDatas, _equipDatas, _avatarDatas, masterDatas, status.HasDualWeaponPassive());

			bool updateHair = true;
			bool updateFace = true;

			// Slots run in EquipsIndex order, so Head comes before Top. Once Head clears the hair
			// ids and resets updateHair, Top won't restore them.
			for (int i = 0; i < _updateAvatarDatas.Length; i++)
			{
				UpdateAvatarData updateData = _updateAvatarDatas[i];

				UpdateHumanAvatarData((EquipsIndex)i, targetHumanAvatar, saveHumanAvatar, characterData, ref updateData, ref updateHair, ref updateFace);
			}
		}

		public void UpdateHumanAvatarByCharacterId(int characterId, MasterDatas masterDatas, SaveData saveData, UserData userData)
		{
			CharacterData charaData = saveData.GetCharacterData(characterId);

			CharacterStatus status = charaData.status;

			UpdateEquipDatasByEquipData(status.equipData, status.avatarData, masterDatas, userData.inventory.bag, charaData.inventory);

			// The same object is passed as both target and save, so each value is simply written
			// twice into it.
			UpdateHumanAvatar(charaData.humanAvatar, charaData.humanAvatar, charaData, masterDatas);
		}

		/// <summary>
		/// Resets every slot and then fills them in two passes: appearance items first, then
		/// equipment. SetAvatarIds skips slots already marked changed, so whatever the appearance
		/// pass marked is kept. Afterwards a main-hand weapon may bring a paired weapon into the
		/// sub-weapon slot.
		/// </summary>
		private void SetUpdateAvatarData(GenderType gender, UpdateAvatarData[] updateDatas, EquippedData[] equippedDatas, EquippedData[] equippedAvatarDatas, MasterDatas masterDatas, bool canDualWeapon)
		{
			for (int i = 0; i < updateDatas.Length; i++)
			{
				updateDatas[i].Clear();
			}

			// Appearance pass with isAvatar true, which skips the equipment conflict check.
			SetAvatarIds(gender, equippedAvatarDatas, UpdateAvatarUtil.avatarIndexList, true, updateDatas, masterDatas, canDualWeapon);

			SetAvatarIds(gender, equippedDatas, UpdateAvatarUtil.equipIndexList, false, updateDatas, masterDatas, canDualWeapon);

			// 二刀の場合の武器カスタマイズ
			int rightHandIndex = (int)EquipsIndex.MainWeapon;

			// This applies only when the main-weapon slot ended up with a weapon to update. Its
			// avatarId keys the weapon-set table, and setWeaponId names the partner.
			if (updateDatas[rightHandIndex].update)
			{
				if (updateDatas[rightHandIndex].category == AvatarDataCategory.Weapon)
				{
					int weaponId = updateDatas[rightHandIndex].avatarId;
					AvatarWeaponSetData avatarWeaponSetData = masterDatas.masterAvatarWeaponSetData.GetById(weaponId);

					// 武器セットがある場合のみカスタマイズを反映する
					if (avatarWeaponSetData != null)
					{
						// 左手にカスタマイズを反映する
						int leftHandIndex = (int)EquipsIndex.SubWeapon;

						// A sub weapon that the merge already decided to update is left alone;
						// only an idle left hand gets the set partner.
						if (updateDatas[leftHandIndex].update != true)
						{
							// The partner comes from master data and not from an inventory item,
							// so no unique item is attached.
							updateDatas[leftHandIndex].SetAvatar(avatarWeaponSetData.setWeaponId, AvatarDataCategory.Weapon, null, masterDatas);
							updateDatas[leftHandIndex].update = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Fills updateDatas from one source array, for the slots listed in equipIndexes. Each item
		/// is written into every slot it reports as conflicting, and only its own slot keeps update
		/// set. Slots with changed set are never overwritten. In the equipment pass, an item that
		/// would cover a slot already claimed is dropped.
		/// </summary>
		void SetAvatarIds(GenderType gender, EquippedData[] equipItemDatas, int[] equipIndexes, bool isAvatar, UpdateAvatarData[] updateDatas, MasterDatas masterDatas, bool canDualWeapon)
		{
			for (int i = 0; i < equipIndexes.Length; i++)
			{
				int equipIndex = equipIndexes[i];

				ItemData currentItem = equipItemDatas[equipIndex].itemData;

				ItemData prevItem = equipItemDatas[equipIndex].prevItemData;

                UniqueItemData currentUnique = equipItemDatas[equipIndex].uniqueData;

                // The previous armor type is recorded before the skip below, so it is filled in
                // even for empty or already-claimed slots.
                if (prevItem != null)
				{
					int displayId = prevItem.GetEquipDisplayId(gender);

					if (displayId != 0)
					{
						updateDatas[equipIndex].prevArmorType = UpdateAvatarUtil.GetAvatarArmorType(prevItem, displayId, masterDatas); 
					}
				}

				// An empty slot, or one already claimed by an earlier pass or item, contributes
				// nothing more.
				if (currentItem == null || updateDatas[equipIndex].changed == true)
				{
					continue;
				}

				int currentItemDisplayId = currentItem.GetEquipDisplayId(gender);

				// A display id of 0 leaves nextArmorType as Clear left it, so hair and face checks
				// see no covering armor.
				if (currentItemDisplayId != 0)
				{
					updateDatas[equipIndex].nextArmorType = UpdateAvatarUtil.GetAvatarArmorType(currentItem, currentItemDisplayId, masterDatas);
                }

				// Accessories take only their own slot and are never checked against other slots.
				// SetAvatar is called even when the display id is 0.
				if (equipIndex == (int)EquipsIndex.Accessory1 || equipIndex == (int)EquipsIndex.Accessory2 || equipIndex == (int)EquipsIndex.Accessory3)
				{
					if (updateDatas[equipIndex].changed != true)
					{
						updateDatas[equipIndex].SetAvatar(currentItemDisplayId, UpdateAvatarUtil.GetAvatarCategory(currentItem), currentUnique, masterDatas);
					}
				}
				else
				{
					// Only equipment is checked against slots already claimed. Appearance items
					// are written first, so they have nothing to collide with.
					if (isAvatar != true)
					{
						bool isConflict = false;

						for (int j = 0; j < equipIndexes.Length; j++)
						{
							int index = equipIndexes[j];

                            // 二刀流の場合の除外
							if (canDualWeapon == true && currentItem.IsConflictPartsByIndex(equipIndex) != true)
							{
                                // With dual wielding, when the item does not claim its own slot,
                                // any slot holding an item whose category forms a valid pair with
                                // it is left out of the check, so a claimed off hand doesn't drop
                                // the main weapon.
                                ItemData targetItem = equipItemDatas[index].itemData;

								if (targetItem != null)
								{
									if (masterDatas.masterComplexWeaponFamilyData.IsValid(currentItem.itemCategory, targetItem.itemCategory))
									{
										continue;
									}
								}
							}

							// The item would cover a slot that is already claimed, so the whole
							// item is dropped and that slot keeps its earlier value.
							if (currentItem.IsConflictPartsByIndex(index) && updateDatas[index].changed == true)
							{
								isConflict = true;
								break;
							}
						}

						if (isConflict == true)
						{
							continue;
						}
					}

					// Writes the item into each slot it covers that is still unclaimed.
					for (int j = 0; j < equipIndexes.Length; j++)
					{
						int index = equipIndexes[j];

						if (updateDatas[index].changed == true)
						{
							continue;
						}

                        // 武器の場合は装着不可でも双剣流で変化なしと思われるカテゴリかどうか判定する
						bool conflict = currentItem.IsConflictPartsByIndex(index);

						// Under dual wielding, when the item does not claim its own slot, it can
						// write only into SubWeapon. That happens when it conflicts with
						// SubWeapon, or when its category can form a combined weapon.
						if (canDualWeapon == true && currentItem.IsConflictPartsByIndex(equipIndex) != true) 
						{
							if (index != (int)EquipsIndex.SubWeapon) 
							{
								conflict = false;	
							}
							else 
							{
								if (masterDatas.masterComplexWeaponFamilyData.CanComplex(currentItem.itemCategory)) 
								{
									conflict = true;
								}
							}
						}

						if (conflict == true)
						{
							// The same id, category, unique data and colors go into every covered
							// slot.
							updateDatas[index].SetAvatar(currentItemDisplayId, UpdateAvatarUtil.GetAvatarCategory(currentItem), currentUnique, masterDatas);

							// For example, a set whose own slot is Top and that also covers Bottom
							// fills both slots, but Bottom gets update false. UpdateModel and
							// UpdateHumanAvatarData then zero Bottom's id, which removes the
							// Bottom part instead of loading the set there.
							if (equipIndex != index)
							{
								// 同時に複数を更新しない
								updateDatas[index].update = false;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the model parts of one slot whose values differ from characterData.humanAvatar.
		/// Passing 0 as an id tells the loader to remove that part. The hair and face flags are
		/// passed by ref, so a rebuild done in Head stops Top from repeating it.
		/// </summary>
		void UpdateModel(EquipsIndex equipIndex, Character target, CharacterData characterData, ref UpdateAvatarData updateData, ref bool updateHair, ref bool updateFace)
		{
			int avatarId = updateData.avatarId;

			// 解除
			if (updateData.update != true)
			{
				// A slot not marked for update is treated as empty, so its current part is
				// removed.
				avatarId = 0;
			}

			HumanAvatarData humanAvatar = characterData.humanAvatar;

			switch (equipIndex)
			{
				// The weapon index is 0 for the main hand and 1 for the sub hand. A weapon and
				// hand armor exclude each other, so the branch that loads one first removes the
				// other.
				case EquipsIndex.MainWeapon:
					if (updateData.category == AvatarDataCategory.Weapon)
					{
						if (humanAvatar.rightHandId != 0)
						{
							_characterLoader.CreateHumanArmorForEquipMenu(target, 0, BodyPartsType.RightHand, updateData.dyeingColors);
						}

						AvatarWeaponInfo avatarWeaponInfo = humanAvatar.mainWeapon;

						// Rebuilds when the id, colors or sheathe transform differ. When
						// everything matches, no loader call is made.
						if (avatarWeaponInfo.id != avatarId || IsSubColorChanged(avatarWeaponInfo.subColors, updateData.dyeingColors) 
							|| avatarWeaponInfo.sheathePosition != updateData.accessoryPosition || avatarWeaponInfo.sheatheRotation != updateData.accessoryRotation || avatarWeaponInfo.sheatheScale != updateData.accessoryScale)
						{
							_characterLoader.CreateWeaponForEquipMenu(target, avatarId, 0, avatarWeaponInfo.subColors, updateData.accessoryPosition, updateData.accessoryRotation, updateData.accessoryScale);
						}
					}
					else if (updateData.category == AvatarDataCategory.Armor)
					{
						// Armor in the main-hand slot means hand armor: any weapon there is
						// removed, and the right-hand armor is rebuilt if its id or colors differ.
						if (humanAvatar.mainWeapon.id != 0)
						{
							_characterLoader.CreateWeaponForEquipMenu(target, 0, 0, updateData.dyeingColors, updateData.accessoryPosition, updateData.accessoryRotation, updateData.accessoryScale);
						}

						if (humanAvatar.rightHandId != avatarId || IsSubColorChanged(humanAvatar.rightHandSubColors, updateData.dyeingColors))
						{
							_characterLoader.CreateHumanArmorForEquipMenu(target, avatarId, BodyPartsType.RightHand, humanAvatar.rightHandSubColors);
						}
					}
					else 
					{
						// Category None removes both the right-hand armor and the main weapon, and
						// only the ones that are present.
						if (humanAvatar.rightHandId != 0)
						{
							_characterLoader.CreateHumanArmorForEquipMenu(target, 0, BodyPartsType.RightHand, updateData.dyeingColors);
						}

						if (humanAvatar.mainWeapon.id != 0)
						{
							_characterLoader.CreateWeaponForEquipMenu(target, 0, 0, updateData.dyeingColors, updateData.accessoryPosition, updateData.accessoryRotation, updateData.accessoryScale);
						}
					}
					break;
				case EquipsIndex.SubWeapon:
					// Mirrors MainWeapon for the left hand, with weapon index 1.
					if (updateData.category == AvatarDataCategory.Weapon)
					{
						if (humanAvatar.leftHandId != 0)
						{
							_characterLoader.CreateHumanArmorForEquipMenu(target, 0, BodyPartsType.LeftHand, updateData.dyeingColors);
						}

						AvatarWeaponInfo avatarWeaponInfo = humanAvatar.subWeapon;

						if (avatarWeaponInfo.id != avatarId || IsSubColorChanged(avatarWeaponInfo.subColors, updateData.dyeingColors)
							|| avatarWeaponInfo.sheathePosition != updateData.accessoryPosition || avatarWeaponInfo.sheatheRotation != updateData.accessoryRotation || avatarWeaponInfo.sheatheScale != updateData.accessoryScale)
						{
							_characterLoader.CreateWeaponForEquipMenu(target, avatarId, 1, avatarWeaponInfo.subColors, updateData.accessoryPosition, updateData.accessoryRotation, updateData.accessoryScale);
						}
					}
					else if (updateData.category == AvatarDataCategory.Armor)
					{
						if (humanAvatar.subWeapon.id != 0)
						{
							_characterLoader.CreateWeaponForEquipMenu(target, 0, 1, updateData.dyeingColors, updateData.accessoryPosition, updateData.accessoryRotation, updateData.accessoryScale);
						}

						if (humanAvatar.leftHandId != avatarId || IsSubColorChanged(humanAvatar.leftHandSubColors, updateData.dyeingColors))
						{
							_characterLoader.CreateHumanArmorForEquipMenu(target, avatarId, BodyPartsType.LeftHand, humanAvatar.leftHandSubColors);
						}
					}
					else
					{
						if (humanAvatar.leftHandId != 0)
						{
							_characterLoader.CreateHumanArmorForEquipMenu(target, 0, BodyPartsType.LeftHand, updateData.dyeingColors);
						}

						if (humanAvatar.subWeapon.id != 0)
						{
							_characterLoader.CreateWeaponForEquipMenu(target, 0, 1, updateData.dyeingColors, updateData.accessoryPosition, updateData.accessoryRotation, updateData.accessoryScale);
						}
					}
					break;
				case EquipsIndex.Head:
					// 髪の毛
					if (updateHair)
					{
						// Saved hair is restored only under head armor types that leave hair
						// visible. updateHair is reset after any rebuild, so Top won't rebuild it
						// again.
						if (updateData.nextArmorType == ArmorType.Simple || updateData.nextArmorType == ArmorType.Helm || updateData.nextArmorType == ArmorType.Max)
						{
							if (humanAvatar.hairId != characterData.saveHumanAvatar.hairId)
							{
								_characterLoader.CreateHumanHairForEquipMenu(target, characterData.saveHumanAvatar.hairId, BodyPartsType.Hair);
								updateHair = false;
							}

							if (humanAvatar.frontHairId != characterData.saveHumanAvatar.frontHairId)
							{
								_characterLoader.CreateHumanHairForEquipMenu(target, characterData.saveHumanAvatar.frontHairId, BodyPartsType.FrontHair);
								updateHair = false;
							}

							if (humanAvatar.backHairId != characterData.saveHumanAvatar.backHairId)
							{
								_characterLoader.CreateHumanHairForEquipMenu(target, characterData.saveHumanAvatar.backHairId, BodyPartsType.BackHair);
								updateHair = false;
							}

							if (humanAvatar.addHairId != characterData.saveHumanAvatar.addHairId)
							{
								_characterLoader.CreateHumanHairForEquipMenu(target, characterData.saveHumanAvatar.addHairId, BodyPartsType.AddHair);
								updateHair = false;
							}
						}
					}

					// 顔
					if (updateFace)
					{
						// The face is restored for any head armor type except FullFace.
						if (updateData.nextArmorType != ArmorType.FullFace)
						{
							if (humanAvatar.faceId != characterData.saveHumanAvatar.faceId)
							{
								_characterLoader.CreateHumanFaceForEquipMenu(target, characterData.saveHumanAvatar.faceId);
								updateFace = false;
							}
						}
					}

					// Head armor and a head accessory exclude each other. Armor removes the
					// accessory, and Accessory removes the head armor.
					if (updateData.category == AvatarDataCategory.Armor)
					{
						if (humanAvatar.headAccessory.id != 0)
						{
							_characterLoader.CreateHumanHeadAccessoryForEquipMenu(target, 0, updateData.dyeingColors, updateData.accessoryPosition, updateData.accessoryRotation, updateData.accessoryScale);
						}

						if (humanAvatar.headId != avatarId || IsSubColorChanged(humanAvatar.headSubColors, updateData.dyeingColors))
						{
							_characterLoader.CreateHumanArmorForEquipMenu(target, avatarId, BodyPartsType.Head, humanAvatar.headSubColors);
						}
					}
					else if (updateData.category == AvatarDataCategory.Accessory)
					{
						if (humanAvatar.headId != 0)
						{
							_characterLoader.CreateHumanArmorForEquipMenu(target, 0, BodyPartsType.Head, updateData.dyeingColors);
						}

						AvatarAccessoryInfo headAccessoryInfo = humanAvatar.headAccessory;

						if (headAccessoryInfo.id != avatarId || IsSubColorChanged(headAccessoryInfo.subColors, updateData.dyeingColors)
							|| headAccessoryInfo.position != updateData.accessoryPosition || headAccessoryInfo.rotation != updateData.accessoryRotation || headAccessoryInfo.scale != updateData.accessoryScale)
						{
							_characterLoader.CreateHumanHeadAccessoryForEquipMenu(target, avatarId, headAccessoryInfo.subColors, updateData.accessoryPosition, updateData.accessoryRotation, updateData.accessoryScale);
						}
					}
					else 
					{
						// Category None removes both the head accessory and the head armor, when
						// they are present.
						if (humanAvatar.headAccessory.id != 0)
						{
							_characterLoader.CreateHumanHeadAccessoryForEquipMenu(target, 0, updateData.dyeingColors, updateData.accessoryPosition, updateData.accessoryRotation, updateData.accessoryScale);
						}

						if (humanAvatar.headId != 0)
						{
							_characterLoader.CreateHumanArmorForEquipMenu(target, 0, BodyPartsType.Head, updateData.dyeingColors);
						}
					}
					break;
				case EquipsIndex.Top:
					// 髪の毛
					if (updateHair)
					{
						// Under Top, hair is restored only for Simple or Body types; other types
						// leave it to the earlier Head decision.
						if (updateData.nextArmorType == ArmorType.Simple || updateData.nextArmorType == ArmorType.Body)
						{
							if (humanAvatar.hairId != characterData.saveHumanAvatar.hairId)
							{
								_characterLoader.CreateHumanHairForEquipMenu(target, characterData.saveHumanAvatar.hairId, BodyPartsType.Hair);
								updateHair = false;
							}

							if (humanAvatar.frontHairId != characterData.saveHumanAvatar.frontHairId)
							{
								_characterLoader.CreateHumanHairForEquipMenu(target, characterData.saveHumanAvatar.frontHairId, BodyPartsType.FrontHair);
								updateHair = false;
							}

							if (humanAvatar.backHairId != characterData.saveHumanAvatar.backHairId)
							{
								_characterLoader.CreateHumanHairForEquipMenu(target, characterData.saveHumanAvatar.backHairId, BodyPartsType.BackHair);
								updateHair = false;
							}

							if (humanAvatar.addHairId != characterData.saveHumanAvatar.addHairId)
							{
								_characterLoader.CreateHumanHairForEquipMenu(target, characterData.saveHumanAvatar.addHairId, BodyPartsType.AddHair);
								updateHair = false;
							}
						}
					}

					// 顔
					if (updateFace)
					{
						// The face is restored for Simple, Body or FullSet, but not for Suits,
						// which also hides the face.
						if (updateData.nextArmorType == ArmorType.Simple || updateData.nextArmorType == ArmorType.Body || updateData.nextArmorType == ArmorType.FullSet)
						{
                            if (humanAvatar.faceId != characterData.saveHumanAvatar.faceId)
                            {
                                _characterLoader.CreateHumanFaceForEquipMenu(target, characterData.saveHumanAvatar.faceId);
                                updateFace = false;
                            }
						}
					}

					bool isChangedTop;

					// A slot marked for update but with no id falls back to the inner top and is
					// compared against the default color. For example, a removed top with
					// innerTopId 12 rebuilds when the current top isn't 12 or isn't
					// default-colored.
					if (updateData.update && avatarId == 0)
					{
						avatarId = characterData.innerTopId;
						if (humanAvatar.topId != avatarId || IsSubColorChanged(humanAvatar.topSubColors, CharacterCustom.ColorsDefaultColor))
						{
							isChangedTop = true;
						}
						else
						{
							isChangedTop = false;
						}
					}
					else
					{
						if (humanAvatar.topId != avatarId || IsSubColorChanged(humanAvatar.topSubColors, updateData.dyeingColors))
						{
							isChangedTop = true;
						}
						else
						{
							isChangedTop = false;
						}
					}

					if (isChangedTop)
					{
						// The current topSubColors are passed, not the new dyeing colors.
						// UpdateHumanAvatarData writes the new colors afterwards.
						_characterLoader.CreateHumanArmorForEquipMenu(target, avatarId, BodyPartsType.Top, humanAvatar.topSubColors);
					}
					break;
				case EquipsIndex.Bottom:
					bool isChangedBottom;

					// Same inner-wear fallback as Top, using innerBottomId, without any hair or
					// face handling.
					if (updateData.update && avatarId == 0)
					{
						avatarId = characterData.innerBottomId;
						if (humanAvatar.bottomId != avatarId || IsSubColorChanged(humanAvatar.bottomSubColors, CharacterCustom.ColorsDefaultColor))
						{
							isChangedBottom = true;
						}
						else
						{
							isChangedBottom = false;
						}
					}
					else
					{
						if (humanAvatar.bottomId != avatarId || IsSubColorChanged(humanAvatar.bottomSubColors, updateData.dyeingColors))
						{
							isChangedBottom = true;
						}
						else
						{
							isChangedBottom = false;
						}
					}

					if (isChangedBottom)
					{
						_characterLoader.CreateHumanArmorForEquipMenu(target, avatarId, BodyPartsType.Bottom, humanAvatar.bottomSubColors);
					}
					break;
				case EquipsIndex.Accessory1:
				case EquipsIndex.Accessory2:
				case EquipsIndex.Accessory3:
					// Subtracting 5 maps Accessory1 to Accessory3 onto accessories[0] to [2], so
					// Accessory1 must be 5 in EquipsIndex.
					int index = (int)equipIndex - 5;

					AvatarAccessoryInfo accessoryInfo = humanAvatar.accessories[index];

					// Like the weapons, an accessory is rebuilt when its id, colors, position,
					// rotation or scale differ.
					if (accessoryInfo.id != avatarId || IsSubColorChanged(accessoryInfo.subColors, updateData.dyeingColors)
						|| accessoryInfo.position != updateData.accessoryPosition || accessoryInfo.rotation != updateData.accessoryRotation || accessoryInfo.scale != updateData.accessoryScale)
					{
						_characterLoader.CreateAccessoryForEquipMenu(target, avatarId, index, accessoryInfo.subColors, updateData.accessoryPosition, updateData.accessoryRotation, updateData.accessoryScale);
					}
					break;
			}
		}

		/// <summary>
		/// Writes one slot's merged result into both avatar data objects, following the same
		/// category branches as UpdateModel. Unlike UpdateModel it always writes, even when nothing
		/// changed. The ref flags hold hair and face choices from Head until Top.
		/// </summary>
		private void UpdateHumanAvatarData(EquipsIndex equipIndex, HumanAvatarData targetHumanAvatar, HumanAvatarData saveHumanAvatar, CharacterData characterData, ref UpdateAvatarData updateData, ref bool updateHair, ref bool updateFace)
		{
			if (updateData.update != true)
			{
				// This zeroes the id in the caller's entry, which the later branches read.
				updateData.avatarId = 0;
			}

			switch (equipIndex)
			{
				case EquipsIndex.MainWeapon:
					if (updateData.category == AvatarDataCategory.Weapon)
					{
						saveHumanAvatar.rightHandId = 0;
						targetHumanAvatar.rightHandId = 0;

						UpdateWeapon(saveHumanAvatar.mainWeapon, ref updateData);
						UpdateWeapon(targetHumanAvatar.mainWeapon, ref updateData);
					}
					else if (updateData.category == AvatarDataCategory.Armor)
					{
						saveHumanAvatar.mainWeapon.id = 0;
						targetHumanAvatar.mainWeapon.id = 0;

						UpdateRightHand(saveHumanAvatar, ref updateData);
						UpdateRightHand(targetHumanAvatar, ref updateData);
					}
					else 
					{
						saveHumanAvatar.rightHandId = 0;
						targetHumanAvatar.rightHandId = 0;

						saveHumanAvatar.mainWeapon.id = 0;
						targetHumanAvatar.mainWeapon.id = 0;
					}
					break;
				case EquipsIndex.SubWeapon:
					if (updateData.category == AvatarDataCategory.Weapon)
					{
						saveHumanAvatar.leftHandId = 0;
						targetHumanAvatar.leftHandId = 0;

						UpdateWeapon(saveHumanAvatar.subWeapon, ref updateData);
						UpdateWeapon(targetHumanAvatar.subWeapon, ref updateData);
					}
					else if (updateData.category == AvatarDataCategory.Armor)
					{
						saveHumanAvatar.subWeapon.id = 0;
						targetHumanAvatar.subWeapon.id = 0;

						UpdateLeftHand(saveHumanAvatar, ref updateData);
						UpdateLeftHand(targetHumanAvatar, ref updateData);
					}
					else
					{
						saveHumanAvatar.leftHandId = 0;
						targetHumanAvatar.leftHandId = 0;

						saveHumanAvatar.subWeapon.id = 0;
						targetHumanAvatar.subWeapon.id = 0;
					}
					break;
				case EquipsIndex.Head:
					if (updateHair)
					{
						// Head clears the hair ids only for HalfHelm or FullFace with a real id.
						// Otherwise it copies them from the character's saveHumanAvatar. Resetting
						// updateHair keeps Top from copying them back.
						if (updateData.avatarId != 0 && (updateData.nextArmorType == ArmorType.HalfHelm || updateData.nextArmorType == ArmorType.FullFace))
						{
							saveHumanAvatar.hairId = 0;
							targetHumanAvatar.hairId = 0;

							saveHumanAvatar.frontHairId = 0;
							targetHumanAvatar.frontHairId = 0;

							saveHumanAvatar.backHairId = 0;
							targetHumanAvatar.backHairId = 0;

							saveHumanAvatar.addHairId = 0;
							targetHumanAvatar.addHairId = 0;

							updateHair = false;
						}
						else
						{
							saveHumanAvatar.hairId = characterData.saveHumanAvatar.hairId;
							targetHumanAvatar.hairId = characterData.saveHumanAvatar.hairId;

							saveHumanAvatar.frontHairId = characterData.saveHumanAvatar.frontHairId;
							targetHumanAvatar.frontHairId = characterData.saveHumanAvatar.frontHairId;

							saveHumanAvatar.backHairId = characterData.saveHumanAvatar.backHairId;
							targetHumanAvatar.backHairId = characterData.saveHumanAvatar.backHairId;

							saveHumanAvatar.addHairId = characterData.saveHumanAvatar.addHairId;
							targetHumanAvatar.addHairId = characterData.saveHumanAvatar.addHairId;
						}
					}

					if (updateFace)
					{
						// Only a FullFace head with a real id hides the face; every other case
						// restores the saved face id.
						if (updateData.avatarId != 0 && updateData.nextArmorType == ArmorType.FullFace)
						{
							saveHumanAvatar.faceId = 0;
							targetHumanAvatar.faceId = 0;

							updateFace = false;
						}
						else 
						{
							saveHumanAvatar.faceId = characterData.saveHumanAvatar.faceId;
							targetHumanAvatar.faceId = characterData.saveHumanAvatar.faceId;
						}
					}

					// As in the model pass, head armor and a head accessory exclude each other;
					// the unused one gets id 0.
					if (updateData.category == AvatarDataCategory.Armor)
					{
						saveHumanAvatar.headAccessory.id = 0;
						targetHumanAvatar.headAccessory.id = 0;

						UpdateHead(saveHumanAvatar, ref updateData);
						UpdateHead(targetHumanAvatar, ref updateData);
					}
					else if (updateData.category == AvatarDataCategory.Accessory)
					{
						saveHumanAvatar.headId = 0;
						targetHumanAvatar.headId = 0;

						UpdateAccessory(saveHumanAvatar.headAccessory, ref updateData);
						UpdateAccessory(targetHumanAvatar.headAccessory, ref updateData);
					}
					else 
					{
						saveHumanAvatar.headAccessory.id = 0;
						targetHumanAvatar.headAccessory.id = 0;

						saveHumanAvatar.headId = 0;
						targetHumanAvatar.headId = 0;
					}
					break;
				case EquipsIndex.Top:
					if (updateHair)
					{
						// Top clears the hair for FullSet or Suits, unless Head has already
						// decided about hair.
						if (updateData.avatarId != 0 && (updateData.nextArmorType == ArmorType.FullSet || updateData.nextArmorType == ArmorType.Suits))
						{
							saveHumanAvatar.hairId = 0;
							targetHumanAvatar.hairId = 0;

							saveHumanAvatar.frontHairId = 0;
							targetHumanAvatar.frontHairId = 0;

							saveHumanAvatar.backHairId = 0;
							targetHumanAvatar.backHairId = 0;

							saveHumanAvatar.addHairId = 0;
							targetHumanAvatar.addHairId = 0;

							updateHair = false;
						}
						else
						{
							saveHumanAvatar.hairId = characterData.saveHumanAvatar.hairId;
							targetHumanAvatar.hairId = characterData.saveHumanAvatar.hairId;

							saveHumanAvatar.frontHairId = characterData.saveHumanAvatar.frontHairId;
							targetHumanAvatar.frontHairId = characterData.saveHumanAvatar.frontHairId;

							saveHumanAvatar.backHairId = characterData.saveHumanAvatar.backHairId;
							targetHumanAvatar.backHairId = characterData.saveHumanAvatar.backHairId;

							saveHumanAvatar.addHairId = characterData.saveHumanAvatar.addHairId;
							targetHumanAvatar.addHairId = characterData.saveHumanAvatar.addHairId;
						}
					}

					if (updateFace)
					{
						if (updateData.avatarId != 0 && updateData.nextArmorType == ArmorType.Suits)
						{
							saveHumanAvatar.faceId = 0;
							targetHumanAvatar.faceId = 0;

							updateFace = false;
						}
						else 
						{
							saveHumanAvatar.faceId = characterData.saveHumanAvatar.faceId;
							targetHumanAvatar.faceId = characterData.saveHumanAvatar.faceId;
						}
					}

					// The inner top id replaces an empty top that is marked for update.
					// ClearColorCustomize runs first, so the colors UpdateTop copies are the ones
					// it leaves.
					if (updateData.update && updateData.avatarId == 0)
					{
						updateData.avatarId = characterData.innerTopId;
						updateData.ClearColorCustomize();
					}

					UpdateTop(saveHumanAvatar, ref updateData);
					UpdateTop(targetHumanAvatar, ref updateData);
					break;
				case EquipsIndex.Bottom:
					if (updateData.update && updateData.avatarId == 0)
					{
						updateData.avatarId = characterData.innerBottomId;
						updateData.ClearColorCustomize();
					}

					UpdateBottom(saveHumanAvatar, ref updateData);
					UpdateBottom(targetHumanAvatar, ref updateData);
					break;
				case EquipsIndex.Accessory1:
				case EquipsIndex.Accessory2:
				case EquipsIndex.Accessory3:
					// The same offset of 5 as in UpdateModel picks the accessories entry.
					int index = (int)equipIndex - 5;

					UpdateAccessory(saveHumanAvatar.accessories[index], ref updateData);
					UpdateAccessory(targetHumanAvatar.accessories[index], ref updateData);
					break;
			}
		}

		/// <summary>
		/// Copies the id and as many dyeing colors as the destination holds. The loop is bounded by
		/// topSubColors, so dyeingColors must be at least that long.
		/// </summary>
		private void UpdateTop(HumanAvatarData humanAvatar, ref UpdateAvatarData updateData)
		{
			humanAvatar.topId = updateData.avatarId;

			for (int i = 0; i < humanAvatar.topSubColors.Length; i++)
			{
				humanAvatar.topSubColors[i] = updateData.dyeingColors[i];
			}
		}

		/// <summary>
		/// Same copy as UpdateTop, for the bottom id and colors.
		/// </summary>
		private void UpdateBottom(HumanAvatarData humanAvatar, ref UpdateAvatarData updateData)
		{
			humanAvatar.bottomId = updateData.avatarId;

			for (int i = 0; i < humanAvatar.bottomSubColors.Length; i++)
			{
				humanAvatar.bottomSubColors[i] = updateData.dyeingColors[i];
			}
		}

		/// <summary>
		/// Same copy, for the head armor id and colors.
		/// </summary>
		private void UpdateHead(HumanAvatarData humanAvatar, ref UpdateAvatarData updateData)
		{
			humanAvatar.headId = updateData.avatarId;

			for (int i = 0; i < humanAvatar.headSubColors.Length; i++)
			{
				humanAvatar.headSubColors[i] = updateData.dyeingColors[i];
			}
		}

		/// <summary>
		/// Same copy, for the right-hand armor.
		/// </summary>
		private void UpdateRightHand(HumanAvatarData humanAvatar, ref UpdateAvatarData updateData)
		{
			humanAvatar.rightHandId = updateData.avatarId;

			for (int i = 0; i < humanAvatar.rightHandSubColors.Length; i++)
			{
				humanAvatar.rightHandSubColors[i] = updateData.dyeingColors[i];
			}
		}

		/// <summary>
		/// Same copy, for the left-hand armor.
		/// </summary>
		private void UpdateLeftHand(HumanAvatarData humanAvatar, ref UpdateAvatarData updateData)
		{
			humanAvatar.leftHandId = updateData.avatarId;

			for (int i = 0; i < humanAvatar.leftHandSubColors.Length; i++)
			{
				humanAvatar.leftHandSubColors[i] = updateData.dyeingColors[i];
			}
		}

		/// <summary>
		/// Writes id, colors, sheathe transform and customize into the weapon info, and sets mirror
		/// to false.
		/// </summary>
		private void UpdateWeapon(AvatarWeaponInfo info, ref UpdateAvatarData updateData)
		{
			info.id = updateData.avatarId;

			for (int i = 0; i < info.subColors.Length; i++)
			{
				info.subColors[i] = updateData.dyeingColors[i];
			}

			info.sheathePosition = updateData.accessoryPosition;
			info.sheatheRotation = updateData.accessoryRotation;
			info.sheatheScale = updateData.accessoryScale;
			info.mirror = false;
			info.customize = updateData.customize;
		}

		/// <summary>
		/// Same as UpdateWeapon for an accessory, using position, rotation and scale instead of
		/// sheathe values.
		/// </summary>
		private void UpdateAccessory(AvatarAccessoryInfo info, ref UpdateAvatarData updateData)
		{
			info.id = updateData.avatarId;

			for (int i = 0; i < info.subColors.Length; i++)
			{
				info.subColors[i] = updateData.dyeingColors[i];
			}

			info.position = updateData.accessoryPosition;
			info.rotation = updateData.accessoryRotation;
			info.scale = updateData.accessoryScale;
			info.mirror = false;
			info.customize = updateData.customize;
		}

		/// <summary>
		/// Compares colors channel by channel over the shorter array only. For example, three
		/// current colors against two new ones checks just the first two. Two empty arrays count as
		/// unchanged.
		/// </summary>
		private bool IsSubColorChanged(Color32[] subColors, Color32[] colors)
		{
			int count = Mathf.Min(colors.Length, subColors.Length);

			for (int i = 0; i < count; i++)
			{
				if (subColors[i].r != colors[i].r ||
					subColors[i].g != colors[i].g ||
					subColors[i].b != colors[i].b ||
					subColors[i].a != colors[i].a)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Reports a change when any entry differs from the one given color. An empty array counts
		/// as unchanged.
		/// </summary>
		private bool IsSubColorChanged(Color32[] subColors, Color32 color)
		{
			int count = subColors.Length;

			for (int i = 0; i < count; i++)
			{
				if (subColors[i].r != color.r ||
					subColors[i].g != color.g ||
					subColors[i].b != color.b ||
					subColors[i].a != color.a)
				{
					return true;
				}
			}

			return false;
		}

	}
}
