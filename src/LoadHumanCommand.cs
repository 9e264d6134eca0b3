/*
 * Builds a human character model in stages from an avatar description. Start resolves each face,
 * hair, armor, accessory and effect entry in the master data into a flat array of resource paths
 * at fixed slot positions. Update then loads those resources one at a time across frames, loads
 * the animation set and waits for it. Apply walks the loaded array again in the same slot order
 * and assembles the skeleton, body meshes, physics bones, accessories, facial data, effects and
 * weapons onto the character. Start must run before Update, and Apply depends on every offset it
 * reads matching the offset Start wrote.
 */
using UnityEngine;
using System;

namespace Briletro {
	/// <summary>
	/// One-shot command driven through Start, repeated Update calls and Stop. _step holds the
	/// phase: 0 before Start, 1 while resources load, 2 while animations load, 3 when the model is
	/// applied. Subclasses can override the animation and apply phases and read the protected
	/// character, loader, master data and save data.
	/// </summary>
	public class LoadHumanCommand : ICommand {
		/// <summary>
		/// Fixed slot budget of 60. The code below uses 10 body parts × 3 (mesh, texture, utility
		/// texture) = 30, then 8 physics bones = 38, then 5 for the head accessory = 43, then 3
		/// accessories × 5 = 58, then 1 facial slot = 59. That leaves the final slot for the
		/// skeleton. Effect slots are added on top of this count.
		/// </summary>
		const int BaseResourceNum = 3 * 20;
		protected Character _chara;
		/// <summary>
		/// Resource paths indexed by slot. A null entry means the slot is unused, and the loader
		/// skips it.
		/// </summary>
		string[] _filenames;
		/// <summary>
		/// Loaded resources, parallel to _filenames. An entry stays null where the path was null.
		/// </summary>
		IResource[] _resources;
		/// <summary>
		/// Index of the next slot to load. It persists across Update calls so loading resumes where
		/// the last frame stopped.
		/// </summary>
		int _resourceCount;
		int _step;
		HumanAvatarData _humanAvatar;
		string _skeletonPath;
		string _motionPath;
		string _animGroupPath;
		/// <summary>
		/// Largest heightOffset of the top and bottom armor. It starts at 0, so a negative offset
		/// never lowers the model.
		/// </summary>
		float _heightOffset;
		/// <summary>
		/// Either 0 or 100. It is 100 when the top or head armor reports a hair helm fit, and it is
		/// passed to all four hair modules in Apply.
		/// </summary>
		int _helmFit;
		/// <summary>
		/// Becomes true if any hair, front hair, back hair or add hair entry exists, or if the head
		/// armor is a HalfHelm.
		/// </summary>
		bool _hairFixedColorEnabled;
		bool _eyeBlinkEnabled;
		AvatarAccessoryData _headAcceData;
		/// <summary>
		/// Accessory entries by index, sized 3 to match the accessory slots in BaseResourceNum.
		/// Apply uses a null entry to skip that accessory's five slots.
		/// </summary>
		AvatarAccessoryData[] _acceDatas;
		protected CharacterLoader _characterLoader;
		MapManager _mapManager;
		protected MasterDatas _masterDatas;
		protected SaveData _saveData;
		/// <summary>
		/// Effect data for each equipment piece, looked up by the same id as the equipment. Each
		/// non-null entry adds elems.Length slots after the fixed ones.
		/// </summary>
		AvatarArmorEffectData _rhandEffectData;
		AvatarArmorEffectData _lhandEffectData;
		AvatarArmorEffectData _topEffectData;
		AvatarArmorEffectData _bottomEffectData;
		AvatarArmorEffectData _headEffectData;
		/// <summary>
		/// The skeleton and motion paths are read with .Length, so they must not be null. An empty
		/// string means the default gender skeleton or the default player animation folder.
		/// </summary>
		public LoadHumanCommand(Character chara, HumanAvatarData humanAvatar,
		                        string skeletonPath, string motionPath,
		                        CharacterLoader characterLoader, MapManager mapManager,
		                        MasterDatas masterDatas, SaveData saveData) {
			_chara = chara;
			_humanAvatar = humanAvatar;
			_skeletonPath = skeletonPath;
			_motionPath = motionPath;
			// With no coordinate, _animGroupPath stays null. LoadAnimationResource treats null
			// differently from an empty string.
			var coordinate = _chara.avatarData.GetCoordinate ();
			if (coordinate != null) {
				_animGroupPath = coordinate.animationGroupPath;
			}
			_characterLoader = characterLoader;
			_mapManager = mapManager;
			_masterDatas = masterDatas;
			_saveData = saveData;
		}
        /// <summary>
        /// Fills _filenames in a strict order: body part triples, physics bones, head accessory,
        /// accessories, facial, effects and finally the skeleton. Every absent item still advances
        /// remainderIndex by its slot count, so later entries keep fixed offsets. It also records
        /// the helm fit, fixed hair color, blink and height flags that Apply uses.
        /// </summary>
        public override void Start() {
            base.Start();

			var faceItem = _masterDatas.masterAvatarFaceData.GetById(_humanAvatar.faceId);
			var hairItem = _masterDatas.masterAvatarHairData.GetById(_humanAvatar.hairId);
			var frontHairItem = _masterDatas.masterAvatarFrontHairData.GetById(_humanAvatar.frontHairId);
			var backHairItem = _masterDatas.masterAvatarBackHairData.GetById(_humanAvatar.backHairId);
			var addHairItem = _masterDatas.masterAvatarAddHairData.GetById(_humanAvatar.addHairId);
			var topItem = _masterDatas.masterAvatarTopData.GetById(_humanAvatar.topId);
			var bottomItem = _masterDatas.masterAvatarBottomData.GetById(_humanAvatar.bottomId);
			var headItem = _masterDatas.masterAvatarHeadData.GetById(_humanAvatar.headId);
			var rightHandItem = _masterDatas.masterAvatarHandData.GetById(_humanAvatar.rightHandId);
			var leftHandItem = _masterDatas.masterAvatarHandData.GetById(_humanAvatar.leftHandId);
			// Example: one right hand effect with 2 elems and one top effect with 1 elem gives 60
			// + 3 = 63 slots.
			int resourceRemainderNum = BaseResourceNum;

			_rhandEffectData = _masterDatas.masterAvatarHandEffectData.GetById(_humanAvatar.rightHandId);
			if (_rhandEffectData != null) {
				resourceRemainderNum += _rhandEffectData.elems.Length;
			}
			_lhandEffectData = _masterDatas.masterAvatarHandEffectData.GetById(_humanAvatar.leftHandId);
			if (_lhandEffectData != null) {
				resourceRemainderNum += _lhandEffectData.elems.Length;
			}
			_topEffectData = _masterDatas.masterAvatarTopEffectData.GetById(_humanAvatar.topId);
			if (_topEffectData != null) {
				resourceRemainderNum += _topEffectData.elems.Length;
			}
			_bottomEffectData = _masterDatas.masterAvatarBottomEffectData.GetById(_humanAvatar.bottomId);
			if (_bottomEffectData != null) {
				resourceRemainderNum += _bottomEffectData.elems.Length;
			}
			_headEffectData = _masterDatas.masterAvatarHeadEffectData.GetById(_humanAvatar.headId);
			if (_headEffectData != null) {
				resourceRemainderNum += _headEffectData.elems.Length;
			}

			_filenames = new string[resourceRemainderNum];
			_resources = new IResource[_filenames.Length];
			// Always three entries. The accessory loop below writes one per avatar accessory, so
			// accessories is expected to hold at most three.
			_acceDatas = new AvatarAccessoryData[3];

			// Running write position into _filenames. Every branch below must advance it by
			// exactly the number of slots that item owns.
			int remainderIndex = 0;
			if(faceItem != null) {
				// C# evaluates arguments left to right, so the mesh path lands at remainderIndex
				// and the texture at remainderIndex+1. The utility texture then takes the third
				// slot, or the slot is left null.
				faceItem.GetFullPath(_humanAvatar.gender, out _filenames[remainderIndex++], out _filenames[remainderIndex++]);
				if (faceItem.HasUtilityTexture()) {
					faceItem.GetUtilityTexturePath(out _filenames[remainderIndex++]);
				}
				else {
					++remainderIndex;
				}
				_eyeBlinkEnabled = faceItem.IsEyeBlinkEnabled();
			}
			else {
				// Keeps the three face slots reserved even with no face, so every later part stays
				// at its fixed offset.
				remainderIndex += 3;
			}
			if(hairItem != null) {
				hairItem.GetFullPath(_humanAvatar.gender, out _filenames[remainderIndex++], out _filenames[remainderIndex++]);
				if (hairItem.HasUtilityTexture()) {
					hairItem.GetUtilityTexturePath(out _filenames[remainderIndex++]);
				}
				else {
					++remainderIndex;
				}
				// Having any hair item turns on fixed hair color, and it stays on once set by any
				// hair part.
				_hairFixedColorEnabled = true;
			}
			else {
                remainderIndex += 3;
			}
			if(topItem != null) {
				topItem.GetFullPath(_humanAvatar.gender, out _filenames[remainderIndex++], out _filenames[remainderIndex++]);
				if (topItem.HasUtilityTexture()) {
					topItem.GetUtilityTexturePath(out _filenames[remainderIndex++]);
				}
				else {
					++remainderIndex;
				}
				// Example: top offset 0.05 and bottom 0.02 give 0.05. If both are negative, the
				// result stays 0.
				_heightOffset = Mathf.Max(topItem.heightOffset, _heightOffset);
				// The top or the head armor can set this. Nothing resets it to 0.
				if (topItem.IsHairHelmFit()) {
					_helmFit = 100;
				}
			}
			else {
                remainderIndex += 3;
			}
			if(bottomItem != null) {
				bottomItem.GetFullPath(_humanAvatar.gender, out _filenames[remainderIndex++], out _filenames[remainderIndex++]);
				if (bottomItem.HasUtilityTexture()) {
					bottomItem.GetUtilityTexturePath(out _filenames[remainderIndex++]);
				}
				else {
					++remainderIndex;
				}
				_heightOffset = Mathf.Max(bottomItem.heightOffset, _heightOffset);
			}
			else {
                remainderIndex += 3;
			}
			if(headItem != null) {
				headItem.GetFullPath(_humanAvatar.gender, out _filenames[remainderIndex++], out _filenames[remainderIndex++]);
				if (headItem.HasUtilityTexture()) {
					headItem.GetUtilityTexturePath(out _filenames[remainderIndex++]);
				}
				else {
					++remainderIndex;
				}
				if (headItem.IsHairHelmFit()) {
					_helmFit = 100;
				}
				// A half helm also forces fixed hair color, even when no hair item is present.
				if (headItem.armorType == ArmorType.HalfHelm) {
					_hairFixedColorEnabled = true;
				}
			}
			else {
                remainderIndex += 3;
			}
			if(rightHandItem != null) {
				rightHandItem.GetFullPath(_humanAvatar.gender, out _filenames[remainderIndex++], out _filenames[remainderIndex++]);
				if (rightHandItem.HasUtilityTexture()) {
					rightHandItem.GetUtilityTexturePath(out _filenames[remainderIndex++]);
				}
				else {
					++remainderIndex;
				}
			}
			else {
                remainderIndex += 3;
			}
			if(leftHandItem != null) {
				leftHandItem.GetFullPath(_humanAvatar.gender, out _filenames[remainderIndex++], out _filenames[remainderIndex++]);
				if (leftHandItem.HasUtilityTexture()) {
					leftHandItem.GetUtilityTexturePath(out _filenames[remainderIndex++]);
				}
				else {
					++remainderIndex;
				}
			}
			else {
                remainderIndex += 3;
			}
			if(frontHairItem != null) {
				frontHairItem.GetFullPath(_humanAvatar.gender, out _filenames[remainderIndex++], out _filenames[remainderIndex++]);
				if (frontHairItem.HasUtilityTexture()) {
					frontHairItem.GetUtilityTexturePath(out _filenames[remainderIndex++]);
				}
				else {
					++remainderIndex;
				}
				_hairFixedColorEnabled = true;
			}
			else {
                remainderIndex += 3;
			}
			if(backHairItem != null) {
				backHairItem.GetFullPath(_humanAvatar.gender, out _filenames[remainderIndex++], out _filenames[remainderIndex++]);
				if (backHairItem.HasUtilityTexture()) {
					backHairItem.GetUtilityTexturePath(out _filenames[remainderIndex++]);
				}
				else {
					++remainderIndex;
				}
				_hairFixedColorEnabled = true;
			}
			else {
                remainderIndex += 3;
			}
			if(addHairItem != null) {
				addHairItem.GetFullPath(_humanAvatar.gender, out _filenames[remainderIndex++], out _filenames[remainderIndex++]);
				if (addHairItem.HasUtilityTexture()) {
					addHairItem.GetUtilityTexturePath(out _filenames[remainderIndex++]);
				}
				else {
					++remainderIndex;
				}
				_hairFixedColorEnabled = true;
			}
			else {
                remainderIndex += 3;
			}
			// Eight physics bone slots follow, in this order: top, bottom, head, hair, right hand,
			// front hair, back hair, add hair. Apply casts the loop index 0–7 to PhysicsBoneType,
			// so this order must match that enum. There is no left hand slot.
			if(topItem != null && topItem.IsPhysicsBoneEnabled()) {
				topItem.GetPhysicsBonePath(_humanAvatar.gender, out _filenames[remainderIndex++]);
			}
			else {
                ++remainderIndex;
			}
			if(bottomItem != null && bottomItem.IsPhysicsBoneEnabled()) {
				bottomItem.GetPhysicsBonePath(_humanAvatar.gender, out _filenames[remainderIndex++]);
			}
			else {
                ++remainderIndex;
			}
			if(headItem != null && headItem.IsPhysicsBoneEnabled()) {
				headItem.GetPhysicsBonePath(_humanAvatar.gender, out _filenames[remainderIndex++]);
			}
			else {
                ++remainderIndex;
			}
			if(hairItem != null && hairItem.IsPhysicsBoneEnabled()) {
				hairItem.GetPhysicsBonePath(_humanAvatar.gender, out _filenames[remainderIndex++]);
			}
			else {
                ++remainderIndex;
			}
			if(rightHandItem != null && rightHandItem.IsPhysicsBoneEnabled()) {
				rightHandItem.GetPhysicsBonePath(_humanAvatar.gender, out _filenames[remainderIndex++]);
			}
			else {
                ++remainderIndex;
			}
			if(frontHairItem != null && frontHairItem.IsPhysicsBoneEnabled()) {
				frontHairItem.GetPhysicsBonePath(_humanAvatar.gender, out _filenames[remainderIndex++]);
			}
			else {
                ++remainderIndex;
			}
			if(backHairItem != null && backHairItem.IsPhysicsBoneEnabled()) {
				backHairItem.GetPhysicsBonePath(_humanAvatar.gender, out _filenames[remainderIndex++]);
			}
			else {
                ++remainderIndex;
			}
			if(addHairItem != null && addHairItem.IsPhysicsBoneEnabled()) {
				addHairItem.GetPhysicsBonePath(_humanAvatar.gender, out _filenames[remainderIndex++]);
			}
			else {
                ++remainderIndex;
			}
			// Each accessory uses five slots: mesh, texture, utility texture, physics bone,
			// motion. These accessory lookups take no gender.
			_headAcceData = _masterDatas.masterAvatarAccessoryData.GetById(_humanAvatar.headAccessory.id);
			if (_headAcceData != null) {
				_headAcceData.GetFullPath(out _filenames[remainderIndex++], out _filenames[remainderIndex++]);
				if (_headAcceData.HasUtilityTexture()) {
					_headAcceData.GetUtilityTexturePath(out _filenames[remainderIndex++]);
				}
				else {
					++remainderIndex;
				}
				if (_headAcceData.IsPhysicsBoneEnabled()) {
					_headAcceData.GetPhysicsBonePath(out _filenames[remainderIndex++]);
				}
				else {
					++remainderIndex;
				}
				if (_headAcceData.HasMotion()) {
					_headAcceData.GetMotionPath(out _filenames[remainderIndex++]);
				}
				else {
					++remainderIndex;
				}
			}
			else {
				// A missing head accessory still reserves its five slots.
				remainderIndex += 5;
			}
			// Accessories that are not found in master data still consume five slots and store
			// null in _acceDatas. This lets Apply skip by the same amount.
			for (int i = 0; i < _humanAvatar.accessories.Length; ++i) {
				var accessoryItem = _masterDatas.masterAvatarAccessoryData.GetById(_humanAvatar.accessories[i].id);
				if (accessoryItem != null) {
					accessoryItem.GetFullPath(out _filenames[remainderIndex++], out _filenames[remainderIndex++]);
					if (accessoryItem.HasUtilityTexture()) {
						accessoryItem.GetUtilityTexturePath(out _filenames[remainderIndex++]);
					}
					else {
						++remainderIndex;
					}
					if (accessoryItem.IsPhysicsBoneEnabled()) {
						accessoryItem.GetPhysicsBonePath(out _filenames[remainderIndex++]);
					}
					else {
						++remainderIndex;
					}
					if (accessoryItem.HasMotion()) {
						accessoryItem.GetMotionPath(out _filenames[remainderIndex++]);
					}
					else {
						++remainderIndex;
					}
				}
				else {
					remainderIndex += 5;
				}
				// Stored even when null, so _acceDatas[i] lines up with
				// _humanAvatar.accessories[i] in Apply.
				_acceDatas [i] = accessoryItem;
			}
			// The facial slot is always exactly one. With three accessories it is index 58, the
			// last of the fixed slots.
			if(faceItem != null && faceItem.IsFacialEnabled()) {
				faceItem.GetFacialPath(_humanAvatar.gender, out _filenames[remainderIndex++]);
			}
			else {
                ++remainderIndex;
			}

			// Each GetAvatarEffectPaths call writes its paths into the array starting at
			// remainderIndex. The index then advances by elems.Length. The order right hand, left
			// hand, top, bottom, head must match Apply.
			if (_rhandEffectData != null) {
				_rhandEffectData.GetAvatarEffectPaths(_filenames, remainderIndex);
				remainderIndex += _rhandEffectData.elems.Length;
			}
			if (_lhandEffectData != null) {
				_lhandEffectData.GetAvatarEffectPaths(_filenames, remainderIndex);
				remainderIndex += _lhandEffectData.elems.Length;
			}
			if (_topEffectData != null) {
				_topEffectData.GetAvatarEffectPaths(_filenames, remainderIndex);
				remainderIndex += _topEffectData.elems.Length;
			}
			if (_bottomEffectData != null) {
				_bottomEffectData.GetAvatarEffectPaths(_filenames, remainderIndex);
				remainderIndex += _bottomEffectData.elems.Length;
			}
			if (_headEffectData != null) {
				_headEffectData.GetAvatarEffectPaths(_filenames, remainderIndex);
				remainderIndex += _headEffectData.elems.Length;
			}

			// The skeleton always goes in the final slot, independent of remainderIndex. If the
			// path is empty, that slot stays null and is skipped during loading.
			if (_skeletonPath.Length > 0) {
				// スケルトンと、モーションのパスは別
				// モーションの使い回しのため別々になっている
				_filenames[_filenames.Length - 1] = "models/" + _skeletonPath;
			}
			// Moves to phase 1 so Update begins loading. Update does nothing before this.
			++_step;
		}

