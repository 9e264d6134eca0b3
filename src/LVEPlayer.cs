/*
 * Drives a character's emotion-driven pose and facial expression from loaded binary lists,
 * cross-fading between states over time. Init records the model's original face colors and
 * face-shape values, and it must run before LoadFacial, which resolves morph targets against the
 * model. SetEmotion picks the emotion table and SetEmotionValue flags a change. Update then draws
 * an entry once no pose or facial blend is running, starts its pose animation and facial
 * expression, and sets target colors. UpdatePose and UpdateFacial advance the blends each frame
 * and, when a blend finishes, make its targets the new current state.
 */
using UnityEngine;

namespace Briletro
{
	public class LVEPlayer
	{
		/// <summary>
		/// Set by SetEmotionValue and cleared by the next Update that finds no blend running, so it
		/// stays set across frames while a blend is in progress.
		/// </summary>
		bool _updateEmotion;
		/// <summary>
		/// SetEmotion restores this value when the emotion id changes, so the next SetEmotionValue
		/// with any other value counts as a change.
		/// </summary>
		int _emotionValue = 999;

		ModelObject _modelObject;

		LVEPoseList _lvePoseList;
		LVEAnimationList _lvePoseAnimationList;
		LVEFacialList _lveFacialList;
		LVEEmotionList _lveEmotionList;

		LVEPoseParam _poseParam = new LVEPoseParam();
		LVEFacialParam _facialParam = new LVEFacialParam();
		LVEEmotionParam _emotionParam = new LVEEmotionParam();

		/// <summary>
		/// Source for the persistence and occurrence rolls in EvaluateEmotion.
		/// </summary>
		RandomEngine _random = new Xorshift();

		public LVEPlayer()
		{

		}

		/// <summary>
		/// Current and blend colors start equal to the originals, so the first facial blend leaves
		/// colors unchanged unless a drawn entry sets new targets.
		/// </summary>
		public void Init(ModelObject modelObject)
		{
			_modelObject = modelObject;

			HumanCustom humanCustom = _modelObject.humanModelCustom;

			_facialParam.skinColor = humanCustom.GetSkinColor();

			_facialParam.originalCheekColor = humanCustom.GetCheekColor();
			_facialParam.cheekColor = _facialParam.originalCheekColor;
			_facialParam.blendCheekColor = _facialParam.originalCheekColor;

			_facialParam.originalNoseColor = humanCustom.GetNoseColor();
			_facialParam.noseColor = _facialParam.originalNoseColor;
			_facialParam.blendNoseColor = _facialParam.originalNoseColor;

			_facialParam.originalShyColor = humanCustom.GetShyColor();
			_facialParam.shyColor = _facialParam.originalShyColor;
			_facialParam.blendShyColor = _facialParam.originalShyColor;

			_facialParam.originalPaleColor = humanCustom.GetPaleColor();
			_facialParam.paleColor = _facialParam.originalPaleColor;
			_facialParam.blendPaleColor = _facialParam.originalPaleColor;

			// Each index here is the HumanFacialCustomBit value that AdjustFacial casts its loop
			// counter to, so a slot pairs with the face morph of the same number.
			_facialParam.originalCustom[0] = humanCustom.faceModule.GetEyebrowShape(0);
			_facialParam.originalCustom[1] = humanCustom.faceModule.GetEyebrowShape(1);
			_facialParam.originalCustom[2] = humanCustom.faceModule.GetEyeHeight();
			_facialParam.originalCustom[3] = humanCustom.faceModule.GetEyeDistance();
			_facialParam.originalCustom[4] = humanCustom.faceModule.GetEyeWidthSize();
			_facialParam.originalCustom[5] = humanCustom.faceModule.GetEyeHeightSize();
			_facialParam.originalCustom[6] = humanCustom.faceModule.GetNosePosition();
			_facialParam.originalCustom[7] = humanCustom.faceModule.GetNoseSize();
			_facialParam.originalCustom[8] = humanCustom.faceModule.GetNoseShape(0);
			_facialParam.originalCustom[9] = humanCustom.faceModule.GetNoseShape(1);
			_facialParam.originalCustom[10] = humanCustom.faceModule.GetNoseShape(2);
			_facialParam.originalCustom[11] = humanCustom.faceModule.GetMouthPosition();
			_facialParam.originalCustom[12] = humanCustom.faceModule.GetMouthWidthSize();
			_facialParam.originalCustom[16] = humanCustom.faceModule.GetNpcEyebrow();
			_facialParam.originalCustom[17] = humanCustom.faceModule.GetNpcEye();
			_facialParam.originalCustom[18] = humanCustom.faceModule.GetNpcNose();
			_facialParam.originalCustom[19] = humanCustom.faceModule.GetNpcMouth();
		}

