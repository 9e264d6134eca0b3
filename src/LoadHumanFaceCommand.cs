/*
 * Loads a human character's face in frame-by-frame steps tracked by _step. Start looks up the face
 * master record and fills one file path per ResIndex slot. Update loads those files one slot at a
 * time across frames. Apply swaps the face part on the model, builds the facial data and facial
 * animation, and reapplies the avatar's stored face settings. The ResIndex order links _filenames,
 * _resources and the reads in Apply, and Start must run before Update because Update reads the
 * arrays that Start creates.
 */
using UnityEngine;

namespace Briletro
{
	public class LoadHumanFaceCommand : ICommand
	{
		private Character _chara;
		private string[] _filenames;
		private IResource[] _resources;
		/// <summary>
		/// Index of the slot being loaded; it persists between Update calls, so loading resumes at
		/// the same slot on the next frame.
		/// </summary>
		private int _resourceCount;
		/// <summary>
		/// 0 means no face record was found, 1 means resources are loading, and 2 means they are
		/// ready to apply.
		/// </summary>
		private int _step;
		
		private int _faceId;
		private AvatarFaceData _faceData;
		private HumanAvatarData _humanAvatar;
		private bool _eyeBlinkEnabled;
		
		private enum ResIndex
		{
			Mesh,
			Tex,
			UtilTex,
			Facial,
			Max,
		}
		
		private CharacterLoader _characterLoader;
		private MasterDatas _masterDatas;

		public LoadHumanFaceCommand(Character chara, int id, CharacterLoader characterLoader, MasterDatas masterDatas)
		{
			_chara = chara;
			_faceId = id;
			_humanAvatar = _chara.avatarData.GetHumanAvatar();
			
			_characterLoader = characterLoader;
			_masterDatas = masterDatas;
		}
		
		// 初期化
		public override void Start()
		{
			base.Start();
			
			_faceData = _masterDatas.masterAvatarFaceData.GetById(_faceId);
			// An unknown id leaves _step at 0, so the first Update only calls Stop and nothing is
			// loaded or unloaded.
			if (_faceData == null) {
				return;
			}
			
			HumanAvatarData humanAvatar = _chara.avatarData.GetHumanAvatar();
			// One slot for each ResIndex entry before Max. Optional slots that are not filled
			// below stay null and are skipped in Update.
			_filenames = new string[(int)ResIndex.Max];
			_resources = new IResource[_filenames.Length];
			
			_faceData.GetFullPath(humanAvatar.gender, out _filenames[(int)ResIndex.Mesh], out _filenames[(int)ResIndex.Tex]);
			if (_faceData.HasUtilityTexture()) {
				_faceData.GetUtilityTexturePath(out _filenames[(int)ResIndex.UtilTex]);
			}
			if (_faceData.IsFacialEnabled()) {
				_faceData.GetFacialPath(humanAvatar.gender, out _filenames[(int)ResIndex.Facial]);
			}
			
			_eyeBlinkEnabled = _faceData.IsEyeBlinkEnabled();
			
			_step++;
		}
		
		// 停止
		public override void Stop() {
			base.Stop();
			
			// Resources are released only during the loading step, so an aborted load frees
			// whatever it loaded. After Apply, _step is 2 and the resources stay with the model
			// and the cache.
			if (_step == 1) {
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
				// Slots are walked in ResIndex order, and Load is issued once per slot. While a
				// slot is not ready the method returns and checks the same slot next frame. For
				// example, with no utility texture, slot 2 is null and is counted past at once.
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
					
					// This is checked after each finished slot. If the character is destroyed
					// mid-load, Stop runs while _step is still 1, which unloads what was loaded.
					if (Character.IsNullOrDestroy(_chara)) {
						Stop();
						return;
					}
				}
				
				_step++;
			}
			if (_step == 2) {
				Apply();
				Stop();
			}
		}
		
