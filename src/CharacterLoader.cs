/*
 * Turns avatar data into queued load commands. CreateCharacter chooses a path from the avatar
 * type, registers some characters with the shadow manager at once, and adds a command to a single
 * CommandContainer that this class advances only from Update. The equipment methods follow the
 * same pattern, with id 0 meaning no item. The private builders then queue nothing and return
 * false, while the equip-menu methods remove the part immediately. Destroy stops every queued
 * command before unloading the enemy cache.
 */
using UnityEngine;

namespace Briletro
{
    public class CharacterLoader
    {
        private CharacterShadowManager _shadowManager = null;
        private MapManager _mapManager = null;
        private MasterDatas _masterDatas = null;
        private SaveData _saveData = null;

        /// <summary>
        /// Emptied by ClearCache, and so by Destroy; this class itself only unloads it.
        /// </summary>
        public ResourceCache enemyCache = new ResourceCache();

        private CommandContainer _commandContainer = new CommandContainer();

        public CharacterLoader(CharacterShadowManager shadowManager, MapManager mapManager, MasterDatas masterDatas, SaveData saveData)
        {
            _shadowManager = shadowManager;
            _mapManager = mapManager;
            _masterDatas = masterDatas;
            _saveData = saveData;
        }

        public void Destroy()
        {
            // Commands are removed first, so no queued command remains when the cache is unloaded.
            StopAll();
            ClearCache();
        }

        public void Update()
        {
            // This is the only place where this class advances the commands it has queued.
            _commandContainer.Update();
        }

        public int GetRunCount()
        {
            return _commandContainer.GetRunCount();
        }

        // ロードを全停止
        public void StopAll()
        {
            _commandContainer.RemoveAll();
        }

        // キャッシュの消去
        public void ClearCache()
        {
            enemyCache.UnloadAll();
        }

        public void CreateCharacter(Character chara, ICharacterAvatarData avatarData, CharacterManager characterManager)
        {
            // Stored before dispatch because every Create helper reads the data back through
            // chara.avatarData. A type missing from the switch keeps the data but queues nothing.
            // Enemies are queued directly, with no shadow registration here.
            chara.avatarData = avatarData;

            switch (avatarData.GetAvatarType())
            {
                case CharacterAvatarType.Human:
                    CreateHuman(chara, characterManager);
                    break;
                case CharacterAvatarType.Coordinate:
                    CreateCoordinate(chara, characterManager);
                    break;
                case CharacterAvatarType.Npc:
                    CreateNpc(chara);
                    break;
                case CharacterAvatarType.Gimmick:
                    CreateGimmick(chara);
                    break;
                case CharacterAvatarType.Enemy:
                    var cmd = new LoadEnemyCommand(chara, this, _shadowManager, _mapManager, _masterDatas, _saveData);
                    _commandContainer.Add(cmd);
                    break;
            }
        }

        /// <summary>
        /// Shared builder behind the weapon entry points. Returning true only means a
        /// LoadWeaponCommand was queued, not that the load has finished.
        /// </summary>
        private bool CreateWeapon(Character chara, int id, int weaponIndex, bool attach, Color32[] dyeingColors, Vector3 weaponSheathePos, Vector3 weaponSheatheRot, Vector3 weaponSheatheScale)
        {
            if (id == 0)
            {
                return false;
            }

            var cmd = new LoadWeaponCommand(chara, id, weaponIndex, attach, dyeingColors, weaponSheathePos, weaponSheatheRot, weaponSheatheScale, this, _masterDatas);
            _commandContainer.Add(cmd);

            return true;
        }

        // AvatarWeaponInfoのデータはそのままで
        // weaponIndex : 誰の武器を設定する場合でもLoadCharacter()内で定義している「0 or 1」で指定すること
        public bool CreateWeapon(Character chara, int weaponIndex, bool attach, AvatarWeaponInfo info)
        {
            // Forwards the info's id, dye colors and sheathe transform unchanged, so an info with
            // id 0 returns false without queuing anything.
            return CreateWeapon(chara, info.id, weaponIndex, attach, info.subColors, info.sheathePosition, info.sheatheRotation, info.sheatheScale);
        }