		//----------------------------------------------------------
		// (Load-Methods)
		//----------------------------------------------------------
		public void LoadPose(Object res)
		{
			// A failed pose load leaves an empty table rather than null, so GetData then returns
			// null.
			_lvePoseList = new LVEPoseList();
			_lvePoseList.Load(res);
		}

		public void LoadPoseAnimation(Object res)
		{
			_lvePoseAnimationList = new LVEAnimationList();
			_lvePoseAnimationList.Load(res);
		}

		public void LoadFacial(Object res)
		{
			_lveFacialList = new LVEFacialList();
			_lveFacialList.Load(res);
			// Must run after Init because it reads _modelObject. UpdateFacial and ChangeFacial
			// index this array and morphNames with the same morph id.
			_facialParam.morphs = CharacterCustom.GetMorphTargets(_lveFacialList.morphNames, _modelObject);
		}

		public void LoadEmotion(Object res)
		{
			_lveEmotionList = new LVEEmotionList();
			_lveEmotionList.Load(res);
		}
		//----------------------------------------------------------
		// (Getter-Methods)
		//----------------------------------------------------------
		public LVEPoseData[] GetPoseDatas()
		{
			// Returns the list's own array, not a copy, and requires LoadPose to have run.
			return _lvePoseList.poseDatas;
		}

		//----------------------------------------------------------
		// (Update-Methods)
		//----------------------------------------------------------
		public void Update(float deltaTime)
		{
			// Evaluation waits until both blends finish, so a change flagged mid-blend is applied
			// on a later frame instead of cutting a blend short. If the draw keeps or falls back
			// to the previous entry, that entry is applied again.
			if (_updateEmotion && !_poseParam.blend && !_facialParam.blend)
			{
				EvaluateEmotion();
				if (_emotionParam.lotteryData != null)
				{
					LVEEmotionLotteryData emotion = _emotionParam.lotteryData;
					int animationId = emotion.animationId;
					LVEAnimationData animationData = _lvePoseAnimationList.GetData(animationId);
					// Restarts the entry's animation at key 0; ChangePose only blends if that
					// key's pose differs from the current one.
					ChangePose(0, animationData);
					ChangeFacial(emotion.facialId);
					// CheekColor
					if ((emotion.flags & LVEEmotionLotteryFlag.ShyEnabled) != 0)
					{
						_facialParam.blendCheekColor.r = 1.0f * _facialParam.skinColor.r;
						_facialParam.blendCheekColor.g = 0.8f * _facialParam.skinColor.g;
						_facialParam.blendCheekColor.b = 0.8f * _facialParam.skinColor.b;
						_facialParam.blendNoseColor.r = 1.0f * _facialParam.skinColor.r;
						_facialParam.blendNoseColor.g = 0.85f * _facialParam.skinColor.g;
						_facialParam.blendNoseColor.b = 0.85f * _facialParam.skinColor.b;
						_facialParam.blendShyColor.r = 1.0f * _facialParam.skinColor.r;
						_facialParam.blendShyColor.g = 0.9f * _facialParam.skinColor.g;
						_facialParam.blendShyColor.b = 0.9f * _facialParam.skinColor.b;
					}
					else
					{
						_facialParam.blendCheekColor = _facialParam.originalCheekColor;
						_facialParam.blendNoseColor = _facialParam.originalNoseColor;
						_facialParam.blendShyColor = _facialParam.originalShyColor;
					}
					// PaleColor
					if ((emotion.flags & LVEEmotionLotteryFlag.PaleEnabled) != 0)
					{
						_facialParam.blendPaleColor.r = 0.85f * _facialParam.skinColor.r;
						_facialParam.blendPaleColor.g = 0.85f * _facialParam.skinColor.g;
						_facialParam.blendPaleColor.b = 1.0f * _facialParam.skinColor.b;
					}
					else
					{
						_facialParam.blendPaleColor = _facialParam.originalPaleColor;
					}
				}
				// Cleared even when nothing was drawn, so a new evaluation needs another changed
				// SetEmotionValue.
				_updateEmotion = false;
			}

			// Runs every frame whether or not an emotion change was handled, advancing any blend
			// or idle key stepping.
			UpdatePose(deltaTime);
			UpdateFacial(deltaTime);
		}
		//----------------------------------------------------------
		// (Setter-Methods)
		//----------------------------------------------------------
		public void Stop()
		{
			// Only cancels a pending evaluation; running blends and idle key stepping continue in
			// Update.
			_updateEmotion = false;
		}

