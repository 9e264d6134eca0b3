/*
 * Builds character, weapon and accessory models and swaps human body parts on them. Every Create
 * method goes through CreateModel, which instantiates the resource's mesh, adds a ModelObject and
 * puts the resource's textures on every shape. Attachments copy the owning character's light
 * probe, shadow and layer settings and get their own HumanCustom for dye colors.
 * ChangePartsForHuman swaps one part, clears the parts that the armor type covers, and then
 * re-applies the saved avatar shape and color values to the whole model. Most methods that change
 * a live model turn light probes on and alpha off first, and restore the saved values afterwards.
 */
using UnityEngine;
using System;

namespace Briletro
{
	/// <summary>
	/// キャラクターのロード関連ユーティリティ
	/// </summary>
	public static class CharacterLoaderUtil
	{
		/// <summary>
		/// アクターの作成
		/// </summary>
		public static ModelObject CreateActor( Character chara, ModelResource modelResource, ModelType modelType, SaveData saveData )
		{
			//影の種類の設定
			bool shadowEnabled;
			// Only ShadowType.Soft turns the actor's shadows on; every other configured type
			// leaves them off.
			if( saveData.configData.GetShadowType() == ShadowType.Soft )
				shadowEnabled = true;
			else
				shadowEnabled = false;
			
			//描画レイヤーの設定
			int layer = 14;

			//モデルの作成
			ModelObject modelObject = CreateModel(
				modelResource,
				modelType,
				true,
				shadowEnabled,
				layer );

			//アンカーの設定
			modelObject.SetProbeAnchor( modelObject.transform );

			//キャラクターのモデルをアバターに登録
			chara.InitModel( modelObject );

			// Passing false keeps the model's local position, rotation and scale, so it is placed
			// relative to the character's transform instead of keeping its world pose.
			modelObject.transform.SetParent( chara.selfTransform, false );

			// The returned model is already registered with the character and parented to it.
			return modelObject;
		}
		