        // 個別指定すべてなし前提依頼用
        // 染色値はマスターデータの指定のみ適応
        // weaponIndex : 誰の武器を設定する場合でもLoadCharacter()内で定義している「0 or 1」で指定すること
        public bool CreateWeaponForCutscene(Character chara, int id, int weaponIndex, bool attach)
        {
            // A missing master record does not stop the load: as long as id is not 0, the weapon
            // is still queued with the default dye colors below.
            var weaponData = _masterDatas.masterAvatarWeaponData.GetById(id);

            // 染色情報を使わないのでデフォルトで作っておく
            var dyeingColors = new Color32[2];
            // Palette colors replace the default slots in order. One sub color id recolors only
            // slot 0, and a third id is ignored. An id missing from the palette leaves its slot at
            // (255, 255, 255, 0).
            for (var i = 0; i < dyeingColors.Length; i++)
            {
                dyeingColors[i] = CharacterCustom.ColorsDefaultColor;
            }

            if (weaponData != null)
            {
                var colorIds = weaponData.subColorIds;
                if (colorIds != null)
                {
                    var len = Mathf.Min(colorIds.Length, dyeingColors.Length);
                    for (var i = 0; i < len; i++)
                    {
                        var colorData = _masterDatas.masterColorPaletteData.GetById(colorIds[i]);
                        if (colorData != null)
                        {
                            dyeingColors[i] = colorData.color;
                        }
                    }
                }
            }

            // Cutscene weapons get a zero sheathe offset and rotation with unit scale.
            return CreateWeapon(chara, id, weaponIndex, attach, dyeingColors, Vector3.zero, Vector3.zero, Vector3.one);
        }

        // 必要な情報をすべて引数にとる装備メニュー用
        // weaponIndex : 誰の武器を設定する場合でもLoadCharacter()内で定義している「0 or 1」で指定すること
        public void CreateWeaponForEquipMenu(Character chara, int id, int weaponIndex, Color32[] dyeingColors, Vector3 weaponSheathePos, Vector3 weaponSheatheRot, Vector3 weaponSheatheScale)
        {
            // Here id 0 removes the weapon in this slot right away, whereas a non-zero id only
            // queues a load.
            if (id == 0)
            {
                CharacterLoaderUtil.RemoveWeapon(chara, weaponIndex);
                return;
            }

            // Equip-menu weapons are always queued with attach set to false.
            var cmd = new LoadEquipMenuWeaponCommand(chara, id, weaponIndex, false, dyeingColors, weaponSheathePos, weaponSheatheRot, weaponSheatheScale, this, _masterDatas);
            _commandContainer.Add(cmd);
        }

        private bool CreateAccessory(Character chara, int id, int accessoryIndex, Color32[] dyeingColors, Vector3 accePos, Vector3 acceRot, Vector3 acceScale)
        {
            if (id == 0)
            {
                return false;
            }

            var cmd = new LoadAccessoryCommand(chara, id, accessoryIndex, dyeingColors, accePos, acceRot, acceScale, this, _masterDatas);
            _commandContainer.Add(cmd);

            return true;
        }

        // AvatarAccessoryInfoのデータはそのままで
        // accessoryIndex : 誰のアクセサリを設定する場合でもLoadCharacter()内で定義している「0 or 1」で指定すること
        public bool CreateAccessory(Character chara, int accessoryIndex, AvatarAccessoryInfo info)
        {
            // Same pass-through as the weapon overload: the info is forwarded as it is, and id 0
            // returns false.
            return CreateAccessory(chara, info.id, accessoryIndex, info.subColors, info.position, info.rotation, info.scale);
        }

        // 個別指定すべてなし前提依頼用
        // 染色値はマスターデータの指定のみ適応
        public bool CreateAccessoryForCutscene(Character chara, int id, int accessoryIndex)
        {
            // Mirrors CreateWeaponForCutscene but reads the accessory master record. A missing
            // record still queues the accessory with default dyes, a zero offset and rotation, and
            // unit scale.
            var accessoryData = _masterDatas.masterAvatarAccessoryData.GetById(id);

            // 染色情報を使わないのでデフォルトで作っておく
            var dyeingColors = new Color32[2];
            for (var i = 0; i < dyeingColors.Length; i++)
            {
                dyeingColors[i] = CharacterCustom.ColorsDefaultColor;
            }

            if (accessoryData != null)
            {
                var colorIds = accessoryData.subColorIds;
                if (colorIds != null)
                {
                    var len = Mathf.Min(colorIds.Length, dyeingColors.Length);
                    for (var i = 0; i < len; i++)
                    {
                        var colorData = _masterDatas.masterColorPaletteData.GetById(colorIds[i]);
                        if (colorData != null)
                        {
                            dyeingColors[i] = colorData.color;
                        }
                    }
                }
            }

            return CreateAccessory(chara, id, accessoryIndex, dyeingColors, Vector3.zero, Vector3.zero, Vector3.one);
        }

