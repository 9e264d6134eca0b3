// Stand-in for the network client library's peer (ExitGames.Client.Photon.PhotonPeer): talks to a server over TCP or UDP.
//
// Wire format (the server stand-in speaks the same): each frame is an int32 big-endian byte count, then that many
// bytes of body; over UDP each datagram carries exactly one such frame. The body's first byte is its kind:
//   1 Connect     client -> server: the application id as a serialized string; server -> client: nothing more (accepted)
//   2 Operation   client -> server: op code byte, then the parameters as a serialized Dictionary<byte, object>
//   3 Response    server -> client: op code byte, return code (int16 big-endian), debug message (serialized string or
//                 null), then the parameters as a serialized Dictionary<byte, object>
//   4 Event       server -> client: event code byte, then the parameters as a serialized Dictionary<byte, object>
//   5 Disconnect  either way: nothing more; the sender closes the connection after it
// Serialized values are laid out as Protocol.cs describes.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace ExitGames.Client.Photon
{
	public class PhotonPeer
	{
		public const byte FrameConnect = 1, FrameOperation = 2, FrameResponse = 3, FrameEvent = 4, FrameDisconnect = 5;

		private readonly ConcurrentQueue<Action> _incoming = new ConcurrentQueue<Action>();
		private readonly Queue<byte[]> _outgoing = new Queue<byte[]>();
		private readonly object _sendLock = new object();
		private TcpClient _tcp;
		private NetworkStream _stream;
		private UdpClient _udp;
		private Thread _thread;
		private volatile bool _closing;

		public IPhotonPeerListener Listener { get; protected set; }
		public ConnectionProtocol TransportProtocol { get; set; }
		public ConnectionProtocol UsedProtocol { get { return TransportProtocol; } }
		public PeerStateValue PeerState { get; private set; }
		public string ServerAddress { get; private set; }
		public DebugLevel DebugOut { get; set; }
		/// <summary>Milliseconds to wait for the server to accept a connect.</summary>
		public int DisconnectTimeout { get; set; }

		public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType)
		{
			Listener = listener;
			TransportProtocol = protocolType;
			DebugOut = DebugLevel.ERROR;
			DisconnectTimeout = 10000;
		}

		/// <summary>Starts connecting to "host:port"; the outcome arrives as OnStatusChanged during Service.</summary>
		public virtual bool Connect(string serverAddress, string applicationName)
		{
			if (PeerState != PeerStateValue.Disconnected)
			{
				return false;
			}
			ServerAddress = serverAddress;
			int colon = serverAddress.LastIndexOf(':');
			string host = colon < 0 ? serverAddress : serverAddress.Substring(0, colon);
			int port = colon < 0 ? (TransportProtocol == ConnectionProtocol.Udp ? 5055 : 4530) : int.Parse(serverAddress.Substring(colon + 1));
			PeerState = PeerStateValue.Connecting;
			_closing = false;
			_thread = new Thread(() => Run(host, port, applicationName ?? "")) { IsBackground = true, Name = "PhotonPeer" };
			_thread.Start();
			return true;
		}

		public virtual void Disconnect()
		{
			if (PeerState == PeerStateValue.Disconnected || PeerState == PeerStateValue.Disconnecting)
			{
				return;
			}
			PeerState = PeerStateValue.Disconnecting;
			try { WriteFrame(new byte[] { FrameDisconnect }); } catch (Exception) { }
			Close();
			_incoming.Enqueue(() => Closed(StatusCode.Disconnect));
		}

		public virtual void StopThread()
		{
			Close();
			PeerState = PeerStateValue.Disconnected;
		}

		public virtual void Service()
		{
			while (DispatchIncomingCommands())
			{
			}
			while (SendOutgoingCommands())
			{
			}
		}

		/// <summary>Delivers one received message or status change to the listener; false when none was waiting.</summary>
		public virtual bool DispatchIncomingCommands()
		{
			Action a;
			if (!_incoming.TryDequeue(out a))
			{
				return false;
			}
			a();
			return true;
		}

		/// <summary>Writes the queued operations to the connection; false when nothing is left to send.</summary>
		public virtual bool SendOutgoingCommands()
		{
			if (PeerState != PeerStateValue.Connected || _outgoing.Count == 0)
			{
				return false;
			}
			try
			{
				while (_outgoing.Count > 0)
				{
					WriteFrame(_outgoing.Dequeue());
				}
			}
			catch (Exception e)
			{
				Fail(StatusCode.SendError, e);
			}
			return false;
		}

		public virtual bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
		{
			return SendOperation(customOpCode, customOpParameters, sendReliable ? SendOptions.SendReliable : SendOptions.SendUnreliable);
		}

		public virtual bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable, byte channelId)
		{
			return OpCustom(customOpCode, customOpParameters, sendReliable);
		}

		/// <summary>Queues an operation for the next SendOutgoingCommands; false while not connected.</summary>
		public virtual bool SendOperation(byte operationCode, Dictionary<byte, object> operationParameters, SendOptions sendOptions)
		{
			if (PeerState != PeerStateValue.Connected)
			{
				return false;
			}
			var ms = new MemoryStream();
			ms.WriteByte(FrameOperation);
			ms.WriteByte(operationCode);
			Protocol.Write(ms, operationParameters ?? new Dictionary<byte, object>());
			_outgoing.Enqueue(ms.ToArray());
			return true;
		}

		private void Run(string host, int port, string appId)
		{
			try
			{
				if (TransportProtocol == ConnectionProtocol.Udp)
				{
					_udp = new UdpClient();
					_udp.Client.ReceiveTimeout = DisconnectTimeout;
					_udp.Connect(host, port);
				}
				else
				{
					_tcp = new TcpClient();
					_tcp.Connect(host, port);
					_stream = _tcp.GetStream();
					_tcp.ReceiveTimeout = DisconnectTimeout;
				}
				var ms = new MemoryStream();
				ms.WriteByte(FrameConnect);
				Protocol.Write(ms, appId);
				WriteFrame(ms.ToArray());
				byte[] ack = ReadFrame();
				if (ack == null || ack[0] != FrameConnect)
				{
					throw new IOException("server did not accept the connect");
				}
			}
			catch (Exception e)
			{
				bool timedOut = e is SocketException se && se.SocketErrorCode == SocketError.TimedOut
					|| e is IOException && e.InnerException is SocketException ie && ie.SocketErrorCode == SocketError.TimedOut;
				Fail(timedOut ? StatusCode.TimeoutDisconnect : StatusCode.ExceptionOnConnect, e);
				return;
			}
			if (_udp != null) _udp.Client.ReceiveTimeout = 0; else _tcp.ReceiveTimeout = 0;
			_incoming.Enqueue(() => { if (PeerState == PeerStateValue.Connecting) { PeerState = PeerStateValue.Connected; Listener.OnStatusChanged(StatusCode.Connect); } });
			try
			{
				byte[] f;
				while ((f = ReadFrame()) != null && f[0] != FrameDisconnect)
				{
					Receive(f);
				}
				if (!_closing)
				{
					Close();
					_incoming.Enqueue(() => Closed(StatusCode.DisconnectByServer));
				}
			}
			catch (Exception e)
			{
				if (!_closing)
				{
					Fail(StatusCode.DisconnectByServer, e);
				}
			}
		}

		private void Receive(byte[] f)
		{
			int p = 2;
			if (f[0] == FrameResponse)
			{
				var r = new OperationResponse { OperationCode = f[1] };
				Protocol.Deserialize(out r.ReturnCode, f, ref p);
				r.DebugMessage = (string)Protocol.Read(f, ref p);
				r.Parameters = (Dictionary<byte, object>)Protocol.Read(f, ref p);
				_incoming.Enqueue(() => Listener.OnOperationResponse(r));
			}
			else if (f[0] == FrameEvent)
			{
				var ev = new EventData { Code = f[1], Parameters = (Dictionary<byte, object>)Protocol.Read(f, ref p) };
				_incoming.Enqueue(() => Listener.OnEvent(ev));
			}
		}

		private void Fail(StatusCode code, Exception e)
		{
			Close();
			_incoming.Enqueue(() =>
			{
				if (DebugOut >= DebugLevel.ERROR) Listener.DebugReturn(DebugLevel.ERROR, e.Message);
				Closed(code);
			});
		}

		private void Closed(StatusCode code)
		{
			if (PeerState == PeerStateValue.Disconnected)
			{
				return;
			}
			PeerState = PeerStateValue.Disconnected;
			_outgoing.Clear();
			Listener.OnStatusChanged(code);
		}

		private void Close()
		{
			_closing = true;
			if (_tcp != null) { _tcp.Close(); _tcp = null; _stream = null; }
			if (_udp != null) { _udp.Close(); _udp = null; }
		}

		private void WriteFrame(byte[] body)
		{
			var frame = new byte[4 + body.Length];
			int p = 0;
			Protocol.Serialize(body.Length, frame, ref p);
			Buffer.BlockCopy(body, 0, frame, 4, body.Length);
			lock (_sendLock)
			{
				if (_udp != null) _udp.Send(frame, frame.Length);
				else _stream.Write(frame, 0, frame.Length);
			}
		}

		/// <summary>Reads one frame's body; null when the connection ended.</summary>
		private byte[] ReadFrame()
		{
			if (_udp != null)
			{
				System.Net.IPEndPoint from = null;
				byte[] d = _udp.Receive(ref from);
				int p = 0, n;
				Protocol.Deserialize(out n, d, ref p);
				var body = new byte[n];
				Buffer.BlockCopy(d, 4, body, 0, n);
				return body;
			}
			var head = new byte[4];
			if (!ReadExactly(head))
			{
				return null;
			}
			int q = 0, len;
			Protocol.Deserialize(out len, head, ref q);
			var b = new byte[len];
			return ReadExactly(b) ? b : null;
		}

		private bool ReadExactly(byte[] b)
		{
			int got = 0;
			var s = _stream;
			while (got < b.Length)
			{
				int n = s == null ? 0 : s.Read(b, got, b.Length - got);
				if (n <= 0)
				{
					return false;
				}
				got += n;
			}
			return true;
		}
	}
}
