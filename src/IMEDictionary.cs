/*
 * Keeps reading-to-phrase entries sorted by reading in ordinal order and answers a lookup by
 * finding the first entry not below the reading, then scanning forward. UserDictionary only loads.
 * LerningDictionary can also insert entries and find every entry whose reading starts with a
 * prefix. Every search depends on the list staying sorted, and Add keeps that order by inserting
 * at LowerBound.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// かな漢字変換の辞書。「読み\t語句」の行を読みの順(同じ読みは行の順)に並べて持ち、
	/// 読みの二分探索で語句の範囲 [first, last) を返す。
	/// </summary>
	public class IMEDictionary
	{
		protected List<DictionaryInfo> _infos = new List<DictionaryInfo>();

		public IMEDictionary(string resourcePath)
		{
			TextAsset asset = Resources.Load<TextAsset>(resourcePath);
			// A missing resource gives empty text, so the dictionary is empty and every search
			// returns false.
			string text = (asset != null) ? asset.text : string.Empty;
			foreach (string line in text.Split('\n')) {
				string[] cols = line.TrimEnd('\r').Split('\t');
				// Lines with fewer than two tab columns or an empty reading are dropped, and
				// columns after the second are ignored.
				if (cols.Length >= 2 && cols[0].Length > 0) {
					_infos.Add(new DictionaryInfo(cols[0], cols[1]));
				}
			}
			// OrderBy is a stable sort, so equal readings keep file order; the ordinal order here
			// must match the comparison in LowerBound.
			_infos = _infos.OrderBy(info => info.shortcut, System.StringComparer.Ordinal).ToList();
		}

		public int GetCount()
		{
			return _infos.Count;
		}

		public DictionaryInfo GetDictionaryInfoByIndex(int index)
		{
			return _infos[index];
		}

		// 読みが shortcut と一致する範囲
		public bool BinarySearch(string shortcut, out int firstIndex, out int lastIndex)
		{
			firstIndex = LowerBound(shortcut);
			lastIndex = firstIndex;
			while (lastIndex < _infos.Count && _infos[lastIndex].shortcut == shortcut) {
				lastIndex++;
			}
			return lastIndex > firstIndex;
		}

		// 読みが shortcut 以上になる最初の位置
		protected int LowerBound(string shortcut)
		{
			int low = 0, high = _infos.Count;
			while (low < high) {
				// Example: with 5 entries, low 0 and high 5 give mid 2; if entry 2's reading sorts
				// below, low becomes 3, otherwise high becomes 2.
				int mid = (low + high) / 2;
				if (string.CompareOrdinal(_infos[mid].shortcut, shortcut) < 0) {
					low = mid + 1;
				} else {
					high = mid;
				}
			}
			return low;
		}
	}

	/// <summary>
	/// ユーザーが登録した単語の辞書。
	/// </summary>
	public class UserDictionary : IMEDictionary
	{
		public UserDictionary(string resourcePath) : base(resourcePath) { }
	}

	/// <summary>
	/// 確定した変換を覚える辞書。最後に確定したものが同じ読みの先頭に来る。
	/// </summary>
	public class LerningDictionary : IMEDictionary
	{
		public LerningDictionary(string resourcePath) : base(resourcePath) { }

		public void Add(string shortcut, string phrase)
		{
			// Removing an identical pair first keeps one copy, and inserting at the lower bound
			// puts it ahead of other phrases with the same reading.
			_infos.RemoveAll(info => info.shortcut == shortcut && info.phrase == phrase);
			_infos.Insert(LowerBound(shortcut), new DictionaryInfo(shortcut, phrase));
		}

		// 読みが shortcut で始まる範囲（予測変換）
		public bool BinarySearchForPrediction(string shortcut, out int firstIndex, out int lastIndex)
		{
			firstIndex = LowerBound(shortcut);
			lastIndex = firstIndex;
			// In ordinal order, readings that share a prefix sit together right after the lower
			// bound, so the scan can stop at the first mismatch.
			while (lastIndex < _infos.Count && _infos[lastIndex].shortcut.StartsWith(shortcut, System.StringComparison.Ordinal)) {
				lastIndex++;
			}
			return lastIndex > firstIndex;
		}
	}
}