		/// <summary>
		/// 人のパーツを変更
		/// </summary>
		public static void ChangePartsForHuman(
			BodyPartsType partsType,
			int itemId,
			ModelResource modelResource,
			IResource physicsBoneResource,
			HumanAvatarData humanAvatar,
			HumanCustom custom,
			ModelObject modelObject,
			ArmorType armorType,
			float heightOffset,
			bool helmFit,
			bool dyeingEnabled,
			Color32[] dyeingColors )
		{
			// Any of these may be null. The armor-clearing steps below run only when the mesh is
			// not null.
			UnityEngine.Object mesh = modelResource.GetMesh();
			UnityEngine.Object texture = modelResource.GetTexture();
			UnityEngine.Object utilityTexture = modelResource.GetUtilityTexture();

			// Set when Top or Bottom changes, so the height offset is applied again near the end.
			bool changeTopOrBottom = false;
			// Set when Head changes or gets cleared, so the helm fit of all four hair layers is
			// applied again.
			bool changeHeadTopOrBottom = false;
			// The caller's light probe and alpha settings are saved here and put back after the
			// switch.
			bool lightProbeEnabled = modelObject.IsLightProbeEnabled();
			bool alphaEnabled = modelObject.IsAlphaEnabled();
			
			//色々切る
			modelObject.SetLightProbeEnabled( true );
			// Light probes stay on and alpha stays off while the parts change; both are restored
			// below.
			modelObject.SetAlphaEnabled( false );

			//--------

			switch( partsType )
			{
			// Each case stores the resource in the model's part slot, passes the mesh and both
			// textures to the custom, and records itemId in the avatar data. Part types with no
			// case change nothing here, but still get the full re-apply after the switch.
			case BodyPartsType.Face:
				modelObject.SetBodyPartsResource( BodyPartsType.Face, modelResource );
				custom.ChangeFaceMesh( mesh );
				custom.ChangeFaceTexture( texture );
				custom.ChangeFaceUtilityTexture( utilityTexture );
				humanAvatar.faceId = itemId;
				break;
			case BodyPartsType.Hair:
				modelObject.SetBodyPartsResource( BodyPartsType.Hair, modelResource );
				custom.ChangeHairMesh( mesh );
				custom.ChangeHairTexture( texture );
				custom.ChangeHairUtilityTexture( utilityTexture );
				humanAvatar.hairId = itemId;
				// Physics bones are optional. The controller is added as a skeletal controller
				// only when Load reports success.
				if( physicsBoneResource != null )
				{
					PhysicsBoneController physicsBoneController = modelObject.GetPhysicsBoneController( PhysicsBoneType.Hair );
					if( physicsBoneController.Load( physicsBoneResource.GetResource() ) )
						modelObject.AddSkeletalController( physicsBoneController );
				}
				break;
			case BodyPartsType.FrontHair:
				modelObject.SetBodyPartsResource( BodyPartsType.FrontHair, modelResource );
				custom.ChangeFrontHairMesh( mesh );
				custom.ChangeFrontHairTexture( texture );
				custom.ChangeFrontHairUtilityTexture( utilityTexture );
				humanAvatar.frontHairId = itemId;
				if( physicsBoneResource != null )
				{
					PhysicsBoneController physicsBoneController = modelObject.GetPhysicsBoneController( PhysicsBoneType.FrontHair );
					if( physicsBoneController.Load( physicsBoneResource.GetResource() ) )
						modelObject.AddSkeletalController( physicsBoneController );
				}
				break;
			case BodyPartsType.BackHair:
				modelObject.SetBodyPartsResource( BodyPartsType.BackHair, modelResource );
				custom.ChangeBackHairMesh( mesh );
				custom.ChangeBackHairTexture( texture );
				custom.ChangeBackHairUtilityTexture( utilityTexture );
				humanAvatar.backHairId = itemId;
				if( physicsBoneResource != null )
				{
					PhysicsBoneController physicsBoneController = modelObject.GetPhysicsBoneController( PhysicsBoneType.BackHair );
					if( physicsBoneController.Load( physicsBoneResource.GetResource() ) )
						modelObject.AddSkeletalController( physicsBoneController );
				}
				break;
			case BodyPartsType.AddHair:
				modelObject.SetBodyPartsResource( BodyPartsType.AddHair, modelResource );
				custom.ChangeAddHairMesh( mesh );
				custom.ChangeAddHairTexture( texture );
				custom.ChangeAddHairUtilityTexture( utilityTexture );
				humanAvatar.addHairId = itemId;
				if( physicsBoneResource != null )
				{
					PhysicsBoneController physicsBoneController = modelObject.GetPhysicsBoneController( PhysicsBoneType.AddHair );
					if( physicsBoneController.Load( physicsBoneResource.GetResource() ) )
						modelObject.AddSkeletalController( physicsBoneController );
				}
				break;
			// Dye colors go to sub-color slots 0 to Length-1 of the top. The color array is read
			// only when dyeingEnabled is true.
			case BodyPartsType.Top:
				modelObject.SetBodyPartsResource( BodyPartsType.Top, modelResource );
				custom.ChangeTopMesh( mesh );
				custom.ChangeTopTexture( texture );
				custom.ChangeTopUtilityTexture( utilityTexture );
				humanAvatar.topId = itemId;
				if( dyeingEnabled )
				{
					for( int i = 0; i < dyeingColors.Length; i++ )
						custom.SetTopSubColor( i, dyeingColors[ i ] );
				}
				if( physicsBoneResource != null )
				{
					PhysicsBoneController physicsBoneController = modelObject.GetPhysicsBoneController( PhysicsBoneType.Top );
					if( physicsBoneController.Load( physicsBoneResource.GetResource() ) )
						modelObject.AddSkeletalController( physicsBoneController );
				}
				// With a top mesh, armorType sets how many parts get cleared. Top clears nothing.
				// Body clears Bottom. Set clears Bottom and Head. FullSet also clears all four
				// hair layers. Any other type also clears the Face.
				if( mesh != null )
				{
					// A break inside this if leaves the whole switch, so the later clearing steps
					// are skipped.
					if( armorType == ArmorType.Top ) break;
					
					//Bottomを消去する
					changeTopOrBottom = true;
					// A part is cleared by storing an empty ModelResource, giving the custom a
					// null mesh and setting the saved id to 0.
					modelObject.SetBodyPartsResource( BodyPartsType.Bottom, new ModelResource() );
					custom.ChangeBottomMesh( null );
					humanAvatar.bottomId = 0;
					
					if( armorType == ArmorType.Body ) break;
					
					//Headを消去する
					changeHeadTopOrBottom = true;
					// Clearing Head sets changeHeadTopOrBottom, so the hair helm fit is applied
					// again even though no helm mesh remains.
					modelObject.SetBodyPartsResource( BodyPartsType.Head, new ModelResource() );
					custom.ChangeHeadMesh( null );
					humanAvatar.headId = 0;
					
					if( armorType == ArmorType.Set ) break;
					
					//Hairを消去する
					modelObject.SetBodyPartsResource( BodyPartsType.Hair, new ModelResource() );
					custom.ChangeHairMesh( null );
					humanAvatar.hairId = 0;
					modelObject.SetBodyPartsResource( BodyPartsType.FrontHair, new ModelResource() );
					custom.ChangeFrontHairMesh( null );
					humanAvatar.frontHairId = 0;
					modelObject.SetBodyPartsResource( BodyPartsType.BackHair, new ModelResource() );
					custom.ChangeBackHairMesh( null );
					humanAvatar.backHairId = 0;
					modelObject.SetBodyPartsResource( BodyPartsType.AddHair, new ModelResource() );
					custom.ChangeAddHairMesh( null );
					humanAvatar.addHairId = 0;
					
					if( armorType == ArmorType.FullSet ) break;
					
					//Faceを消去する
					modelObject.SetBodyPartsResource( BodyPartsType.Face, new ModelResource() );
					custom.ChangeFaceMesh( null );
					humanAvatar.faceId = 0;
					// With no face mesh, the facial animation is set up again for this model, the
					// mouth is set fully closed (100) and blinking is turned off.
					HumanFacialAnimation facialAnimation = modelObject.humanFacialAnimation;
					facialAnimation.Init( modelObject );
					facialAnimation.SetMouthClose( 100.0f );
					facialAnimation.SetEyeBlinkEnabled( false );
				}
				break;
			// Bottom sets changeTopOrBottom even when its mesh is null, so removing it also
			// re-applies the height offset.
			case BodyPartsType.Bottom:
				modelObject.SetBodyPartsResource( BodyPartsType.Bottom, modelResource );
				custom.ChangeBottomMesh( mesh );
				custom.ChangeBottomTexture( texture );
				custom.ChangeBottomUtilityTexture( utilityTexture );
				humanAvatar.bottomId = itemId;
				if( dyeingEnabled )
				{
					for( int i = 0; i < dyeingColors.Length; i++ )
						custom.SetBottomSubColor( i, dyeingColors[ i ] );
				}
				if( physicsBoneResource != null )
				{
					PhysicsBoneController physicsBoneController = modelObject.GetPhysicsBoneController( PhysicsBoneType.Bottom );
					if( physicsBoneController.Load( physicsBoneResource.GetResource() ) )
						modelObject.AddSkeletalController( physicsBoneController );
				}
				changeTopOrBottom = true;
				break;
			// Head always sets changeHeadTopOrBottom, even with a null mesh. With a mesh, Helm
			// clears nothing, HalfHelm clears the four hair layers, and any other type also clears
			// the Face.
			case BodyPartsType.Head:
				modelObject.SetBodyPartsResource( BodyPartsType.Head, modelResource );
				custom.ChangeHeadMesh( mesh );
				custom.ChangeHeadTexture( texture );
				custom.ChangeHeadUtilityTexture( utilityTexture );
				humanAvatar.headId = itemId;
				if( dyeingEnabled )
				{
					for( int i = 0; i < dyeingColors.Length; i++ )
						custom.SetHeadSubColor( i, dyeingColors[ i ] );
				}
				if( physicsBoneResource != null )
				{
					PhysicsBoneController physicsBoneController = modelObject.GetPhysicsBoneController( PhysicsBoneType.Head );
					if( physicsBoneController.Load( physicsBoneResource.GetResource() ) )
						modelObject.AddSkeletalController( physicsBoneController );
				}
				changeHeadTopOrBottom = true;
				if( mesh != null )
				{
					if( armorType == ArmorType.Helm ) break;
					
					//Hairを消去する
					modelObject.SetBodyPartsResource( BodyPartsType.Hair, new ModelResource() );
					custom.ChangeHairMesh( null );
					humanAvatar.hairId = 0;
					modelObject.SetBodyPartsResource( BodyPartsType.FrontHair, new ModelResource() );
					custom.ChangeFrontHairMesh( null );
					humanAvatar.frontHairId = 0;
					modelObject.SetBodyPartsResource( BodyPartsType.BackHair, new ModelResource() );
					custom.ChangeBackHairMesh( null );
					humanAvatar.backHairId = 0;
					modelObject.SetBodyPartsResource( BodyPartsType.AddHair, new ModelResource() );
					custom.ChangeAddHairMesh( null );
					humanAvatar.addHairId = 0;
					
					if( armorType == ArmorType.HalfHelm ) break;
					
					//Faceを消去する
					modelObject.SetBodyPartsResource( BodyPartsType.Face, new ModelResource() );
					custom.ChangeFaceMesh( null );
					humanAvatar.faceId = 0;
					HumanFacialAnimation facialAnimation = modelObject.humanFacialAnimation;
					facialAnimation.Init( modelObject );
					facialAnimation.SetMouthClose( 100.0f );
					facialAnimation.SetEyeBlinkEnabled( false );
				}
				break;
			// A right-hand mesh clears the left hand unless armorType is RightHand. For example,
			// ArmorType.Top with a right-hand mesh still removes the left hand.
			case BodyPartsType.RightHand:
				modelObject.SetBodyPartsResource( BodyPartsType.RightHand, modelResource );
				custom.ChangeRightHandMesh( mesh );
				custom.ChangeRightHandTexture( texture );
				custom.ChangeRightHandUtilityTexture( utilityTexture );
				humanAvatar.rightHandId = itemId;
				if( dyeingEnabled )
				{
					for( int i = 0; i < dyeingColors.Length; i++ )
						custom.SetRightHandSubColor( i, dyeingColors[ i ] );
				}
				if( physicsBoneResource != null )
				{
					PhysicsBoneController physicsBoneController = modelObject.GetPhysicsBoneController( PhysicsBoneType.Hand );
					if( physicsBoneController.Load( physicsBoneResource.GetResource() ) )
						modelObject.AddSkeletalController( physicsBoneController );
				}
				if( mesh != null )
				{
					if( armorType == ArmorType.RightHand ) break;
					
					//LeftHandを消去する
					modelObject.SetBodyPartsResource( BodyPartsType.LeftHand, new ModelResource() );
					custom.ChangeLeftHandMesh( null );
					humanAvatar.leftHandId = 0;
				}
				break;
			// The left hand has no physics bone step and clears no other part.
			case BodyPartsType.LeftHand:
				modelObject.SetBodyPartsResource( BodyPartsType.LeftHand, modelResource );
				custom.ChangeLeftHandMesh( mesh );
				custom.ChangeLeftHandTexture( texture );
				custom.ChangeLeftHandUtilityTexture( utilityTexture );
				humanAvatar.leftHandId = itemId;
				if( dyeingEnabled )
				{
					for( int i = 0; i < dyeingColors.Length; i++ )
						custom.SetLeftHandSubColor( i, dyeingColors[ i ] );
				}
				break;
			}
			
			//--------
			
			//色々戻す
			modelObject.SetLightProbeEnabled( lightProbeEnabled );
			modelObject.SetAlphaEnabled( alphaEnabled );
			// Probe anchor, reflection probe, shadow and layer are set again. Shadow and layer
			// reuse their current values, so their setters run again after the parts changed.
			modelObject.SetProbeAnchor( modelObject.transform );
			modelObject.SetReflectionProbeEnabled( false );
			modelObject.SetShadowEnabled( modelObject.IsShadowEnabled() );
			modelObject.SetLayer( modelObject.GetLayer() );
			
			// The hair adjustments for all four hair layers are copied from the avatar data, slot
			// by slot.
			for( int i = 0; i < humanAvatar.hairAdjusts.Length; i++ )
				custom.hairModule.SetHairAdjust( i, humanAvatar.hairAdjusts[ i ] );
			for( int i = 0; i < humanAvatar.frontHairAdjusts.Length; i++ )
				custom.frontHairModule.SetFrontHairAdjust( i, humanAvatar.frontHairAdjusts[ i ] );
			for( int i = 0; i < humanAvatar.backHairAdjusts.Length; i++ )
				custom.backHairModule.SetBackHairAdjust( i, humanAvatar.backHairAdjusts[ i ] );
			for( int i = 0; i < humanAvatar.addHairAdjusts.Length; i++ )
				custom.addHairModule.SetAddHairAdjust( i, humanAvatar.addHairAdjusts[ i ] );
			
			if( changeHeadTopOrBottom )
			{
				// helmFit gives a fit of 100, otherwise 0. The same value goes to all four hair
				// layers.
				int fit = helmFit ? 100 : 0;
				custom.hairModule.SetHairHelmFit( fit );
				custom.frontHairModule.SetFrontHairHelmFit( fit );
				custom.backHairModule.SetBackHairHelmFit( fit );
				custom.addHairModule.SetAddHairHelmFit( fit );
			}
			
			// Body size and face shape values are copied from the avatar data onto the custom.
			custom.topModule.SetBreastSize( humanAvatar.breastSize );
			custom.SetMuscleMass( humanAvatar.muscleMass );
			custom.faceModule.SetNoseSize( humanAvatar.noseSize );
			custom.faceModule.SetNosePosition( humanAvatar.nosePosition );
			for( int i = 0; i < humanAvatar.noseShapes.Length; i++ )
				custom.faceModule.SetNoseShape( i, humanAvatar.noseShapes[ i ] );
			custom.faceModule.SetMouthWidthSize( humanAvatar.mouthWidthSize );
			custom.faceModule.SetMouthPosition( humanAvatar.mouthPosition );
			custom.faceModule.SetEyeHeightSize( humanAvatar.eyeHeightSize );
			custom.faceModule.SetEyeWidthSize( humanAvatar.eyeWidthSize );
			custom.faceModule.SetEyeDistance( humanAvatar.eyeDistance );
			custom.faceModule.SetEyeHeight( humanAvatar.eyeHeight );
			for( int i = 0; i < humanAvatar.eyebrowShapes.Length; i++ )
				custom.faceModule.SetEyebrowShape( i, humanAvatar.eyebrowShapes[ i ] );
			custom.SetSkinColor( humanAvatar.skinColor );
			// Any hair part, or HalfHelm armor, fixes all five hair colors. Head without HalfHelm
			// unfixes them. Any other part leaves the flags as they were. Head with HalfHelm
			// matches the first branch, so the colors are fixed.
			if( partsType == BodyPartsType.Hair ||
				partsType == BodyPartsType.FrontHair ||
				partsType == BodyPartsType.BackHair ||
				partsType == BodyPartsType.AddHair ||
				armorType == ArmorType.HalfHelm )
			{
				custom.SetHairFixedColor( true );
				custom.SetFrontHairFixedColor( true );
				custom.SetBackHairFixedColor( true );
				custom.SetAddHairFixedColor( true );
				custom.SetHeadHairFixedColor( true );
			}
			else if( partsType == BodyPartsType.Head )
			{
				custom.SetHairFixedColor( false );
				custom.SetFrontHairFixedColor( false );
				custom.SetBackHairFixedColor( false );
				custom.SetAddHairFixedColor( false );
				custom.SetHeadHairFixedColor( false );
			}
			// Base colors, shade colors and sub colors are applied to every hair layer.
			custom.SetHairColor( humanAvatar.hairColor );
			custom.SetFrontHairColor( humanAvatar.frontHairColor );
			custom.SetBackHairColor( humanAvatar.backHairColor );
			custom.SetAddHairColor( humanAvatar.addHairColor );
			// The head hair takes the main hair's color, shade color and sub colors. No separate
			// head values are read.
			custom.SetHeadHairColor( humanAvatar.hairColor );
			custom.SetHairShadeAddColor( humanAvatar.hairShadeAddColor );
			custom.SetFrontHairShadeAddColor( humanAvatar.frontHairShadeAddColor );
			custom.SetBackHairShadeAddColor( humanAvatar.backHairShadeAddColor );
			custom.SetAddHairShadeAddColor( humanAvatar.addHairShadeAddColor );
			custom.SetHeadHairShadeAddColor( humanAvatar.hairShadeAddColor );
			for( int i = 0; i < humanAvatar.hairSubColors.Length; i++ )
			{
				custom.SetHairSubColor( i, humanAvatar.hairSubColors[ i ] );
				custom.SetHeadHairSubColor( i, humanAvatar.hairSubColors[ i ] );
			}
			for( int i = 0; i < humanAvatar.frontHairSubColors.Length; i++ )
				custom.SetFrontHairSubColor( i, humanAvatar.frontHairSubColors[ i ] );
			for( int i = 0; i < humanAvatar.backHairSubColors.Length; i++ )
				custom.SetBackHairSubColor( i, humanAvatar.backHairSubColors[ i ] );
			for( int i = 0; i < humanAvatar.addHairSubColors.Length; i++ )
				custom.SetAddHairSubColor( i, humanAvatar.addHairSubColors[ i ] );
			custom.SetLeftEyeColor( humanAvatar.leftEyeColor );
			custom.SetRightEyeColor( humanAvatar.rightEyeColor );
			custom.SetEyebrowColor( humanAvatar.eyebrowColor );
			// The avatar height offset is stored, and the model's local y is set to
			// GetHeightOffset() plus heightOffset. For example, 0.1 and 0.05 give 0.15, with x and
			// z at 0.
			if( changeTopOrBottom )
			{
				modelObject.SetAvatarHeightOffset( heightOffset );
				modelObject.transform.localPosition = new Vector3( 0.0f, modelObject.GetHeightOffset() + heightOffset, 0.0f );
			}
			
			//胸
			PhysicsBoneController bc = modelObject.GetPhysicsBoneController( PhysicsBoneType.Top );
			// This runs on every call. It looks at each particle of the Top physics bone
			// controller whose parent bone name starts with the name at index 9 of
			// ModelConstant.PhysicsBoneNames.
			PhysicsBoneParticle[] particles = bc.GetParticles();
			for( int i = 0; i < particles.Length; i++ )
			{
				PhysicsBoneParticle particle = particles[ i ];
				// Root particles have no parent (parentIndex -1) and are skipped. So are particles
				// whose parent has no bone.
				if( particle.parentIndex == -1 ) continue;
				PhysicsBoneParticle parent = particles[ particle.parentIndex ];
				if( parent.bone == null ) continue;
				if( !CharCode.StartsWith( parent.bone.GetName(), ModelConstant.PhysicsBoneNames[ 9 ] ) ) continue;
				
				// Only a negative breast size stiffens the particle, on a straight line: -100
				// gives 1 - 1 = 0 (full stiffness), -50 gives 0.5, 0 gives 1. Non-negative sizes
				// leave stiffnessWeight as it is.
				if( humanAvatar.breastSize < 0 )
				{
					particle.stiffnessWeight = 1.0f - ( (float)humanAvatar.breastSize / -100.0f );
				}
		
				// forceRate is set to zero for every matching particle, whatever the breast size.
				particle.forceRate = 0.0f;
			}
		}
		
