/*
 * A one-step scene. Start stores its arguments and arms the step, then the next Update calls
 * GlobalData.Save once and marks the scene finished.
 */
namespace Briletro
{
	/// <summary>
	/// キャラクター作成の前に設定ダイアログ用マネージャーを用意するシーン。用意は Start で済み、次の Update で終わる
	/// </summary>
	public class SettingManagerInLoadingMain : IScene
	{
		private LegacyUICanvasAutorotation _canvasOrientation;
		private MasterDatas _masterDatas;
		private SaveData _saveData;
		private LegacyUICreator _uiCreator;

		/// <summary>
		/// Before Start, Update does nothing. After the save, _finished stops it from saving again
		/// until a new Start re-arms it.
		/// </summary>
		private bool _started;
		private bool _finished;

		public void Start(LegacyUICanvasAutorotation canvasOrientation, MasterDatas masterDatas, SaveData saveData, LegacyUICreator uiCreator)
		{
			_canvasOrientation = canvasOrientation;
			_masterDatas = masterDatas;
			_saveData = saveData;
			_uiCreator = uiCreator;
			_started = true;
			_finished = false;
		}

		public void Destroy()
		{
		}

		public void Update()
		{
			if (_started && !_finished) {
				// タイトルまでに決まった設定 (言語、ソフトウェアキーボードなど) を作成前にセーブデータへ残す
				GlobalData.Save();
				_finished = true;
			}
		}

		public bool IsFinished()
		{
			return _finished;
		}
	}
}
