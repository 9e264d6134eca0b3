/*
 * Loads a weapon model, plus any weapon effects listed in the master data, and attaches it to a
 * character once its model is ready. Start sizes the file arrays to the five fixed ResIndex slots
 * plus one per effect. Update waits for the model and then loads every file across frames. Apply
 * creates the weapon with sheathe and draw equip data, adds motion clips and effects, and sets its
 * visibility.
 */
using UnityEngine;

namespace Briletro
{
	public class LoadWeaponCommand : ICommand
	{
		protected Character _chara;
		private string[] _filenames;
		private IResource[] _resources;
		private int _resourceCount;
		/// <summary>
		/// 0 means no weapon record was found, 1 means waiting for the model, 2 means loading, and
		/// 3 means ready to apply.
		/// </summary>
		private int _step;
		
		private int _weaponId;
		private int _weaponIndex;
		private AvatarWeaponData _weaponData;
		private bool _attach;
		private Color32[] _dyeingColors;
		private Vector3 _weaponSheathePos;
		private Vector3 _weaponSheatheRot;
		private Vector3 _weaponSheatheScale;
		
		private enum ResIndex
		{
			Mesh,
			Tex,
			UtilTex,
			PhysicsBone,
			Motion,
			Max,
		}
		
		private CharacterLoader _characterLoader;
		private MasterDatas _masterDatas;
		private AvatarWeaponEffectData _avatarEffectData;

		public LoadWeaponCommand(Character chara, int id, int weaponIndex, bool attach, Color32[] dyeingColors, Vector3 weaponSheathePos, Vector3 weaponSheatheRot, Vector3 weaponSheatheScale, CharacterLoader characterLoader, MasterDatas masterDatas)
		{
			_chara = chara;
			_weaponId = id;
			_weaponIndex = weaponIndex;
			_dyeingColors = dyeingColors;
			_attach = attach;
			_weaponSheathePos = weaponSheathePos;
			_weaponSheatheRot = weaponSheatheRot;
			_weaponSheatheScale = weaponSheatheScale;
			_characterLoader = characterLoader;
			_masterDatas = masterDatas;
		}
		
		// 初期化
		public override void Start()
		{
			base.Start();
			
			_weaponData = _masterDatas.masterAvatarWeaponData.GetById(_weaponId);
			if (_weaponData == null) {
				return;
			}
			
			// 5 equals ResIndex.Max, so the fixed slots come first and are followed by one slot
			// per effect element. For example, 3 elements give 8 slots, with effects at indexes 5,
			// 6 and 7.
			int resourceTypeCount = 5;
			_avatarEffectData = _masterDatas.masterAvatarWeaponEffectData.GetById(_weaponId);
			if (_avatarEffectData != null) {
				resourceTypeCount += _avatarEffectData.elems.Length;
			}
			
			_filenames = new string[resourceTypeCount];
			_resources = new IResource[_filenames.Length];
			
			_weaponData.GetFullPath(out _filenames[(int)ResIndex.Mesh], out _filenames[(int)ResIndex.Tex]);
			if (_weaponData.HasUtilityTexture()) {
				_weaponData.GetUtilityTexturePath(out _filenames[(int)ResIndex.UtilTex]);
			}
			if (_weaponData.IsPhysicsBoneEnabled()) {
				_weaponData.GetPhysicsBonePath(out _filenames[(int)ResIndex.PhysicsBone]);
			}
			if (_weaponData.HasMotion()) {
				_weaponData.GetMotionPath(out _filenames[(int)ResIndex.Motion]);
			}

			if (_avatarEffectData != null) {
				// The effect paths are written starting at slot 5, directly after the fixed slots.
				_avatarEffectData.GetAvatarEffectPaths(_filenames, 5);
			}

			_step++;
		}
		
		// 停止
		public override void Stop() {
			base.Stop();
			
			// Only a load aborted during step 2 frees its resources, including any effect
			// resources already loaded.
			if (_step == 2) {
				foreach (IResource res in _resources) {
					ResourceManager.UnloadImmidiate(res);
				}
			}
		}
		