		public void SetEmotionValue(int value)
		{
			// Passing the current value again does not trigger a new draw.
			if (_emotionValue != value)
			{
				_emotionValue = value;
				_updateEmotion = true;
			}
		}

		public int GetEmotionValue()
		{
			return _emotionValue;
		}

		/// <summary>
		/// Clearing lotteryData makes the next evaluation skip the persistence roll and draw fresh.
		/// Switching to a different id also resets the stored value, while the first call, made
		/// with no emotion set, leaves it alone. This method does not itself flag an evaluation.
		/// </summary>
		public void SetEmotion(int id)
		{
			if (_emotionParam.emotionData != null && _emotionParam.emotionData.id != id)
			{
				_emotionValue = 999;
			}
			_emotionParam.emotionData = _lveEmotionList.GetData(id);
			_emotionParam.lotteryData = null;
		}

		/// <summary>
		/// Prefers the expression being blended in over the current one, so lip-sync weights follow
		/// the target as soon as a facial change starts.
		/// </summary>
		public void GetLipsyncWeights(ref float[] weights)
		{
			int[] sourceWeights;
			if (_facialParam.blendFacialData != null)
			{
				sourceWeights = _facialParam.blendFacialData.lipsyncWeights;
			}
			else if (_facialParam.facialData != null)
			{
				sourceWeights = _facialParam.facialData.lipsyncWeights;
			}
			else
			{
				// With no expression at all, only the first four slots are written and the rest of
				// the array keeps its values.
				weights[0] = 27;
				weights[1] = 27;
				weights[2] = 27;
				weights[3] = 50;
				return;
			}
			// Copies as many entries as the caller's array holds, converting each int weight to
			// float.
			for (int i = 0; i < weights.Length; ++i)
			{
				weights[i] = sourceWeights[i];
			}
		}

		/// <summary>
		/// Returns to a neutral state without waiting for frames. It clears the emotion, finishes
		/// any pose blend and switches the pose off, then jumps the facial to id 0 with the
		/// original colors.
		/// </summary>
		public void Reset()
		{
			// Evaluation
			_emotionParam.emotionData = null;
			_emotionParam.lotteryData = null;
			// Pose
			if (_poseParam.blend)
			{
				// Feeding the full duration drives currentTime to the end, so the running blend
				// completes and its target becomes poseName.
				UpdatePose(_poseParam.duration);
			}
			// With no blend running, currentTime already equals duration, so this blend to an
			// empty name ends in the UpdatePose(0) call below, which disables the current pose and
			// leaves poseName empty.
			_poseParam.blend = true;
			_poseParam.blendPoseName = string.Empty;
			UpdatePose(0.0f);
			// Facial
			UpdateFacial(_facialParam.duration);
			ChangeFacial(0);
			// Color
			_facialParam.blendCheekColor = _facialParam.originalCheekColor;
			_facialParam.blendNoseColor = _facialParam.originalNoseColor;
			_facialParam.blendShyColor = _facialParam.originalShyColor;
			_facialParam.blendPaleColor = _facialParam.originalPaleColor;
			// If ChangeFacial started a blend, advancing it by its whole duration applies the new
			// expression and restored colors in one step.
			UpdateFacial(_facialParam.duration);
		}
		//----------------------------------------------------------
		// (Private-Methods)
		//----------------------------------------------------------
		public void AdjustFacialByName(string moprhName, float t)
		{
			if (_modelObject.humanFacialList == null)
			{
				return;
			}
			HumanFacialData humanFacialData = _modelObject.humanFacialList.GetByName(moprhName);
			if (humanFacialData != null)
			{
				AdjustFacial(humanFacialData, t);
			}
		}