		/// <summary>
		/// 人のパーツを人のパーツを削除
		/// </summary>
		public static void RemovePartsForHuman( BodyPartsType partsType, HumanAvatarData humanAvatar, HumanCustom custom, ModelObject modelObject )
		{
			// Removal reuses the change path with item id 0, an empty resource and no physics
			// bones. dyeingEnabled is false, so the null color array is never read.
			ChangePartsForHuman(
				partsType,
				0,
				new ModelResource(),
				null,
				humanAvatar,
				custom,
				modelObject,
				ArmorType.Top,
				0.0f,
				false,
				false,
				null );
		}

		/// <summary>
		/// 武器を作成
		/// </summary>
		public static ModelObject CreateWeapon(
			ModelResource modelResource,
			IResource physicsBoneResource,
			int weaponIndex,
			bool attach,
			AvatarEquipData sheatheData,
			AvatarEquipData drawData,
			GenderType gender,
			bool dyeingEnabled,
			Color32[] dyeingColors,
			Vector3 weaponSheathePos,
			Quaternion weaponSheatheRot,
			Vector3 weaponSheatheScale,
			Character parent )
		{
			//モデルの作成
			ModelObject modelObject = CreateModel(
				modelResource,
				ModelType.Accessory,
				parent.modelObject.IsLightProbeEnabled(),
				parent.modelObject.IsShadowEnabled(),
				parent.modelObject.GetLayer() );
			
			//アンカーの設定
			modelObject.SetProbeAnchor( parent.modelObject.transform );
			
			//揺れ物のセットアップ
			string[] physicsNames = { ModelConstant.PhysicsBoneNames[ 8 ] };
			// Only the physics bone name at index 8 of ModelConstant.PhysicsBoneNames is set up on
			// the attachment.
			modelObject.SetupPhysicsBone( physicsNames );

			//位置の設定
			parent.modelObject.SetWeaponData( weaponIndex, false, sheatheData.GetOffset( gender ),
				Quaternion.Euler( sheatheData.GetRotation( gender ) ), sheatheData.GetScale( gender ), sheatheData.equipmentBoneType, sheatheData.boneName );
			// The call above stores the sheathed placement (false) and this one the drawn
			// placement (true). Both come from their equip data for the given gender, with Euler
			// angles turned into quaternions.
			parent.modelObject.SetWeaponData( weaponIndex, true, drawData.GetOffset( gender ),
				Quaternion.Euler( drawData.GetRotation( gender ) ), drawData.GetScale( gender ), drawData.equipmentBoneType, drawData.boneName );

			//付加物をアバターに登録
			parent.modelObject.SetWeapon( weaponIndex, attach, modelObject );
			
			//揺れ物初期化
			if( physicsBoneResource != null )
			{
				// Attachments use the PhysicsBoneType.BodyPartsMax controller slot. It is added
				// only if Load succeeds.
				PhysicsBoneController physicsBoneController = modelObject.GetPhysicsBoneController( PhysicsBoneType.BodyPartsMax );
				if( physicsBoneController.Load( physicsBoneResource.GetResource() ) )
					modelObject.AddSkeletalController( physicsBoneController );
			}
			
			//カスタムの作成
			HumanCustom custom = new HumanCustom();
			// The weapon gets its own HumanCustom, stored on its model. Dye colors are therefore
			// set on the weapon, not on the wearer.
			custom.Init( modelObject );
			modelObject.humanModelCustom = custom;
			
			//染色情報を適用
			if( dyeingEnabled )
			{
				// The top colors are set up before the sub colors are written. The color array is
				// read only when dyeing is on.
				custom.InitTopColors();
				
				//染色情報を適用
				for( int i = 0; i < dyeingColors.Length; i++ )
					custom.SetTopSubColor( i, dyeingColors[ i ] );
			}
			
			//設定値に反映
			ModelWeaponData weapon = parent.modelObject.GetWeapon( weaponIndex );
			// The weapon data is read back after SetWeapon. The given sheathe position, rotation
			// and scale replace the defaults taken from sheatheData.
			ModelWeaponAttachData sheatheWeapon = weapon.sheatheWeapon;
			sheatheWeapon.position = weaponSheathePos;
			sheatheWeapon.rotation = weaponSheatheRot;
			sheatheWeapon.scale = weaponSheatheScale;
			
			if( !attach )
			{
				// When attach is false, the same values also go through the weapon's setters right
				// away. Otherwise only the stored fields change.
				weapon.SetSheathePosition( weaponSheathePos );
				weapon.SetSheatheRotation( weaponSheatheRot );
				weapon.SetSheatheScale( weaponSheatheScale );
			}
			
			return modelObject;
		}
		