		// 更新
		public override void Update()
		{
			if (_step == 0) {
				Stop();
				return;
			}
			// A destroyed character ends the command, while an unready model is waited for without
			// stopping.
			if (_step == 1) {
				if (Character.IsNullOrDestroy(_chara)) {
					Stop();
					return;
				}
				if (!_chara.IsModelReady()) {
					return;
				}
				
				_step++;
			}
			if (_step == 2) {
				while (_resourceCount < _filenames.Length) {
					if (_filenames[_resourceCount] != null) {
						if (_resources[_resourceCount] == null) {
							_resources[_resourceCount] = ResourceManager.Load(_filenames[_resourceCount]);
						}
						if (!_resources[_resourceCount].IsReady()) {
							return;
						}
					}
					_resourceCount++;
					
					if (Character.IsNullOrDestroy(_chara)) {
						Stop();
						return;
					}

					// Once loading has begun, a model that stops being ready cancels the command
					// and unloads the partial load.
					if (!_chara.IsModelReady()) {
						Stop();
						return;
					}
				}
				
				_step++;
			}
			if (_step == 3) {
				Apply();
				Stop();
			}
		}

		protected virtual void Apply()
		{
			IResource meshResource = _resources[(int)ResIndex.Mesh];
			IResource tex = _resources[(int)ResIndex.Tex];
			IResource utilTex = _resources[(int)ResIndex.UtilTex];
			IResource physicsBoneResource = _resources[(int)ResIndex.PhysicsBone];
			IResource motionResource = _resources[(int)ResIndex.Motion];
			
			ModelResource resource = new ModelResource(meshResource, tex, utilTex, physicsBoneResource, motionResource);

			AvatarEquipData weaponSheatheEquipData = _masterDatas.masterAvatarEquipData.GetById(_weaponData.sheatheId);
			AvatarEquipData weaponDrawEquipData = _masterDatas.masterAvatarEquipData.GetById(_weaponData.drawId);
			// Index 1 uses the sub sheathe record only when the weapon can be equipped as a sub
			// weapon; otherwise it keeps the normal sheathe record.
			if (_weaponIndex == 1 && _weaponData.CanEquipAsSubWeapon()) {
				weaponSheatheEquipData = _masterDatas.masterAvatarEquipData.GetById(_weaponData.subSheatheId);
			}
			
			ModelObject modelObject = CharacterLoaderUtil.CreateWeapon(
				resource,
				physicsBoneResource,
				_weaponIndex,
				_attach,
				weaponSheatheEquipData,
				weaponDrawEquipData,
				_chara.GetGender(),
				_weaponData.IsDyeing(),
				_dyeingColors,
				_weaponSheathePos,
				Quaternion.Euler(_weaponSheatheRot),
				_weaponSheatheScale,
				_chara
			);

			if (meshResource != null) {
				_characterLoader.enemyCache.Add(_filenames[(int)ResIndex.Mesh], meshResource);
			}
			
			// The physics bone is only needed to build the weapon, so it is released right after.
			ResourceManager.UnloadImmidiate(physicsBoneResource);
			
			if (motionResource != null) {
				AnimationSystem anim = modelObject.GetAnimation();
				foreach (Object motion in motionResource.GetAllAsset()) {
					anim.AddClip(motion);
				}

				// The clips are always added, but idle1 plays only when the character allows
				// weapon motion.
				if (_chara.IsVisibleMotionWeapon()) {
					anim.Play("idle1");
				}
			}
			
			if (_avatarEffectData != null) {
				// The effect resources are handed to the model starting at slot ResIndex.Max. Then
				// one effect is created per element, using that element's bone, position, Euler
				// rotation and scale.
				modelObject.SetWeaponEffectResource(_resources, (int)ResIndex.Max, _avatarEffectData.elems.Length);
				for (int i = 0; i < _avatarEffectData.elems.Length; ++i) {
					AvatarWeaponEffectElemData avatarEffectElemData = _avatarEffectData.elems[i];
					IResource effectResource = _resources[(int)ResIndex.Max + i];
					modelObject.CreateWeaponEffect(effectResource, avatarEffectElemData.boneType, avatarEffectElemData.position, Quaternion.Euler(avatarEffectElemData.rotation), avatarEffectElemData.scale, _chara);
				}
			}
			
			// Visibility is set last, after the weapon and all its effects have been created.
			modelObject.SetVisible(_chara.IsWeaponVisible());
		}
	}
}
