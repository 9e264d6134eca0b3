namespace Briletro
{
	/// <summary>
	/// 作成したキャラクターをサーバーに登録するシーン (登録の通信はネットワークの issue が埋める)
	/// </summary>
	public class CreateCharacterMain : IScene
	{
		private NetworkClient _networkClient;
		private Authenticate _authenticate;
		private GameConfigData _gameConfigData;
		private Message _commonMessage;
		private SaveData _saveData;
		private LegacyUICreator _uiCreator;

		private bool _finished;
		private bool _error;

		public void Start(NetworkClient networkClient, Authenticate authenticate, GameConfigData gameConfigData, Message commonMessage, SaveData saveData, LegacyUICreator uiCreator)
		{
			_networkClient = networkClient;
			_authenticate = authenticate;
			_gameConfigData = gameConfigData;
			_commonMessage = commonMessage;
			_saveData = saveData;
			_uiCreator = uiCreator;
			_finished = false;
			_error = false;
		}

		public void Destroy()
		{
		}

		// 登録の応答を待つ
		public void Update()
		{
		}

		public bool IsFinished()
		{
			return _finished;
		}

		public bool IsError()
		{
			return _error;
		}
	}
}
