/*
 * Loads a head accessory and attaches it to a character once the character's model is ready. Start
 * fills the file paths from the accessory master record. Update first waits for the model and then
 * loads each file across frames. Apply builds the accessory model with its dye colors, position,
 * rotation and scale, adds any motion clips, and hides it according to the head accessory
 * visibility setting in the save data.
 */
using UnityEngine;

namespace Briletro
{
	public class LoadHumanHeadAccessoryCommand : ICommand
	{
		protected Character _chara;
		private string[] _filenames;
		private IResource[] _resources;
		private int _resourceCount;
		/// <summary>
		/// 0 means no record was found, 1 means waiting for the model, 2 means loading, and 3 means
		/// ready to apply.
		/// </summary>
		private int _step;
		
		private int _accessoryId;
		private AvatarAccessoryData _acceData;
		private Color32[] _dyeingColors;
		private Vector3 _accePos;
		private Vector3 _acceRot;
		private Vector3 _acceScale;
		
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
		private SaveData _saveData;

		public LoadHumanHeadAccessoryCommand(Character chara, int id, Color32[] dyeingColors, Vector3 accePos, Vector3 acceRot, Vector3 acceScale, CharacterLoader characterLoader, MasterDatas masterDatas, SaveData saveData)
		{
			_chara = chara;
			_accessoryId = id;
			_dyeingColors = dyeingColors;
			_accePos = accePos;
			_acceRot = acceRot;
			_acceScale = acceScale;
			_characterLoader = characterLoader;
			_masterDatas = masterDatas;
			_saveData = saveData;
		}
		
		// 初期化
		public override void Start()
		{
			base.Start();
			
			_acceData = _masterDatas.masterAvatarAccessoryData.GetById(_accessoryId);
			if (_acceData == null) {
				return;
			}
			
			_filenames = new string[(int)ResIndex.Max];
			_resources = new IResource[_filenames.Length];
			
			_acceData.GetFullPath(out _filenames[(int)ResIndex.Mesh], out _filenames[(int)ResIndex.Tex]);
			if (_acceData.HasUtilityTexture()) {
				_acceData.GetUtilityTexturePath(out _filenames[(int)ResIndex.UtilTex]);
			}
			if (_acceData.IsPhysicsBoneEnabled()) {
				_acceData.GetPhysicsBonePath(out _filenames[(int)ResIndex.PhysicsBone]);
			}
			if (_acceData.HasMotion()) {
				_acceData.GetMotionPath(out _filenames[(int)ResIndex.Motion]);
			}
			
			_step++;
		}
		
		// 停止
		public override void Stop() {
			base.Stop();
			
			// Resources are released only during the loading step. Stopping in step 1 has nothing
			// to free, and after Apply the resources belong to the model and cache.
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
			if (_step == 1) {
				// A destroyed character ends the command before anything loads, while an unready
				// model is simply waited for, frame by frame.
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

					// Unlike step 1, a model that is no longer ready during loading cancels the
					// command, and Stop unloads the partial load.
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

			ModelObject modelObject = CharacterLoaderUtil.CreateHeadAccessory(
				resource,
				physicsBoneResource,
				_acceData,
				_chara.GetGender(),
				_acceData.IsDyeing(),
				_dyeingColors,
				_accePos,
				_acceRot,
				_acceScale,
				_chara);

			if (meshResource != null) {
				_characterLoader.enemyCache.Add(_filenames[(int)ResIndex.Mesh], meshResource);
			}
			
			// The physics bone is only needed while building, so it is released once the accessory
			// exists.
			ResourceManager.UnloadImmidiate(physicsBoneResource);
			
			if (motionResource != null) {
				AnimationSystem anim = modelObject.GetAnimation();
				foreach (Object motion in motionResource.GetAllAsset()) {
					anim.AddClip(motion);
				}
				// The clips are always added, but idle1 plays only if the character allows head
				// motion.
				if (_chara.IsVisibleMotionHead()) {
					anim.Play("idle1");
				}
			}
			
			// 顔装飾の表示状態
			VisibleHeadAccessoryType visibleType = _saveData.configData.GetHeadAvatarVisibleType();
			// These rules apply only to party members. For example, VisiblePartner hides the
			// player's own accessory but keeps the partner's, and Hidden hides both.
			if (visibleType != VisibleHeadAccessoryType.Visible && _saveData.IsPartyMember(_chara.NetworkId)) {
				if (_chara.IsMy) {
					if (visibleType == VisibleHeadAccessoryType.Hidden || visibleType == VisibleHeadAccessoryType.VisiblePartner) {
						modelObject.SetVisible(false);
					}
				} else if (_chara.IsPartner) {
					if (visibleType == VisibleHeadAccessoryType.Hidden || visibleType == VisibleHeadAccessoryType.VisiblePlayer) {
						modelObject.SetVisible(false);
					}
				}
			}
		}
	}
}
