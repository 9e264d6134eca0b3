/*
 * Wraps a GameObject's legacy Animation component behind name and hash keyed calls, and plays
 * chained sequences of clips called groups. Create builds a list of AnimationData entries, one per
 * state, and every hash or name based member finds its entry through GetData before touching the
 * Animation component. A group is fetched from the patch table or the global table, and its clips
 * are played one index at a time. Update must run every frame so that a finished clip advances the
 * index. When a group's last clip ends, the group either restarts, if it loops, or hands over to
 * the group resolved from its nextId.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Briletro
{
    /// <summary>
    /// Animation システムクラス
    /// </summary>
    public class AnimationSystem
    {
        /// <summary>
        /// 通常レイヤーを示すレイヤーID
        /// </summary>
        public const int BaseLayerId = 0;

        /// <summary>
        /// Animation Component クリッピング属性
        /// </summary>
        static readonly AnimationCullingType[] CullingTypes =
        {
            AnimationCullingType.AlwaysAnimate,
            AnimationCullingType.BasedOnRenderers,
        };

        /// <summary>
        /// デフォルトブレンド時間 
        /// </summary>
        public const float DefaultFadeDuration = 0.1f;

        /// <summary>
        /// Both stay null if Create found no Animation component, so the members that read them
        /// then throw NullReferenceException; list entries are matched by stateNameHash, and the
        /// first match in registration order wins.
        /// </summary>
        Animation _animation;
        List<AnimationData> _animationDatas;

        /// <summary>
        /// ブレンドをするかどうか
        /// </summary>
        public bool blendFlag = true;

        /// <summary>
        /// 再生のブレンド時間
        /// </summary>
        public float blendTime = DefaultFadeDuration;

        /// <summary>
        /// _animGroup is the group whose clips are playing, _nextAnimGroup is the one promoted when
        /// it ends, and _playingAnimIndex is the current entry within _animGroup; the index is -1
        /// until a group first starts, and UpdateAnimGroup does nothing while it is negative.
        /// </summary>
        AnimationGroupData _animGroup;
        AnimationGroupData _nextAnimGroup;
        int _playingAnimIndex = -1;

        /// <summary>
        /// FIFO of group ids queued by AddNextGroupId; GetNextGroupId takes from the front only
        /// when the current group has no nextId.
        /// </summary>
        List<int> _nextGroupIdList = new List<int>();

        /// <summary>
        /// Override table set by ApplyAnimGroup; SearchAnimationGroup consults it before the global
        /// table, so a patched id shadows the global one.
        /// </summary>
        AnimationGroupList _patchAnimGroupList = null;

        /// <summary>
        /// 初期化
        /// </summary>
        public AnimationSystem()
        {
        }

        /// <summary>
        /// 作成
        /// </summary>
        public void Create(GameObject go)
        {
            // If the object has no Animation component, the method returns before the list is
            // created.
            _animation = go.GetComponent<Animation>();

            if (_animation == null)
            {
                return;
            }

            // Animation初期化
            _animationDatas = new List<AnimationData>();

            // Enumerating an Animation yields its AnimationState objects, so each clip already on
            // the component gets one entry keyed by its state name.
            foreach (AnimationState state in _animation)
            {
                var name = state.name;

                _animationDatas.Add
                (
                    new AnimationData(_animation[name], name)
                );
            }
        }

        /// <summary>
        /// 破棄
        /// </summary>
        public void Destroy()
        {
        }

        /// <summary>
        /// 更新
        /// </summary>
        public void Update()
        {
            // Must be called once per frame for group playback to advance, because only
            // UpdateAnimGroup moves on when a clip finishes.
            UpdateAnimGroup();
        }

        /// <summary>
        /// Polls the current group entry and advances to the next entry when its clip has stopped
        /// or its hash names no registered clip; it does nothing when no group is set or the index
        /// is below 0.
        /// </summary>
        void UpdateAnimGroup()
        {
            if (_animGroup != null)
            {
                // 再生していない
                if (0 > _playingAnimIndex)
                {
                    return;
                }

                AnimationData data = GetData(_animGroup.animNameHashes[_playingAnimIndex]);

                if (data != null)
                {
                    // IsPlaying turns false once a clip has stopped, for example a non-looping
                    // clip that reached its end, and that is the trigger for advancing.
                    if (!_animation.IsPlaying(data.stateName))
                    {
                        PlayNextAnimIndex();
                    }
                }
                else
                {
                    // An entry whose hash is not registered is skipped on the next frame instead
                    // of stalling the group.
                    PlayNextAnimIndex();
                }
            }
        }

		/// <summary>
		/// Groupデータのパッチ当て
		/// </summary>
        public void ApplyAnimGroup(Object asset)
        {
            // Each call replaces the previous patch table with a fresh one loaded from the asset;
            // the global table is left as is.
            _patchAnimGroupList = new AnimationGroupList();
            _patchAnimGroupList.Load(asset);
        }

		/// <summary>
		/// 指定したIDのAnimGroupを再生中か
		/// </summary>
		/// <param name="id">テーブル内のID</param>
		public bool IsAnimGroup( int id )
		{
			return _animGroup != null && id == _animGroup.id;
		}

        /// <summary>
        /// AnimGroupの再生
        /// </summary>
        /// <param name="id">テーブル内のID</param>
        public void PlayAnimGroup(int id)
        {
            // An unknown id leaves the current group playing but clears any queued successor,
            // because _nextAnimGroup is overwritten with null and PlayNextGroup is not called.
            _nextAnimGroup = SearchAnimationGroup(id);

            if (_nextAnimGroup != null)
            {
                // PlayNextGroup(false) promotes _nextAnimGroup into _animGroup, resolves that
                // group's successor from its nextId and starts entry 0.
                PlayNextGroup(false);
            }
        }

        /// <summary>
        /// AnimGroupの停止
        /// </summary>
        public void StopAnimGroup()
        {
            if (_animGroup != null)
            {
                // Only the clip at the current index is stopped, and _playingAnimIndex keeps its
                // value; clips started outside the group keep playing.
                _animation.Stop(_animGroup.GetName(_playingAnimIndex));

                _animGroup = null;
            }

            _nextAnimGroup = null;
        }

        /// <summary>
        /// Returns the group with this id from the patch table, otherwise from
        /// GlobalData.animGroupList, otherwise null.
        /// </summary>
        public AnimationGroupData SearchAnimationGroup(int id)
        {
            AnimationGroupData groupData = null;

            if (_patchAnimGroupList != null)
            {
                groupData = _patchAnimGroupList.GetGroup(id);
            }

            if (groupData == null)
            {
                groupData = GlobalData.animGroupList.GetGroup(id);
            }

            return groupData;
        }

        /// <summary>
        /// AnimGroup生成データから再生(毎フレーム処理用)
        /// </summary>
        void PlayAnimIndex()
        {
            // 範囲外
            if (_playingAnimIndex >= _animGroup.num)
            {
                return;
            }

            // 再生
            AnimationData data = GetData(_animGroup.GetHash(_playingAnimIndex));

            // An unregistered hash plays nothing here; UpdateAnimGroup then skips that entry.
            if (data != null)
            {
                // A cross-fade is used only when blending is on, blendTime is positive, something
                // is already playing and the base-layer clip has advanced past time 0; every other
                // case falls back to an immediate Play.
                if (blendFlag && blendTime > 0.0f)
                {
                    // ブレンド設定
                    if (IsPlaying())
                    {
                        // This is null when the playing clip is not on the base layer; that case
                        // is treated like a clip that has not advanced.
                        AnimationData current;

                        current = GetCurrentPlayingAnimationData(BaseLayerId);
                        float time = current != null ? current.state.time : 0.0f;

                        if (time > 0.0f)
                        {
                            float blendTimeIn = blendTime;

                            // 再生左時間でブレンドタイムを制限
                            if (current.state.wrapMode == WrapMode.Default)
                            {
                                // With WrapMode.Default the current clip stops at its end, so the
                                // fade is capped at its remaining time: length 1.0, time 0.95 and
                                // blendTime 0.1 give min(0.05, 0.1) = 0.05 seconds. Other wrap
                                // modes keep the full blendTime.
                                blendTimeIn = Mathf.Min((current.state.length - time), blendTimeIn);
                            }

                            // A clip already past its length gives a zero or negative fade, for
                            // example length 1.0 at time 1.2 gives -0.2, so the switch is made
                            // with Play instead.
                            if (blendTimeIn > 0.0f)
                            {
                                _animation.CrossFade(data.stateName, blendTimeIn);
                            }
                            else
                            {
                                _animation.Play(data.stateName);
                            }
                        }
                        else
                        {
                            _animation.Play(data.stateName);
                        }
                    }
                    else
                    {
                        _animation.Play(data.stateName);
                    }
                }
                else
                {
                    _animation.Play(data.stateName);
                }
            }
        }

        /// <summary>
        /// AnimGroup生成データから次の再生(トリガー処理用)
        /// </summary>
        void PlayNextGroup(bool isLoop)
        {
            // A looping group becomes its own successor and replays, which discards any successor
            // that was resolved from its nextId; otherwise the queued successor takes over.
            if (isLoop)
            {
                _nextAnimGroup = _animGroup;
            }
            else
            {
                _animGroup = _nextAnimGroup;

                // 終了
                if (_animGroup == null)
                {
                    // With no successor, _animGroup is now null and group playback ends; the last
                    // clip is left to the Animation component.
                    return;
                }

                // The successor is resolved at promotion time, so a patch applied later through
                // ApplyAnimGroup does not change it.
                _nextAnimGroup = SearchAnimationGroup(_animGroup.nextId);
            }

            // Every group start, whether it loops or is promoted, begins at entry 0.
            _playingAnimIndex = 0;

            PlayAnimIndex();
        }

        /// <summary>
        /// AnimGroup生成データから次のAnimIndex再生(トリガー処理用)
        /// </summary>
        void PlayNextAnimIndex()
        {
            // 指定個数以下は処理しない
            if (_animGroup.isLoop)
            {
                // A looping group with one entry or none is never advanced or restarted along this
                // path.
                if (1 >= _animGroup.num)
                {
                    return;
                }
            }

            // 再生数更新
            _playingAnimIndex++;

            // ループの時再生
            if (_playingAnimIndex >= _animGroup.num)
            {
                // Past the last entry: with num 3 the index goes from 2 to 3, which restarts the
                // group if it loops or otherwise promotes its successor.
                PlayNextGroup(_animGroup.isLoop);
            }
            // インデックス再生
            else
            {
                PlayAnimIndex();
            }
        }

        /// <summary>
        /// 現在再生中のAnimGroup IDを取得します
        /// </summary>
        public int GetPlayingGroupId()
        {
            // 0 is returned when no group is playing, so a group whose id is 0 looks the same as
            // no group.
            int id = 0;

            if (_animGroup != null)
            {
                id = _animGroup.id;
            }

            return id;
        }

        public void AddNextGroupId(int groupId)
        {
            _nextGroupIdList.Add(groupId);
        }

        /// <summary>
        /// True when the current group names a successor (nextId above 0) or when ids are queued;
        /// nothing is removed.
        /// </summary>
        public bool IsNextGroup()
        {
            bool result = false;
            if (_animGroup != null)
            {
                result = _animGroup.nextId > 0;
            }

            if (!result)
            {
                result = (_nextGroupIdList.Count > 0);
            }

            return result;
        }

        public int GetNextGroupId()
        {
            int groupId = 0;
            if (_animGroup != null)
            {
                groupId = _animGroup.nextId;
            }

            // The queue is used only when there is no group or its nextId is 0, and then its front
            // id is removed: with queue [7, 9] and no nextId, this returns 7 and leaves [9].
            if (groupId == 0 && _nextGroupIdList.Count > 0)
            {
                groupId = _nextGroupIdList[0];
                _nextGroupIdList.RemoveAt(0);
            }

            return groupId;
        }

        public AnimationGroupData GetPlayingGroup()
        {
            // Returns the live group object, or null when no group is playing.
            return _animGroup;
        }

        /// <summary>
        /// 指定レイヤーの再生中の名前を取得します
        /// </summary>
        public string GetCurrentPlayingAnimationName(int layer)
        {
            AnimationData data = GetCurrentPlayingAnimationData(layer);

            if (data != null)
            {
                return data.stateName;
            }

            return string.Empty;
        }

        /// <summary>
        /// Animation登録
        /// </summary>
        public void AddClip(string stateName, AnimationClip clip)
        {
            // The clip is registered on the component under stateName and a matching entry is
            // appended; reusing an existing name appends a second entry, and GetData keeps
            // returning the first one.
            _animation.AddClip(clip, stateName);

            _animationDatas.Add
            (
                new AnimationData(_animation[stateName], stateName)
            );
        }

        /// <summary>
        /// Animation登録
        /// </summary>
        public void AddClip(Object res)
        {
            // Objects that are not an AnimationClip are ignored, and the clip's own name becomes
            // the state name.
            var clip = res as AnimationClip;

            if (clip != null)
            {
                string name = clip.name;

                _animation.AddClip(clip, name);

                _animationDatas.Add
                (
                    new AnimationData(_animation[name], name)
                );
            }
        }

        /// <summary>
        /// Animation登録解除
        /// </summary>
        public void RemoveClip(int stateNameHash)
        {
            // Only the first matching entry is removed; the break right after RemoveAt keeps the
            // cached count from running past the shortened list.
            for (int i = 0, count = _animationDatas.Count; i < count; i++)
            {
                AnimationData data = _animationDatas[i];

                if (data.stateNameHash == stateNameHash)
                {
                    _animationDatas.RemoveAt(i);
                    _animation.RemoveClip(data.stateName);
                    break;
                }
            }
        }

        /// <summary>
        /// Animation登録解除
        /// </summary>
        public void RemoveClip(string stateName)
        {
            RemoveClip(Animator.StringToHash(stateName));
        }

        /// <summary>
        /// Animationへの登録個数
        /// </summary>
        public int GetClipCount()
        {
            // This count comes from the Animation component, while GetClipName indexes the
            // AnimationData list in registration order.
            return _animation.GetClipCount();
        }

        /// <summary>
        /// Animationの登録名
        /// </summary>
        public string GetClipName(int index)
        {
            // An index outside the list throws ArgumentOutOfRangeException.
            return _animationDatas[index].stateName;
        }

        /// <summary>
        /// アニメーションを再生する
        /// </summary>
        public void Play(int stateNameHash)
        {
            // Unknown hashes are ignored here and in the other hash-keyed wrappers; the getters
            // return 0, false or AnimationBlendMode.Blend for an unknown clip, the same values a
            // real clip could report.
            AnimationData data = GetData(stateNameHash);
            if (data != null)
            {
                _animation.Play(data.stateName);
            }
        }

        /// <summary>
        /// アニメーションを再生する
        /// </summary>
        public void Play(string stateName)
        {
            // Each string overload hashes the name with Animator.StringToHash and calls the hash
            // overload, so a name is found only if the stored stateNameHash was made the same way.
            Play(Animator.StringToHash(stateName));
        }

        /// <summary>
        /// アニメーションを再生する
        /// </summary>
        public void Play(int stateNameHash, float normalizedTime)
        {
            AnimationData data = GetData(stateNameHash);
            if (data != null)
            {
                // normalizedTime is set before Play so the clip starts from that fraction; 0.5
                // starts it halfway through.
                data.state.normalizedTime = normalizedTime;
                _animation.Play(data.stateName);
            }
        }

        /// <summary>
        /// アニメーションを再生する
        /// </summary>
        public void Play(string stateName, float normalizedTime)
        {
            Play(Animator.StringToHash(stateName), normalizedTime);
        }

        /// <summary>
        /// アニメーションの時間を0に戻す
        /// </summary>
        public void Rewind(int stateNameHash)
        {
            AnimationData data = GetData(stateNameHash);

            if (data != null)
            {
                _animation.Rewind(data.stateName);
            }
        }

        /// <summary>
        /// アニメーションの時間を0に戻す
        /// </summary>
        public void Rewind(string stateName)
        {
            Rewind(Animator.StringToHash(stateName));
        }

        /// <summary>
        /// 再生中のAnimationIDのアニメーションを初めから再生
        /// </summary>
        public void ReplayAnimGroup()
        {
            if (_animGroup != null)
            {
                // Restarts the current group entry from normalized time 0 without changing the
                // group index.
                Play(_animGroup.GetName(_playingAnimIndex), 0.0f);
            }
        }

        /// <summary>
        /// アニメーションを停止する
        /// </summary>
        public void Stop(int stateNameHash)
        {
            AnimationData data = GetData(stateNameHash);
            if (data != null)
            {
                _animation.Stop(data.stateName);
            }
        }

        /// <summary>
        /// アニメーションを停止する
        /// </summary>
        public void Stop(string stateName)
        {
            Stop(Animator.StringToHash(stateName));
        }

        /// <summary>
        /// 指定したアニメーションが再生中かどうか
        /// </summary>
        /// <returns>The playing.</returns>
        public bool IsPlaying(int stateNameHash)
        {
            AnimationData data = GetData(stateNameHash);

            if (data != null)
            {
                return _animation.IsPlaying(data.stateName);
            }
            
            return false;
        }

        /// <summary>
        /// 指定したアニメーションが再生中かどうか
        /// </summary>
        /// <returns>The playing.</returns>
        public bool IsPlaying(string stateName)
        {
            return IsPlaying(Animator.StringToHash(stateName));
        }

        public bool IsPlaying()
        {
            // True if any clip on the component is playing, on any layer.
            return _animation.isPlaying;
        }

        /// <summary>
        /// 指定したアニメーションをブレンド再生する
        /// </summary>
        public void Blend(int stateNameHash)
        {
            AnimationData data = GetData(stateNameHash);

            if (data != null)
            {
                _animation.Blend(data.stateName);
            }
        }

        /// <summary>
        /// 指定したアニメーションをブレンド再生する
        /// </summary>
        public void Blend(string stateName)
        {
            Blend(Animator.StringToHash(stateName));
        }

        /// <summary>
        /// 指定したアニメーションをクロスフェード再生する
        /// </summary>
        public void CrossFade(int stateNameHash, float fadeLength)
        {
            AnimationData data = GetData(stateNameHash);

            if (data != null)
            {
                _animation.CrossFade(data.stateName, fadeLength);
            }
        }

        /// <summary>
        /// 指定したアニメーションをクロスフェード再生する
        /// </summary>
        public void CrossFade(string stateName, float fadeLength)
        {
            CrossFade(Animator.StringToHash(stateName), fadeLength);
        }

        /// <summary>
        /// 指定したアニメーションをクロスフェード再生する
        /// </summary>
        public void CrossFade(string stateName)
        {
            // The fade length is the public blendTime field, which is DefaultFadeDuration (0.1 s)
            // unless it is changed.
            CrossFade(Animator.StringToHash(stateName), blendTime);
        }

        /// <summary>
        /// クリッピング属性設定
        /// </summary>
        public void SetCullingType(AnimationCullingMode cullingType)
        {
            _animation.cullingType = CullingTypes[(int)cullingType];
        }

        /// <summary>
        /// アニメーションを有効にするかどうか
        /// falseでアニメーションのサンプリング自体が行われなくなる
        /// </summary>
        public void SetEnabled(int stateNameHash, bool b)
        {
            AnimationData data = GetData(stateNameHash);

            if (data != null)
            {
                data.state.enabled = b;
            }
        }

        /// <summary>
        /// アニメーションを有効にするかどうか
        /// falseでアニメーションのサンプリング自体が行われなくなる
        /// </summary>
        public void SetEnabled(string stateName, bool b)
        {
            SetEnabled(Animator.StringToHash(stateName), b);
        }

        /// <summary>
        /// アニメーションが有効かどうか
        /// </summary>
        public bool IsEnabled(int stateNameHash)
        {
            AnimationData data = GetData(stateNameHash);

            if (data != null)
            {
                return data.state.enabled;
            }

            return false;
        }

        /// <summary>
        /// アニメーションが有効かどうか
        /// </summary>
        public bool IsEnabled(string stateName)
        {
            return IsEnabled(Animator.StringToHash(stateName));
        }

        /// <summary>
        /// アニメーションの再生時間（秒単位）を取得する
        /// </summary>
        public float GetLength(int stateNameHash)
        {
            AnimationData data = GetData(stateNameHash);

            if (data != null)
            {
                return data.state.length;
            }

            return 0.0f;
        }

        /// <summary>
        /// アニメーションの再生時間（秒単位）を取得する
        /// </summary>
        public float GetLength(string stateName)
        {
            return GetLength(Animator.StringToHash(stateName));
        }

		/// <summary>
		/// 現在の再生時間を設定する
		/// </summary>
		public void SetTime( int stateNameHash, float time )
		{
			AnimationData data = GetData( stateNameHash );

			if( data != null )
			{
				// Time is in seconds, unlike the normalized time that Play takes.
				data.state.time = time;
			}
		}

		/// <summary>
		/// 現在の再生時間を設定する
		/// </summary>
		public void SetTime( string stateName, float time )
		{
			SetTime( Animator.StringToHash( stateName ), time );
		}

        /// <summary>
        /// 現在の再生時間を取得する
        /// </summary>
        public float GetTime(int stateNameHash)
        {
            AnimationData data = GetData(stateNameHash);

			if( data != null )
			{
				return data.state.time;
			}

            return 0.0f;
        }

        /// <summary>
        /// 現在の再生時間を取得する
        /// </summary>
        public float GetTime(string stateName)
        {
            return GetTime(Animator.StringToHash(stateName));
        }

		/// <summary>
		/// 0～（ループの場合は1以上）で、現在の再生時間を正規化して返す
		/// </summary>
		public float GetNormalizedTime( int stateNameHash )
		{
			AnimationData data = GetData( stateNameHash );

            if( data != null )
            {
				return data.state.normalizedTime;
			}

            return 0.0f;
        }

		/// <summary>
		/// 0～（ループの場合は1以上）で、現在の再生時間を正規化して返す
		/// </summary>
		public float GetNormalizedTime( string stateName )
		{
            return GetNormalizedTime( Animator.StringToHash( stateName ) );
		}

        /// <summary>
        /// アニメーションの再生速度を設定する
        /// </summary>
        public void SetSpeed(int stateNameHash, float speed)
        {
            AnimationData data = GetData(stateNameHash);

            if (data != null)
            {
                data.state.speed = speed;
            }
        }

        /// <summary>
        /// アニメーションの再生速度を設定する
        /// </summary>
        public void SetSpeed(string stateName, float speed)
        {
            SetSpeed(Animator.StringToHash(stateName), speed);
        }

        /// <summary>
        /// アニメーションの再生速度を取得する
        /// </summary>
        public float GetSpeed(int stateNameHash)
        {
            AnimationData data = GetData(stateNameHash);

            if (data != null)
            {
                return data.state.speed;
            }

            return 0.0f;
        }

        /// <summary>
        /// アニメーションの再生速度を取得する
        /// </summary>
        public float GetSpeed(string stateName)
        {
            return GetSpeed(Animator.StringToHash(stateName));
        }

        /// <summary>
        /// アニメーションの影響度を設定する
        /// </summary>
        public void SetWeight(int stateNameHash, float weight)
        {
            AnimationData data = GetData(stateNameHash);

            if (data != null)
            {
                data.state.weight = weight;
            }
        }

        /// <summary>
        /// アニメーションの影響度を設定する
        /// </summary>
        public void SetWeight(string stateName, float weight)
        {
            SetWeight(Animator.StringToHash(stateName), weight);
        }

        /// <summary>
        /// アニメーションの影響度を取得する
        /// </summary>
        public float GetWeight(int stateNameHash)
        {
            AnimationData data = GetData(stateNameHash);

            if (data != null)
            {
                return data.state.weight;
            }

            return 0.0f;
        }

        /// <summary>
        /// アニメーションの影響度を取得する
        /// </summary>
        public float GetWeight(string stateName)
        {
            return GetWeight(Animator.StringToHash(stateName));
        }

        /// <summary>
        /// アニメーションのレイヤーを設定する
        /// </summary>
        public void SetLayer(int stateNameHash, int layer)
        {
            AnimationData data = GetData(stateNameHash);

            if (data != null)
            {
                data.state.layer = layer;
            }
        }

        /// <summary>
        /// アニメーションのレイヤーを設定する
        /// </summary>
        public void SetLayer(string stateName, int layer)
        {
            SetLayer(Animator.StringToHash(stateName), layer);
        }

        /// <summary>
        /// アニメーションのレイヤーを取得する
        /// </summary>
        public int GetLayer(int stateNameHash)
        {
            AnimationData data = GetData(stateNameHash);

            if (data != null)
            {
                return data.state.layer;
            }

            return 0;
        }

        /// <summary>
        /// アニメーションのレイヤーを取得する
        /// </summary>
        public int GetLayer(string stateName)
        {
            return GetLayer(Animator.StringToHash(stateName));
        }

        /// <summary>
        /// アニメーションにループ設定を行う
        /// </summary>
        public void SetLoop(int stateNameHash, bool b)
        {
            AnimationData data = GetData(stateNameHash);

            if (data != null)
            {
                // Only Loop and Default are written here, but IsLoop treats every wrap mode other
                // than Default as looping.
                data.state.wrapMode = b ? WrapMode.Loop : WrapMode.Default;
            }
        }

        /// <summary>
        /// アニメーションにループ設定を行う
        /// </summary>
        public void SetLoop(string stateName, bool b)
        {
            SetLoop(Animator.StringToHash(stateName), b);
        }

        /// <summary>
        /// アニメーションがループ設定かどうか
        /// </summary>
        public bool IsLoop(int stateNameHash)
        {
            AnimationData data = GetData(stateNameHash);

            if (data != null)
            {
                return data.state.wrapMode != WrapMode.Default;
            }

            return false;
        }

        /// <summary>
        /// アニメーションがループ設定かどうか
        /// </summary>
        public bool IsLoop(string stateName)
        {
            return IsLoop(Animator.StringToHash(stateName));
        }

        /// <summary>
        /// AnimGroupがループ設定かどうか
        /// </summary>
        public bool IsLoop()
        {
            if (_animGroup != null)
            {
                return _animGroup.isLoop;
            }

            return false;
        }

        /// <summary>
        /// アニメーションのブレンドモードを設定する
        /// </summary>
        public void SetBlendMode(int stateNameHash, AnimationBlendMode blend)
        {
            AnimationData data = GetData(stateNameHash);

            if (data != null)
            {
                data.state.blendMode = blend;
            }
        }

        /// <summary>
        /// アニメーションのブレンドモードを設定する
        /// </summary>
        public void SetBlendMode(string stateName, AnimationBlendMode blend)
        {
            SetBlendMode(Animator.StringToHash(stateName), blend);
        }

        /// <summary>
        /// アニメーションのブレンドモードを取得する
        /// </summary>
        public AnimationBlendMode GetBlendMode(int stateNameHash)
        {
            AnimationData data = GetData(stateNameHash);

            if (data != null)
            {
                return data.state.blendMode;
            }

            return AnimationBlendMode.Blend;
        }

        /// <summary>
        /// アニメーションのブレンドモードを取得する
        /// </summary>
        public AnimationBlendMode GetBlendMode(string stateName)
        {
            return GetBlendMode(Animator.StringToHash(stateName));
        }

        /// <summary>
        /// アニメーションデータを取得する
        /// </summary>
        public AnimationData GetData(int stateNameHash)
        {
            // A linear scan in registration order that returns the first entry whose stateNameHash
            // matches; every hash or name wrapper pays this cost on each call.
            for (int i = 0, count = _animationDatas.Count; i < count; i++)
            {
                AnimationData data = _animationDatas[i];

                if (data.stateNameHash == stateNameHash)
                {
                    return data;
                }
            }

            return null;
        }

        /// <summary>
        /// アニメーションデータを取得する
        /// </summary>
        public AnimationData GetData(string stateName)
        {
            return GetData(Animator.StringToHash(stateName));
        }

        /// <summary>
        /// 何回再生しているかを取得
        /// </summary>
        public int GetPlayCount(int stateNameHash)
        {
            // The integer part of normalizedTime counts completed passes: 2.3 on a looping clip
            // gives 2, and an unknown clip gives 0.
            return (int)GetNormalizedTime(stateNameHash);
        }

        /// <summary>
        /// AnimGroup生成データから何回再生しているか取得
        /// </summary>
        public int GetPlayCount()
        {
            if (_animGroup != null)
            {
                // Reads the clip at the current group index.
                return GetPlayCount(_animGroup.GetHash(_playingAnimIndex));
            }

            return 0;
        }

        /// <summary>
        /// 指定レイヤーの再生中のアニメーションを取得します(最初の1個目を返却)
        /// </summary>
        public AnimationData GetCurrentPlayingAnimationData(int layer)
        {
            // Returns the first entry, in registration order, that is on this layer and whose clip
            // is playing, or null; PlayAnimIndex calls it with BaseLayerId.
            for (int i = 0, count = _animationDatas.Count; i < count; i++)
            {
                AnimationData data = _animationDatas[i];

                if (data.state.layer != layer)
                {
                    continue;
                }

                if (_animation.IsPlaying(data.stateName))
                {
                    return data;
                }
            }

            return null;
        }
    }
}