		/// <summary>
		/// 武器を破棄
		/// </summary>
		public static void RemoveWeapon( Character chara, int weaponIndex )
		{
			// Index 0 clears the main weapon id and index 1 the sub weapon id. Any other index
			// keeps the saved ids but still detaches the model below.
			HumanAvatarData humanAvatar = chara.avatarData.GetHumanAvatar();
			ModelObject modelObject = chara.modelObject;
			bool lightProbeEnabled = modelObject.IsLightProbeEnabled();
			bool alphaEnabled = modelObject.IsAlphaEnabled();
			modelObject.SetLightProbeEnabled( true );
			modelObject.SetAlphaEnabled( false );
			
			//情報をクリア
			if( weaponIndex == 0 )
				humanAvatar.mainWeapon.id = 0;
			else if( weaponIndex == 1 )
				humanAvatar.subWeapon.id = 0;
			
			// Passing null as the model detaches whatever weapon is in this slot.
			modelObject.SetWeapon( weaponIndex, false, null );
			
			modelObject.SetLightProbeEnabled( lightProbeEnabled );
			modelObject.SetAlphaEnabled( alphaEnabled );
		}

		/// <summary>
		/// 装飾物を作成
		/// </summary>
		public static ModelObject CreateAccessory(
			ModelResource modelResource,
			IResource physicsBoneResource,
			int accessoryIndex,
			AvatarAccessoryData accessoryData,
			GenderType gender,
			bool dyeingEnabled,
			Color32[] dyeingColors,
			Vector3 accePos,
			Vector3 acceRot,
			Vector3 acceScale,
			Character parent )
		{
			//モデルの作成
			ModelObject modelObject = CreateModel(
				modelResource,
				ModelType.Accessory,
				parent.modelObject.IsLightProbeEnabled(),
				parent.modelObject.IsShadowEnabled(),
				parent.modelObject.GetLayer() );
			
			//アンカーの設定
			modelObject.SetProbeAnchor( parent.modelObject.transform );
			
			//揺れ物のセットアップ
			string[] physicsNames = { ModelConstant.PhysicsBoneNames[ 8 ] };
			// The setup matches CreateWeapon: one physics bone name, the parent's probe anchor,
			// and the parent's light probe, shadow and layer.
			modelObject.SetupPhysicsBone( physicsNames );

			//位置の設定
			parent.modelObject.SetAccessory( accessoryIndex, accessoryData.GetOffset( gender ),
				Quaternion.Euler( accessoryData.GetRotation( gender ) ), accessoryData.GetScale( gender ), accessoryData.equipmentBoneType, modelObject );

			//揺れ物初期化
			if( physicsBoneResource != null )
			{
				PhysicsBoneController physicsBoneController = modelObject.GetPhysicsBoneController( PhysicsBoneType.BodyPartsMax );
				if( physicsBoneController.Load( physicsBoneResource.GetResource() ) )
					modelObject.AddSkeletalController( physicsBoneController );
			}
			
			//カスタムの作成
			HumanCustom custom = new HumanCustom();
			custom.Init( modelObject );
			modelObject.humanModelCustom = custom;
			
			//染色情報を適用
			if( dyeingEnabled )
			{
				custom.InitTopColors();
				
				//染色情報を適用
				for( int i = 0; i < dyeingColors.Length; i++ )
					custom.SetTopSubColor( i, dyeingColors[ i ] );
			}
			
			//設定値に反映
			ModelAccessoryData acceData = parent.modelObject.GetAccessory( accessoryIndex );
			// The given position, rotation (Euler angles) and scale replace the offsets just taken
			// from accessoryData.
			acceData.SetPosition( accePos );
			acceData.SetRotation( Quaternion.Euler( acceRot ) );
			acceData.SetScale( acceScale );
			
			return modelObject;
		}
		