		/// <summary>
		/// Unloads every resource only when stopped during phases 1 or 2, such as when the
		/// character disappears mid-load. After Apply, _step is 3, so ownership of the resources
		/// has already passed to the model, cache or explicit unloads.
		/// </summary>
		public override void Stop() {
			base.Stop();
			if (_step == 1 || _step == 2) {
				foreach (var item in _resources) {
					ResourceManager.UnloadImmidiate(item);
				}
			}
		}

		/// <summary>
		/// Phase 1 loads slots in sequence and returns early when the current resource is not
		/// ready. It resumes at _resourceCount on the next call. Phase 2 waits for motions, and
		/// phase 3 applies the model and stops. Phases fall through within one call when nothing is
		/// pending.
		/// </summary>
		public override void Update() {
			if (_step == 1) {
				while (_resourceCount < _filenames.Length) {
					// Slots with a null path are skipped, and their resource stays null.
					if (_filenames[_resourceCount] != null) {
						if (_resources [_resourceCount] == null) {
							_resources [_resourceCount] = ResourceManager.Load (_filenames [_resourceCount]);
						}
						// Load is requested only once per slot. Later frames just poll IsReady on
						// the same resource.
						if (!_resources [_resourceCount].IsReady ()) {
							return;
						}
					}
					++_resourceCount;
					// Checked after each finished slot, so a destroyed character stops loading and
					// triggers the unload in Stop.
					if (Character.IsNullOrDestroy(_chara)) {
						Stop();
						return;
					}
				}

				// Animation loading starts only after every file resource is ready.
				LoadAnimationResource();
				++_step;
			}
			if (_step == 2) {
				if (Character.IsNullOrDestroy(_chara)) {
					Stop();
					return;
				}
				// The character is checked again here because it can be destroyed while motions
				// are still loading.
				if (!IsAnimationReady()) {
					return;
				}
				++_step;
			}
			// Apply runs in the same Update call as the step 2 transition if the motions are
			// already ready.
			if (_step == 3) {
				Apply();
				Stop();
			}
		}

