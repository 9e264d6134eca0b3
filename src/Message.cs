// A message table (one .msg file of messages/<language>/): message number -> text.
// Binary layout as the master tables: signature, version, count, then id (int) and text (UTF-16).
using UnityEngine;
using System.Collections.Generic;

namespace Briletro
{
	public class Message
	{
		public static class ID
		{
			public const int ALERT_COMMON_OK = CommonMsgNo.COMMON_MSG_ALERT_OK;
		}

		private Dictionary<int, string> _texts = new Dictionary<int, string>();
		private bool _isReady;

		public bool Load(UnityEngine.Object res)
		{
			TextAsset text = res as TextAsset;
			if (text == null)
			{
				_texts.Clear();
				_isReady = false;
				return false;
			}
			return LoadBinary(text.bytes);
		}

		public bool LoadBinary(byte[] data)
		{
			_texts.Clear();
			_isReady = false;
			var stream = new ByteArrayInputStream(data);
			stream.ReadInt();
			int ver = stream.ReadInt();
			if (ver != 1)
			{
				return false;
			}
			int count = stream.ReadInt();
			for (int i = 0; i < count; i++)
			{
				int id = stream.ReadInt();
				_texts[id] = stream.ReadCompressedUTF16();
			}
			_isReady = true;
			return true;
		}

		// The table has been read.
		public bool IsReady()
		{
			return _isReady;
		}

		public void Destroy()
		{
			_texts.Clear();
			_isReady = false;
		}

		/// <summary>
		/// An unknown number gives an empty string.
		/// </summary>
		public string GetMessage(int id)
		{
			string text;
			return _texts.TryGetValue(id, out text) ? text : string.Empty;
		}
	}
}
