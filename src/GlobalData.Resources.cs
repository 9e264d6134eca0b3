using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// ゲーム全体で共有するマスターデータ・メッセージ・リソース
	/// </summary>
	public static partial class GlobalData
	{
		public static MasterDatas masterDatas;
		public static MessageResource messageResource;
		public static FieldResource fieldResource;
		public static BattleResource battleResource;

		// キャラクター作成用リソース (キャラクター作成終了時に解放される)
		public static CharacterCreateResources characterCreateResources;

		static partial void InitializeResources()
		{
			masterDatas = new MasterDatas();
			messageResource = new MessageResource();
			fieldResource = new FieldResource();
			battleResource = new BattleResource();
			// The tables character creation reads (src/Resources/master, made by make_tables.py).
			masterDatas.masterFaceData.Load(Resources.Load<TextAsset>("master/face.bin"));
			masterDatas.masterHairData.Load(Resources.Load<TextAsset>("master/hair.bin"));
			masterDatas.masterAvatarFaceData.Load(Resources.Load<TextAsset>("master/avatar_face.bin"));
			masterDatas.masterAvatarHairData.Load(Resources.Load<TextAsset>("master/avatar_hair.bin"));
			masterDatas.masterAvatarTopData.Load(Resources.Load<TextAsset>("master/avatar_top.bin"));
			masterDatas.masterAvatarBottomData.Load(Resources.Load<TextAsset>("master/avatar_bottom.bin"));
			masterDatas.masterMapData.Load(Resources.Load<TextAsset>("master/map.bin"));
			// The sound cue sheets' assets are not in this port: each table loads empty, so a cue plays nothing.
			SoundManager.LoadBGMCueSheet(null, string.Empty);
			SoundManager.LoadSECueSheet(null, string.Empty);
			SoundManager.LoadAmbientCueSheet(null, string.Empty);
		}

		static partial void TerminateResources()
		{
			if (fieldResource != null) {
				fieldResource.Destroy();
			}
			if (characterCreateResources != null) {
				characterCreateResources.unload();
			}
			characterCreateResources = null;
			battleResource = null;
			fieldResource = null;
			messageResource = null;
			masterDatas = null;
		}

		// キャラクター作成用リソースの読み込み開始
		public static void LoadForCharacterCreate()
		{
			if (characterCreateResources == null) {
				characterCreateResources = new CharacterCreateResources();
				// loadStart reads every choice list, so they are built first (no user data before creation).
				characterCreateResources.createFaceList(masterDatas.masterFaceData, saveData, null);
				characterCreateResources.createHairList(masterDatas.masterHairData, saveData, null);
				characterCreateResources.createFrontHairList(masterDatas.masterHairData, null);
				characterCreateResources.createBackHairList(masterDatas.masterHairData, null);
				characterCreateResources.createAddHairList(masterDatas.masterHairData, null);
				characterCreateResources.loadStart(saveData, masterDatas);
			}
		}

		// 読み込み中のリソースが揃ったか
		public static bool IsReady()
		{
			return characterCreateResources == null || characterCreateResources.isLoadingFinished();
		}
	}
}