		/// <summary>
		/// The motion path takes priority over the gender default. Map action motions load only for
		/// this player or the partner, and only when map data exists. The chosen folder is also
		/// stored on the character.
		/// </summary>
		protected virtual void LoadAnimationResource() {
			// アニメーションの読み込みは１つ
			// 優先順は、まずモーションフォルダ、次にジェンダーフォルダとなっている

			string animationPath;
			// Example: _motionPath "npc01" gives "animations/npc01/".
			if (_motionPath.Length > 0) {
				animationPath = "animations/" + _motionPath + "/";
			}
			else {
				animationPath = GlobalData.GetPlayerAnimationPath(_humanAvatar.gender);
			}
			_chara.SetMotionPath(animationPath);
			_chara.animationResource.LoadCommonMotion(animationPath);
			// マップに依存するアクションは自分かパートナーのみ
			if (_chara.IsMy || _chara.IsPartner) {
				if (_mapManager.mapData != null) {
					_chara.animationResource.LoadMapActionMotion (animationPath + _mapManager.mapData.actionEventName);
				}
			}
			// Null (no coordinate) means the group shares the main animation folder, and
			// _animGroupPath is replaced by that folder. An empty string from a coordinate skips
			// group loading. Any other value is a folder under "animations/".
			if (_animGroupPath == null) {
				_animGroupPath = animationPath;
				_chara.animationResource.LoadAnimGroup(_animGroupPath);
			} else if (_animGroupPath.Length > 0) {
				_chara.animationResource.LoadAnimGroup("animations/" + _animGroupPath + "/");
			}
		}