		protected virtual void Apply()
		{
			IResource meshResource = _resources[(int)ResIndex.Mesh];
			IResource tex = _resources[(int)ResIndex.Tex];
			IResource utilTex = _resources[(int)ResIndex.UtilTex];
			IResource facialResource = _resources[(int)ResIndex.Facial];
			
			ModelResource resource = new ModelResource(meshResource, tex, utilTex);
			
			HumanCustom humanModelCustom = _chara.modelObject.humanModelCustom;
			
			HumanFacialList humanFacialList = null;
			if (facialResource != null) {
				humanFacialList = new HumanFacialList();
				// The facial resource is only needed to fill the list, so it is released
				// immediately afterwards.
				humanFacialList.Load(facialResource.GetResource());
				ResourceManager.UnloadImmidiate(facialResource);
			}
			// This is assigned even when null, so a face without facial data leaves the model with
			// no facial list.
			_chara.modelObject.humanFacialList = humanFacialList;
			
			CharacterLoaderUtil.ChangePartsForHuman(
				BodyPartsType.Face,
				_faceId,
				resource,
				null,
				_chara.avatarData.GetHumanAvatar(),
				_chara.modelObject.humanModelCustom,
				_chara.modelObject,
				ArmorType.Top,
				0.0f,
				false,
				false,
				null);
			
			if (meshResource != null) {
				// The mesh is not unloaded; it is kept in the loader's enemyCache under its file
				// path.
				_characterLoader.enemyCache.Add(_filenames[(int)ResIndex.Mesh], meshResource);
			}
			
			HumanFacialAnimation humanFacialAnimation = new HumanFacialAnimation();
			humanFacialAnimation.Init(_chara.modelObject);
			// The new animation starts with the mouth fully closed (100) and with blinking as the
			// face record allows.
			humanFacialAnimation.SetMouthClose(100.0f);
			humanFacialAnimation.SetEyeBlinkEnabled(_eyeBlinkEnabled);
			_chara.modelObject.humanFacialAnimation = humanFacialAnimation;
			
			// The customized face values from _humanAvatar, taken in the constructor, are written
			// onto the face and head modules.
			humanModelCustom.faceModule.SetNoseSize(_humanAvatar.noseSize);
			humanModelCustom.faceModule.SetNosePosition(_humanAvatar.nosePosition);
			for (int i = 0; i < _humanAvatar.noseShapes.Length; ++i) {
				humanModelCustom.faceModule.SetNoseShape(i, _humanAvatar.noseShapes[i]);
			}
			humanModelCustom.faceModule.SetMouthWidthSize(_humanAvatar.mouthWidthSize);
			humanModelCustom.faceModule.SetMouthPosition(_humanAvatar.mouthPosition);
			humanModelCustom.faceModule.SetEyeHeightSize(_humanAvatar.eyeHeightSize);
			humanModelCustom.faceModule.SetEyeWidthSize(_humanAvatar.eyeWidthSize);
			humanModelCustom.faceModule.SetEyeDistance(_humanAvatar.eyeDistance);
			humanModelCustom.faceModule.SetEyeHeight(_humanAvatar.eyeHeight);
			for (int i = 0; i < _humanAvatar.eyebrowShapes.Length; ++i) {
				humanModelCustom.faceModule.SetEyebrowShape(i, _humanAvatar.eyebrowShapes[i]);
			}
			for (int i = 0; i < _humanAvatar.headAdjusts.Length; ++i) {
				humanModelCustom.headModule.SetHeadAdjust(i, _humanAvatar.headAdjusts[i]);
			}
			humanModelCustom.faceModule.SetNpcEyebrow(_humanAvatar.npcEyebrow);
			humanModelCustom.faceModule.SetNpcEye(_humanAvatar.npcEye);
			humanModelCustom.faceModule.SetNpcNose(_humanAvatar.npcNose);
			humanModelCustom.faceModule.SetNpcMouth(_humanAvatar.npcMouth);
			humanModelCustom.SetSkinColor(_humanAvatar.skinColor);
			humanModelCustom.SetLeftEyeColor(_humanAvatar.leftEyeColor);
			humanModelCustom.SetRightEyeColor(_humanAvatar.rightEyeColor);
			humanModelCustom.SetEyebrowColor(_humanAvatar.eyebrowColor);
		}
	}
}
