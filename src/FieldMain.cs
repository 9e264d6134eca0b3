namespace Briletro
{
	/// <summary>
	/// フィールドシーン (フィールドの進行はフィールドの issue が埋める)
	/// </summary>
	public class FieldMain : IScene
	{
		private LegacyUICanvasAutorotation _canvasOrientation;
		private NetworkClient _networkClient;
		private ServerTime _serverTime;
		private Authenticate _authenticate;
		private Purchaser _purchaser;
		private TrackingTool _trackingTool;
		private PushTool _pushTool;
		private MasterDatas _masterDatas;
		private SaveData _saveData;
		private UserData _userData;
		private GameConfigData _gameConfigData;
		private LegacyUICreator _uiCreator;
		private MessageResource _messageResource;
		private FieldResource _fieldResource;
		private BattleResource _battleResource;

		// 開始するマップ (-1 なら未指定)
		private int _startMapId = -1;
		private bool _finished;
		private bool _paused;

		public void Start(LegacyUICanvasAutorotation canvasOrientation, NetworkClient networkClient, ServerTime serverTime, Authenticate authenticate, Purchaser purchaser,
			TrackingTool trackingTool, PushTool pushTool, MasterDatas masterDatas, SaveData saveData, UserData userData, GameConfigData gameConfigData,
			LegacyUICreator uiCreator, MessageResource messageResource, FieldResource fieldResource, BattleResource battleResource)
		{
			_canvasOrientation = canvasOrientation;
			_networkClient = networkClient;
			_serverTime = serverTime;
			_authenticate = authenticate;
			_purchaser = purchaser;
			_trackingTool = trackingTool;
			_pushTool = pushTool;
			_masterDatas = masterDatas;
			_saveData = saveData;
			_userData = userData;
			_gameConfigData = gameConfigData;
			_uiCreator = uiCreator;
			_messageResource = messageResource;
			_fieldResource = fieldResource;
			_battleResource = battleResource;
			_finished = false;
		}

		// 開始するマップを指定する (マップ内の位置はランダム)
		public void SetStartFieldParameterRandom(int mapId)
		{
			_startMapId = mapId;
		}

		public void Destroy()
		{
		}

		public void Update()
		{
		}

		// フィールドはログアウトするまで続く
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
