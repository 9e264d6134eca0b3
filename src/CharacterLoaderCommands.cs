/*
 * Defines frame-driven load commands that fetch a character's model, texture, physics bone, motion
 * and effect resources through ResourceManager, then build or change parts of that character. Most
 * commands' Start resolves master data into a file-name array and advances a step counter. Update
 * is called repeatedly: it loads one slot at a time, returns while a resource is not ready, and
 * resumes at the same slot on the next call. Once all slots are ready it calls Apply and then
 * Stop. Stop unloads resources only while a command is still in a loading step, so after Apply
 * they remain with the built models or the character loader's enemyCache. The enemy and rider
 * commands wrap inner commands and drive them from their own Update or readiness check, and the
 * equip-menu subclasses change lighting flags around the base Apply.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// Loads a single accessory onto a character that is already being built. Start turns the
	/// accessory id into file names, Update waits for the model and loads the slots, and Apply
	/// attaches the accessory with the given dye colours and position, rotation and scale offsets.
	/// </summary>
	public class LoadAccessoryCommand : ICommand
	{
		protected Character _chara;
		private string[] _filenames;
		private IResource[] _resources;
		/// <summary>
		/// Cursor for the next slot to load. It persists across Update calls, so a call that
		/// returns early resumes at this same slot.
		/// </summary>
		private int _resourceCount;
		/// <summary>
		/// Progress marker: 0 means Start found no accessory data, 1 waits for the character model,
		/// 2 loads resources and 3 applies. Stop unloads only at 2.
		/// </summary>
		private int _step;
		private int _accessoryId;
		private int _accessoryIndex;
		private AvatarAccessoryData _acceData;
		private Color32[] _dyeingColors;
		private Vector3 _accePos, _acceRot, _acceScale;
		private CharacterLoader _characterLoader;
		private MasterDatas _masterDatas;

		/// <summary>
		/// Slot order shared by _filenames and _resources. Apply reads the loaded resources back by
		/// these positions.
		/// </summary>
		enum ResIndex
		{
			Mesh,
			Tex,
			UtilTex,
			PhysicsBone,
			Motion,
		}

		public LoadAccessoryCommand(Character chara,
										int id,
										int accessoryIndex,
										Color32[] dyeingColors,
										Vector3 accePos,
										Vector3 acceRot,
										Vector3 acceScale,
										CharacterLoader characterLoader,
										MasterDatas masterDatas)
		{
			_chara = chara;
			_accessoryId = id;
			_accessoryIndex = accessoryIndex;
			_dyeingColors = dyeingColors;
			_accePos = accePos;
			_acceRot = acceRot;
			_acceScale = acceScale;
			_characterLoader = characterLoader;
			_masterDatas = masterDatas;
		}

		public override void Start()
		{
			base.Start();
			// If the id is unknown, _step stays 0 and the next Update simply stops the command.
			_acceData = _masterDatas.masterAvatarAccessoryData.GetById(_accessoryId);
			if (_acceData == null) return; //指定されたアクセサリー idが存在しない
      // One slot per ResIndex member. Mesh and texture are always filled, while the other slots
      // stay null unless the master data enables them, and Update skips null slots.
      _filenames = new string[5];
			_resources = new IResource[_filenames.Length];
			_acceData.GetFullPath(out _filenames[(int)ResIndex.Mesh], out _filenames[(int)ResIndex.Tex]);
			if (_acceData.HasUtilityTexture()) _acceData.GetUtilityTexturePath(out _filenames[(int)ResIndex.UtilTex]);
			if (_acceData.IsPhysicsBoneEnabled()) _acceData.GetPhysicsBonePath(out _filenames[(int)ResIndex.PhysicsBone]);
			if (_acceData.HasMotion()) _acceData.GetMotionPath(out _filenames[(int)ResIndex.Motion]);
      _step++;
		}

		public override void Stop()
		{
			base.Stop();
			if(_step == 2) {
				foreach(var res in _resources) {
					ResourceManager.UnloadImmidiate(res);
				}
			}
		}

		public override void Update()
		{
			if(_step == 0) {//アクセサリー idがそんざいしなかった
				Stop();
				return;
			}

			// Step 1 keeps waiting, call after call, until the model is ready. It gives up only if
			// the character is gone.
			if(_step == 1) {
        if(Character.IsNullOrDestroy(_chara)) {
          Stop();
          return;
        }
				if(!_chara.IsModelReady()) return;
        _step++;
			}

			if(_step == 2) {
				while(_resourceCount < _filenames.Length) {
					if(_filenames[_resourceCount] != null) {
						// Load is issued once per slot. Later calls only poll IsReady on the same
						// resource.
						if(_resources[_resourceCount] == null) {
							_resources[_resourceCount] = ResourceManager.Load(_filenames[_resourceCount]);
						}
						if(!_resources[_resourceCount].IsReady()) return;
					}
					_resourceCount++;


          if (Character.IsNullOrDestroy(_chara)) {
            Stop();
            return;
          }

          // Unlike step 1, a model that stops being ready during loading aborts the command
          // instead of waiting. Stop at step 2 then unloads whatever was loaded.
          if (!_chara.IsModelReady()) {
            Stop();
            return;
          }
        }
				_step++;
			}
			// Reached in the same Update that finished loading. _step stays 3, so the Stop call
			// after Apply leaves the resources loaded.
			if(_step == 3) {
				Apply();
				Stop();
			}
		}

		protected virtual void Apply()
		{
			var resMesh = _resources[(int)ResIndex.Mesh];
			var resTex = _resources[(int)ResIndex.Tex];
			var resUtilTex = _resources[(int)ResIndex.UtilTex];
			var resPhysicsBone = _resources[(int)ResIndex.PhysicsBone];
			var resMotion = _resources[(int)ResIndex.Motion];
			var resource = new ModelResource(resMesh, resTex, resUtilTex, resPhysicsBone, resMotion);
			var model = CharacterLoaderUtil.CreateAccessory(
						resource,
						resPhysicsBone,
						_accessoryIndex,
						_acceData,
						_chara.GetGender(),
						_acceData.IsDyeing(),
						_dyeingColors,
						_accePos,
						_acceRot,
						_acceScale,
						_chara);
			// Only the mesh goes into enemyCache, keyed by its file name, and only the physics
			// bone is unloaded here after CreateAccessory. The texture, utility texture and motion
			// slots are passed only through the ModelResource.
			if(resMesh != null) {
				_characterLoader.enemyCache.Add(_filenames[(int)ResIndex.Mesh], resMesh);
			}
			ResourceManager.UnloadImmidiate(resPhysicsBone);

			if(resMotion != null) {
				// Every clip in the motion resource is added to the accessory's animation. "idle1"
				// plays only when the character shows motion accessories.
				var anim = model.GetAnimation();
				
				var clips = resMotion.GetAllAsset();
				foreach (var clip in clips) {
					anim.AddClip(clip);
				}
				if(_chara.IsVisibleMotionAccessory()) {
					anim.Play("idle1");
				}
			}
		}
	}
	/// <summary>
	/// Loads a non-human actor model plus up to three accessories, loads its animation, and then
	/// builds the model. LoadEnemyCommand uses it for non-human coordinates and
	/// LoadHumanAndRideCommand uses it for pets.
	/// </summary>
	public class LoadActorCommand : ICommand
	{
		protected Character _chara;
		string[] _filenames;
		IResource[] _resources;
		int _resourceCount;

		/// <summary>
		/// Null when the avatar has no coordinate. LoadAnimationResource treats null and empty
		/// differently, so the distinction matters.
		/// </summary>
		string _motionPath;
		string _animGroupPath;
		/// <summary>
		/// Progress marker: 0 before Start, 1 loading files, 2 waiting for animation, 3 applying.
		/// Stop unloads only at 1 or 2.
		/// </summary>
		int _step;

		AvatarAccessoryData[] _acceDatas;
		private CharacterLoader _characterLoader;
		protected MasterDatas _masterDatas;
		private SaveData _saveData;

		/// <summary>
		/// Max marks the first accessory slot. Each accessory owns the next five slots in the order
		/// mesh, texture, utility texture, physics bone, motion.
		/// </summary>
		enum ResIndex
		{
			Mesh,
			Tex,
			UtilTex,
			Max,
		}
		public LoadActorCommand(Character chara,
										string modelPath,
										string texturePath,
										string utilityTexturePath,
										string motionPath,
										CharacterLoader characterLoader,
										MasterDatas masterDatas,
										SaveData saveData)
		{
			_chara = chara;
			// Example: motionPath "" with modelPath "abc" gives "animations/abc/", and motionPath
			// "def" gives "animations/def/". Both motionPath and utilityTexturePath must be
			// non-null because their Length is read.
			_motionPath = "animations/" + (motionPath.Length > 0 ? motionPath : modelPath) + "/";
			var coordinate = _chara.avatarData.GetCoordinate();
			if(coordinate != null) {
				_animGroupPath = coordinate.animationGroupPath;
			}
			// 18 = 3 actor slots + 3 accessories × 5 slots each.
			_filenames = new string[18];
			_resources = new IResource[_filenames.Length];
			_filenames[(int)ResIndex.Mesh] = "models/" + modelPath;
			_filenames[(int)ResIndex.Tex] = "models/" + texturePath;
			if(utilityTexturePath.Length > 0) {
				_filenames[(int)ResIndex.UtilTex] = "models/" + utilityTexturePath;
			}
			_characterLoader = characterLoader;
			_masterDatas = masterDatas;
			_saveData = saveData;
		}

		public override void Start()
		{
			base.Start();
			// Entry i holds the master data for accessory i of the human avatar, or null when that
			// id is unknown.
			_acceDatas = new AvatarAccessoryData[3];
			var coordinate = _chara.avatarData.GetCoordinate();
			if(coordinate != null) {
				var humanAvatar = _chara.avatarData.GetHumanAvatar();
				if (humanAvatar != null) {
					int index = 3; //Main,Texture,UtilityTexture
					for (int i = 0; i < humanAvatar.accessories.Length; i++) {
						var acceData = _masterDatas.masterAvatarAccessoryData.GetById(humanAvatar.accessories[i].id);
						if(acceData != null) {
							// C# evaluates arguments left to right, so the mesh path lands at
							// index and the texture at index+1. Every branch advances index by
							// exactly five per accessory, including missing parts and unknown ids,
							// so accessory i always starts at 3 + 5*i, the layout Apply reads
							// back.
							acceData.GetFullPath(out _filenames[index++], out _filenames[index++]);
							if(acceData.HasUtilityTexture()) {
								acceData.GetUtilityTexturePath(out _filenames[index++]);
							}
							else {
								index += 1;
							}
							if(acceData.IsPhysicsBoneEnabled()) {
								acceData.GetPhysicsBonePath(out _filenames[index++]);
							}
							else {
								index += 1;
							}
							if(acceData.HasMotion()) {
								acceData.GetMotionPath(out _filenames[index++]);
							}
							else {
								index += 1;
							}
						}
						else {
							// An unknown id still reserves its five slots, leaving them empty, and
							// its _acceDatas entry stays null.
							index += 5;
						}
						_acceDatas[i] = acceData;
					}
				}
			}
			_step++;
		}

		public override void Stop()
		{
			base.Stop();
			// Step 3 means Apply has run, so the resources now belong to the built models and are
			// not unloaded.
			if(_step == 1 || _step == 2) {
				foreach(var res in _resources) {
					ResourceManager.UnloadImmidiate(res);
				}
			}
		}

		public override void Update()
		{
			if(_step == 1) {
				// Uses the same resumable per-slot loop as the accessory command, but here only
				// the character's existence is checked and the model is not awaited.
				while(_resourceCount < _filenames.Length) {
					if(_filenames[_resourceCount] != null) {
						if(_resources[_resourceCount] == null) {
							_resources[_resourceCount] = ResourceManager.Load(_filenames[_resourceCount]);
						}
						if(!_resources[_resourceCount].IsReady()) return;
					}
					_resourceCount++;
					if(Character.IsNullOrDestroy(_chara)) {
						Stop();
						return;
					}
                }
				// Called once, after every file slot is ready. Step 2 then polls animation
				// readiness on each call.
				LoadAnimationResource();
				_step++;
			}

			if(_step == 2) {
				if(Character.IsNullOrDestroy(_chara)) {
					Stop();
					return;
				}
				if(!IsAnimationReady()) return;
				_step++;
			}
			if(_step == 3) {
				Apply();
				Stop();
			}
		}

		/// <summary>
		/// Sets the motion path and loads the common motion. A null group path reuses the motion
		/// path as the group and stores it, so Apply applies it. An empty path loads no group. Any
		/// other value loads "animations/&lt;group&gt;/".
		/// </summary>
		protected virtual void LoadAnimationResource()
		{
			//アニメーションデータを読みこみ
			_chara.SetMotionPath(_motionPath);

			_chara.animationResource.LoadCommonMotion(_motionPath);

			if(_animGroupPath == null) {
				_animGroupPath = _motionPath;
				_chara.animationResource.LoadAnimGroup(_animGroupPath);
			}
			else if(_animGroupPath.Length > 0) {
				_chara.animationResource.LoadAnimGroup("animations/" + _animGroupPath + "/");
			}
		}
		/// <summary>
		/// Overridable readiness check that step 2 polls. Here it waits only for the character's
		/// motion.
		/// </summary>
		protected virtual bool IsAnimationReady()
		{
			if (!_chara.IsMotionReady()) return false;	
			return true;
	
		}
		protected virtual void Apply()
		{
			// _resourceCount equals the slot count here, so every loaded slot except accessory
			// meshes and physics bones, which are handled per accessory below, is put in the enemy
			// cache before the accessories are built.
			for(int i = 0; i < _resourceCount; i++) {
				var path = _filenames[i];
				var res = _resources[i];
				// Worked example: i = 11 gives (11-3)%5 = 3, the second accessory's physics bone,
				// which is skipped; i = 9 gives 1, a texture, which is cached. For slots 0–2 the
				// C# remainder is negative, and the i >= Max test keeps them out of the skip
				// regardless.
				int acceSlot = (i - (int)ResIndex.Max) % 5;
				if(i >= (int)ResIndex.Max && (acceSlot == 0 || acceSlot == 3)) continue;
				if(res != null) {
					_characterLoader.enemyCache.Add(path, res);
				}
			}
			
			// The animation resource is cached only after all file slots have been added.
			_chara.animationResource.Cache(_characterLoader.enemyCache);

			var model = CharacterLoaderUtil.CreateActor(
						_chara,
						new ModelResource(_resources[(int)ResIndex.Mesh], _resources[(int)ResIndex.Tex], _resources[(int)ResIndex.UtilTex]),
						ModelType.Actor, _saveData);

			var coordinate = _chara.avatarData.GetCoordinate();
			if(coordinate != null) {
				var humanAvatar = _chara.avatarData.GetHumanAvatar();
				// Index walks the same 3 + 5*i layout Start built, and a null accessory skips its
				// five slots so later accessories stay aligned.
				int index = (int)ResIndex.Max;
				//アクセサリーを読みこみ
				for(int i = 0; i < _acceDatas.Length; i++) {
					if(_acceDatas[i] != null) {
						int startIndex = index;
						IResource resMesh = _resources[index++];
						IResource resTex = _resources[index++];
						IResource resUtilTex = _resources[index++];
						IResource resPhysicsBone = _resources[index++];
						IResource resMotion = _resources[index++];
						var resource = new ModelResource(resMesh, resTex, resUtilTex, resPhysicsBone, resMotion);
						// This overload takes the avatar's accessory entry itself in place of
						// separate dye and transform arguments.
						var acceModel = CharacterLoaderUtil.CreateAccessory(
							resource,
							resPhysicsBone,
							i,
							_acceDatas[i],
							coordinate.humanAvatar.gender,
							_acceDatas[i].IsDyeing(),
							humanAvatar.accessories[i],
							_chara);
						if(resMesh != null) {
							_characterLoader.enemyCache.Add(_filenames[startIndex], resMesh);
						}
						// After the accessory is built, the physics bone is the only slot unloaded
						// here. The mesh was cached on the line above.
						ResourceManager.UnloadImmidiate(resPhysicsBone);


						if(resMotion != null) {
							var anim = acceModel.GetAnimation();
							var clips = resMotion.GetAllAsset();
							foreach (var clip in clips) {
								anim.AddClip(clip);
							}
							if(_chara.IsVisibleMotionAccessory()) {
								anim.Play("idle1");
							}
						}
					}
					else {
						index += 5;
					}
				}

				// Weapons are created only outside battle and only when at least one sheathe flag
				// is set. If FieldSheatheWeapon is set, isSheathe becomes false even when
				// BattleSheatheWeapon is also set. Index 0 takes the main weapon and 1 the sub
				// weapon.
				if( !_chara.IsBattle() && 
					(coordinate.flags & (CoordinateFlag.BattleSheatheWeapon | CoordinateFlag.FieldSheatheWeapon)) != 0) {
					bool isSheathe = true; // 鞘に納める
					if((coordinate.flags & CoordinateFlag.FieldSheatheWeapon) != 0) { // 鞘から抜き放つ
						isSheathe = false;
					}
					_characterLoader.CreateWeapon(_chara, 0, isSheathe, _chara.avatarData.GetMainWeapon());
					_characterLoader.CreateWeapon(_chara, 1, isSheathe, _chara.avatarData.GetSubWeapon());
				}

				// Lifts the whole model by the coordinate's height offset along the vertical axis
				// only.
				model.transform.localPosition = new Vector3(0, coordinate.heightOffset, 0);
			}

			_chara.ApplyCommonMotion();
			// _animGroupPath is non-null here because LoadAnimationResource replaced a null value
			// with the motion path.
			if (_animGroupPath.Length > 0) _chara.ApplyAnimationGroup();
			// Reapplies the character's current active flag so the newly built objects match it.
			_chara.SetActive(_chara.isActive);
    }
	}

	/// <summary>
	/// Loads effect resources for either a weapon, chosen by avatar index, or an armour part, and
	/// creates them on the character's model. The constructor used decides which data is set.
	/// </summary>
	public class LoadAvatarEffectCommand : ICommand
	{
		private Character character;
		private string[] filePaths;
		private IResource[] resources;
		private int loadedResourceCount;
		private BodyPartsType partsType;
		private int avatarIndex;
		private AvatarWeaponEffectData weaponEffectData;
		private AvatarArmorEffectData armorEffectData;

		/// <summary>
		/// Progress marker: 0 means no effect data, 1 waits for the model, 2 loads and 3 creates
		/// effects. Stop unloads only at 2.
		/// </summary>
		private int step;

		public LoadAvatarEffectCommand(Character inCharacter, int inAvatarIndex, AvatarWeaponEffectData inAvatarEffectData)
		{
			character = inCharacter;
			avatarIndex = inAvatarIndex;
			weaponEffectData = inAvatarEffectData;
		}

		public LoadAvatarEffectCommand(Character inCharacter, BodyPartsType inPartsType, AvatarArmorEffectData inAvatarEffectData)
		{
			character = inCharacter;
			partsType = inPartsType;
			armorEffectData = inAvatarEffectData;
		}

		public override void Start()
		{
			base.Start();
			if (weaponEffectData == null && armorEffectData == null) return;

			// Weapon data is checked first. There is one slot per effect element.
			int length = (weaponEffectData != null) ? weaponEffectData.elems.Length : armorEffectData.elems.Length;
			filePaths = new string[length];
			resources = new IResource[length];

			//続きファイルパス作成
			if (weaponEffectData != null)
			{
				for (int i=0 ; i<weaponEffectData.elems.Length ; i++)
				{
					filePaths[i] = "effects/" + weaponEffectData.elems[i].effectName;
				}
			}
			else
			{
				// The armour data writes its paths starting at index 0, in the same element order
				// that step 3 reads back.
				armorEffectData.GetAvatarEffectPaths(filePaths, 0);
			}
			step++;
		}

		public override void Stop()
		{
			base.Stop();
			if (step == 2)
			{
				for (int i=0 ; i<resources.Length ; i++)
				{
					ResourceManager.UnloadImmidiate(resources[i]);
				}
			}
		}

		public override void Update()
		{
			if (step == 0) { Stop(); return; }

			if(step == 1)
			{
				if(Character.IsNullOrDestroy(character)) { Stop(); return; }
				if(!character.IsModelReady()) return;
				step++;
			}

			if(step == 2)
			{
				//リソース読み込み
				while (loadedResourceCount < resources.Length)
				{
					// No slot is skipped here. Every element's path is loaded.
					if (resources[loadedResourceCount] == null)
					{
						resources[loadedResourceCount] = ResourceManager.Load(filePaths[loadedResourceCount]);
					}
					if (!resources[loadedResourceCount].IsReady()) return;
					loadedResourceCount++;

		            // Aborts if the character is gone or its model is no longer ready. Because
		            // step is still 2, Stop unloads the resources.
		            if (Character.IsNullOrDestroy(character) || !character.IsModelReady())
					{
		            	Stop();
		            	return;
		            }
				}
				step++;
			}

			if(step == 3)
			{
				if (weaponEffectData != null)
				{
					// Weapon effects are created only when a weapon exists at avatarIndex.
					// Resource i is paired with element i.
					if (character.modelObject.HasWeapon(avatarIndex))
					{
						var model = character.modelObject.GetWeapon(avatarIndex).model;
						for (int i=0 ; i<weaponEffectData.elems.Length ; i++)
						{
							var vfx = weaponEffectData.elems[i];
							var res = resources[i];
							model.CreateWeaponEffect(res, vfx.boneType, vfx.position, Quaternion.Euler(vfx.rotation), vfx.scale, character);
						}
					}
				}
				else if (armorEffectData != null)
				{
					for (int i=0 ; i<armorEffectData.elems.Length ; i++)
					{
						var vfx = armorEffectData.elems[i];
						var res = resources[i];
						// Each armour element is created on the body part given to the
						// constructor, at its own bone, offset, rotation and scale.
						character.modelObject.CreateBodyPartsEffect(res, partsType, vfx.boneType, vfx.position, Quaternion.Euler(vfx.rotation), vfx.scale, character);
					}
				}
				Stop();
			}
		}
	}

	/// <summary>
	/// Sets up an enemy character. It resolves the coordinate, randomises scale, registers a shadow
	/// type, runs a human or actor load command from its own Update, and then applies individual
	/// values.
	/// </summary>
	public class LoadEnemyCommand : ICommand
	{
		private Character _chara;
		private int _step;
		private ICommand _loadCommand;
		private CharacterLoader _characterLoader;
		private CharacterShadowManager _shadowManager;
		private MapManager _mapManager;
		private MasterDatas _masterDatas;
    private SaveData _saveData;

		public LoadEnemyCommand(Character chara, CharacterLoader characterLoader, CharacterShadowManager shadowManager, MapManager mapManager, MasterDatas masterDatas, SaveData saveData)
		{
			_chara = chara;
			_characterLoader = characterLoader;
			_shadowManager = shadowManager;
			_mapManager = mapManager;
			_masterDatas = masterDatas;
			_saveData = saveData;
		}

		public override void Start()
		{
			base.Start();
			var avatarData = _chara.avatarData as CharacterEnemyAvatarData;
			var data = avatarData.data;
			var coordinate = _masterDatas.masterCoordinateData.GetById(data.avatarId);
			avatarData.coordinateData = coordinate;
			// The integer Random.Range excludes its upper bound, so the +1 makes scaleMax
			// reachable. Example: 90 and 110 give 90..110, which means a scale of 0.9 to 1.1.
			int scale = UnityEngine.Random.Range(data.scaleMin, data.scaleMax + 1);
			float fScaleHusel = scale / 100.0f;
	        _chara.SetScale(fScaleHusel);

			// A human coordinate gets a two-legs shadow and a human load. Anything else gets a
			// one-leg shadow and an actor load.
			if(coordinate.IsHuman()) {
				_shadowManager.AddTwoLegsCharacter(_chara);
				UpdateAvatarUtil.ModifyHumanAvatar(coordinate.humanAvatar, _masterDatas);
				_loadCommand = new LoadHumanCommand(
					_chara,
					coordinate.humanAvatar,
					coordinate.skeletonPath,
					coordinate.motionPath,
					_characterLoader,
					_mapManager,
					_masterDatas,
					_saveData);
			}
			else {
				_shadowManager.AddOneLegCharacter(_chara);
				_loadCommand = new LoadActorCommand(
					_chara,
					coordinate.modelPath,
					coordinate.texturePath,
					coordinate.utilityTexturePath,
					coordinate.motionPath,
					_characterLoader,
					_masterDatas,
					_saveData);
			}
			_loadCommand.Start();
			_step++;
		}

		public override void Stop()
		{
			base.Stop();
			// The inner command is stopped only if it is still running, so stopping after it
			// finishes has no effect on it.
			if(_loadCommand.IsRun()) _loadCommand.Stop();
      
		}

		public override void Update()
		{
			if(_step == 0) { Stop(); return; }
			// The inner command advances only through this call, once per Update.
			_loadCommand.Update();
			if(_loadCommand.IsRun()) return;

			// Individual values are applied only if the character survived and its model is ready.
			// Either way the command then stops.
			if(!Character.IsNullOrDestroy(_chara) && _chara.IsModelReady()) {
				var avatarData = _chara.avatarData as CharacterEnemyAvatarData;
				var data = avatarData.data;
				var mobCustom = new MonsterCustom();
				mobCustom.Init(_chara.modelObject);
				// Stored individuals are used as given. Otherwise each index j is rolled
				// inclusively between individualMins[j] and individualMaxs[j], so individualMaxs
				// needs at least as many entries as individualMins.
				if(avatarData.individuals != null) {
					for (int j = 0; j < avatarData.individuals.Length; j++) {
						mobCustom.SetIndividual(j, avatarData.individuals[j]);
					}
				}
				else {
					for (int j = 0; j < data.individualMins.Length; j++) {
						int individual = UnityEngine.Random.Range(data.individualMins[j], data.individualMaxs[j] + 1);
						mobCustom.SetIndividual(j, individual);
					}
				}
			}
			Stop();
		}

  }

	/// <summary>
	/// Accessory load for the equipment menu. Only Apply differs from the base.
	/// </summary>
	public class LoadEquipMenuAccessoryCommand : LoadAccessoryCommand
	{
		public LoadEquipMenuAccessoryCommand(Character chara,
												int id,
												int accessoryIndex,
												Color32[] dyeingColors,
												Vector3 accePos,
												Vector3 acceRot,
												Vector3 acceScale,
												CharacterLoader characterLoader,
												MasterDatas masterDatas)
						:base(chara, id, accessoryIndex, dyeingColors, accePos, acceRot, acceScale, characterLoader, masterDatas){
		}

		/// <summary>
		/// Records the model's light probe and alpha states, forces light probe on and alpha off
		/// while the base builds the accessory, then restores both, so only parts created inside
		/// base.Apply see the forced flags.
		/// </summary>
		protected override void Apply()
		{
			ModelObject model = _chara.modelObject;
			bool isLightProbe = model.IsLightProbeEnabled();
			bool isAlpha = model.IsAlphaEnabled();

			model.SetLightProbeEnabled(true);
			model.SetAlphaEnabled(false);

			base.Apply();

			model.SetLightProbeEnabled(isLightProbe);
			model.SetAlphaEnabled(isAlpha);
		}
	}
	
	/// <summary>
	/// Only passes its arguments to the base command. All behaviour is the base's.
	/// </summary>
	public class LoadEquipMenuHumanArmorCommand : LoadHumanArmorCommand
	{
		public LoadEquipMenuHumanArmorCommand(Character chara,
		                      int id,
		                      BodyPartsType partsType,
		                      Color32[] dyeingColors,
		                      CharacterLoader characterLoader,
		                      MasterDatas masterDatas)
						:base(chara, id, partsType, dyeingColors, characterLoader, masterDatas){
		}
	}

	/// <summary>
	/// Only passes its arguments to the base command. All behaviour is the base's.
	/// </summary>
	public class LoadEquipMenuHumanFaceCommand : LoadHumanFaceCommand
	{
		public LoadEquipMenuHumanFaceCommand(Character chara,
											 int id,
											 CharacterLoader characterLoader,
											 MasterDatas masterDatas)
						:base(chara, id, characterLoader, masterDatas){
		}
	}

	/// <summary>
	/// Only passes its arguments to the base command. All behaviour is the base's.
	/// </summary>
	public class LoadEquipMenuHumanHairCommand : LoadHumanHairCommand
	{
		public LoadEquipMenuHumanHairCommand(Character chara,
		                                     int id,
		                                     BodyPartsType partsType,
		                                     CharacterLoader characterLoader,
		                                     MasterDatas masterDatas)
						:base(chara, id, partsType, characterLoader, masterDatas){
		}
	}

	/// <summary>
	/// Head-accessory load for the equipment menu. Only Apply differs from the base.
	/// </summary>
	public class LoadEquipMenuHumanHeadAccessoryCommand : LoadHumanHeadAccessoryCommand
	{
		public LoadEquipMenuHumanHeadAccessoryCommand(Character chara,
		                              int id,
		                              Color32[] dyeingColors,
		                              Vector3 accePos,
		                              Vector3 acceRot,
		                              Vector3 acceScale,
		                              CharacterLoader characterLoader,
		                              MasterDatas masterDatas,
		                              SaveData saveData)
						:base(chara, id, dyeingColors, accePos, acceRot, acceScale, characterLoader, masterDatas, saveData){
		}

		/// <summary>
		/// Uses the same save, force and restore of lighting flags around the base build.
		/// </summary>
		protected override void Apply()
		{
			ModelObject model = _chara.modelObject;
			bool isLightProbe = model.IsLightProbeEnabled();
			bool isAlpha = model.IsAlphaEnabled();

			model.SetLightProbeEnabled(true);
			model.SetAlphaEnabled(false);

			base.Apply();

			model.SetLightProbeEnabled(isLightProbe);
			model.SetAlphaEnabled(isAlpha);
		}
	}

	/// <summary>
	/// Weapon load for the equipment menu. Only Apply differs from the base.
	/// </summary>
	public class LoadEquipMenuWeaponCommand : LoadWeaponCommand
	{
		public LoadEquipMenuWeaponCommand(Character chara,
		                                  int id,
		                                  int weaponIndex,
		                                  bool attach,
		                                  Color32[] dyeingColors,
		                                  Vector3 weaponSheathePos,
		                                  Vector3 weaponSheatheRot,
		                                  Vector3 weaponSheatheScale,
		                                  CharacterLoader characterLoader,
		                                  MasterDatas masterDatas)
						: base(chara, id, weaponIndex, attach, dyeingColors, weaponSheathePos, weaponSheatheRot, weaponSheatheScale, characterLoader, masterDatas){
		}

		/// <summary>
		/// Uses the same save, force and restore of lighting flags around the base build.
		/// </summary>
		protected override void Apply()
		{
			ModelObject model = _chara.modelObject;
			bool isLightProbe = model.IsLightProbeEnabled();
			bool isAlpha = model.IsAlphaEnabled();

			model.SetLightProbeEnabled(true);
			model.SetAlphaEnabled(false);

			base.Apply();

			model.SetLightProbeEnabled(isLightProbe);
			model.SetAlphaEnabled(isAlpha);
		}
	}
	
	/// <summary>
	/// Human load that also prepares a ridden pet. It loads the pet's ride motion for the rider,
	/// loads the pet's model if needed, and sets up ride control after the human is applied.
	/// </summary>
	public class LoadHumanAndRideCommand : LoadHumanCommand
	{
		private Character _rideMob;
		/// <summary>
		/// Set only when the pet's model was not ready. This command alone advances it, through
		/// IsAnimationReady.
		/// </summary>
		private ICommand _loadRideMobCommand;

		public LoadHumanAndRideCommand(Character chara,
										Character pet,
		                               HumanAvatarData humanAvatar, 
		                               string skeletonPath,
		                               string motionPath, 
		                               CharacterLoader characterLoader, 
		                               MapManager mapManager, 
		                               MasterDatas masterDatas,
		                               SaveData saveData)
						: base(chara, humanAvatar, skeletonPath, motionPath, characterLoader, mapManager, masterDatas, saveData){
			_rideMob = pet;

		}

		public override void Stop()
		{
			base.Stop();
			// Stops and drops the pet load only if it is still running.
			if(null != _loadRideMobCommand && _loadRideMobCommand.IsRun()) {
				_loadRideMobCommand.Stop();
				_loadRideMobCommand = null;
			}
		}
		
		/// <summary>
		/// アニメーションデータを読み込み
		/// </summary>
		protected override void LoadAnimationResource()
		{
			base.LoadAnimationResource();

			// Ride loading happens only when a ride is attached and the pet character still
			// exists.
			if(_chara.IsRideAttached() && !Character.IsNullOrDestroy(_rideMob)) {
				int id = _rideMob.avatarData.GetId();
				var pet = _masterDatas.masterAvatarPetData.GetById(id);
				if (pet == null) {
					return;
				}

				var ride = _masterDatas.masterRideCoordinateData.GetById(pet.rideCoordId);
				GenderType gender = _chara.GetGender();
				// The ride animation path depends on the rider's gender and the ride coordinate's
				// motion path.
				string path = GlobalData.GetPlayerRideAnimationPath(gender, ride.rideMotionPath);
				_chara.animationResource.LoadPetCommonMotion(path);
					
				//ペットデータが読み込めていなかったら
				if(!_rideMob.IsModelReady()) { 
					//モデルデータを読み込み
					CoordinateData petCoordinate = _rideMob.avatarData.GetCoordinate();
					// Loads the pet as an actor from its own coordinate. It is started immediately
					// and the pet stays hidden until Apply.
					_loadRideMobCommand = new LoadActorCommand(
						_rideMob,
						petCoordinate.modelPath,
						petCoordinate.texturePath,
						petCoordinate.utilityTexturePath,
						petCoordinate.motionPath,
						_characterLoader,
						_masterDatas,
						_saveData);
					_loadRideMobCommand.Start();
					
					//ペットは消しとく
					_rideMob.SetActive(false); 
					}
			}
		}

		/// <summary>
		/// The rider counts as ready only after its own motion, the pet's common motion and any
		/// running pet model load are all done.
		/// </summary>
		protected override bool IsAnimationReady()
		{
			//人間データのモーションができてなかったら
			if(!base.IsAnimationReady()) return false;

			if(_chara.IsRideAttached()) {
				//ペットの読み込みができてなかったら
				if(!_chara.animationResource.IsPetCommonMotionReady()) {
					return false;
				}

				//ペットのモデル読み込みができてなかったら
				if(_loadRideMobCommand != null
					&& !Character.IsNullOrDestroy(_rideMob) 
					&& _loadRideMobCommand.IsRun()) {
					// Each poll advances the pet command by one Update. The rider waits while that
					// command runs, and the wait ends early if the pet is destroyed.
					_loadRideMobCommand.Update();
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Runs after the human Apply, then wires the pet into ride control.
		/// </summary>
		protected override void Apply()
		{
			base.Apply();

			if(_chara.IsRideAttached() && !Character.IsNullOrDestroy(_rideMob)) {

				//ペットの読み込みが終わっていたら
				if(_loadRideMobCommand != null) {
					//コモン配置
					_rideMob.ApplyAnimPlayableList(_masterDatas.animPlayableList);
				}

				//コモン配置
				_chara.ApplyPetCommonMotion();
				// The rider gets the pet common motion and the shared playable list. The pet gets
				// the list only when this command loaded its model.
				_chara.ApplyAnimPlayableList(_masterDatas.animPlayableList);

				//再生アップデートの初期化
				_chara.rideController.InitUpdater(_masterDatas.animPlayableList);

				//騎乗状態の更新を有効に
				if(_chara.isActive) {
					// Ride updates are enabled only for an active rider.
					_chara.rideController.SetUpdateActive(true);
				}
				
				//プレイヤーならペットを表示
				if(_chara.rideController.IsMainRider()) {
					//元々表示状態ならペットを表示、非表示なら非表示のままだからSetActive
					_rideMob.SetActive(_chara.isActive); 
				}
			}
		}
	}

	/// <summary>
	/// Loads one human armour part and its effects, then swaps the part into the human model and
	/// adjusts hair fit and hair colour locking.
	/// </summary>
	public class LoadHumanArmorCommand : ICommand
	{
		private Character _chara;
		private string[] _filenames;
		private IResource[] _resources;
		private int _resourceCount;
		private int _step;
		private int _armorId;
		private BodyPartsType _partsType;
		private AvatarArmorData _armorData;
		/// <summary>
		/// 100 when the armour is hair helm fit, otherwise 0. Apply sets this value on all four
		/// hair modules, so a non-fitting part resets them.
		/// </summary>
		private int _helmFit;
		private Color32[] _dyeingColors;
		private CharacterLoader _characterLoader;
		private MasterDatas _masterDatas;
		private AvatarArmorEffectData _avatarEffectData;

		/// <summary>
		/// Max marks the first effect slot.
		/// </summary>
		enum ResIndex
		{
			Mesh,
			Tex,
			UtilTex,
			PhysicsBone,
			Max,
		}
			
		public LoadHumanArmorCommand(Character chara,
		                      int id,
		                      BodyPartsType partsType,
		                      Color32[] dyeingColors,
		                      CharacterLoader characterLoader,
		                      MasterDatas masterDatas)
		{
			_chara = chara;
			_armorId = id;
			_partsType = partsType;
			_dyeingColors = dyeingColors;
			_characterLoader = characterLoader;
			_masterDatas = masterDatas;
		}

		public override void Start()
		{
			base.Start();
			// RightHand and LeftHand share the hand tables. Any other part type leaves _armorData
			// null, so the command stops at step 0.
			switch (_partsType)
			{
				case BodyPartsType.Top:
					_armorData = _masterDatas.masterAvatarTopData.GetById(_armorId);
					_avatarEffectData = _masterDatas.masterAvatarTopEffectData.GetById(_armorId);
					break;
				case BodyPartsType.Bottom:
					_armorData = _masterDatas.masterAvatarBottomData.GetById(_armorId);
					_avatarEffectData = _masterDatas.masterAvatarBottomEffectData.GetById(_armorId);
					break;
				case BodyPartsType.Head:
					_armorData = _masterDatas.masterAvatarHeadData.GetById(_armorId);
					_avatarEffectData = _masterDatas.masterAvatarHeadEffectData.GetById(_armorId);
					break;
				case BodyPartsType.RightHand:
				case BodyPartsType.LeftHand:
					_armorData = _masterDatas.masterAvatarHandData.GetById(_armorId);
					_avatarEffectData = _masterDatas.masterAvatarHandEffectData.GetById(_armorId);
					break;
			}
			if (_armorData == null) {
				return; //指定された防具 idが存在しない
			}
			// Four fixed slots plus one per effect element. Example: two effects give 6 slots,
			// with the effects at 4 and 5.
			int index = 4;
			if (_avatarEffectData != null) index += _avatarEffectData.elems.Length;	// 一応エフェクト分も確保しておく
			var humanAvatar = _chara.avatarData.GetHumanAvatar();
			_filenames = new string[index];
			_resources = new IResource[_filenames.Length];
			_armorData.GetFullPath(humanAvatar.gender, out _filenames[(int)ResIndex.Mesh], out _filenames[(int)ResIndex.Tex]);
			if(_armorData.HasUtilityTexture()) _armorData.GetUtilityTexturePath(out _filenames[(int)ResIndex.UtilTex]);
			if(_armorData.IsPhysicsBoneEnabled()) _armorData.GetPhysicsBonePath(humanAvatar.gender, out _filenames[(int)ResIndex.PhysicsBone]);
			if(_armorData.IsHairHelmFit())_helmFit = 100;
			if (_avatarEffectData != null) _avatarEffectData.GetAvatarEffectPaths(_filenames, (int)ResIndex.Max);
			_step++;
		}

		public override void Stop()
		{
			base.Stop();
			// Only step 1 is a loading step here. Step 2 is reached only after loading completes
			// and Apply runs.
			if(_step == 1) {
				foreach(var res in _resources) {
					ResourceManager.UnloadImmidiate(res);
				}
			}
		}

		public override void Update()
		{
			if(_step == 0) {//指定された防具 idが存在しないが、とくに無視する
				Stop();
				return;
			}

			if(_step == 1) {
				// Does not wait for the model. It aborts only if the character is gone.
				while(_resourceCount < _filenames.Length) {
					if(_filenames[_resourceCount] != null) {
						if(_resources[_resourceCount] == null) {
							_resources[_resourceCount] = ResourceManager.Load(_filenames[_resourceCount]);
						}
						if(!_resources[_resourceCount].IsReady()) return;
					}
					_resourceCount++;
					if(Character.IsNullOrDestroy(_chara)) {
						Stop();
						return;
					}
				}
				_step++;
			}
			if(_step == 2) {
				Apply();
				Stop();
			}
		}

		protected virtual void Apply()
		{
			// The motion slot is null because armour has no motion resource.
			var resource = new ModelResource(
				_resources[(int)ResIndex.Mesh],
				_resources[(int)ResIndex.Tex],
				_resources[(int)ResIndex.UtilTex],
				_resources[(int)ResIndex.PhysicsBone],
				null);
			CharacterLoaderUtil.ChangePartsForHuman(
				_partsType,
				_armorId,
				resource,
				_resources[(int)ResIndex.PhysicsBone],
				_chara.avatarData.GetHumanAvatar(),
				_chara.modelObject.humanModelCustom,
                _chara.modelObject,
				_armorData.armorType,
				_armorData.heightOffset,
				_armorData.IsHairHelmFit(),
				_armorData.IsDyeing(),
				_dyeingColors);

			HumanCustom humanModelCustom = _chara.modelObject.humanModelCustom;
			humanModelCustom.hairModule.SetHairHelmFit(_helmFit);
			humanModelCustom.frontHairModule.SetFrontHairHelmFit(_helmFit);
			humanModelCustom.backHairModule.SetBackHairHelmFit(_helmFit);
			humanModelCustom.addHairModule.SetAddHairHelmFit(_helmFit);
			// A HalfHelm turns fixed hair colour on for every hair part. Any other head armour
			// turns it off. Other parts that are not HalfHelm leave it unchanged.
			if(_armorData.armorType == ArmorType.HalfHelm) {
				humanModelCustom.SetHairFixedColor(true);
				humanModelCustom.SetFrontHairFixedColor(true);
				humanModelCustom.SetBackHairFixedColor(true);
				humanModelCustom.SetAddHairFixedColor(true);
				humanModelCustom.SetHeadHairFixedColor(true);
			}
			else if(_partsType == BodyPartsType.Head) {
				humanModelCustom.SetHairFixedColor(false);
				humanModelCustom.SetFrontHairFixedColor(false);
				humanModelCustom.SetBackHairFixedColor(false);
				humanModelCustom.SetAddHairFixedColor(false);
				humanModelCustom.SetHeadHairFixedColor(false);
			}
			
			if(_resources[(int)ResIndex.Mesh] != null) {
				_characterLoader.enemyCache.Add(_filenames[(int)ResIndex.Mesh], _resources[(int)ResIndex.Mesh]);
			}
			// After the part change, the physics bone is the only slot unloaded. The mesh is
			// cached above.
			ResourceManager.UnloadImmidiate(_resources[(int)ResIndex.PhysicsBone]);

			if (_avatarEffectData != null)
			{
				// The effect resources are registered with the model by offset Max and count
				// before the effects are created. Effect i uses slot Max + i.
				_chara.modelObject.SetBodyPartsEffectResource(
					_resources,
					(int)ResIndex.Max,
					_avatarEffectData.elems.Length,
					_partsType);
				// エフェクト生成
				for(int i=0 ; i<_avatarEffectData.elems.Length ; i++)
				{
					var vfx = _avatarEffectData.elems[i];
					var res = _resources[i+(int)ResIndex.Max];
					_chara.modelObject.CreateBodyPartsEffect(res, _partsType, vfx.boneType, vfx.position, Quaternion.Euler(vfx.rotation), vfx.scale, _chara);
				}
			}
		}
  }
}