		/// <summary>
		/// Each adjusted field moves from its original value toward zero as t goes from 0 to 1 and
		/// is cut to an int. An original of 40 becomes 20 at t = 0.5 and 28 at t = 0.3.
		/// </summary>
		void AdjustFacial(HumanFacialData humanFacialData, float t)
		{
			for (int field = 0; field < 20; ++field)
			{
				if (humanFacialData.IsAdjust(field))
				{
					_modelObject.humanModelCustom.SetFaceMorphValue((HumanFacialCustomBit)field, (int)MathHelper.Lerp(_facialParam.originalCustom[field], 0.0f, t));
				}
			}
		}

		/// <summary>
		/// When not blending, steps through animation keys using each key's wait time. When
		/// blending, cross-fades from poseName to blendPoseName with a circular ease-out.
		/// </summary>
		void UpdatePose(float deltaTime)
		{
			if (!_poseParam.blend)
			{
				// Idle
				if (_poseParam.animationData == null)
				{
					return;
				}
				// Clamped at zero so the countdown never goes negative between key changes.
				_poseParam.animationWaitTime = Mathf.Max(_poseParam.animationWaitTime - deltaTime, 0.0f);
				if (_poseParam.animationWaitTime <= 0.0f)
				{
					int animationKey = _poseParam.animationKey + 1;
					// Past the last key the animation loops back to loopStartKey: with 3 keys and
					// loopStartKey 1, key 2 expiring moves to key 1.
					if (animationKey >= _poseParam.animationData.keys.Length)
					{
						animationKey = _poseParam.animationData.loopStartKey;
					}
					// A loop that wraps back onto the same key changes nothing; its wait time
					// stays at zero and this check repeats each frame.
					if (animationKey != _poseParam.animationKey)
					{
						ChangePose(animationKey, _poseParam.animationData);
					}
				}
			}
			else
			{
				// Blending
				_poseParam.currentTime = Mathf.Min(_poseParam.currentTime + deltaTime, _poseParam.duration);
				// With zero duration t stays 1, and currentTime is already at or past duration, so
				// the blend ends on this same call.
				float t = 1.0f;
				AnimationSystem animation = _modelObject.GetAnimation();
				if (_poseParam.duration > 0.0f)
				{
					t = MathHelper.Lerp(0.0f, 1.0f, EaseHelper.CircEaseOut(_poseParam.currentTime / _poseParam.duration));
				}
				if (_poseParam.poseName.Length > 0)
				{
					// The outgoing weight falls as the incoming one rises, so at t = 0.5 both are
					// 0.5.
					animation.SetWeight(_poseParam.poseName, 1.0f - t);
				}
				if (_poseParam.blendPoseName.Length > 0)
				{
					animation.SetWeight(_poseParam.blendPoseName, t);
				}
				// Blend of the end
				if (_poseParam.currentTime >= _poseParam.duration)
				{
					// Old pose is off
					_poseParam.blend = false;
					if (_poseParam.poseName.Length > 0)
					{
						// ChangePose enabled the incoming pose when the blend started; the
						// outgoing one is disabled here, once the blend is complete.
						animation.SetEnabled(_poseParam.poseName, false);
					}
					_poseParam.poseName = _poseParam.blendPoseName;
				}
			}
		}

