/*
 * Represents one dealt blackjack card as a 3D object: it is spawned face down and then animated
 * from a deck point to a slot on the player or dealer side before being flipped face up. Update
 * must be called every frame; it waits out an optional start delay, then advances the move
 * animation and then the open animation. The move can chain straight into the open, and when the
 * open finishes the card calls the unlock callback and the hand-sum callback so the game and hand
 * can continue.
 */
using UnityEngine;
using System;

namespace Briletro
{
    public class BlackjackCard
    {
        private const float MoveAnimationAllTime = 1.0f;
        private const float OpenAnimationAllTime = 1.0f;

        public const int CardScaleRate = 5;
        public const float CardSizeX = 0.06f; 
        public const float CardSizeZ = 0.09f;

        /// <summary>
        /// Suit and number taken from this are used to look up the card's prefab.
        /// </summary>
        CasinoCardParameter _data;
        GameObject _cardObject;

        // アニメーション終了コールバック
        BlackjackGame.UnlockCallBack _unlockCallback = null;
        /// <summary>
        /// Stays null unless a StartMoveAnimation overload that takes a callback is used; it is
        /// invoked once the flip completes.
        /// </summary>
        BlackjackHand.RefleshHandSumCallBack _refleshHandSumCallBack;

        // 手札保持者
        CasinoBlackjackActionType _holder;

        // 場に出ているカードの枚数
        int _cardCount;

        // アニメーション周り
        Vector3 StartPosition;      // アニメーション開始位置
        Vector3 GoalPosition;       // アニメーションゴール位置
        bool _isMoveAnimationEnd;   // 移動アニメーションが終了したか
        bool _isMoveAnimationRequested; // 移動アニメーションを要求されたかどうか 
        bool _isOpenAnimationEnd;   // オープンアニメーションが終了したか
        bool _isOpenAnimationRequested; // オープンアニメーションを要求されたかどうか
        bool _isAllAnimationPlay;   // 移動＆オープンアニメーションを行うか
        /// <summary>
        /// Shared by both animations and reset to 0 whenever either one starts.
        /// </summary>
        float _animationTimeCount;  // アニメーションカウント
        float _startAnimationDelayTime; // アニメーション開始の待機時間

        public BlackjackCard(Transform parent, LegacyUICreator uiCreator, CasinoCardResourceCache resource, CasinoCardParameter cardData, CasinoBlackjackActionType holder, int cardCount, BlackjackGame.UnlockCallBack animationEndCallback)
        {
            _data = cardData;
            _unlockCallback = animationEndCallback;
            _holder = holder;
            _cardCount = cardCount;
            // Must come after the fields above are set, because the prefab and the start and goal
            // positions depend on data, holder and card count.
            CardImageCreate(resource);
            _cardObject.transform.SetParent(parent);
            Init();
            LocateObjects();
        }

        public void Update()
        {
            // とりあえずここのアニメーションアップデートで回す
            if (0 < _startAnimationDelayTime)
            {
                _startAnimationDelayTime -= Time.deltaTime;
                return;
            }

            if (_isMoveAnimationRequested)
            {
                MoveAnimation();
            }
            // Checked after the move, so a move that ends and chains into the open also takes its
            // first open step in the same frame.
            if (_isOpenAnimationRequested)
            {
                OpenAnimation();
            }
        }

        // 初期化
        private void Init()
        {
            _isAllAnimationPlay = false;
            _isMoveAnimationEnd = false;
            _isMoveAnimationRequested = false;
            _isOpenAnimationEnd = false;
            _isOpenAnimationRequested = false;
        }

        // イベント終了時に情報を破棄
        public void Destroy()
        {
            // The null check lets Destroy be called more than once.
            if (_cardObject != null)
            {
                GameObject.Destroy(_cardObject);
                _cardObject = null;
            }
        }

