// Stand-in for the game engine: Animator and its controllers, the legacy Animation component, clips and their play states.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }
	public enum AnimationCullingType { AlwaysAnimate, BasedOnRenderers }
	public enum AnimationBlendMode { Blend, Additive }
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	// クリップ: 長さだけを持つ。置き換え用の空クリップは長さ 0
	public sealed class AnimationClip : Object
	{
		public float length { get; set; }
	}

	public class RuntimeAnimatorController : Object
	{
		internal List<AnimationClip> _clips = new List<AnimationClip>();
		public virtual AnimationClip[] animationClips { get { return _clips.ToArray(); } }
	}

	// 元のコントローラーのクリップを名前で差し替える
	public class AnimatorOverrideController : RuntimeAnimatorController
	{
		readonly Dictionary<string, AnimationClip> _overrides = new Dictionary<string, AnimationClip>();
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public AnimationClip this[string name]
		{
			get
			{
				AnimationClip c;
				if (_overrides.TryGetValue(name, out c)) return c;
				return runtimeAnimatorController != null ? Array.Find(runtimeAnimatorController.animationClips, x => x.name == name) : null;
			}
			set { _overrides[name] = value; }
		}
		public override AnimationClip[] animationClips
		{
			get
			{
				if (runtimeAnimatorController == null) return new AnimationClip[0];
				var clips = runtimeAnimatorController.animationClips;
				for (int i = 0; i < clips.Length; i++) {
					AnimationClip c;
					if (clips[i] != null && _overrides.TryGetValue(clips[i].name, out c) && c != null) clips[i] = c;
				}
				return clips;
			}
		}
	}

	public struct AnimatorStateInfo
	{
		public int fullPathHash { get; internal set; }
		public int shortNameHash { get; internal set; }
		public float normalizedTime { get; internal set; }
		public float length { get; internal set; }
		public bool loop { get; internal set; }
		public bool IsName(string name)
		{
			int h = Animator.StringToHash(name);
			return h == fullPathHash || h == shortNameHash;
		}
	}

	// 層ごとに指定された状態と再生開始からの経過時間を持つ。長さの分からない状態は始めた時点で終わった扱い
	public class Animator : Behaviour
	{
		const string BaseLayerName = "Base Layer";
		sealed class Layer
		{
			public int fullPathHash, shortNameHash;
			public string stateName;
			public bool started;
			public float weight;
			public float time;		// speed を掛けた経過時間 (秒)
			public float since;		// time を確定させた時刻
		}
		readonly List<Layer> _layers = new List<Layer> { new Layer { weight = 1f } };
		float _speed = 1f;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public AnimatorCullingMode cullingMode { get; set; }
		/// <summary>
		/// Only the one base layer is ever created, so layerCount is always 1 and any other layer
		/// index throws in the list access, whereas Unity's Animator has as many layers as its
		/// controller.
		/// </summary>
		public int layerCount { get { return _layers.Count; } }
		public float speed
		{
			get { return _speed; }
			set { foreach (var l in _layers) Settle(l); _speed = value; }
		}

		// 文字列の CRC32 を状態や層の名前の番号とする
		public static int StringToHash(string name)
		{
			uint crc = 0xffffffff;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name)) {
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
			}
			return (int)(crc ^ 0xffffffff);
		}

		void Settle(Layer l)
		{
			l.time += (Time.time - l.since) * _speed;
			l.since = Time.time;
		}
		float ClipLength(string stateName)
		{
			if (stateName == null || runtimeAnimatorController == null) return 0f;
			var clip = Array.Find(runtimeAnimatorController.animationClips, c => c != null && c.name == stateName);
			return clip != null ? clip.length : 0f;
		}
		// 層 -1 は状態を持つ最初の層、つまり基本層
		void Start(int layer, int fullPathHash, int shortNameHash, string stateName, float normalizedTime)
		{
			var l = _layers[layer < 0 ? 0 : layer];
			if (float.IsNegativeInfinity(normalizedTime) && l.started && l.fullPathHash == fullPathHash) return;
			l.started = true;
			l.fullPathHash = fullPathHash;
			l.shortNameHash = shortNameHash;
			l.stateName = stateName;
			l.since = Time.time;
			l.time = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * ClipLength(stateName);
		}
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			int dot = stateName.LastIndexOf('.');
			string shortName = dot >= 0 ? stateName.Substring(dot + 1) : stateName;
			string full = dot >= 0 ? stateName : GetLayerName(layer < 0 ? 0 : layer) + "." + stateName;
			Start(layer, StringToHash(full), StringToHash(shortName), shortName, normalizedTime);
		}
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			var l = _layers[layer < 0 ? 0 : layer];
			string name = stateNameHash == l.fullPathHash || stateNameHash == l.shortNameHash ? l.stateName : null;
			Start(layer, stateNameHash, stateNameHash == l.fullPathHash ? l.shortNameHash : stateNameHash, name, normalizedTime);
		}
		/// <summary>
		/// No transitions are followed, so a layer keeps whatever state Play last gave it, whereas
		/// Unity moves on along the controller's transitions.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			var l = _layers[layerIndex];
			Settle(l);
			float len = ClipLength(l.stateName);
			return new AnimatorStateInfo {
				fullPathHash = l.fullPathHash,
				shortNameHash = l.shortNameHash,
				length = len,
				normalizedTime = len > 0f ? l.time / len : (l.started ? 1f : 0f),
			};
		}
		/// <summary>
		/// Layer names are made up here ("Layer 2" for index 2), whereas Unity returns the names
		/// the controller gives its layers.
		/// </summary>
		public string GetLayerName(int layerIndex) { return layerIndex == 0 ? BaseLayerName : "Layer " + layerIndex; }
		public void SetLayerWeight(int layerIndex, float weight) { _layers[layerIndex].weight = weight; }
		public float GetLayerWeight(int layerIndex) { return _layers[layerIndex].weight; }
		// 各層を初期状態に戻す
		public void Rebind()
		{
			// Every layer is left with no state (hashes 0, normalizedTime 0) until the next Play,
			// whereas Unity puts each layer back in its controller's default state.
			for (int i = 0; i < _layers.Count; i++) _layers[i] = new Layer { weight = i == 0 ? 1f : 0f, since = Time.time };
		}
	}

	// 旧来のアニメーションの再生状態。時間は再生を始めた時刻からのゲーム時間で進む
	public sealed class AnimationState
	{
		float _time, _since;
		bool _enabled;
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float length { get { return clip != null ? clip.length : 0f; } }
		public float speed { get; set; } = 1f;
		public float weight { get; set; }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationBlendMode blendMode { get; set; }
		public bool enabled
		{
			get { Sync(); return _enabled; }
			set { Sync(); _enabled = value; }
		}
		public float time
		{
			get { Sync(); return _time; }
			set { Sync(); _time = value; }
		}
		public float normalizedTime
		{
			get { float len = length; return len > 0f ? time / len : 0f; }
			set { time = value * length; }
		}
		// 再生中なら経過分を進め、一回再生のものは終わりで止めて巻き戻す
		void Sync()
		{
			float now = Time.time;
			if (_enabled) {
				_time += (now - _since) * speed;
				float len = length;
				if (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong) {
					if (len > 0f && _time >= len) _time %= len;
				}
				else if (wrapMode != WrapMode.ClampForever && _time >= len) {
					_enabled = false;
					_time = 0f;
				}
			}
			_since = now;
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> _states = new List<AnimationState>();
		public AnimationCullingType cullingType { get; set; }
		public AnimationState this[string name] { get { return _states.Find(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return _states.GetEnumerator(); }
		public bool isPlaying { get { return _states.Exists(s => s.enabled); } }
		public int GetClipCount() { return _states.Count; }
		public void AddClip(AnimationClip clip, string newName)
		{
			var s = this[newName];
			if (s == null) { s = new AnimationState { name = newName }; _states.Add(s); }
			s.clip = clip;
		}
		public void RemoveClip(string clipName)
		{
			_states.RemoveAll(s => s.name == clipName);
		}
		// 同じ層の他の状態を止め、止まっていた状態は頭から再生する
		public bool Play(string animation)
		{
			var target = this[animation];
			if (target == null) return false;
			foreach (var s in _states) {
				if (s != target && s.layer == target.layer && s.enabled) { s.enabled = false; s.time = 0f; }
			}
			if (!target.enabled) { target.time = 0f; target.enabled = true; }
			target.weight = 1f;
			return true;
		}
		/// <summary>
		/// Both overloads switch at once, like Play, whereas Unity fades the weights over the fade
		/// length (0.3 seconds when none is given).
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void Blend(string animation)
		{
			var s = this[animation];
			// The weight jumps to 1 at once, whereas Unity's Blend moves it toward the target
			// weight over a fade time.
			if (s != null && !s.enabled) { s.time = 0f; s.enabled = true; s.weight = 1f; }
		}
		public bool IsPlaying(string name)
		{
			var s = this[name];
			return s != null && s.enabled;
		}
		public void Stop(string name)
		{
			var s = this[name];
			if (s != null) { s.enabled = false; s.time = 0f; }
		}
		public void Rewind(string name)
		{
			var s = this[name];
			if (s != null) s.time = 0f;
		}
	}
}
