/*
 * Loads one hair part (main, front, back or additional) for a human character in steps tracked by
 * _step. Start picks the master record for the part type and fills a file path for each ResIndex
 * slot. Update loads those files across frames. Apply swaps the part onto the model and then
 * restores every hair module's adjusts and colors from the avatar data. The physics bone file is
 * loaded with the rest but released at the end of Apply, while the mesh is kept in the loader's
 * cache.
 */
using UnityEngine;

namespace Briletro
{
	public class LoadHumanHairCommand : ICommand
	{
		private Character _chara;
		private string[] _filenames;
		private IResource[] _resources;
		/// <summary>
		/// Index of the slot being loaded; it persists between Update calls so that loading resumes
		/// where it stopped.
		/// </summary>
		private int _resourceCount;
		/// <summary>
		/// 0 means no hair record was found, 1 means resources are loading, and 2 means they are
		/// ready to apply.
		/// </summary>
		private int _step;
		
		private int _hairId;
		private BodyPartsType _partsType;
		private AvatarHairData _hairData;
		
		private enum ResIndex
		{
			Mesh,
			Tex,
			UtilTex,
			PhysicsBone,
			Max,
		}
		
		private CharacterLoader _characterLoader;
		private MasterDatas _masterDatas;

		public LoadHumanHairCommand(Character chara, int id, BodyPartsType partsType, CharacterLoader characterLoader, MasterDatas masterDatas)
		{
			_chara = chara;
			_hairId = id;
			_partsType = partsType;
			_characterLoader = characterLoader;
			_masterDatas = masterDatas;
		}
		
		// 初期化
		public override void Start()
		{
			base.Start();

			// The master table is chosen by part type. Any other part type leaves _hairData null,
			// so _step stays 0 and the first Update stops.
			switch (_partsType) {
			case BodyPartsType.Hair:
				_hairData = _masterDatas.masterAvatarHairData.GetById(_hairId);
				break;
			case BodyPartsType.FrontHair:
				_hairData = _masterDatas.masterAvatarFrontHairData.GetById(_hairId);
				break;
			case BodyPartsType.BackHair:
				_hairData = _masterDatas.masterAvatarBackHairData.GetById(_hairId);
				break;
			case BodyPartsType.AddHair:
				_hairData = _masterDatas.masterAvatarAddHairData.GetById(_hairId);
				break;
			}
			
			if (_hairData == null) {
				return;
			}
			
			HumanAvatarData humanAvatar = _chara.avatarData.GetHumanAvatar();
			// Four slots in ResIndex order. The utility texture and physics bone slots stay null
			// unless the record enables them.
			_filenames = new string[(int)ResIndex.Max];
			_resources = new IResource[_filenames.Length];
			_hairData.GetFullPath(humanAvatar.gender, out _filenames[(int)ResIndex.Mesh], out _filenames[(int)ResIndex.Tex]);
			if (_hairData.HasUtilityTexture()) {
				_hairData.GetUtilityTexturePath(out _filenames[(int)ResIndex.UtilTex]);
			}
			if (_hairData.IsPhysicsBoneEnabled()) {
				_hairData.GetPhysicsBonePath(humanAvatar.gender, out _filenames[(int)ResIndex.PhysicsBone]);
			}
			
			_step++;
		}
		
