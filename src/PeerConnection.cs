// The game's connection to its server over the network library's peer.
// A request goes out as one operation: its request code, with parameter 0 holding the bytes its Write(NetworkWriter)
// made. The server sends each event as one event whose parameter 0 holds the event's bytes (event code first), the
// form each EventPacketBase.Read(NetworkReader) reads.
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace Briletro
{
	public class PeerConnection : IPhotonPeerListener
	{
		public const byte PacketParameter = 0;

		private PhotonPeer _peer;
		private ByteBuffer _sendStream = new ByteBuffer(512);
		private NetworkWriter _writer;
		private List<byte[]> _received = new List<byte[]>();
		private ErrorCode _errorCode;
		private bool _error;
		private bool _disconnecting;
		private bool _disconnectCompleted;

		public PeerConnection(string serverAddress, string applicationName, NetworkProtocol protocol)
		{
			_writer = new NetworkWriter(_sendStream);
			_peer = new PhotonPeer(this, ToConnectionProtocol(protocol));
			if (!_peer.Connect(serverAddress, applicationName))
			{
				SetError(ErrorCode.NetworkExceptionOnConnect);
			}
		}

		public bool Connected
		{
			get { return _peer.PeerState == PeerStateValue.Connected; }
		}

		public bool IsConnect
		{
			get { return Connected; }
		}

		public bool Disconnecting
		{
			get { return _disconnecting; }
		}

		public bool DisconnectCompleted
		{
			get { return _disconnectCompleted; }
		}

		public bool ErrorHasOccurred
		{
			get { return _error; }
		}

		public ErrorCode GetErrorCode()
		{
			return _errorCode;
		}

		/// <summary>
		/// Queues the request; false while the connection cannot take it (not yet or no longer connected).
		/// </summary>
		public bool Send(RequestPacketBase packet)
		{
			if (!Connected || _disconnecting)
			{
				return false;
			}
			_writer.SeekToBegin();
			packet.Write(_writer);
			var parameters = new Dictionary<byte, object>();
			parameters[PacketParameter] = _sendStream.ToArray();
			return _peer.OpCustom((byte)packet.GetRequestCode(), parameters, true);
		}

		public void FlushSendBuffer()
		{
			_peer.SendOutgoingCommands();
		}

		/// <summary>
		/// Takes in what the server sent since the last call and moves the events, in arrival order, to the queue.
		/// </summary>
		public void ReceiveBuffer(EventPacketQueue queue)
		{
			while (_peer.DispatchIncomingCommands())
			{
			}
			for (int i = 0; i < _received.Count; ++i)
			{
				queue.Add(_received[i]);
			}
			_received.Clear();
		}

		public void Disconnect()
		{
			if (_disconnecting || _disconnectCompleted)
			{
				return;
			}
			_disconnecting = true;
			_peer.SendOutgoingCommands();
			_peer.Disconnect();
		}

		public void DisconnectNow()
		{
			_peer.StopThread();
			_disconnecting = false;
			_disconnectCompleted = true;
		}

		public void DebugReturn(DebugLevel level, string message)
		{
			UnityEngine.Debug.Log(message);
		}

		public void OnOperationResponse(OperationResponse operationResponse)
		{
			if (operationResponse.ReturnCode != 0)
			{
				SetError(ErrorCode.NetworkError);
			}
		}

		public void OnEvent(EventData eventData)
		{
			byte[] data = eventData[PacketParameter] as byte[];
			if (data != null && data.Length > 0)
			{
				_received.Add(data);
			}
		}

		public void OnStatusChanged(StatusCode statusCode)
		{
			switch (statusCode)
			{
			case StatusCode.Connect:
				break;
			case StatusCode.Disconnect:
				_disconnecting = false;
				_disconnectCompleted = true;
				break;
			case StatusCode.ExceptionOnConnect:
				SetError(ErrorCode.NetworkExceptionOnConnect);
				break;
			case StatusCode.SendError:
				SetError(ErrorCode.NetworkSendError);
				break;
			case StatusCode.TimeoutDisconnect:
				SetError(ErrorCode.NetworkTimeoutDisconnect);
				break;
			case StatusCode.DisconnectByServer:
				SetError(ErrorCode.NetworkDisconnectByServer);
				break;
			default:
				SetError(ErrorCode.NetworkException);
				break;
			}
		}

		private void SetError(ErrorCode code)
		{
			if (!_error)
			{
				_error = true;
				_errorCode = code;
			}
			_disconnecting = false;
			_disconnectCompleted = _peer == null || _peer.PeerState == PeerStateValue.Disconnected;
		}

		private static ConnectionProtocol ToConnectionProtocol(NetworkProtocol protocol)
		{
			switch (protocol)
			{
			case NetworkProtocol.Tcp: return ConnectionProtocol.Tcp;
			case NetworkProtocol.WebSocket: return ConnectionProtocol.WebSocket;
			case NetworkProtocol.WebSocketSecure: return ConnectionProtocol.WebSocketSecure;
			default: return ConnectionProtocol.Udp;
			}
		}
	}
}