		/// <summary>
		/// 装飾物を作成
		/// </summary>
		public static ModelObject CreateAccessory(
			ModelResource modelResource,
			IResource physicsBoneResource,
			int accessoryIndex,
			AvatarAccessoryData accessoryData,
			GenderType gender,
			bool dyeingEnabled,
			AvatarAccessoryInfo info,
			Character parent )
		{
			// Unpacks the saved accessory info (sub colors, position, rotation, scale) and
			// forwards it.
			return CreateAccessory(
				modelResource,
				physicsBoneResource,
				accessoryIndex,
				accessoryData,
				gender,
				dyeingEnabled,
				info.subColors,
				info.position,
				info.rotation,
				info.scale,
				parent );
		}
		
		/// <summary>
		/// 装飾物を破棄
		/// </summary>
		public static void RemoveAccessory( Character chara, int accessoryIndex )
		{
			// The accessory index must be valid for humanAvatar.accessories, because the saved id
			// is cleared before the model is detached.
			HumanAvatarData humanAvatar = chara.avatarData.GetHumanAvatar();
			ModelObject modelObject = chara.modelObject;
			bool lightProbeEnabled = modelObject.IsLightProbeEnabled();
			bool alphaEnabled = modelObject.IsAlphaEnabled();
			modelObject.SetLightProbeEnabled( true );
			modelObject.SetAlphaEnabled( false );
			
			//情報をクリア
			humanAvatar.accessories[ accessoryIndex ].id = 0;
			
			// The slot is reset to zero offset, identity rotation, unit scale and the Root bone,
			// with no model.
			modelObject.SetAccessory( accessoryIndex, Vector3.zero,
				Quaternion.identity, Vector3.one, EquipmentBoneType.Root, null );
			
			modelObject.SetLightProbeEnabled( lightProbeEnabled );
			modelObject.SetAlphaEnabled( alphaEnabled );
		}