        // カードのイメージ読み込み・作成
        void CardImageCreate(CasinoCardResourceCache resource)
        {
            UnityEngine.Object obj = resource.GetCasinoCardResource((int)_data.suit, _data.number);
            _cardObject = (UnityEngine.Object.Instantiate(obj)) as GameObject;

            _cardObject.gameObject.layer = 13;
            _cardObject.transform.localScale = new Vector3(CardScaleRate, 1, CardScaleRate);
            // Starts with 180 degrees about Z, face down; the open animation turns Z to 0.
            _cardObject.transform.localEulerAngles = new Vector3(0, 180, 180);
            // Each card gets y 0.002 higher than the one before, so later cards sit above earlier
            // ones.
            StartPosition = BlackjackGame.BLACKJACK_TABLE_POSITION + new Vector3(1.4f , 0.001f + 0.002f * _cardCount, 1f);
            if (_holder == CasinoBlackjackActionType.Player)
            {
                // For card 3 the player goal is the table position plus (0.2, 0.007, -0.3); the
                // dealer row differs only in z, which is 0.45.
                GoalPosition = BlackjackGame.BLACKJACK_TABLE_POSITION + new Vector3(0f + 0.099999994f * (_cardCount - 1), 0.001f + 0.002f * _cardCount, -0.3f);
            }
            else
            {
                GoalPosition = BlackjackGame.BLACKJACK_TABLE_POSITION + new Vector3(0f + 0.099999994f * (_cardCount - 1), 0.001f + 0.002f * _cardCount, 0.45f);
            }
        }

        public void LocateObjects()
        {
        }

        // 現在位置を取得
        public Vector3 GetPosition()
        {
            // Reads the transform of the spawned card, so it needs a card that has not been
            // destroyed.
            return _cardObject.transform.localPosition;
        }

        // オープンアニメーション＋移動アニメーションが終了しているか？
        public bool IsAllAnimationEnd()
        {
            return (_isOpenAnimationEnd && (_isMoveAnimationEnd ==  true));
        }

        // 移動もしくはオープンアニメーションを実行中か？
        public bool IsAnimation()
        {
            // True as soon as a start is requested, including while the start delay is still
            // counting down.
            return (_isMoveAnimationRequested || _isOpenAnimationRequested == true);
        }

        // 移動アニメーションスタート
        public void StartMoveAnimation(bool isAllAnimationPlay)
        {
            // This overload leaves any existing start delay and callback unchanged.
            _isMoveAnimationRequested = true;
            _isAllAnimationPlay = isAllAnimationPlay;
            _animationTimeCount = 0;
        }

        // 移動アニメーションスタート
        public void StartMoveAnimation(bool isAllAnimationPlay,BlackjackHand.RefleshHandSumCallBack callback)
        {
            _isMoveAnimationRequested = true;
            _isAllAnimationPlay = isAllAnimationPlay;
            _refleshHandSumCallBack = callback;
            _animationTimeCount = 0;
        }

        // 移動アニメーションスタート（一拍置きます）
        public void StartMoveAnimation(bool isAllAnimationPlay, BlackjackHand.RefleshHandSumCallBack callback, float delayTime)
        {
            // Stores the callback, then sets the delay and flags through the delay overload.
            _refleshHandSumCallBack = callback;
            StartMoveAnimation(isAllAnimationPlay, delayTime);
        }

        // 移動アニメーションスタート（一拍置きます）
        public void StartMoveAnimation(bool isAllAnimationPlay,float delayTime)
        {
            _startAnimationDelayTime = delayTime;
            _isMoveAnimationRequested = true;
            _isAllAnimationPlay = isAllAnimationPlay;
            _animationTimeCount = 0;
        }

        public void StopMoveAnimation()
        {
            // Clears only the request flag, so the end flag stays false and IsAllAnimationEnd
            // keeps returning false.
            _isMoveAnimationRequested = false;
        }

        // 移動アニメーションが終了しているかどうか？
        public bool IsMoveAnimationEnd()
        {
            return _isMoveAnimationEnd;
        }

