/*
 * Owns game-wide static state. Initialize creates the save data and config and loads the UI
 * prefabs, LoadLocalForBoot reads the boot save and config files, LoadConfig applies the kept
 * config bytes once, and Save writes both files back. LoadLocalForBoot needs Initialize first
 * because it writes into saveData. Terminate drops everything so Initialize can run again.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// ゲーム全体で共有するデータ。
	/// 起動に必要なセーブデータとコンフィグはプレイヤーのデータフォルダ (FileDevice.Media) のファイルに置く。
	/// </summary>
	public static partial class GlobalData
	{
		// 起動用セーブデータ(言語など)とコンフィグのファイル名
		private const string BootSaveFileName = "savedata.dat";
		private const string ConfigFileName = "config.dat";
		/// <summary>
		/// A boot file whose leading int differs from this version is ignored whole. Any change to
		/// the layout Save writes needs a new number.
		/// </summary>
		private const int BootSaveVersion = 2;

		public static SaveData saveData;
		public static GameConfigData gameConfigData;

		// タッチエフェクトのプレハブ
		public static GameObject prefabTouchEffect;

		// アプリ起動時刻・タイトル開始時刻 (UTC ticks)
		public static long appStartTime;
		public static long titleStartTime;

		// ログ送信待ちのアチーブメントID
		public static List<int> achievementIdListForLog = new List<int>();

		private static bool _isReadyLocalForBoot;
		/// <summary>
		/// Holds the raw config bytes between LoadLocalForBoot and LoadConfig. It is null when the
		/// file was missing or unread, and after the bytes are applied.
		/// </summary>
		private static byte[] _configBinary;

		// 初期化
		public static void Initialize(LegacyUICreatorResources creatorResources)
		{
			// saveData must exist before LoadLocalForBoot runs, since that method writes straight
			// into it.
			saveData = new SaveData();
			// Constructing GameConfigData reads the bundled config resource right here.
			gameConfigData = new GameConfigData();
			prefabTouchEffect = Resources.Load<GameObject>("Effect/TouchEffect");

			creatorResources.prefabRawImage = LoadUIPrefab("RawImage");
			creatorResources.prefabClipRectRawImage = LoadUIPrefab("ClipRectRawImage");
			creatorResources.prefabNinePatchRawImage = LoadUIPrefab("NinePatchRawImage");
			creatorResources.prefabNinePatchClipRectRawImage = LoadUIPrefab("NinePatchClipRectRawImage");
			creatorResources.prefabNumberRawImage = LoadUIPrefab("NumberRawImage");
			creatorResources.prefabNumberClipRectRawImage = LoadUIPrefab("NumberClipRectRawImage");
			creatorResources.prefabTileRawImage = LoadUIPrefab("TileRawImage");
			creatorResources.prefabText = LoadUIPrefab("Text");
			creatorResources.prefabRubyText = LoadUIPrefab("RubyText");
			creatorResources.prefabClipRectText = LoadUIPrefab("ClipRectText");
			creatorResources.prefabButton = LoadUIPrefab("Button");
			creatorResources.prefabDragButton = LoadUIPrefab("DragButton");
			creatorResources.prefabRawImageButton = LoadUIPrefab("RawImageButton");
			creatorResources.prefabTableView = LoadUIPrefab("TableView");
			creatorResources.prefabRawiImageSlider = LoadUIPrefab("RawImageSlider");

			InitializeResources();
		}

		// 破棄
		public static void Terminate()
		{
			TerminateResources();
			prefabTouchEffect = null;
			gameConfigData = null;
			saveData = null;
			// Clearing the flag and the buffer lets a later Initialize start from a clean boot
			// state.
			_isReadyLocalForBoot = false;
			_configBinary = null;
		}

		private static GameObject LoadUIPrefab(string name)
		{
			return Resources.Load<GameObject>("LegacyUI/" + name);
		}

		//--------------------------------
		// セーブ／ロード
		//--------------------------------
		// 起動に必要なセーブデータを読み込む。コンフィグはファイルの中身だけ読んでおき LoadConfig で反映する
		public static void LoadLocalForBoot()
		{
			// The flag is cleared first so IsReadyLocalForBoot reports false until both files have
			// been read.
			_isReadyLocalForBoot = false;
			byte[] boot = ReadFile(BootSaveFileName);
			if (boot != null) {
				using (var reader = new BinaryReader(new MemoryStream(boot))) {
					// Fields are read in the order Save writes them. On a version mismatch, the
					// values from the new SaveData stay.
					if (reader.ReadInt32() == BootSaveVersion) {
						saveData.language = (Language)reader.ReadInt32();
						saveData.configDataLoaded = reader.ReadBoolean();
						saveData.vrButtonType = (VRType)reader.ReadInt32();
					}
				}
			}
			_configBinary = ReadFile(ConfigFileName);
			// Ready is set even when both files were absent; it only means the read step finished.
			_isReadyLocalForBoot = true;
		}

		public static bool IsReadyLocalForBoot()
		{
			return _isReadyLocalForBoot;
		}

		// 読み込んだコンフィグをセーブデータに反映する (ファイルが無ければデフォルトのまま)
		public static void LoadConfig()
		{
			if (_configBinary != null) {
				saveData.configData.LoadBinary(_configBinary);
				// Changed flags are cleared after loading so the loaded values do not count as
				// user edits.
				saveData.configData.ClearChanged();
			}
			// The buffer is cleared either way, so a second LoadConfig without another
			// LoadLocalForBoot does nothing.
			_configBinary = null;
		}

		// 保存
		public static void Save()
		{
			// Save does nothing before Initialize or after Terminate.
			if (saveData == null) {
				return;
			}
			var stream = new MemoryStream();
			// The writer is disposed before ToArray is called. Disposing flushes it, and
			// MemoryStream still allows ToArray after closing.
			using (var writer = new BinaryWriter(stream)) {
				writer.Write(BootSaveVersion);
				writer.Write((int)saveData.language);
				writer.Write(saveData.configDataLoaded);
				writer.Write((int)saveData.vrButtonType);
			}
			WriteFile(BootSaveFileName, stream.ToArray());
			WriteFile(ConfigFileName, saveData.configData.SaveBinary());
			// Matching LoadConfig, this makes only edits made after this save count as changed.
			saveData.configData.ClearChanged();
		}

		private static byte[] ReadFile(string name)
		{
			FileIO file = new FileIO();
			// Any open failure, including a missing file, gives null rather than an error.
			if (file.Open(FileIO.GetDevicePath(FileDevice.Media) + name, FileOpen.Read).GetCode() != ResultCode.Success) {
				return null;
			}
			// The whole file is read in one call into a buffer sized from the file length. A
			// failed read gives null, never a partial buffer.
			byte[] buffer = new byte[(int)file.Size()];
			Result result = file.Read(buffer, buffer.Length);
			file.Close();
			return result.GetCode() == ResultCode.Success ? buffer : null;
		}

		// 一時ファイルに書いてから置き換える
		private static void WriteFile(string name, byte[] data)
		{
			string path = FileIO.GetDevicePath(FileDevice.Media) + name;
			string tmpPath = path + ".tmp";
			FileIO.CreateDirectory(FileIO.GetDevicePath(FileDevice.Media));
			FileIO file = new FileIO();
			// If the temporary file cannot be opened, nothing is written and the existing file is
			// left as it was.
			if (file.Open(tmpPath, FileOpen.Write).GetCode() != ResultCode.Success) {
				return;
			}
			Result result = file.Write(data, data.Length);
			// The real file is overwritten only when both the write and the close succeeded, so a
			// failed write never replaces it with a partial one.
			if (file.Close().GetCode() == ResultCode.Success && result.GetCode() == ResultCode.Success) {
				FileIO.Copy(tmpPath, path, true);
			}
			// The temporary file is removed whether or not the copy ran.
			FileIO.Delete(tmpPath);
		}

		static partial void InitializeResources();
		static partial void TerminateResources();
	}
}