		/// <summary>
		/// 頭アクセサリを作成
		/// </summary>
		public static ModelObject CreateHeadAccessory(
			ModelResource modelResource,
			IResource physicsBoneResource,
			AvatarAccessoryData accessoryData,
			GenderType gender,
			bool dyeingEnabled,
			Color32[] dyeingColors,
			Vector3 accePos,
			Vector3 acceRot,
			Vector3 acceScale,
			Character parent )
		{
			//モデルの作成
			ModelObject modelObject = CreateModel(
				modelResource,
				ModelType.Accessory,
				parent.modelObject.IsLightProbeEnabled(),
				parent.modelObject.IsShadowEnabled(),
				parent.modelObject.GetLayer() );
			
			//アンカーの設定
			modelObject.SetProbeAnchor( parent.modelObject.transform );
			
			//揺れ物のセットアップ
			string[] physicsNames = { ModelConstant.PhysicsBoneNames[ 8 ] };
			// Same steps as CreateAccessory, but the result goes into the parent's single head
			// accessory slot, not an indexed one.
			modelObject.SetupPhysicsBone( physicsNames );

			//位置の設定
			parent.modelObject.SetHeadAccessory( accessoryData.GetOffset( gender ),
				Quaternion.Euler( accessoryData.GetRotation( gender ) ), accessoryData.GetScale( gender ), accessoryData.equipmentBoneType, modelObject );
			
			//揺れ物初期化
			if( physicsBoneResource != null )
			{
				PhysicsBoneController physicsBoneController = modelObject.GetPhysicsBoneController( PhysicsBoneType.BodyPartsMax );
				if( physicsBoneController.Load( physicsBoneResource.GetResource() ) )
					modelObject.AddSkeletalController( physicsBoneController );
			}
			
			//カスタムの作成
			HumanCustom custom = new HumanCustom();
			custom.Init( modelObject );
			modelObject.humanModelCustom = custom;
			
			//染色情報を適用
			if( dyeingEnabled )
			{
				custom.InitTopColors();
				
				//染色情報を適用
				for( int i = 0; i < dyeingColors.Length; i++ )
					custom.SetTopSubColor( i, dyeingColors[ i ] );
			}
			
			//設定値に反映
			ModelAccessoryData acceData = parent.modelObject.GetHeadAccessory();
			// The given placement replaces the offsets taken from accessoryData.
			acceData.SetPosition( accePos );
			acceData.SetRotation( Quaternion.Euler( acceRot ) );
			acceData.SetScale( acceScale );
			
			return modelObject;
		}
		
