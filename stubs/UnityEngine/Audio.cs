// Stand-in for the game engine: audio sources, clips, the listener and the audio clock. Nothing is heard; play state and position are kept.
namespace UnityEngine
{
	// 音の時計: 時間の倍率に左右されないゲーム時間
	public static class AudioSettings
	{
		/// <summary>
		/// dspTime is read from Time.unscaledTime here, while Unity takes it from the audio
		/// system's own sample clock.
		/// </summary>
		public static double dspTime { get { return Time.unscaledTime; } }
	}

	public sealed class AudioClip : Object
	{
		public float length { get; set; }
	}

	public sealed class AudioListener : Behaviour { }

	// 予約された開始・終了時刻と開始位置から、再生中かどうかと再生位置を求める
	public sealed class AudioSource : Behaviour
	{
		bool _playing, _paused;
		double _start, _end = double.PositiveInfinity, _pausedAt;
		float _position;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public float panStereo { get; set; }
		public bool loop { get; set; }

		double Now { get { return _paused ? _pausedAt : AudioSettings.dspTime; } }
		float Length { get { return clip != null ? clip.length : 0f; } }
		// 再生位置 (秒)。終わりまで来た一回再生の音はここで止まる
		void Sync()
		{
			if (!_playing) return;
			double now = Now;
			if (now >= _end) { _playing = false; _position = 0f; return; }
			if (now < _start) return;
			float pos = _position + (float)(now - _start) * pitch;
			if (loop && Length > 0f) pos %= Length;
			else if (!loop && pos >= Length) { _playing = false; _position = 0f; return; }
			_position = pos;
			_start = now;
		}
		public float time
		{
			get { Sync(); return _position; }
			set { Sync(); _position = value; }
		}
		public bool isPlaying { get { Sync(); return _playing && !_paused; } }
		public void Play() { PlayScheduled(AudioSettings.dspTime); }
		public void PlayScheduled(double time)
		{
			Sync();
			if (!_playing) _position = _position >= Length ? 0f : _position;
			_playing = true;
			_paused = false;
			_start = time;
			_end = double.PositiveInfinity;
		}
		public void SetScheduledEndTime(double time) { _end = time; }
		public void Stop() { _playing = false; _paused = false; _position = 0f; }
		public void Pause()
		{
			Sync();
			if (_playing && !_paused) { _pausedAt = AudioSettings.dspTime; _paused = true; }
		}
		public void UnPause()
		{
			if (!_paused) return;
			double gap = AudioSettings.dspTime - _pausedAt;
			_paused = false;
			_start += gap;
			if (!double.IsPositiveInfinity(_end)) _end += gap;
		}
	}
}
