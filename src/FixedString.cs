/*
 * Keeps one StringBuilder whose capacity and maximum capacity are equal, so the same buffer is
 * reused after each Clear.
 */
using UnityEngine.UI;

namespace Briletro
{
	/// <summary>
	/// 容量を決めて使い回す文字列バッファ。Append で詰め、Draw でテキストに渡す。
	/// </summary>
	public class FixedString
	{
		private readonly System.Text.StringBuilder _builder;

		public FixedString(int capacity)
		{
			_builder = new System.Text.StringBuilder(capacity, capacity);
		}

		public void Clear()
		{
			_builder.Length = 0;
		}

		// 容量を超える分は切り捨てる
		public void Append(string value)
		{
			// With capacity 8 and 5 characters held, room is 3, so appending "abcdef" adds "abc".
			// Once the buffer is full, room is 0 and nothing is added.
			int room = _builder.MaxCapacity - _builder.Length;
			_builder.Append(value.Length > room ? value.Substring(0, room) : value);
		}

		public void Draw(Text text)
		{
			text.text = _builder.ToString();
		}
	}
}