		// 停止
		public override void Stop() {
			base.Stop();
			
			// Only a load cut short in step 1 frees its resources. After Apply, _step is 2 and
			// nothing is unloaded here.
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
				// Each non-null slot is loaded once and polled until ready, returning to retry on
				// the next frame. Null slots are counted past without waiting.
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
					
					// Checked after each finished slot. A destroyed character stops the command
					// while _step is 1, which unloads the partial load.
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
			IResource physicsBoneResource = _resources[(int)ResIndex.PhysicsBone];
			
			// The physics bone is passed both inside ModelResource and as a separate argument
			// below. It is released at the end of Apply once the part has been built.
			ModelResource resource = new ModelResource(meshResource, tex, utilTex, physicsBoneResource, null);
			
			HumanCustom humanModelCustom = _chara.modelObject.humanModelCustom;
			HumanAvatarData humanAvatar = _chara.avatarData.GetHumanAvatar();
			
			CharacterLoaderUtil.ChangePartsForHuman(
				_partsType,
				_hairId,
				resource,
				physicsBoneResource,
				_chara.avatarData.GetHumanAvatar(),
				_chara.modelObject.humanModelCustom,
				_chara.modelObject,
				ArmorType.Top,
				0.0f,
				false,
				false,
				null);

			// All four adjust arrays are reapplied whatever part type was loaded, and each loop
			// runs once per stored value.
			for (int i = 0; i < humanAvatar.hairAdjusts.Length; ++i) {
				humanModelCustom.hairModule.SetHairAdjust(i, humanAvatar.hairAdjusts[i]);
			}
			for (int i = 0; i < humanAvatar.frontHairAdjusts.Length; ++i) {
				humanModelCustom.frontHairModule.SetFrontHairAdjust(i, humanAvatar.frontHairAdjusts[i]);
			}
			for (int i = 0; i < humanAvatar.backHairAdjusts.Length; ++i) {
				humanModelCustom.backHairModule.SetBackHairAdjust(i, humanAvatar.backHairAdjusts[i]);
			}
			for (int i = 0; i < humanAvatar.addHairAdjusts.Length; ++i) {
				humanModelCustom.addHairModule.SetAddHairAdjust(i, humanAvatar.addHairAdjusts[i]);
			}
			// Every hair module is switched to fixed color before the avatar's colors are set.
			humanModelCustom.SetHairFixedColor(true);
			humanModelCustom.SetFrontHairFixedColor(true);
			humanModelCustom.SetBackHairFixedColor(true);
			humanModelCustom.SetAddHairFixedColor(true);
			// Head hair has no fields of its own here; it takes the main hair color, shade color
			// and sub colors.
			humanModelCustom.SetHeadHairFixedColor(true);
			humanModelCustom.SetHairColor(humanAvatar.hairColor);
			humanModelCustom.SetFrontHairColor(humanAvatar.frontHairColor);
			humanModelCustom.SetBackHairColor(humanAvatar.backHairColor);
			humanModelCustom.SetAddHairColor(humanAvatar.addHairColor);
			humanModelCustom.SetHeadHairColor(humanAvatar.hairColor);
			humanModelCustom.SetHairShadeAddColor(humanAvatar.hairShadeAddColor);
			humanModelCustom.SetFrontHairShadeAddColor(humanAvatar.frontHairShadeAddColor);
			humanModelCustom.SetBackHairShadeAddColor(humanAvatar.backHairShadeAddColor);
			humanModelCustom.SetAddHairShadeAddColor(humanAvatar.addHairShadeAddColor);
			humanModelCustom.SetHeadHairShadeAddColor(humanAvatar.hairShadeAddColor);
			for (int i = 0; i < humanAvatar.hairSubColors.Length; ++i) {
				humanModelCustom.SetHairSubColor(i, humanAvatar.hairSubColors[i]);
				humanModelCustom.SetHeadHairSubColor(i, humanAvatar.hairSubColors[i]);
			}
			for (int i = 0; i < humanAvatar.frontHairSubColors.Length; ++i) {
				humanModelCustom.SetFrontHairSubColor(i, humanAvatar.frontHairSubColors[i]);
			}
			for (int i = 0; i < humanAvatar.backHairSubColors.Length; ++i) {
				humanModelCustom.SetBackHairSubColor(i, humanAvatar.backHairSubColors[i]);
			}
			for (int i = 0; i < humanAvatar.addHairSubColors.Length; ++i) {
				humanModelCustom.SetAddHairSubColor(i, humanAvatar.addHairSubColors[i]);
			}
			
			if (meshResource != null) {
				// The mesh is kept in the loader's enemyCache under its file path instead of being
				// unloaded.
				_characterLoader.enemyCache.Add(_filenames[(int)ResIndex.Mesh], meshResource);
			}
			
			ResourceManager.UnloadImmidiate(physicsBoneResource);
		}
	}
}
