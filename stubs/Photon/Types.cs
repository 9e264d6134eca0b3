// Stand-in for the network client library's value types (ExitGames.Client.Photon): status codes, listener, operation and event holders.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public enum ConnectionProtocol : byte { Udp = 0, Tcp = 1, WebSocket = 4, WebSocketSecure = 5 }

	public enum DebugLevel : byte { OFF = 0, ERROR = 1, WARNING = 2, INFO = 3, ALL = 5 }

	public enum PeerStateValue : byte { Disconnected = 0, Connecting = 1, Connected = 3, Disconnecting = 4 }

	/// <summary>
	/// Only seven of the library's status codes are declared here; the library's StatusCode enum
	/// has more codes than this stub.
	/// </summary>
	public enum StatusCode
	{
		Connect = 1024,
		Disconnect = 1025,
		Exception = 1026,
		ExceptionOnConnect = 1023,
		SendError = 1030,
		TimeoutDisconnect = 1040,
		DisconnectByServer = 1041,
	}

	public interface IPhotonPeerListener
	{
		void DebugReturn(DebugLevel level, string message);
		void OnOperationResponse(OperationResponse operationResponse);
		void OnStatusChanged(StatusCode statusCode);
		void OnEvent(EventData eventData);
	}

	public class OperationRequest
	{
		public byte OperationCode;
		public Dictionary<byte, object> Parameters;
	}

	public class OperationResponse
	{
		public byte OperationCode;
		public short ReturnCode;
		public string DebugMessage;
		public Dictionary<byte, object> Parameters;

		public object this[byte parameterCode]
		{
			get { object v; return Parameters != null && Parameters.TryGetValue(parameterCode, out v) ? v : null; }
			set { (Parameters ??= new Dictionary<byte, object>())[parameterCode] = value; }
		}
	}

	public class EventData
	{
		public byte Code;
		public Dictionary<byte, object> Parameters;

		public object this[byte key]
		{
			get { object v; return Parameters != null && Parameters.TryGetValue(key, out v) ? v : null; }
			set { (Parameters ??= new Dictionary<byte, object>())[key] = value; }
		}
	}

	/// <summary>A dictionary whose indexer answers null for a missing key.</summary>
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get { object v; return TryGetValue(key, out v) ? v : null; }
			set { base[key] = value; }
		}
	}

	public struct SendOptions
	{
		public static readonly SendOptions SendReliable = new SendOptions { Reliability = true };
		public static readonly SendOptions SendUnreliable = new SendOptions { Reliability = false };
		public bool Reliability;
		public byte Channel;
		public bool Encrypt;
	}
}
