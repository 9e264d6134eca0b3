// Asks the game server for the signed-in account's character: connect, send the character list request, wait for its event.
namespace Briletro
{
	/// <summary>
	/// Call StartCharacterCreateCheck, then call Update once per frame until IsFinished is true,
	/// then read networkSuccess and the reply fields.
	/// </summary>
	public class NetworkControllerCharacterList
	{
		private enum StateId
		{
			Null,
			Connect,
			WaitCharacterList,
			Disconnect,
		}

		public NetworkClient networkClient;
		public bool networkSuccess;
		public bool characterCreated;
		public int hintMapId;
		public int minimumNetworkVersion;
		public string originalId = string.Empty;

		private StateId _state;
		private Authenticate _authenticate;
		private EventPacketQueue _receiveEventList = new EventPacketQueue();

		public void StartCharacterCreateCheck(NetworkClient networkClient, Authenticate authenticate, GameConfigData gameConfigData)
		{
			this.networkClient = networkClient;
			_authenticate = authenticate;
			// Reset before connecting, so a repeated check never reports the previous result.
			networkSuccess = false;
			characterCreated = false;
			networkClient.Connect(gameConfigData.GetGameServerHost(), NetworkProtocol.Tcp);
			_state = StateId.Connect;
		}

		public void Update()
		{
			PeerConnection peer = networkClient.peer;
			switch (_state)
			{
			case StateId.Connect:
				peer.ReceiveBuffer(_receiveEventList);
				// An error while connecting skips the request and only waits out the disconnect,
				// leaving networkSuccess false.
				if (peer.ErrorHasOccurred)
				{
					_state = StateId.Disconnect;
				}
				else if (peer.Connected)
				{
					AuthReqParameter auth = new AuthReqParameter(_authenticate.GetAuthMethod(), _authenticate.GetAuthId(), _authenticate.GetPlatform(), _authenticate.GetGarnorexAuthOrigin());
					peer.Send(new CharacterListReq(auth));
					peer.FlushSendBuffer();
					_state = StateId.WaitCharacterList;
				}
				break;
			case StateId.WaitCharacterList:
				peer.ReceiveBuffer(_receiveEventList);
				// Only the CharacterList event is taken from the queue; any other events stay
				// queued until Destroy clears them.
				CharacterListEvent characterList = _receiveEventList.PopEventPacket<CharacterListEvent>(EventCode.CharacterList);
				if (characterList != null)
				{
					networkSuccess = true;
					characterCreated = characterList.result;
					hintMapId = characterList.mapId;
					originalId = characterList.originalId;
					minimumNetworkVersion = characterList.minimumNetworkVersion;
					// The reply is all this check needs, so the connection is closed at once and
					// the Disconnect state waits for the close to finish.
					networkClient.Disconnect();
					_state = StateId.Disconnect;
				}
				else if (peer.ErrorHasOccurred)
				{
					_state = StateId.Disconnect;
				}
				break;
			case StateId.Disconnect:
				peer.ReceiveBuffer(_receiveEventList);
				// An error also ends the wait, so the check still finishes when the disconnect
				// fails.
				if (peer.DisconnectCompleted || peer.ErrorHasOccurred)
				{
					_state = StateId.Null;
				}
				break;
			}
		}

		public bool IsFinished()
		{
			return _state == StateId.Null;
		}

		public void Destroy()
		{
			_receiveEventList.EventList.Clear();
		}
	}
}
