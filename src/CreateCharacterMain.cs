/*
 * Registers a newly made character with the game server as a small per-frame state machine: Start
 * connects and enters Connect, and each Update runs the handler for the current state. Connect
 * sends one CreateCharacterReq built from the first saved character once the peer is up;
 * WaitCreateCharacter takes the reply's result and disconnects; Disconnect waits until the link is
 * down or has failed, then either releases or shows an OK alert and marks the scene as failed. The
 * caller polls IsFinished, which is true once the state is back to Null, and IsError.
 */
namespace Briletro
{
	/// <summary>
	/// 作成したキャラクターをサーバーに登録するシーン: 接続、作成要求の送信、作成応答の待ち、切断
	/// </summary>
	public class CreateCharacterMain : IScene
	{
		private enum StateId
		{
			/// <summary>
			/// Null is the first member and so the default value of _state; IsFinished treats it as
			/// done.
			/// </summary>
			Null,

			Connect,
			WaitCreateCharacter,
			Disconnect,
			NetworkAlert,
			Release,
		}

		private NetworkClient _networkClient;
		private Authenticate _authenticate;
		private GameConfigData _gameConfigData;
		private Message _commonMessage;
		private SaveData _saveData;
		private LegacyUICreator _uiCreator;

		private StateId _state;
		private bool _error;
		/// <summary>
		/// Stays false unless a reply arrived with a true result, so every error path and a refused
		/// creation end in the alert.
		/// </summary>
		private bool _created;
		/// <summary>
		/// One queue shared by every state; each handler fills it with ReceiveBuffer before
		/// reading, and Release clears it.
		/// </summary>
		private EventPacketQueue _receiveEventList = new EventPacketQueue();
		private UIPopupWindow _alert;
		private LegacyUIConnectingIcon _connectingIcon;

		public void Start(NetworkClient networkClient, Authenticate authenticate, GameConfigData gameConfigData, Message commonMessage, SaveData saveData, LegacyUICreator uiCreator)
		{
			_networkClient = networkClient;
			_authenticate = authenticate;
			_gameConfigData = gameConfigData;
			_commonMessage = commonMessage;
			_saveData = saveData;
			_uiCreator = uiCreator;
			_error = false;
			_created = false;

			// Starts loading the alert resources; UpdateConnectingIcon waits for them before it
			// builds the icon.
			UIResource.alertInit(saveData);

			// The connection is only requested here; StateConnect polls the peer until it is
			// connected or has failed.
			networkClient.Connect(gameConfigData.GetGameServerHost(), NetworkProtocol.Tcp);
			SetState(StateId.Connect);
		}

		public void Destroy()
		{
		}

		// 登録の応答を待つ
		public void Update()
		{
			switch (_state)
			{
			case StateId.Connect: StateConnect(); break;
			case StateId.WaitCreateCharacter: StateWaitCreateCharacter(); break;
			case StateId.Disconnect: StateDisconnect(); break;
			case StateId.NetworkAlert: StateNetworkAlert(); break;
			case StateId.Release: StateRelease(); break;
			}
		}

		public bool IsFinished()
		{
			return _state == StateId.Null;
		}

		public bool IsError()
		{
			return _error;
		}

		private void SetState(StateId state)
		{
			_state = state;
		}

		private void Release()
		{
			if (_alert != null)
			{
				_alert.setDestroyImmediately();
				_alert = null;
			}

			if (_connectingIcon != null)
			{
				_connectingIcon.Destroy();
				_connectingIcon = null;
			}

			_receiveEventList.EventList.Clear();
		}

		// 通信待ちアイコン (LOGO_BISHAMON の画像) はアラートの読み込みが終わってから一度だけ作る
		private void UpdateConnectingIcon()
		{
			if (_connectingIcon == null && UIResource.alertCheckLoadingFinished())
			{
				UIResource.addAlphaSplitMaterial(UIResource.NUM.LOGO_BISHAMON,
												 UIResource.NUM.TITLE_COMMON_LOCALIZE_2_ALPHA,
												 _uiCreator);
				_connectingIcon = new LegacyUIConnectingIcon();
				_connectingIcon.Create(UICanvasManager.getInstance().getCanvas((int)UICanvasCamera.FixedNormal).canvasTransform,
									   _uiCreator);
				_connectingIcon.Show();
			}
		}

