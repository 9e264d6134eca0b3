/*
 * Keeps times and values in two parallel lists that share indices, sorted by Add. Evaluate walks
 * the lists from the start to find the segment that holds the time.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// 時間ごとの Vector3 のキー列。キーの間は線形に補間し、範囲の外は端のキーの値
	/// </summary>
	public class Vector3AnimationCurve
	{
		private List<float> _times = new List<float>();
		private List<Vector3> _values = new List<Vector3>();

		// 時間順に挿入する
		public void Add(float time, float x, float y, float z)
		{
			// Scans back from the end, and an equal time goes after the existing keys, so keys
			// added in time order are appended without moving anything.
			int index = _times.Count;
			while (index > 0 && _times[index - 1] > time) {
				index--;
			}
			_times.Insert(index, time);
			_values.Insert(index, new Vector3(x, y, z));
		}

		public void Clear()
		{
			_times.Clear();
			_values.Clear();
		}

		// 最後のキーの時間
		public float GetDuration()
		{
			// This is the last key's time, not the span from the first key, so a curve starting at
			// 1 and ending at 3 reports 3.
			return _times.Count > 0 ? _times[_times.Count - 1] : 0.0f;
		}

		public Vector3 Evaluate(float time)
		{
			if (_times.Count == 0) {
				return Vector3.zero;
			}
			if (time <= _times[0]) {
				return _values[0];
			}
			for (int i = 1; i < _times.Count; i++) {
				if (time <= _times[i]) {
					float span = _times[i] - _times[i - 1];
					// Two keys at the same time give span 0, and the later value is taken. With
					// keys at 0 and 2, time 0.5 gives t = 0.25.
					float t = span > 0.0f ? (time - _times[i - 1]) / span : 1.0f;
					return Vector3.Lerp(_values[i - 1], _values[i], t);
				}
			}
			return _values[_values.Count - 1];
		}
	}
}
