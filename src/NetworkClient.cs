/*
 * Keeps a single PeerConnection to a server, created with the fixed name "Likoi.Server"; Connect
 * replaces any existing peer, and Destroy shuts it down and sets the field to null.
 */
using System.Collections;
using PhotonHashtable = ExitGames.Client.Photon.Hashtable;
using UnityEngine;
using Protocol = ExitGames.Client.Photon.Protocol;

namespace Briletro {
	public class NetworkClient {
		public PeerConnection peer;

		public NetworkClient()
		{
		}

		public void Connect(string serverAddress, NetworkProtocol protocol)
		{
			if (peer != null)
			{
				peer.DisconnectNow();
			}
			peer = new PeerConnection(serverAddress, "Likoi.Server", protocol);
		}

		public void Disconnect() {
			// Disconnect and both status checks use peer without a null check, so they need a
			// Connect that was not followed by Destroy.
			peer.Disconnect();
		}

		public void Destroy()
		{
			if (peer != null)
			{
				peer.DisconnectNow();
				peer = null;
			}
		}

		public void Update()
		{

		}

		public bool IsConnected()
		{
			return peer.Connected;
		}

		public bool IsDisconnected() {
			return peer.DisconnectCompleted;
		}
	}
}