		/// <summary>
		/// Linear blend from the current expression and colors to the blend targets. The old
		/// expression's morphs fade out while the new one's rise from the weights recorded in
		/// ChangeFacial.
		/// </summary>
		void UpdateFacial(float deltaTime)
		{
			if (!_facialParam.blend)
			{
				return;
			}

			_facialParam.currentTime = Mathf.Min(_facialParam.currentTime + deltaTime, _facialParam.duration);
			// A zero duration leaves t at 0 and ends the blend on this same call.
			float t = 0.0f;
			if (_facialParam.duration > 0.0f)
			{
				t = MathHelper.Lerp(0.0f, 1.0f, _facialParam.currentTime / _facialParam.duration);
			}
			// Offの表情
			if (_facialParam.facialData != null)
			{
				LVEFacialData facialData = _facialParam.facialData;
				float t2 = 1.0f - t;
				// Each outgoing morph falls from its target weight to zero as t2 drops, and its
				// face-shape fields return toward their original values.
				for (int i = 0; i < facialData.morphIds.Length; ++i)
				{
					int id = facialData.morphIds[i];
					MorphTarget morph = _facialParam.morphs[id];
					float weight = MathHelper.Lerp(0.0f, facialData.morphWeights[i], t2);
					morph.SetWeight(weight);

					string moprhName = _lveFacialList.morphNames[id];
					AdjustFacialByName(moprhName, t2);
				}
			}
			// Onの表情
			if (_facialParam.blendFacialData != null)
			{
				LVEFacialData blendFacialData = _facialParam.blendFacialData;
				// Starts from the weights recorded in ChangeFacial, in the same order as
				// blendFacialData.morphIds. A morph used by both expressions keeps the value
				// written here, since this loop runs second.
				for (int i = 0; i < blendFacialData.morphIds.Length; ++i)
				{
					int id = blendFacialData.morphIds[i];
					MorphTarget morph = _facialParam.morphs[id];
					float weight = MathHelper.Lerp(_facialParam.morphWeights[i], blendFacialData.morphWeights[i], t);
					morph.SetWeight(weight);

					string moprhName = _lveFacialList.morphNames[id];
					AdjustFacialByName(moprhName, t);
				}
			}
			// Cheek,Nose,Shy,Pale
			HumanCustom humanCustom = _modelObject.humanModelCustom;
			// Each color moves from the last committed color to the target set in Update or Reset.
			Color cheekColor = Color.Lerp(_facialParam.cheekColor, _facialParam.blendCheekColor, t);
			humanCustom.SetCheekColor(cheekColor);
			Color noseColor = Color.Lerp(_facialParam.noseColor, _facialParam.blendNoseColor, t);
			humanCustom.SetNoseColor(noseColor);
			Color shyColor = Color.Lerp(_facialParam.shyColor, _facialParam.blendShyColor, t);
			humanCustom.SetShyColor(shyColor);
			Color paleColor = Color.Lerp(_facialParam.paleColor, _facialParam.blendPaleColor, t);
			humanCustom.SetPaleColor(paleColor);

			// The targets become the committed state that the next blend starts from.
			if (_facialParam.currentTime >= _facialParam.duration)
			{
				// Old facial off
				_facialParam.blend = false;
				_facialParam.facialData = _facialParam.blendFacialData;
				_facialParam.cheekColor = _facialParam.blendCheekColor;
				_facialParam.noseColor = _facialParam.blendNoseColor;
				_facialParam.shyColor = _facialParam.blendShyColor;
				_facialParam.paleColor = _facialParam.blendPaleColor;
			}
		}

		void ChangePose(int animationKey, LVEAnimationData animationData)
		{
			// LoadPose must have run, since the key's poseId is looked up in the pose table.
			LVEAnimationKey key = animationData.keys[animationKey];
			int poseId = key.poseId;
			LVEPoseData poseData = _lvePoseList.GetData(poseId);
			// Only blends when the pose name actually changes. Otherwise only the key, wait time
			// and animation data are updated.
			if (_poseParam.poseName != poseData.poseName)
			{
				// key.duration sets the blend length, and the incoming pose is enabled before its
				// weight starts rising.
				_poseParam.blend = true;
				_poseParam.currentTime = 0.0f;
				_poseParam.duration = key.duration;
				_poseParam.blendPoseName = poseData.poseName;
				_poseParam.animationData = animationData;
				_poseParam.animationKey = animationKey;
				_poseParam.animationWaitTime = key.waitTime;
				if (_poseParam.blendPoseName.Length > 0)
				{
					_modelObject.GetAnimation().SetEnabled(_poseParam.blendPoseName, true);
				}
			}
			else
			{
				_poseParam.animationData = animationData;
				_poseParam.animationKey = animationKey;
				_poseParam.animationWaitTime = key.waitTime;
			}
		}

