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
				// 作る前なのでユーザーデータなし: 選べる顔と髪の一覧を作ってから、そのアイコンを読む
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