		/// <summary>
		/// 頭アクセサリを作成
		/// </summary>
		public static ModelObject CreateHeadAccessory(
			ModelResource modelResource,
			IResource physicsBoneResource,
			AvatarAccessoryData accessoryData,
			GenderType gender,
			bool dyeingEnabled,
			AvatarAccessoryInfo info,
			Character parent )
		{
			// Unpacks the saved head accessory info and forwards it.
			return CreateHeadAccessory(
				modelResource,
				physicsBoneResource,
				accessoryData,
				gender,
				dyeingEnabled,
				info.subColors,
				info.position,
				info.rotation,
				info.scale,
				parent );
		}
		
		/// <summary>
		/// 頭アクセサリを破棄
		/// </summary>
		public static void RemoveHeadAccessory( Character chara )
		{
			HumanAvatarData humanAvatar = chara.avatarData.GetHumanAvatar();
			ModelObject modelObject = chara.modelObject;
			bool lightProbeEnabled = modelObject.IsLightProbeEnabled();
			bool alphaEnabled = modelObject.IsAlphaEnabled();
			modelObject.SetLightProbeEnabled( true );
			modelObject.SetAlphaEnabled( false );
			
			//情報をクリア
			humanAvatar.headAccessory.id = 0;
			
			// The head accessory slot is reset to neutral placement on the Root bone, with no
			// model.
			modelObject.SetHeadAccessory( Vector3.zero,
				Quaternion.identity, Vector3.one, EquipmentBoneType.Root, null );
			
			modelObject.SetLightProbeEnabled( lightProbeEnabled );
			modelObject.SetAlphaEnabled( alphaEnabled );
		}

