/*
 * Drives automatic face motion through morph weights: timed eye blinks, a held mouth-close weight,
 * lip-sync mouth shapes that decay back to zero, and clearing expression morphs. Init binds the
 * morphs and must come first; UpdateEyeBlink and UpdateLipSync are meant to be called each frame
 * with the elapsed time.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// 顔の自動アニメーション: まばたき (間隔をおいて閉じて開く)、口の閉じ具合、リップシンクの口の形、
	/// 表情モーフの解除. モーフは顔メッシュの "blendShape1.名前" (重み 0..100).
	/// </summary>
	public class HumanFacialAnimation
	{
		static readonly string[] MorphNames = { "EyeBlink", "MouthClose", "MouthA", "MouthI", "MouthU", "MouthE", "MouthO" };

		/// <summary>
		/// These index _morphs by position in MorphNames; entries from LipSyncMorph onward are the
		/// five mouth shapes.
		/// </summary>
		const int EyeBlinkMorph = 0;
		const int MouthCloseMorph = 1;
		const int LipSyncMorph = 2;

		const float EyeBlinkDuration = 0.2f;
		const float EyeBlinkIntervalMin = 2.0f;
		const float EyeBlinkIntervalMax = 6.0f;
		// リップシンクの口が閉じていく速さ (重み/秒)
		const float LipSyncReleaseSpeed = 500.0f;

		MorphTarget[] _morphs = new MorphTarget[0];
		/// <summary>
		/// One morph per record of the model's facial list, only cleared by ResetFace.
		/// </summary>
		MorphTarget[] _facialMorphs = new MorphTarget[0];
		/// <summary>
		/// Last mouth-close weight, kept so ResetFace can restore it.
		/// </summary>
		float _mouthClose;
		bool _eyeBlinkEnabled = true;
		bool _eyeBlinkLoop = true;
		bool _eyeBlinking;
		float _eyeBlinkTime;
		/// <summary>
		/// Seconds left before the next blink, drawn anew between 2 and 6 after each blink.
		/// </summary>
		float _eyeBlinkWait;

		public void Init(ModelObject modelObject)
		{
			_morphs = CharacterCustom.GetMorphTargets(MorphNames, modelObject);
			HumanFacialList facialList = modelObject.humanFacialList;
			if (facialList != null) {
				string[] names = new string[facialList.records.Length];
				for (int i = 0; i < names.Length; ++i) {
					names[i] = facialList.records[i].name;
				}
				_facialMorphs = CharacterCustom.GetMorphTargets(names, modelObject);
			} else {
				_facialMorphs = new MorphTarget[0];
			}
			_eyeBlinking = false;
			_eyeBlinkWait = Random.Range(EyeBlinkIntervalMin, EyeBlinkIntervalMax);
			_morphs[EyeBlinkMorph].SetWeight(0.0f);
		}

		public void SetMouthClose(float weight)
		{
			_mouthClose = weight;
			_morphs[MouthCloseMorph].SetWeight(weight);
		}

		// 無効にすると目を開けたまま止まる
		public void SetEyeBlinkEnabled(bool b)
		{
			_eyeBlinkEnabled = b;
			if (!b) {
				_eyeBlinking = false;
				_morphs[EyeBlinkMorph].SetWeight(0.0f);
			}
		}

		// 繰り返さないときは今のまばたきを終えたら次を始めない
		public void SetEyeBlinkLoop(bool b)
		{
			_eyeBlinkLoop = b;
		}

		public void UpdateEyeBlink(float deltaTime)
		{
			if (!_eyeBlinkEnabled) {
				return;
			}
			if (!_eyeBlinking) {
				if (!_eyeBlinkLoop) {
					return;
				}
				_eyeBlinkWait -= deltaTime;
				if (_eyeBlinkWait > 0.0f) {
					return;
				}
				_eyeBlinking = true;
				_eyeBlinkTime = 0.0f;
			}
			_eyeBlinkTime += deltaTime;
			if (_eyeBlinkTime >= EyeBlinkDuration) {
				_eyeBlinking = false;
				_eyeBlinkWait = Random.Range(EyeBlinkIntervalMin, EyeBlinkIntervalMax);
				_morphs[EyeBlinkMorph].SetWeight(0.0f);
				return;
			}
			// 半分で閉じきり、残りで開く
			float t = _eyeBlinkTime / EyeBlinkDuration;
			// Weight rises linearly to 100 at mid-blink and falls back: at 0.05 s of 0.2 s, t is
			// 0.25 and the weight is 100 × (1 − 0.5) = 50.
			_morphs[EyeBlinkMorph].SetWeight(100.0f * (1.0f - Mathf.Abs(t * 2.0f - 1.0f)));
		}

		// 口の形は声が無ければ閉じていく
		public void UpdateLipSync(float deltaTime)
		{
			for (int i = LipSyncMorph; i < _morphs.Length; ++i) {
				MorphTarget morph = _morphs[i];
				// At 500 per second and a 0.02 s frame, each mouth weight drops by 10, so a full
				// 100 closes in 0.2 s and never goes below zero.
				morph.SetWeight(Mathf.Max(morph.GetWeight() - LipSyncReleaseSpeed * deltaTime, 0.0f));
			}
		}

		// 表情モーフとリップシンクを解き、目を開け口の閉じ具合を戻す
		public void ResetFace()
		{
			foreach (MorphTarget morph in _facialMorphs) {
				morph.SetWeight(0.0f);
			}
			for (int i = LipSyncMorph; i < _morphs.Length; ++i) {
				_morphs[i].SetWeight(0.0f);
			}
			_eyeBlinking = false;
			_morphs[EyeBlinkMorph].SetWeight(0.0f);
			_morphs[MouthCloseMorph].SetWeight(_mouthClose);
		}
	}
}