		/// <summary>
		/// Virtual so subclasses can wait on more than the character's motions.
		/// </summary>
		protected virtual bool IsAnimationReady() {
			if (!_chara.IsMotionReady()) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Consumes _resources with its own running index, in exactly the order Start wrote
		/// _filenames. Any slot added or removed in one method must be mirrored in the other. Mesh
		/// resources go to the loader's cache keyed by path. Skeleton, physics bone and facial
		/// resources are unloaded once used.
		/// </summary>
		protected virtual void Apply() {
			GameObject skeleton;
			if (_skeletonPath.Length > 0) {
				// スケルトンは配列の後方に配置しているので、最後の要素がスケルトン
				var skeletonResource = _resources [_resources.Length - 1];
				// The skeleton prefab is instantiated, and its resource is released right away.
				skeleton = UnityEngine.Object.Instantiate (skeletonResource.GetResource()) as GameObject;
				ResourceManager.UnloadImmidiate(skeletonResource);
			}
			else {
				skeleton = GlobalData.CreatePlayerSkeleton(_humanAvatar.gender);
			}
			var modelObject = skeleton.AddComponent<ModelObject>();
			// A custom skeleton with no dedicated motion folder gets SegmentScaleCompensate bones.
			// Every other case uses plain human bones.
			if (_skeletonPath.Length > 0) {
				if (_motionPath.Length > 0) {
					modelObject.Create(ModelType.Human);
				}
				else {
					modelObject.Create(ModelType.Human, Bone.Flag.SegmentScaleCompensate);
				}
			}
			else {
				modelObject.Create(ModelType.Human);
			}
			_chara.InitModel(modelObject);
			
			HumanCustom humanCustom = new HumanCustom ();
			humanCustom.Init (modelObject);
			int remainderIndex = 0;
			// Reads one triple per BodyPartsType from Face up to Max. This relies on that enum's
			// order matching the ten part triples written in Start. Null resources are passed
			// through for absent parts.
			for (BodyPartsType type = BodyPartsType.Face; type < BodyPartsType.Max; type++) {
				int start = remainderIndex;
				IResource fileMesh = _resources [remainderIndex++];
				IResource texture = _resources [remainderIndex++];
				IResource utilityTexture = _resources [remainderIndex++];
				ModelResource modelResource = new ModelResource (fileMesh, texture, utilityTexture);
				modelObject.SetBodyPartsResource (type, modelResource);
				humanCustom.ChangeMesh (type, modelResource.GetMesh ());
				humanCustom.ChangeTexture (type, modelResource.GetTexture ());
				humanCustom.ChangeUtilityTexture (type, modelResource.GetUtilityTexture ());
				// Only a present mesh is cached, under the filename of the triple's first slot.
				if (fileMesh != null) {
					_characterLoader.enemyCache.Add (_filenames [start], fileMesh);
				}
			}
			// Each sub color array is applied as long as it is. The counts are not checked against
			// the parts here.
			for (int i = 0; i < _humanAvatar.topSubColors.Length; ++i) {
				humanCustom.SetTopSubColor(i, _humanAvatar.topSubColors[i]);
			}
			for (int i = 0; i < _humanAvatar.bottomSubColors.Length; ++i) {
				humanCustom.SetBottomSubColor(i, _humanAvatar.bottomSubColors[i]);
			}
			for (int i = 0; i < _humanAvatar.headSubColors.Length; ++i) {
				humanCustom.SetHeadSubColor(i, _humanAvatar.headSubColors[i]);
			}
			for (int i = 0; i < _humanAvatar.rightHandSubColors.Length; ++i) {
				humanCustom.SetRightHandSubColor(i, _humanAvatar.rightHandSubColors[i]);
			}
			for (int i = 0; i < _humanAvatar.leftHandSubColors.Length; ++i) {
				humanCustom.SetLeftHandSubColor(i, _humanAvatar.leftHandSubColors[i]);
			}
			// The eight physics bone slots, in the same order Start wrote them. An empty slot
			// leaves that controller unloaded. A controller that fails Load is not added, though
			// its resource is still released.
			for (int i = 0; i < 8; ++i) {
				var resource = _resources [remainderIndex++];
				if (resource != null) {
					PhysicsBoneController controller = modelObject.GetPhysicsBoneController((PhysicsBoneType)i);
					if (controller.Load (resource.GetResource())) {
						modelObject.AddSkeletalController (controller);
					}
					ResourceManager.UnloadImmidiate(resource);
				}
			}
			// Head accessory: five slots, read in the order mesh, texture, utility, physics bone,
			// motion. Its physics bone resource is released after the head object is created from
			// it.
			if (_headAcceData != null) {
				int start = remainderIndex;
				IResource fileMesh = _resources [remainderIndex++];
				IResource texture = _resources [remainderIndex++];
				IResource utilityTexture = _resources [remainderIndex++];
				IResource physicsBone = _resources [remainderIndex++];
				IResource motion = _resources [remainderIndex++];
				ModelResource modelResource = new ModelResource (fileMesh, texture, utilityTexture, physicsBone, motion);
				ModelObject head = CharacterLoaderUtil.CreateHeadAccessory (modelResource,
				                                                            physicsBone,
				                                                            _headAcceData,
				                                                            _humanAvatar.gender,
				                                                            _headAcceData.IsDyeing(),
				                                                            _humanAvatar.headAccessory,
				                                                            _chara);
				if (fileMesh != null) {
					_characterLoader.enemyCache.Add (_filenames [start], fileMesh);
				}
				// Released unconditionally, including when this slot was empty and physicsBone is
				// null.
				ResourceManager.UnloadImmidiate(physicsBone);
				if (motion != null) {
					AnimationSystem animationSystem = head.GetAnimation ();
					foreach (var clip in motion.GetAllAsset()) {
						animationSystem.AddClip (clip);
					}
				}
				VisibleHeadAccessoryType visibleHeadType = _saveData.configData.GetHeadAvatarVisibleType ();
				// パーティーメンバーではない場合はすべて表示する
				if (visibleHeadType != VisibleHeadAccessoryType.Visible &&
				    _saveData.IsPartyMember (_chara.NetworkId)) {
					// Reached only for party members whose setting is not Visible. Own model:
					// hidden for None or VisiblePartner. Partner: hidden for None or
					// VisiblePlayer. Other party members are left visible.
					if (_chara.IsMy) {
						if (visibleHeadType == VisibleHeadAccessoryType.None || 
						    visibleHeadType == VisibleHeadAccessoryType.VisiblePartner) {
							head.SetVisible (false);
						}
					} else  if (_chara.IsPartner) {
						if (visibleHeadType == VisibleHeadAccessoryType.None || 
						    visibleHeadType == VisibleHeadAccessoryType.VisiblePlayer) {
							head.SetVisible (false);
						}
					}
				}
			} else {
				// Skips the five unused head accessory slots so the accessory offsets stay
				// aligned.
				remainderIndex += 5;
			}
			// Iterates the avatar's accessories with the same five-slot stride as Start. A null
			// _acceDatas entry just skips its slots.
			for (int i = 0; i < _humanAvatar.accessories.Length; ++i) {
				if (_acceDatas[i] != null) {
					int start = remainderIndex;
					IResource fileMesh = _resources [remainderIndex++];
					IResource texture = _resources [remainderIndex++];
					IResource utilityTexture = _resources [remainderIndex++];
					IResource physicsBone = _resources [remainderIndex++];
					IResource motion = _resources [remainderIndex++];
					ModelResource modelResource = new ModelResource (fileMesh, 
					                                                 texture, 
					                                                 utilityTexture, 
					                                                 physicsBone, 
					                                                 motion);
					ModelObject accessory = CharacterLoaderUtil.CreateAccessory (modelResource,
					                                                             physicsBone,
					                                                             i,
					                                                             _acceDatas[i],
					                                                             _humanAvatar.gender,
					                                                             _acceDatas[i].IsDyeing(),
					                                                             _humanAvatar.accessories[i],
					                                                             _chara);
					if (fileMesh != null) {
						_characterLoader.enemyCache.Add (_filenames [start], fileMesh);
					}
					ResourceManager.UnloadImmidiate(physicsBone);
					if (motion != null) {
						AnimationSystem animationSystem = accessory.GetAnimation ();
						foreach (var clip in motion.GetAllAsset()) {
							animationSystem.AddClip (clip);
						}
					}
				} else {
					remainderIndex += 5;
				}
			}
			// The facial slot comes right after the accessories. If it is null,
			// modelObject.humanFacialList is set to null.
			IResource faceResource = _resources [remainderIndex++];
			HumanFacialList humanFacialList = null;
			if (faceResource != null) {
				humanFacialList = new HumanFacialList ();
				humanFacialList.Load (faceResource.GetResource ());
				ResourceManager.UnloadImmidiate(faceResource);
			}
			modelObject.humanFacialList = humanFacialList;
			modelObject.SetLightProbeEnabled (true);
			modelObject.SetProbeAnchor (modelObject.transform);
			modelObject.SetReflectionProbeEnabled (false);
			// Shadows are enabled only for the Soft shadow setting. Every other setting turns them
			// off.
			if (_saveData.configData.GetShadowType() == ShadowType.Soft) {
				modelObject.SetShadowEnabled (true);
			} else {
				modelObject.SetShadowEnabled (false);
			}
			modelObject.humanModelCustom = humanCustom;
			humanCustom.SetBoneData(GlobalData.GetBoneData(_humanAvatar.gender));
			humanCustom.SetShape(_humanAvatar.age, _humanAvatar.weight, _humanAvatar.height);
			for (int i = 0; i < _humanAvatar.hairAdjusts.Length; ++i) {
				humanCustom.hairModule.SetHairAdjust(i, _humanAvatar.hairAdjusts[i]);
			}
			for (int i = 0; i < _humanAvatar.frontHairAdjusts.Length; ++i) {
				humanCustom.frontHairModule.SetFrontHairAdjust(i, _humanAvatar.frontHairAdjusts[i]);
			}
			for (int i = 0; i < _humanAvatar.backHairAdjusts.Length; ++i) {
				humanCustom.backHairModule.SetBackHairAdjust(i, _humanAvatar.backHairAdjusts[i]);
			}
			for (int i = 0; i < _humanAvatar.addHairAdjusts.Length; ++i) {
				humanCustom.addHairModule.SetAddHairAdjust(i, _humanAvatar.addHairAdjusts[i]);
			}
			// The same 0 or 100 helm fit value goes to all four hair modules.
			humanCustom.hairModule.SetHairHelmFit(_helmFit);
			humanCustom.frontHairModule.SetFrontHairHelmFit(_helmFit);
			humanCustom.backHairModule.SetBackHairHelmFit(_helmFit);
			humanCustom.addHairModule.SetAddHairHelmFit(_helmFit);
			humanCustom.topModule.SetBreastSize(_humanAvatar.breastSize);
			humanCustom.SetMuscleMass(_humanAvatar.muscleMass);
			humanCustom.faceModule.SetNoseSize(_humanAvatar.noseSize);
			humanCustom.faceModule.SetNosePosition(_humanAvatar.nosePosition);
			for (int i = 0; i < _humanAvatar.noseShapes.Length; ++i) {
				humanCustom.faceModule.SetNoseShape(i, _humanAvatar.noseShapes[i]);
			}
			humanCustom.faceModule.SetMouthWidthSize(_humanAvatar.mouthWidthSize);
			humanCustom.faceModule.SetMouthPosition(_humanAvatar.mouthPosition);
			humanCustom.faceModule.SetEyeHeightSize(_humanAvatar.eyeHeightSize);
			humanCustom.faceModule.SetEyeWidthSize(_humanAvatar.eyeWidthSize);
			humanCustom.faceModule.SetEyeDistance(_humanAvatar.eyeDistance);
			humanCustom.faceModule.SetEyeHeight(_humanAvatar.eyeHeight);
			for (int i = 0; i < _humanAvatar.eyebrowShapes.Length; ++i) {
				humanCustom.faceModule.SetEyebrowShape(i, _humanAvatar.eyebrowShapes[i]);
			}
			for (int i = 0; i < _humanAvatar.topAdjusts.Length; ++i) {
				humanCustom.topModule.SetTopAdjust(i, _humanAvatar.topAdjusts[i]);
			}
			for (int i = 0; i < _humanAvatar.bottomAdjusts.Length; ++i) {
				humanCustom.bottomModule.SetBottomAdjust(i, _humanAvatar.bottomAdjusts[i]);
			}
			for (int i = 0; i < _humanAvatar.headAdjusts.Length; ++i) {
				humanCustom.headModule.SetHeadAdjust(i, _humanAvatar.headAdjusts[i]);
			}
			humanCustom.faceModule.SetNpcEyebrow(_humanAvatar.npcEyebrow);
			humanCustom.faceModule.SetNpcEye(_humanAvatar.npcEye);
			humanCustom.faceModule.SetNpcNose(_humanAvatar.npcNose);
			humanCustom.faceModule.SetNpcMouth(_humanAvatar.npcMouth);
			humanCustom.SetSkinColor(_humanAvatar.skinColor);
			// The single fixed color flag from Start applies to all hair layers, including the
			// head hair.
			humanCustom.SetHairFixedColor(_hairFixedColorEnabled);
			humanCustom.SetFrontHairFixedColor(_hairFixedColorEnabled);
			humanCustom.SetBackHairFixedColor(_hairFixedColorEnabled);
			humanCustom.SetAddHairFixedColor(_hairFixedColorEnabled);
			humanCustom.SetHeadHairFixedColor(_hairFixedColorEnabled);
			humanCustom.SetHairColor(_humanAvatar.hairColor);
			humanCustom.SetFrontHairColor(_humanAvatar.frontHairColor);
			humanCustom.SetBackHairColor(_humanAvatar.backHairColor);
			humanCustom.SetAddHairColor(_humanAvatar.addHairColor);
			// Head hair reuses the main hair color, shade and sub colors. No separate head hair
			// values exist.
			humanCustom.SetHeadHairColor(_humanAvatar.hairColor);
			humanCustom.SetHairShadeAddColor(_humanAvatar.hairShadeAddColor);
			humanCustom.SetFrontHairShadeAddColor(_humanAvatar.frontHairShadeAddColor);
			humanCustom.SetBackHairShadeAddColor(_humanAvatar.backHairShadeAddColor);
			humanCustom.SetAddHairShadeAddColor(_humanAvatar.addHairShadeAddColor);
			humanCustom.SetHeadHairShadeAddColor(_humanAvatar.hairShadeAddColor);
			for (int i = 0; i < _humanAvatar.hairSubColors.Length; ++i) {
				humanCustom.SetHairSubColor(i, _humanAvatar.hairSubColors[i]);
				humanCustom.SetHeadHairSubColor(i, _humanAvatar.hairSubColors[i]);
			}
			for (int i = 0; i < _humanAvatar.frontHairSubColors.Length; ++i) {
				humanCustom.SetFrontHairSubColor(i, _humanAvatar.frontHairSubColors[i]);
			}
			for (int i = 0; i < _humanAvatar.backHairSubColors.Length; ++i) {
				humanCustom.SetBackHairSubColor(i, _humanAvatar.backHairSubColors[i]);
			}
			for (int i = 0; i < _humanAvatar.addHairSubColors.Length; ++i) {
				humanCustom.SetAddHairSubColor(i, _humanAvatar.addHairSubColors[i]);
			}
			humanCustom.SetLeftEyeColor(_humanAvatar.leftEyeColor);
			humanCustom.SetRightEyeColor(_humanAvatar.rightEyeColor);
			humanCustom.SetEyebrowColor(_humanAvatar.eyebrowColor);
			modelObject.NeedScale ();
			modelObject.SetAvatarHeightOffset (_heightOffset);
			// Places the model at its own height offset plus the armor offset. Example: 0.9 + 0.05
			// gives y = 0.95.
			modelObject.transform.localPosition = new Vector3 (0.0f, modelObject.GetHeightOffset() + _heightOffset, 0.0f);

			// ボーンオブジェクトが初期化された後に実施する
			var controllerTop = modelObject.GetPhysicsBoneController(PhysicsBoneType.Top);
			// Runs after bone setup. It adjusts only top particles whose parent bone name begins
			// with PhysicsBoneNames[9].
			var particlesTop = controllerTop.GetParticles();
			for (int i = 0; i < particlesTop.Length; ++i) {
				var particle = particlesTop [i];
				// Root particles have parentIndex -1 and no parent to test.
				if (particle.parentIndex == -1) {
					continue;
				}
				var parent = particlesTop [particle.parentIndex];
				if (parent.bone != null && CharCode.StartsWith(parent.bone.GetName(), ModelConstant.PhysicsBoneNames[9])) {
					if (_humanAvatar.breastSize < 0) {
						// For negative sizes, stiffness = 1 + breastSize/100. Example: -30 gives
						// 0.7, and -100 gives 0. Sizes of 0 or above keep their stiffness, but
						// forceRate is zeroed in both cases.
						particle.stiffnessWeight = 1.0f - _humanAvatar.breastSize / -100.0f;
					}
					particle.forceRate = 0.0f;
				}
			}

			// Applies the motions loaded in phase 2. The group is applied only when _animGroupPath
			// is non-empty, and after LoadAnimationResource it is never null.
			_chara.ApplyCommonMotion();
			_chara.ApplyMapActionMotion();
			if (_animGroupPath.Length > 0) {
				_chara.ApplyAnimationGroup ();
			}

			// Effects read their slots from the current index onward, in the same right hand, left
			// hand, top, bottom, head order used by Start. The model receives the whole range,
			// then one effect is created per elem from consecutive slots.
			if (_rhandEffectData != null) {
				modelObject.SetBodyPartsEffectResource(_resources, remainderIndex, _rhandEffectData.elems.Length, BodyPartsType.RightHand);
				for (int i = 0; i < _rhandEffectData.elems.Length; ++i) {
					var elem = _rhandEffectData.elems [i];
					var effectResource = _resources [remainderIndex++];
					modelObject.CreateBodyPartsEffect(effectResource, 
					                                  BodyPartsType.RightHand, 
					                                  elem.boneType, 
					                                  elem.position, 
					                                  Quaternion.Euler(elem.rotation), 
					                                  elem.scale,
					                                  _chara);
				}
			}
			if (_lhandEffectData != null) {
				modelObject.SetBodyPartsEffectResource(_resources, remainderIndex, _lhandEffectData.elems.Length, BodyPartsType.LeftHand);
				for (int i = 0; i < _lhandEffectData.elems.Length; ++i) {
					var elem = _lhandEffectData.elems [i];
					var effectResource = _resources [remainderIndex++];
					modelObject.CreateBodyPartsEffect(effectResource, 
					                                  BodyPartsType.LeftHand, 
					                                  elem.boneType, 
					                                  elem.position, 
					                                  Quaternion.Euler(elem.rotation), 
					                                  elem.scale,
					                                  _chara);
				}
			}
			if (_topEffectData != null) {
				modelObject.SetBodyPartsEffectResource(_resources, remainderIndex, _topEffectData.elems.Length, BodyPartsType.Top);
				for (int i = 0; i < _topEffectData.elems.Length; ++i) {
					var elem = _topEffectData.elems [i];
					var effectResource = _resources [remainderIndex++];
					modelObject.CreateBodyPartsEffect(effectResource, 
					                                  BodyPartsType.Top, 
					                                  elem.boneType, 
					                                  elem.position, 
					                                  Quaternion.Euler(elem.rotation), 
					                                  elem.scale,
					                                  _chara);
				}
			}
			if (_bottomEffectData != null) {
				modelObject.SetBodyPartsEffectResource(_resources, remainderIndex, _bottomEffectData.elems.Length, BodyPartsType.Bottom);
				for (int i = 0; i < _bottomEffectData.elems.Length; ++i) {
					var elem = _bottomEffectData.elems [i];
					var effectResource = _resources [remainderIndex++];
					modelObject.CreateBodyPartsEffect(effectResource, 
					                                  BodyPartsType.Bottom, 
					                                  elem.boneType, 
					                                  elem.position, 
					                                  Quaternion.Euler(elem.rotation), 
					                                  elem.scale,
					                                  _chara);
				}
			}
			if (_headEffectData != null) {
				modelObject.SetBodyPartsEffectResource(_resources, remainderIndex, _headEffectData.elems.Length, BodyPartsType.Head);
				for (int i = 0; i < _headEffectData.elems.Length; ++i) {
					var elem = _headEffectData.elems [i];
					var effectResource = _resources [remainderIndex++];
					modelObject.CreateBodyPartsEffect(effectResource, 
					                                  BodyPartsType.Head, 
					                                  elem.boneType, 
					                                  elem.position, 
					                                  Quaternion.Euler(elem.rotation), 
					                                  elem.scale,
					                                  _chara);
				}
			}

			modelObject.SetLayer (14);

			// Weapons are created here only outside battle. A coordinate with a weapon flag
			// creates both weapons. Without a coordinate, only the Field state creates them.
			if (!_chara.IsBattle()) {
				CoordinateData coordinateData = _chara.avatarData.GetCoordinate ();
				if (coordinateData != null) {
					// 座標ステートのものは、武器を持っている場合にWeaponIdが有効となっているため
					// WeaponFlag で調べる必要なし
					if ((coordinateData.flags & (CoordinateFlag.MainWeapon | CoordinateFlag.SubWeapon)) != 0) {
						bool visible = true;
						// With FieldSheatheWeapon set, both weapons are created but hidden.
						if ((coordinateData.flags & CoordinateFlag.FieldSheatheWeapon) != 0) {
							visible = false;
						}
						_characterLoader.CreateWeapon (_chara, 0, visible, _chara.avatarData.GetMainWeapon ());
						_characterLoader.CreateWeapon (_chara, 1, visible, _chara.avatarData.GetSubWeapon ());
					}
				} else if(_chara.state == CharacterStateId.Field) {
					// フィールドステートはArea画面の再生に使われる
					bool weaponVisible = _saveData.configData.IsWeaponAvatarVisible ();
					// In Field state the weapons are created hidden. SetWeaponVisible then applies
					// the config value, and it is called even when no weapon was created.
					if (weaponVisible) {
						_characterLoader.CreateWeapon (_chara, 0, false, _chara.avatarData.GetMainWeapon());
						_characterLoader.CreateWeapon (_chara, 1, false, _chara.avatarData.GetSubWeapon());
					}
					_chara.SetWeaponVisible (weaponVisible);
				}
			}
			// Config-driven visibility for motion weapons, accessories and head is applied on
			// every path, battle included.
			_chara.SetVisibleMotionWeaponByConfig (_saveData.configData.GetVisibleMotionWeaponType ());
			_chara.SetVisibleMotionAccessoryByConfig (_saveData.configData.GetVisibleMotionAccessoryType ());
			_chara.SetVisibleMotionHeadByConfig (_saveData.configData.GetVisibleMotionHeadType ());

			// Blinking follows the face item's setting from Start. It stays false when no face
			// item was found.
			HumanFacialAnimation facialAnimation = new HumanFacialAnimation ();
			facialAnimation.Init (modelObject);
			facialAnimation.SetMouthClose (100.0f);
			facialAnimation.SetEyeBlinkEnabled(_eyeBlinkEnabled);
			modelObject.humanFacialAnimation = facialAnimation;
			// Attaches the skeleton under the character without keeping its world position. The
			// character's current active state is then reapplied.
			skeleton.transform.SetParent(_chara.selfTransform, false);
			_chara.SetActive (_chara.isActive);
		}
	}
}