		/// <summary>
		/// モデルを作成
		/// </summary>
		private static ModelObject CreateModel( ModelResource modelResource, ModelType modelType, bool lightProbeEnabled, bool shadowEnabled, int layer )
		{
			//モデルを生成
			GameObject gameObject = GameObject.Instantiate( modelResource.GetMesh() ) as GameObject;
			// The `as` casts give null for a missing or non-Texture object, and that texture pass
			// is then skipped.
			Texture texture = modelResource.GetTexture() as Texture;
			Texture utilityTexture = modelResource.GetUtilityTexture() as Texture;
			
			ModelObject modelObject = gameObject.AddComponent<ModelObject>();
			
			//基本Shapeグループを追加
			modelObject.Create( modelType, Bone.Flag.SegmentScaleCompensate );
			modelObject.SetBodyPartsResource( BodyPartsType.Top, modelResource );
			modelObject.SetBodyParts( BodyPartsType.Top, modelObject.GetShape( 0 ).GetRenderer().gameObject );

			//テクスチャ設定
			if( texture != null )
			{
				// Every shape gets the main texture through its own MaterialPropertyEditor, which
				// must be applied before it takes effect.
				for( int i = 0; i < modelObject.GetShapeCount(); i++ )
				{
					Shape shape = modelObject.GetShape( i );
					MaterialPropertyEditor editor = new MaterialPropertyEditor( shape.GetRenderer(), true );
					editor.SetMainTexture( texture );
					editor.Apply();
				}
			}
			
			//ユーティリティテクスチャ設定
			if( utilityTexture != null )
			{
				for( int i = 0; i < modelObject.GetShapeCount(); i++ )
				{
					Shape shape = modelObject.GetShape( i );
					MaterialPropertyEditor editor = new MaterialPropertyEditor( shape.GetRenderer(), true );
					// The utility texture goes under the CharacterCustom.UtilityTexId property on
					// every shape.
					editor.SetTexture( CharacterCustom.UtilityTexId, utilityTexture );
					editor.Apply();
				}
			}
			
			//影の設定
			modelObject.SetLightProbeEnabled( lightProbeEnabled );
			// Reflection probes are always off for new models. Shadows and layer come from the
			// caller.
			modelObject.SetReflectionProbeEnabled( false );
			modelObject.SetShadowEnabled( shadowEnabled );
			modelObject.SetLayer( layer );
			
			return modelObject;
		}
	}
}