        // 必要な情報をすべて引数にとる装備メニュー用
        // accessoryIndex : 誰のアクセサリを設定する場合でもLoadCharacter()内で定義している「0 or 1」で指定すること
        public void CreateAccessoryForEquipMenu(Character chara, int id, int accessoryIndex, Color32[] dyeingColors, Vector3 accePos, Vector3 acceRot, Vector3 acceScale)
        {
            if (id == 0)
            {
                // Removal happens at once; a non-zero id below only queues the load.
                CharacterLoaderUtil.RemoveAccessory(chara, accessoryIndex);
                return;
            }

            var cmd = new LoadEquipMenuAccessoryCommand(chara, id, accessoryIndex, dyeingColors, accePos, acceRot, acceScale, this, _masterDatas);
            _commandContainer.Add(cmd);
        }

        public void CreateHumanArmorForEquipMenu(Character chara, int id, BodyPartsType partsType, Color32[] dyeingColors)
        {
            if (id == 0)
            {
                // Armor, hair and face share this removal path, keyed by part type. It reads
                // chara.modelObject.humanModelCustom, so it expects the character to already have
                // a human model.
                CharacterLoaderUtil.RemovePartsForHuman(partsType, chara.avatarData.GetHumanAvatar(), chara.modelObject.humanModelCustom, chara.modelObject);
                return;
            }

            var cmd = new LoadEquipMenuHumanArmorCommand(chara, id, partsType, dyeingColors, this, _masterDatas);
            _commandContainer.Add(cmd);
        }

        public void CreateHumanHairForEquipMenu(Character chara, int id, BodyPartsType partsType)
        {
            if (id == 0)
            {
                CharacterLoaderUtil.RemovePartsForHuman(partsType, chara.avatarData.GetHumanAvatar(), chara.modelObject.humanModelCustom, chara.modelObject);
                return;
            }

            var cmd = new LoadEquipMenuHumanHairCommand(chara, id, partsType, this, _masterDatas);
            _commandContainer.Add(cmd);
        }

        public void CreateHumanFaceForEquipMenu(Character chara, int id)
        {
            if (id == 0)
            {
                CharacterLoaderUtil.RemovePartsForHuman(BodyPartsType.Face, chara.avatarData.GetHumanAvatar(), chara.modelObject.humanModelCustom, chara.modelObject);
                return;
            }

            var cmd = new LoadEquipMenuHumanFaceCommand(chara, id, this, _masterDatas);
            _commandContainer.Add(cmd);
        }

        public void CreateHumanHeadAccessoryForEquipMenu(Character chara, int id, Color32[] dyeingColors, Vector3 accePos, Vector3 acceRot, Vector3 acceScale)
        {
            if (id == 0)
            {
                CharacterLoaderUtil.RemoveHeadAccessory(chara);
                return;
            }

            // This is the only equip-menu command here that also receives the save data.
            var cmd = new LoadEquipMenuHumanHeadAccessoryCommand(chara, id, dyeingColors, accePos, acceRot, acceScale, this, _masterDatas, _saveData);
            _commandContainer.Add(cmd);
        }

        private void CreateHuman(Character chara, CharacterManager characterManager)
        {
            // ライド中の場合、先にライド相手を生成する
            if (chara.IsRideAttached())
            {
                // When the ridden pet is found, a single combined command loads rider and pet, and
                // the method returns before the shadow registration below. If the pet is not
                // found, the character loads as a plain human. Both paths pass empty skeleton and
                // motion paths.
                var mobChara = characterManager.GetPetById(chara.rideController.GetRideMobCharacterId());
                if (mobChara != null)
                {
                    var newCmd3 = new LoadHumanAndRideCommand(chara, mobChara, chara.avatarData.GetHumanAvatar(), string.Empty, string.Empty, this, _mapManager, _masterDatas, _saveData);
                    _commandContainer.Add(newCmd3);
                    return;
                }
            }

            _shadowManager.AddTwoLegsCharacter(chara);

            var newCmd = new LoadHumanCommand(chara, chara.avatarData.GetHumanAvatar(), string.Empty, string.Empty, this, _mapManager, _masterDatas, _saveData);
            _commandContainer.Add(newCmd);
        }