		private void StateConnect()
		{
			UpdateConnectingIcon();
			PeerConnection peer = _networkClient.peer;
			peer.ReceiveBuffer(_receiveEventList);
			// An error is checked before Connected, so a failed connection goes straight to
			// Disconnect without sending anything.
			if (peer.ErrorHasOccurred)
			{
				SetState(StateId.Disconnect);
			}
			else if (peer.Connected)
			{
				// Always the first saved character: its name and its avatar, packed with the game
				// config, go into the request.
				CharacterData player = _saveData.characterDatas[0];
				AuthReqParameter auth = new AuthReqParameter(_authenticate.GetAuthMethod(), _authenticate.GetAuthId(), _authenticate.GetPlatform(), _authenticate.GetGarnorexAuthOrigin());
				peer.Send(new CreateCharacterReq(player.name, player.saveHumanAvatar.ToPacket(_gameConfigData), auth));
				// Flushing sends the request this frame instead of leaving it in the send buffer.
				peer.FlushSendBuffer();
				SetState(StateId.WaitCreateCharacter);
			}
		}

		private void StateWaitCreateCharacter()
		{
			UpdateConnectingIcon();
			PeerConnection peer = _networkClient.peer;
			peer.ReceiveBuffer(_receiveEventList);
			// A reply that arrives in the same frame as an error wins: its result is kept and the
			// disconnect is requested.
			CreateCharacterEvent createCharacter = _receiveEventList.PopEventPacket<CreateCharacterEvent>(EventCode.CreateCharacter);
			if (createCharacter != null)
			{
				_created = createCharacter.result;
				// Disconnect is only called after a reply; on the error paths the Disconnect state
				// relies on ErrorHasOccurred to end its wait.
				_networkClient.Disconnect();
				SetState(StateId.Disconnect);
			}
			else if (peer.ErrorHasOccurred)
			{
				SetState(StateId.Disconnect);
			}
		}

		private void StateDisconnect()
		{
			PeerConnection peer = _networkClient.peer;
			peer.ReceiveBuffer(_receiveEventList);
			// Keeps waiting while the disconnect is still running and no error has been raised.
			if (!peer.DisconnectCompleted && !peer.ErrorHasOccurred)
			{
				return;
			}

			if (_connectingIcon != null)
			{
				_connectingIcon.Hide();
			}

			// 応答が無いか作成に失敗したらエラーとしてアラートを出す
			if (!_created)
			{
				_error = true;
				// The peer's error code picks the shared error text, which is also shown when a
				// reply came back with a false result.
				ShowAlert(TextUtil.GetCommonErrorMsg(peer.GetErrorCode(), _commonMessage));
				SetState(StateId.NetworkAlert);
			}
			else
			{
				SetState(StateId.Release);
			}
		}

		private void StateNetworkAlert()
		{
			// First the alert waits for a button (result other than -1) and is suspended; once it
			// reports suspended without closing, the scene moves on to release. _alert is always
			// set here because ShowAlert ran before this state was entered.
			if (_alert.getSuspendFlag())
			{
				if (_alert.getSuspendedFlagWithOutClosing())
				{
					SetState(StateId.Release);
				}
			}
			else if (_alert.getResult() != -1)
			{
				_alert.setSuspendImmediately();
			}
		}

		private void StateRelease()
		{
			Release();
			// The scene's own UI is freed first, then the shared UI resources, before IsFinished
			// turns true.
			UIResource.release();
			SetState(StateId.Null);
		}

		private void ShowAlert(string msg)
		{
			// A second alert reuses the existing window by resuming it and replacing its text.
			if (_alert == null)
			{
				_alert = UIPopupWindow.createNewPopupWindowWithOK(string.Empty,
																  msg,
																  _commonMessage.GetMessage(Message.ID.ALERT_COMMON_OK));
				UIGlobal.uiManager.instantiateAndAdd(_alert);
			}
			else
			{
				_alert.resume();
			}

			_alert.setText(msg);
			_alert.setDefaultPosition();
		}
	}
}