        // 移動アニメーションを実行
        private void MoveAnimation()
        {
            // 最初だけカードを配る音
            if (_animationTimeCount < 0.0001f)
            {
                SoundManager.PlaySE((int)SystemSeID.CasinoCardDeal);
            }

            _animationTimeCount += Time.deltaTime;
            // ExpoEaseOut makes the card move fast at first and slow down as it nears the goal.
            _cardObject.transform.localPosition = MathHelper.Lerp(StartPosition, GoalPosition, EaseHelper.ExpoEaseOut(_animationTimeCount / MoveAnimationAllTime));
            // The move ends once the counter reaches 1.0 seconds; with all-play requested, the
            // flip starts right away.
            if (MoveAnimationAllTime <= _animationTimeCount)
            {
                _isMoveAnimationRequested = false;
                _isMoveAnimationEnd = true;
                if (_isAllAnimationPlay)
                {
                    StartOpenAnimation();
                }
            }
        }

        // オープンアニメーションスタート
        public void StartOpenAnimation()
        {
            // 音
            SoundManager.PlaySE((int)SystemSeID.CasinoCardOpen);

            // Reuses the same counter as the move, so the flip is timed from zero.
            _isOpenAnimationRequested = true;
            _animationTimeCount = 0;
        }

        public void StopOpenAnimation()
        {
            _isOpenAnimationRequested = false;
        }

        // オープンアニメーションが終了しているかどうか？
        public bool IsOpenAnimationEnd()
        {
            return _isOpenAnimationEnd;
        }

        // オープンアニメーションを実行
        private void OpenAnimation()
        {
            _animationTimeCount += Time.deltaTime;
            if (_cardCount != 1)
            {
            // The Z rotation eases from 180 to 0 with CubicEaseInOut while the progress is clamped
            // to 0..1.
            _cardObject.transform.localEulerAngles = MathHelper.Lerp(new Vector3(0, 180, 180), new Vector3(0, 180, 0), EaseHelper.CubicEaseInOut(Mathf.Clamp01(_animationTimeCount / OpenAnimationAllTime)));
            // sin(pi*t) gives a hop that is 0 at the start and end and largest at t = 0.5, where
            // the card sits 0.15 right of and 0.1 above its goal.
            _cardObject.transform.localPosition = GoalPosition + new Vector3(0.14999999f * Mathf.Sin(Mathf.Clamp01(_animationTimeCount / OpenAnimationAllTime) * 3.1415926535f), 0.099999994f * Mathf.Sin(Mathf.Clamp01(_animationTimeCount / OpenAnimationAllTime) * 3.1415926535f), 0);
            }
            else
            {
                // The first card uses a narrower sideways hop of 0.05 and the same 0.1 lift.
                _cardObject.transform.localEulerAngles = MathHelper.Lerp(new Vector3(0, 180, 180), new Vector3(0, 180, 0), EaseHelper.CubicEaseInOut(Mathf.Clamp01(_animationTimeCount / OpenAnimationAllTime)));
                _cardObject.transform.localPosition = GoalPosition + new Vector3(0.049999997f * Mathf.Sin(Mathf.Clamp01(_animationTimeCount / OpenAnimationAllTime) * 3.1415926535f), 0.099999994f * Mathf.Sin(Mathf.Clamp01(_animationTimeCount / OpenAnimationAllTime) * 3.1415926535f), 0);
            }

            // Uses a strict comparison, so the flip ends on the first frame after 1.0 seconds.
            // Both callbacks fire there, the unlock callback first with false, then the hand-sum
            // refresh.
            if (OpenAnimationAllTime < _animationTimeCount)
            {
                _isOpenAnimationRequested = false;
                _isOpenAnimationEnd = true;
                if (_unlockCallback != null)
                {
                    _unlockCallback(false);
                }
                if (_refleshHandSumCallBack != null)
                {
                    _refleshHandSumCallBack();
                }
            }
        }

        private  float QuintEaseOutIn(float t)
        {
            // Below 0.5 the first half is stretched to 0..1 and passed to QuadEaseOut.
            if (t < 0.5f)
            {
                return EaseHelper.QuadEaseOut(t / 0.5f);
            }
            else
            {
                return EaseHelper.QuadEaseIn(t - 1.0f);
            }
        }

    }
}
