namespace Briletro
{
	/// <summary>
	/// タイトルシーン。サインインからゲーム開始までを進める (進行はタイトルの流れを持つ issue が埋める)
	/// </summary>
	public class TitleMain : IScene
	{
		private LegacyUICanvasAutorotation _canvasOrientation;
		private NetworkClient _networkClient;
		private ServerTime _serverTime;
		private Authenticate _authenticate;
		private PushTool _pushTool;
		private Message _commonMessage;
		private MasterDatas _masterDatas;
		private SaveData _saveData;
		private GameConfigData _gameConfigData;
		private LegacyUICreator _uiCreator;

		private bool _finished;
		private bool _paused;

		public void Start(LegacyUICanvasAutorotation canvasOrientation, NetworkClient networkClient, ServerTime serverTime, Authenticate authenticate, PushTool pushTool,
			Message commonMessage, MasterDatas masterDatas, SaveData saveData, GameConfigData gameConfigData, LegacyUICreator uiCreator)
		{
			_canvasOrientation = canvasOrientation;
			_networkClient = networkClient;
			_serverTime = serverTime;
			_authenticate = authenticate;
			_pushTool = pushTool;
			_commonMessage = commonMessage;
			_masterDatas = masterDatas;
			_saveData = saveData;
			_gameConfigData = gameConfigData;
			_uiCreator = uiCreator;
			_finished = false;
		}

		public void Destroy()
		{
		}

		// タイトルはプレイヤーがゲームを始めるまで待つ
		public void Update()
		{
		}

		public bool IsFinished()
		{
			return _finished;
		}

		public void OnApplicationPause(bool pauseStatus)
		{
			_paused = pauseStatus;
		}
	}
}
