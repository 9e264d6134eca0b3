/*
 * Extends the actor loader for a ridden pet so that up to two riders, a main and a sub, get ride
 * motions that match the pet. Each overridden step runs the base step first and then handles the
 * riders: loading their ride motions, waiting until those are ready, and applying them with a ride
 * updater.
 */
using UnityEngine;

namespace Briletro
{
	public class LoadRideActorCommand : LoadActorCommand
	{
		private Character _mainRider;
		private Character _subRider;

		public LoadRideActorCommand(Character chara, Character mainRider, Character subRider, string modelPath, string texturePath, string utilityTexturePath, string motionPath, CharacterLoader characterLoader, MasterDatas masterDatas, SaveData saveData) : base (chara, modelPath, texturePath, utilityTexturePath, motionPath, characterLoader, masterDatas, saveData)
		{
			_mainRider = mainRider;
			_subRider = subRider;
		}

		protected override void LoadAnimationResource()
		{
			base.LoadAnimationResource();
			
			// 騎乗キャラは既にキャッシュされていない場合があります
			if (!Character.IsNullOrDestroy(_mainRider) || !Character.IsNullOrDestroy(_subRider)) {
				//乗っているキャラから、GlobalData.GetPlayerRideCoordinateDataIdを使わずにrideCoordinateIdを取得するのはPlayerRideCommandと同様
				int id = _chara.avatarData.GetId();
				AvatarPetData avatarData = _masterDatas.masterAvatarPetData.GetById(id);
				// Without a pet record, no rider motion is loaded here.
				if (avatarData == null) {
					return;
				}
				
				RideCoordinateData rideCoordinateData = _masterDatas.masterRideCoordinateData.GetById(avatarData.rideCoordId);
				// Each rider that is model-ready and attached gets a ride motion path for its
				// gender. Its old playable list is destroyed before the pet common motion is
				// loaded.
				if (_mainRider != null && _mainRider.IsModelReady() && _mainRider.IsRideAttached()) {
					GenderType gender = _mainRider.GetGender();
					string rideMotionPath = GlobalData.GetPlayerRideAnimationPath(gender, rideCoordinateData.rideMotionPath);
					_mainRider.DestroyAnimPlayableList();
					_mainRider.animationResource.LoadPetCommonMotion(rideMotionPath);
				}
				if (_subRider != null && _subRider.IsModelReady() && _subRider.IsRideAttached()) {
					GenderType gender = _subRider.GetGender();
					string rideMotionPath = GlobalData.GetPlayerRideAnimationPath(gender, rideCoordinateData.rideMotionPath);
					_subRider.DestroyAnimPlayableList();
					_subRider.animationResource.LoadPetCommonMotion(rideMotionPath);
				}
			}
		}

		protected override bool IsAnimationReady()
		{
			// Readiness requires the base animations and, for each attached rider, its pet common
			// motion. The model-ready test used when loading is not repeated here.
			if (!base.IsAnimationReady()) {
				return false;
			}
			
			// 騎乗キャラは既にキャッシュされていない場合があります
			if (!Character.IsNullOrDestroy(_mainRider) || !Character.IsNullOrDestroy(_subRider)) {
				if (_mainRider != null && _mainRider.IsRideAttached() && !_mainRider.animationResource.IsPetCommonMotionReady()) {
					return false;
				}
				if (_subRider != null && _subRider.IsRideAttached() && !_subRider.animationResource.IsPetCommonMotionReady()) {
					return false;
				}
			}
			
			return true;
		}

		protected override void Apply()
		{
			base.Apply();
			
			// 騎乗キャラは既にキャッシュされていない場合があります
			if (!Character.IsNullOrDestroy(_mainRider) || !Character.IsNullOrDestroy(_subRider)) {
				// ペット側
				_chara.ApplyAnimPlayableList(_masterDatas.animPlayableList);
				_chara.useModelObject = false;

				// 騎乗キャラ側
				if (_mainRider != null && _mainRider.IsRideAttached()) {
					// Each attached rider gets the pet common motion, the same playable list and
					// an initialized ride updater. The updater is switched on only if the rider is
					// active.
					_mainRider.ApplyPetCommonMotion();
					_mainRider.ApplyAnimPlayableList(_masterDatas.animPlayableList);
					_mainRider.rideController.InitUpdater(_masterDatas.animPlayableList);
					if (_mainRider.isActive) {
						_mainRider.rideController.SetUpdateActive(true);
					}
				}
				if (_subRider != null && _subRider.IsRideAttached()) {
					_subRider.ApplyPetCommonMotion();
					_subRider.ApplyAnimPlayableList(_masterDatas.animPlayableList);
					_subRider.rideController.InitUpdater(_masterDatas.animPlayableList);
					if (_subRider.isActive) {
						_subRider.rideController.SetUpdateActive(true);
					}
				}
			}
		}
	}
}