        private void CreateCoordinate(Character chara, CharacterManager characterManager)
        {
            // Pets branch off first. For other characters, the coordinate chooses between a human
            // model registered as two-legged and an actor model registered as one-legged.
            var coordinate = chara.avatarData.GetCoordinate();

            if (chara.IsPet)
            {
                // If parentChara.IsMy is true, the target handed to the ride command is the
                // partner; otherwise it is the player. If the parent is not found, both are passed
                // as null. Pets get no shadow registration here.
                var parentChara = characterManager.GetUserById(chara.parentCharacterId);
                Character parentTarget = null;

                if (parentChara != null)
                {
                    if (parentChara.IsMy)
                    {
                        parentTarget = characterManager.GetUserById(_saveData.GetPartner().id);
                    }
                    else
                    {
                        parentTarget = characterManager.GetUserById(_saveData.GetPlayer().id);
                    }
                }

                var newCmd = new LoadRideActorCommand(chara, parentChara, parentTarget, coordinate.modelPath, coordinate.texturePath, coordinate.utilityTexturePath, coordinate.motionPath, this, _masterDatas, _saveData);
                _commandContainer.Add(newCmd);
                return;
            }

            if (coordinate.IsHuman())
            {
                _shadowManager.AddTwoLegsCharacter(chara);

                // With isNpcPcModel set, the human loads with empty skeleton and motion paths
                // instead of the coordinate's.
                if (chara.isNpcPcModel)
                {
                    var newCmd = new LoadHumanCommand(chara, chara.avatarData.GetHumanAvatar(), string.Empty, string.Empty, this, _mapManager, _masterDatas, _saveData);
                    _commandContainer.Add(newCmd);
                    return;
                }

                var newCmd2 = new LoadHumanCommand(chara, chara.avatarData.GetHumanAvatar(), coordinate.skeletonPath, coordinate.motionPath, this, _mapManager, _masterDatas, _saveData);
                _commandContainer.Add(newCmd2);
            }
            else
            {
                _shadowManager.AddOneLegCharacter(chara);

                var newCmd = new LoadActorCommand(chara, coordinate.modelPath, coordinate.texturePath, coordinate.utilityTexturePath, coordinate.motionPath, this, _masterDatas, _saveData);
                _commandContainer.Add(newCmd);
            }
        }

        private void CreateNpc(Character chara)
        {
            // Same branching as the non-pet part of CreateCoordinate. The coordinate must not be
            // null, because IsHuman is called on it directly.
            var coordinate = chara.avatarData.GetCoordinate();

            if (coordinate.IsHuman())
            {
                _shadowManager.AddTwoLegsCharacter(chara);

                if (chara.isNpcPcModel)
                {
                    var newCmd = new LoadHumanCommand(chara, chara.avatarData.GetHumanAvatar(), string.Empty, string.Empty, this, _mapManager, _masterDatas, _saveData);
                    _commandContainer.Add(newCmd);
                    return;
                }

                var newCmd2 = new LoadHumanCommand(chara, chara.avatarData.GetHumanAvatar(), coordinate.skeletonPath, coordinate.motionPath, this, _mapManager, _masterDatas, _saveData);
                _commandContainer.Add(newCmd2);
            }
            else
            {
                _shadowManager.AddOneLegCharacter(chara);

                var newCmd = new LoadActorCommand(chara, coordinate.modelPath, coordinate.texturePath, coordinate.utilityTexturePath, coordinate.motionPath, this, _masterDatas, _saveData);
                _commandContainer.Add(newCmd);
            }
        }

        private void CreateGimmick(Character chara)
        {
            // Expects a CharacterGimmickAvatarData: for any other type the as cast yields null,
            // and reading modelPath then throws. Gimmicks are queued without any shadow
            // registration.
            var data = chara.avatarData as CharacterGimmickAvatarData;
            var newCmd = new LoadModelCategoryCommand(chara, data.modelPath, data.modelCategory);
            _commandContainer.Add(newCmd);
        }
    }
}