		/// <summary>
		/// Expression changes always blend over 0.15 seconds and are skipped when the same facial
		/// data object is already current. It also decides whether eye blinking keeps looping.
		/// </summary>
		void ChangeFacial(int facialId)
		{
			LVEFacialData facialData = _lveFacialList.GetData(facialId);
			if (_facialParam.facialData != facialData)
			{
				_facialParam.blend = true;
				_facialParam.currentTime = 0.0f;
				_facialParam.duration = 0.15f;
				_facialParam.blendFacialData = facialData;
				bool eyeBlinkEnabled;
				if (facialData != null)
				{
					// Current morph weights are recorded as ints, cut toward zero, for
					// UpdateFacial to blend from.
					_facialParam.morphWeights = new int[facialData.morphIds.Length];
					for (int field = 0; field < facialData.morphIds.Length; ++field)
					{
						MorphTarget morph = _facialParam.morphs[facialData.morphIds[field]];
						_facialParam.morphWeights[field] = (int)morph.GetWeight();
					}
					// Blinking stays on only if the expression allows it and no matching human
					// facial entry forbids it; the first entry that forbids it settles the result.
					eyeBlinkEnabled = facialData.IsEyeBlinkEnabled();
					if (eyeBlinkEnabled && _modelObject.humanFacialList != null)
					{
						for (int field = 0; field < facialData.morphIds.Length; ++field)
						{
							int id = facialData.morphIds[field];
							string morpthName = _lveFacialList.morphNames[id];
							HumanFacialData humanFacialData = _modelObject.humanFacialList.GetByName(morpthName);
							if (humanFacialData != null && !humanFacialData.IsEyeBlinkEnabled())
							{
								eyeBlinkEnabled = false;
								break;
							}
						}
					}
				}
				else
				{
					// With no expression there is nothing to blend in, and blinking is turned back
					// on.
					_facialParam.morphWeights = new int[0];
					eyeBlinkEnabled = true;
				}
				_modelObject.humanFacialAnimation.SetEyeBlinkLoop(eyeBlinkEnabled);
			}
		}

		/// <summary>
		/// First rolls against persistentRatio to keep the current draw. Otherwise it picks the
		/// entry whose emotionApproximation is nearest the emotion value and adopts it after a roll
		/// against occurrenceRatio. With approximations 0, 50 and 100 and a value of 60, the
		/// distances are 60, 10 and 40, so the 50 entry is chosen.
		/// </summary>
		void EvaluateEmotion()
		{
			// 表情の情報が読み込めていない
			if (_emotionParam.emotionData == null)
			{
				return;
			}
			// persistentRatioが持続率を表すので、当選したままだと表情を抜けるまで当選し続ける。
			if (_emotionParam.lotteryData != null)
			{
				int v3 = UniformIntDistribution.Next(_random, 0, 99);
				if (v3 < _emotionParam.lotteryData.persistentRatio)
				{
					return;
				}
			}
			LVEEmotionLotteryData[] lotteryDatas = _emotionParam.emotionData.lotteryDatas;
			if (lotteryDatas.Length < 1)
			{
				return;
			}
			LVEEmotionLotteryData target = lotteryDatas[0];
			int nearest = MathHelper.Abs(target.emotionApproximation - _emotionValue);
			// The strict comparison keeps the earlier entry on a tie.
			for (int i = 1; i < lotteryDatas.Length; ++i)
			{
				int distance = MathHelper.Abs(lotteryDatas[i].emotionApproximation - _emotionValue);
				if (nearest > distance)
				{
					nearest = distance;
					target = lotteryDatas[i];
				}
			}
			int v2 = UniformIntDistribution.Next(_random, 0, 99);
			// On a miss the previous lotteryData, if any, stays in place.
			if (v2 < target.occurrenceRatio)
			{
				_emotionParam.lotteryData = target;
			}
		}
	}
}
