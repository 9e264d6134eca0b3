/*
 * Builds per-gender lists of selectable faces and hairstyles for character creation and queues
 * every asset the screen needs into one CharacterCreateResourceLoader. The create*List methods
 * fill the public lists from master data, filtered by the user's unlocks or by lockFlag, with
 * fixed id lists used when a gender ends up empty. loadStart then walks those lists to request
 * icons, models and textures, along with UI assets, messages, animations, preset tops and bottoms,
 * sounds and sample voices, and finally calls ResourceManager.StartProgress. isLoadingFinished
 * polls the loader, and unload releases what it holds.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	public class CharacterCreateResources
	{
		/// <summary>
		/// Single loader shared by loadStart, unload, isLoadingFinished and getResourceLoader;
		/// every request in this class is queued here.
		/// </summary>
		private CharacterCreateResourceLoader _resources = new CharacterCreateResourceLoader();

		/// <summary>
		/// These lists are null until the matching create*List method runs, and loadStart reads
		/// their Count, so all five create methods must be called before loadStart.
		/// </summary>
		public List<FaceData> maleFaces;
		public List<FaceData> femaleFaces;
		public List<HairData> maleHairs;
		public List<HairData> femaleHairs;
		public List<HairData> maleFrontHairs;
		public List<HairData> femaleFrontHairs;
		public List<HairData> maleBackHairs;
		public List<HairData> femaleBackHairs;
		public List<HairData> maleAddHairs;
		public List<HairData> femaleAddHairs;

		/// <summary>
		/// Only queues requests; nothing is loaded by the time this returns, so callers poll
		/// isLoadingFinished afterwards.
		/// </summary>
		public void loadStart( SaveData saveData, MasterDatas masterDatas )
		{
			_resources.Request( "ui/002slider" );
			_resources.Request( "ui/002square_slider" );
			_resources.Request( "ui/002button" );
			_resources.Request( "ui/002button_scroll" );
			_resources.Request( "ui/002button_label" );
			_resources.Request( "ui/002rawimage_scroll" );
			_resources.Request( "ui/002name_plate" );
			_resources.Request( "ui/002page_dot" );
			_resources.Request( "ui/002_characreate" );
			// The localize asset and the message file are resolved through the save data's
			// language path, unlike the fixed UI paths around them.
			_resources.Request( saveData.GetLanguagePath( "ui/", "002_localize" ) );
			_resources.Request( "ui/000keyboard" );
			_resources.Request( "ui/000alert" );
			_resources.Request( "ui/000text_field" );
			_resources.Request( saveData.GetLanguagePath( "messages/", "character_create.msg" ) );
			_resources.Request( "system/character_preset.bin" );

			// 顔アイコン読み込み
			loadFaceIcon( maleFaces );
			// Icons are requested for exactly the entries the create*List methods kept, including
			// any fallback entries.
			loadFaceIcon( femaleFaces );

			// 髪型アイコン読み込み
			loadHairIcon( maleHairs );
			loadHairIcon( femaleHairs );

			// 前髪アイコン読み込み
			loadFrontHairIcon( maleFrontHairs );
			loadFrontHairIcon( femaleFrontHairs );

			// 後ろ髪アイコン読み込み
			loadBackHairIcon( maleBackHairs );
			loadBackHairIcon( femaleBackHairs );

			// 足した髪アイコン読み込み
			loadAddHairIcon( maleAddHairs );
			loadAddHairIcon( femaleAddHairs );

			// モーションファイル読み込み
			loadAnimation( CharacterCreateConstant.MaleAnimationNames, GenderType.Male );
			loadAnimation( CharacterCreateConstant.FemaleAnimationNames, GenderType.Female );

			// Tops and bottoms come from fixed id arrays in CharacterCreateConstant rather than
			// from the built lists.
			loadTop( CharacterCreateConstant.MaleTops, GenderType.Male, masterDatas.masterAvatarTopData );
			loadTop( CharacterCreateConstant.FemaleTops, GenderType.Female, masterDatas.masterAvatarTopData );
			loadBottom( CharacterCreateConstant.MaleBottoms, GenderType.Male, masterDatas.masterAvatarBottomData );
			loadBottom( CharacterCreateConstant.FemaleBottoms, GenderType.Female, masterDatas.masterAvatarBottomData );
			loadFace( maleFaces, GenderType.Male, masterDatas.masterAvatarFaceData );
			loadFace( femaleFaces, GenderType.Female, masterDatas.masterAvatarFaceData );
			loadHair( maleHairs, GenderType.Male, masterDatas.masterAvatarHairData );
			loadHair( femaleHairs, GenderType.Female, masterDatas.masterAvatarHairData );
			loadHair( maleFrontHairs, GenderType.Male, masterDatas.masterAvatarFrontHairData );
			loadHair( femaleFrontHairs, GenderType.Female, masterDatas.masterAvatarFrontHairData );
			loadHair( maleBackHairs, GenderType.Male, masterDatas.masterAvatarBackHairData );
			loadHair( femaleBackHairs, GenderType.Female, masterDatas.masterAvatarBackHairData );
			loadHair( maleAddHairs, GenderType.Male, masterDatas.masterAvatarAddHairData );
			loadHair( femaleAddHairs, GenderType.Female, masterDatas.masterAvatarAddHairData );

			{
				// A cue id missing from the sheet makes GetCueInfo return null here, and that
				// sound is simply not queued.
				var cueSheet = SoundManager.seCueSheet;
				var cueInfo = cueSheet.GetCueInfo( 2002 );
				if( null != cueInfo )
				{
					_resources.LoadSound( cueSheet.path + cueInfo.cueName );
				}
			}

			{
				var cueSheet = SoundManager.bgmCueSheet;
				var cueInfo = cueSheet.GetCueInfo( 3 );
				if( null != cueInfo )
				{
					_resources.LoadSound( cueSheet.path + cueInfo.cueName );
				}
			}

			// "_hm_" and "_hf_" become part of each sample voice file name; see loadPartnerVoice
			// for how the names are built.
			loadPartnerVoice( CharacterCreateConstant.SampleVoiceNumMale, "_hm_", saveData );
			loadPartnerVoice( CharacterCreateConstant.SampleVoiceNumFemale, "_hf_", saveData );

			// Called after all requests above are queued.
			ResourceManager.StartProgress();
		}

		/// <summary>
		/// Releases everything held by the shared loader, including assets later read through
		/// getResourceLoader.
		/// </summary>
		public void unload()
		{
			_resources.UnloadAll();
		}

		/// <summary>
		/// Returns the same instance that loadStart fills and unload clears.
		/// </summary>
		public CharacterCreateResourceLoader getResourceLoader()
		{
			return _resources;
		}

		/// <summary>
		/// Finished means the loader reports IsEmpty, which is also the state before loadStart has
		/// queued anything.
		/// </summary>
		public bool isLoadingFinished()
		{
			if( _resources.IsEmpty() )
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Capacity is the full record count for both lists, since either gender could in principle
		/// take every record.
		/// </summary>
		public void createFaceList( MasterFaceData masterFaceData, SaveData saveData, UserData userData )
		{
			maleFaces = new List<FaceData>( masterFaceData.records.Length );
			femaleFaces = new List<FaceData>( masterFaceData.records.Length );

			// With user data, visibility follows IsFaceUnlockForFlag; without it, only the
			// record's own lockFlag decides. Any gender other than Male goes to the female list.
			if( null != userData )
			{
				for( int i = 0; i < masterFaceData.records.Length; ++i )
				{
					var record = masterFaceData.records[ i ];
					if( !userData.usableFaceData.IsFaceUnlockForFlag( record, saveData ) )
					{
						continue;
					}
					if( record.gender == GenderType.Male )
					{
						maleFaces.Add( record );
					}
					else
					{
						femaleFaces.Add( record );
					}
				}
			}
			else
			{
				for( int i = 0; i < masterFaceData.records.Length; ++i )
				{
					var record = masterFaceData.records[ i ];
					if( record.lockFlag )
					{
						continue;
					}
					if( record.gender == GenderType.Male )
					{
						maleFaces.Add( record );
					}
					else
					{
						femaleFaces.Add( record );
					}
				}
			}

			// Fallback used only when filtering left no male faces. Icon ids are faceId * 10, so
			// faceId 14 yields faceIconId 140 and the request "ui/002_faceicon_140". faceSortId is
			// the array index, so the sort below keeps this array's order.
			if( 1 > maleFaces.Count )
			{
				int[] useFaceIds = new int[]{ 1, 6, 9, 14, 7, 83, 89, 16, 19, 15, 25, 84, 95, 97, 96 };
				for( int i = 0; i < useFaceIds.Length; ++i )
				{
					FaceData data = new FaceData();
					data.gender = GenderType.Male;
					data.faceId = useFaceIds[ i ];
					data.faceIconId = data.faceId * 10;
					data.faceSortId = i;
					maleFaces.Add( data );
				}
			}

			if( 1 > femaleFaces.Count )
			{
				int[] useFaceIds = new int[]{ 2, 26, 17, 13, 18, 27, 23, 73, 12, 11, 8, 10, 21, 79, 20 };
				for( int i = 0; i < useFaceIds.Length; ++i )
				{
					FaceData data = new FaceData();
					data.gender = GenderType.Female;
					data.faceId = useFaceIds[ i ];
					data.faceIconId = data.faceId * 10;
					data.faceSortId = i;
					femaleFaces.Add( data );
				}
			}

			// Sorting happens after the fallback is added, so both filtered and fallback lists end
			// up ordered by sort id.
			maleFaces.Sort( SortCompareByFaceDefault );
			femaleFaces.Sort( SortCompareByFaceDefault );
		}

		/// <summary>
		/// Same filtering and fallback scheme as createFaceList, applied to hair records.
		/// </summary>
		public void createHairList( MasterHairData masterHairData, SaveData saveData, UserData userData )
		{

			maleHairs = new List<HairData>( masterHairData.records.Length );
			femaleHairs = new List<HairData>( masterHairData.records.Length );

			if( null != userData )
			{
				for( int i = 0; i < masterHairData.records.Length; ++i )
				{
					var record = masterHairData.records[ i ];
					if( !userData.usableHairData.IsHairUnlockForFlag( record, saveData ) )
					{
						continue;
					}
					if( record.gender == GenderType.Male )
					{
						maleHairs.Add( record );

					}
					else
					{
						femaleHairs.Add( record );
					}
				}
			}
			else
			{
				for( int i = 0; i < masterHairData.records.Length; ++i )
				{
					var record = masterHairData.records[ i ];
					if( record.lockFlag )
					{
						continue;
					}
					if( record.gender == GenderType.Male )
					{
						maleHairs.Add( record );

					}
					else
					{
						femaleHairs.Add( record );
					}
				}
			}

			if( 1 > maleHairs.Count )
			{
				int[] useHairIds = new int[]{ 3, 4, 40, 32, 5, 61, 53, 56, 58, 63, 89, 93, 87, 91, 85, 0 };
				for( int i = 0; i < useHairIds.Length; ++i )
				{
					HairData data = new HairData();
					data.gender = GenderType.Male;
					data.hairId = useHairIds[ i ];
					// hairId 0 cannot use the times-ten rule, since that would give icon 0, so it
					// gets icon 1 here and icon 2 in the female list; hairId 40 gives hairIconId
					// 400.
					data.hairIconId = ( data.hairId == 0 ) ? 1 : data.hairId * 10;
					data.hairSortId = i;
					maleHairs.Add( data );
				}
			}

			if( 1 > femaleHairs.Count )
			{
				int[] useHairIds = new int[]{ 1, 2, 17, 18, 6, 60, 52, 55, 57, 62, 90, 94, 88, 92, 86, 0 };
				for( int i = 0; i < useHairIds.Length; ++i )
				{
					HairData data = new HairData();
					data.gender = GenderType.Female;
					data.hairId = useHairIds[ i ];
					data.hairIconId = ( data.hairId == 0 ) ? 2 : data.hairId * 10;
					data.hairSortId = i;
					femaleHairs.Add( data );
				}
			}

			maleHairs.Sort( SortCompareByHairDefault );
			femaleHairs.Sort( SortCompareByHairDefault );
		}

		/// <summary>
		/// This method and the next two only allocate empty lists, so the front, back and added
		/// hair icon and model loops in loadStart request nothing for them.
		/// </summary>
		public void createFrontHairList( MasterHairData masterHairData, UserData userData )
		{
			maleFrontHairs = new List<HairData>();
			femaleFrontHairs = new List<HairData>();
		}

		public void createBackHairList( MasterHairData masterHairData, UserData userData )
		{
			maleBackHairs = new List<HairData>();
			femaleBackHairs = new List<HairData>();
		}

		public void createAddHairList( MasterHairData masterHairData, UserData userData )
		{
			maleAddHairs = new List<HairData>();
			femaleAddHairs = new List<HairData>();
		}

		/// <summary>
		/// Icon ids come from faceIconId, not faceId, so fallback entries and master records are
		/// both handled through the same field.
		/// </summary>
		private void loadFaceIcon( List<FaceData> faces )
		{
			for( int i = 0; i < faces.Count; ++i )
			{
				FaceData useFace = faces[ i ];
				_resources.Request( "ui/002_faceicon_" + useFace.faceIconId );
			}
		}

		private void loadHairIcon( List<HairData> hairs )
		{
			for( int i = 0; i < hairs.Count; ++i )
			{
				HairData useHair = hairs[ i ];
				_resources.Request( "ui/002_hairicon_" + useHair.hairIconId );
			}
		}

		private void loadFrontHairIcon( List<HairData> hairs )
		{
			for( int i = 0; i < hairs.Count; ++i )
			{
				HairData useHair = hairs[ i ];
				_resources.Request( "ui/002_fronthairicon_" + useHair.hairIconId );
			}
		}

		private void loadBackHairIcon( List<HairData> hairs )
		{
			for( int i = 0; i < hairs.Count; ++i )
			{
				HairData useHair = hairs[ i ];
				_resources.Request( "ui/002_backhairicon_" + useHair.hairIconId );
			}
		}

		private void loadAddHairIcon( List<HairData> hairs )
		{
			for( int i = 0; i < hairs.Count; ++i )
			{
				HairData useHair = hairs[ i ];
				_resources.Request( "ui/002_addhairicon_" + useHair.hairIconId );
			}
		}

		/// <summary>
		/// Each name is appended to the gender-specific animation folder from GlobalData.
		/// </summary>
		private void loadAnimation( string[] animationNames, GenderType gender )
		{
			for( int i = 0; i < animationNames.Length; ++i )
			{
				string path = GlobalData.GetPlayerAnimationPath( gender ) + animationNames[ i ];
				_resources.Request( path );
			}
		}

		/// <summary>
		/// Each id is looked up in master data and queues three requests: model, texture and
		/// utility texture, the last being string.Empty when the record has none.
		/// </summary>
		private void loadTop( int[] tops, GenderType gender, MasterAvatarTopData masterAvatarTopData )
		{
			for( int i = 0; i < tops.Length; ++i )
			{
				AvatarTopData record = masterAvatarTopData.GetById( tops[ i ] );

				string modelPath;
				string texturePath;
				record.GetFullPath( gender, out modelPath, out texturePath );

				string utilityTexturePath;
				if( record.HasUtilityTexture() )
				{
					record.GetUtilityTexturePath( out utilityTexturePath );
				}
				else
				{
					utilityTexturePath = string.Empty;
				}

				_resources.Request( modelPath );
				_resources.Request( texturePath );
				_resources.Request( utilityTexturePath );
			}
		}

		private void loadBottom( int[] bottoms, GenderType gender, MasterAvatarBottomData masterAvatarBottomData )
		{
			for( int i = 0; i < bottoms.Length; ++i )
			{
				AvatarBottomData record = masterAvatarBottomData.GetById( bottoms[ i ] );

				string modelPath;
				string texturePath;
				record.GetFullPath( gender, out modelPath, out texturePath );


				string utilityTexturePath;
				if( record.HasUtilityTexture() )
				{
					record.GetUtilityTexturePath( out utilityTexturePath );
				}
				else
				{
					utilityTexturePath = string.Empty;
				}

				_resources.Request( modelPath );
				_resources.Request( texturePath );
				_resources.Request( utilityTexturePath );
			}
		}

		/// <summary>
		/// Faces are looked up by faceId, while their icons were requested by faceIconId.
		/// </summary>
		private void loadFace( List<FaceData> faces, GenderType gender, MasterAvatarFaceData masterAvatarFaceData )
		{
			for( int i = 0; i < faces.Count; ++i )
			{
				FaceData face = faces[ i ];
				AvatarFaceData record = masterAvatarFaceData.GetById( face.faceId );


				string modelPath;
				string texturePath;
				record.GetFullPath( gender, out modelPath, out texturePath );


				string utilityTexturePath;
				if( record.HasUtilityTexture() )
				{
					record.GetUtilityTexturePath( out utilityTexturePath );
				}
				else
				{
					utilityTexturePath = string.Empty;
				}

				_resources.Request( modelPath );
				_resources.Request( texturePath );
				_resources.Request( utilityTexturePath );
			}
		}

		private void loadHair( List<HairData> hairs, GenderType gender, MasterAvatarHairData masterAvatarHairData )
		{
			for( int i = 0; i < hairs.Count; ++i )
			{
				HairData hair = hairs[ i ];
				AvatarHairData record = masterAvatarHairData.GetById( hair.hairId );
				// Unlike the top, bottom and face loops, a hair id absent from master data is
				// skipped here instead of being dereferenced.
				if( record == null )
				{
					// 現在削除されているのでnull対応する
					continue;
				}

				string modelPath;
				string texturePath;
				record.GetFullPath( gender, out modelPath, out texturePath );


				string utilityTexturePath;
				if( record.HasUtilityTexture() )
				{
					record.GetUtilityTexturePath( out utilityTexturePath );
				}
				else
				{
					utilityTexturePath = string.Empty;
				}

				_resources.Request( modelPath );
				_resources.Request( texturePath );
				_resources.Request( utilityTexturePath );
			}
		}

		/// <summary>
		/// voiceNum holds one count per voice type, and the type number is the index plus one. For
		/// voiceNum { 2, 1 } with "_hm_", this requests sample_1_hm_1, sample_2_hm_1 and
		/// sample_1_hm_2.
		/// </summary>
		private void loadPartnerVoice( int[] voiceNum, string genderName, SaveData saveData )
		{
			for( int typeIndex = 0; typeIndex < voiceNum.Length; ++typeIndex )
			{
				int numVoice = voiceNum[ typeIndex ];

				int type = typeIndex + 1;
				for( int numIndex = 0; numIndex < numVoice; ++numIndex )
				{
					// Language.Japanese is passed explicitly here, unlike the two-argument
					// GetLanguagePath calls in loadStart.
					string path = saveData.GetLanguagePath( "sounds/voice/", "sample_" + ( numIndex + 1 ) + genderName + type,  Language.Japanese );
					_resources.LoadSound( path );
				}
			}
		}

		/// <summary>
		/// Orders by faceSortId, then by id on ties. For example, sort ids 3 and 1 return 2, so the
		/// entry with sort id 1 comes first.
		/// </summary>
		private static int SortCompareByFaceDefault( FaceData lhs, FaceData rhs )
		{
			int value;
			value = lhs.faceSortId - rhs.faceSortId;
			if( 0 != value )
			{
				return value;
			}

			value = lhs.id - rhs.id;
			return value;
		}

		/// <summary>
		/// Same two-key ordering as the face comparer, using hairSortId and then id.
		/// </summary>
		private static int SortCompareByHairDefault( HairData lhs, HairData rhs )
		{
			int value;
			value = lhs.hairSortId - rhs.hairSortId;
			if( 0 != value )
			{
				return value;
			}

			value = lhs.id - rhs.id;
			return value;
		}
	}
}
