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
			// Every master table from master/<name>.bin (masterAvatarFaceData: avatar_face; src/Resources/master, made by
			// make_tables.py); a table whose file is not there is given none and stays empty, as a failed load leaves it.
			foreach (var field in typeof(MasterDatas).GetFields())
			{
				var load = field.FieldType.GetMethod("Load", new[] { typeof(Object) });
				if (load == null) continue;
				string name = System.Text.RegularExpressions.Regex.Replace(field.Name.Substring(6, field.Name.Length - 10), "(?<=.)([A-Z])", "_$1").ToLowerInvariant();
				TextAsset asset = Resources.Load<TextAsset>("master/" + name + ".bin");
				load.Invoke(field.GetValue(masterDatas), new object[] { asset != null && asset.bytes != null && asset.bytes.Length > 0 ? asset : null });
			}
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
