/*
 * Keeps the player's blackjack stake in three forms at once: an integer medal count with an undo
 * history, an on-screen counter with an invisible undo button, and 3D chip stacks under one root
 * object on the table. Every change to the stake (AddMedal, Undo, SetBetMedalCost, Clear) rewrites
 * the counter text and calls RefleshBetChip. That method grows or trims the four per-type stacks
 * to match CasinoUtility's greedy chip pattern. StartAnimation picks a win, push or lose move,
 * after which UpdateAnimation must be called every frame to slide the root until its timer runs
 * out. The Select methods put the root back at the centre.
 */
using UnityEngine;

namespace Briletro
{
    /// <summary>
    /// ブラックジャック用のベットチップとその額を表すクラス
    /// </summary>
    public class LegacyUIBlackjackChipPlace
    {
        public enum AnimationType
        {
            Win,
            Push,
            Lose
        }

        // テキストの幅
        private const int TextWidth = 92;

        // テキストの高さ
        private const int TextHeight = 48;

        /// <summary>
        /// Start point for the chip root; every animation interpolates away from here and every
        /// reset returns here.
        /// </summary>
        private readonly Vector3 BetChipCenterPos = BlackjackGame.BLACKJACK_TABLE_POSITION + new Vector3(0.0f, 0.0f, -0.7f);

        private LegacyUIAnimationObjectNew _animObject;
        private LegacyUIRawImage _baseImage;
        private LegacyUIRawImageButton _undoButton;
        private CustomText _uiBetText;
        private UICanvas _uiCanvas;
        private LegacyUICreator _uiCreator;
        private CasinoBetChipResourceCache _resource;
        /// <summary>
        /// One list per chip type index 0..3, each holding that type's chip objects from the bottom
        /// of the stack upwards.
        /// </summary>
        private System.Collections.Generic.List<GameObject>[] _betPool;
        private GameObject _rootObject;

        // アニメーション
        private AnimationType _animationType;

        /// <summary>
        /// Set by StartAnimation and cleared by the running animation once its timer passes
        /// _animationAllTime.
        /// </summary>
        private bool _isAnimation;
        private float _animationTimeCount;
        /// <summary>
        /// Length in seconds of the current animation: 1.0 for push, 1.5 for lose, 2.5 for win.
        /// </summary>
        private float _animationAllTime;

        /// <summary>
        /// Each entry is the stake as it was before one AddMedal, so Undo restores a stake by
        /// popping the last entry.
        /// </summary>
        private System.Collections.Generic.List<int> _betChipCostHistory; // ベットチップの額の記録(削除した時はRemoverAt)

        private int _betChipCost; // ベットしているメダルの数

        public LegacyUIBlackjackChipPlace(UICanvas uiCanvas, LegacyUICreator uiCreator, CasinoBetChipResourceCache resource)
        {
            _uiCanvas = uiCanvas;
            _uiCreator = uiCreator;
            _resource = resource;

            _rootObject = new GameObject();
            // The same layer 13 is given to every chip made by CreateBetChip.
            _rootObject.layer = 13;
            _rootObject.transform.localPosition = BetChipCenterPos;

            _betChipCostHistory = new System.Collections.Generic.List<int>();
            _betPool = new System.Collections.Generic.List<GameObject>[4];
            for (int i = 0; i < 4; i++)
            {
                _betPool[i] = new System.Collections.Generic.List<GameObject>();
            }

            // Must come before LocateObjects and SetChipNumUIVisiable, which read the objects
            // created here.
            CreateObjects();
            LocateObjects();
            SetChipNumUIVisiable(true);
        }

        /// <summary>
        /// 破棄
        /// </summary>
        public void Destroy()
        {
            if (_animObject != null)
            {
                _animObject.Destroy();
                _animObject = null;
            }

            if (_betPool != null)
            {
                for (int i = 0; i < 4; i++)
                {
                    var breakNum = _betPool[i].Count;
                    for (int j = 0; j < breakNum; j++)
                    {
                        // Object.Destroy takes effect at the end of the frame; the list references
                        // are dropped right away.
                        Object.Destroy(_betPool[i][j]);
                        _betPool[i][j] = null;
                    }

                    _betPool[i].Clear();
                    _betPool[i] = null;
                }
            }

            if (_betChipCostHistory != null)
            {
                _betChipCostHistory.Clear();
                _betChipCostHistory = null;
            }

            if (_rootObject != null)
            {
                // DestroyImmediate removes the root at once, together with any chip objects still
                // parented under it.
                Object.DestroyImmediate(_rootObject);
                _rootObject = null;
            }
        }

        /// <summary>
        /// ベットのUIの表示状態を設定する
        /// </summary>
        public void SetVisiable(bool b)
        {
            // Acts only on a real change, so the undo button's pushed state is cleared only when
            // the panel is actually shown or hidden.
            if (_animObject.gameObject.activeSelf != b)
            {
                _animObject.SetActive(b);
                _undoButton.ClearPushedStatus();
            }
        }

        /// <summary>
        /// ベットしている数のUIの表示状態を設定する
        /// </summary>
        /// <param name="b"></param>
        public void SetChipNumUIVisiable(bool b)
        {
            // Counter background and text always share one visibility state, which is read through
            // the background.
            if (_baseImage.IsActive() != b)
            {
                _baseImage.SetActive(b);
                _uiBetText.SetActive(b);
            }
        }

        /// <summary>
        /// オブジェクト作成
        /// </summary>
        private void CreateObjects()
        {
            _animObject = new LegacyUIAnimationObjectNew(_uiCanvas.canvasTransform, string.Empty);
            _animObject.SetAnchor(RectTransformAnchor.Bottom);
            var parent = _animObject.GetTransform();

            Object resource = UIResource.getResource(UIResource.NUM.LOGO_RES_START);
            _baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, _uiCreator);
            _baseImage.SetParent(parent);
            _baseImage.SetAnchor(RectTransformAnchor.Center);
            _baseImage.SetImage(resource);
            // Pixel rectangle of the counter background inside the texture from UIResource,
            // stretched as a nine-patch to TextWidth by TextHeight.
            _baseImage.SetUVPixel(144, 328, 40, 40);
            _baseImage.SetNinePatchBorder(16, 0, 16, 0);
            _baseImage.SetSize(TextWidth, TextHeight);

            _uiBetText = _uiCreator.CreateClipRectText();
            _uiBetText.rectTransform.SetParent(parent, false);
            _uiBetText.rectTransform.SetAnchor(RectTransformAnchor.Center);
            _uiBetText.alignment = UnityEngine.TextAnchor.MiddleCenter;
            _uiBetText.fontSize = 24;
            _uiBetText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _uiBetText.SetPosition(0.0f, 0.0f);
            _uiBetText.text = "0";

            _undoButton = new LegacyUIRawImageButton(_uiCreator);
            _undoButton.SetParent(parent);
            // The button is invisible (alpha 0) and starts inactive; its 92 by 96 rect is smaller
            // than its 184 by 184 collider.
            _undoButton.SetSize(TextWidth, TextHeight + 48);
            _undoButton.SetColliderSize(TextWidth * 2, TextWidth * 2);
            _undoButton.SetAlphaColor(0.0f);
            _undoButton.SetActive(false);
        }

        /// <summary>
        /// オブジェクトの配置
        /// </summary>
        public void LocateObjects()
        {
            if (Hardware.IsLandscape())
            {
                _animObject.SetPosition(0.0f, 48.0f);
                // Both orientations use the same collider offset, 100 pixels up (48+48+4); only
                // the panel height differs, 48 in landscape and 135 in portrait.
                _undoButton.SetColliderOffSet(new Vector2(0, TextHeight + 48 + 4));
            }
            else
            {
                _animObject.SetPosition(0.0f, 135.0f);
                _undoButton.SetColliderOffSet(new Vector2(0, TextHeight + 48 + 4));
            }

            _undoButton.SetPosition(0.0f, 0.0f);
            // Moves the button 10 units along z from its 2D position.
            _undoButton.GetTransform().localPosition = (Vector3)_undoButton.GetPosition() + Vector3.forward * 10.0f;
        }

        /// <summary>
        /// ベットしているメダルの数を取得
        /// </summary>
        public int GetBetMedalCost()
        {
            return _betChipCost;
        }

        /// <summary>
        /// ベットしているメダルの数を設定
        /// </summary>
        public void SetBetMedalCost(int cost)
        {
            _betChipCost = cost;
            // Sets the stake without touching the history, so a later Undo returns to the value
            // saved by the last AddMedal, not the value from before this call.
            _uiBetText.text = _betChipCost.ToString();
            RefleshBetChip();
        }

        /// <summary>
        /// アンドゥボタンを押しているか否かを取得
        /// </summary>
        public bool GetUndoButtonPushedFlag()
        {
            return _undoButton.GetPushedFlag();
        }

        /// <summary>
        /// ベットを元に戻す
        /// </summary>
        public void Undo()
        {
            // An empty history leaves the stake unchanged.
            if (_betChipCostHistory.Count <= 0)
            {
                return;
            }

            // Example: starting from 0, AddMedal(25) then AddMedal(5) leave history {0, 25} and
            // stake 30; Undo sets the stake to 25 and leaves {0}.
            _betChipCost = _betChipCostHistory[_betChipCostHistory.Count - 1];
            _betChipCostHistory.RemoveAt(_betChipCostHistory.Count - 1);
            _uiBetText.text = _betChipCost.ToString();

            // Shows the counter when the stake falls back to 0; for any other value the current
            // visibility is kept.
            if (_betChipCost == 0)
            {
                SetChipNumUIVisiable(true);
            }

            RefleshBetChip();
        }

        /// <summary>
        /// 額を加算する(履歴機能付き)
        /// </summary>
        public void AddMedal(int value)
        {
            // Records the stake before the addition, so Undo can step back one addition at a time.
            _betChipCostHistory.Add(_betChipCost);

            _betChipCost += value;
            _uiBetText.text = _betChipCost.ToString();
            SetChipNumUIVisiable(true);

            RefleshBetChip();
        }

        /// <summary>
        /// ベットチップを作る
        /// </summary>
        private GameObject CreateBetChip(CasinoChipType type)
        {
            // Every bet chip uses the red variant of its type's model.
            var obj = Object.Instantiate(_resource.GetCasinoChipResource(type, CasinoChipColorType.Red)) as GameObject;
            obj.layer = 13;
            // Rotation is 180 degrees around y; SetParent with worldPositionStays false keeps this
            // and the positions below as local values under the root.
            obj.transform.localEulerAngles = new Vector3(0, 180, 0);
            obj.transform.SetParent(_rootObject.transform, false);
            // Each type gets its own spot so the four stacks stand apart: 1s to the left, 5s to
            // the right, and 25s and 100s at opposite z offsets.
            switch (type)
            {
                case CasinoChipType.Chip_1:
                    obj.transform.localPosition = new Vector3(-0.1f, 0.0f, 0.02f);
                    break;
                case CasinoChipType.Chip_5:
                    obj.transform.localPosition = new Vector3(0.1f, 0.0f, 0.02f); ;
                    break;
                case CasinoChipType.Chip_25:
                    obj.transform.localPosition = new Vector3(0.0f, 0.0f, -0.05f);
                    break;
                case CasinoChipType.Chip_100:
                    obj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.05f);
                    break;
            }
            return obj;
        }

        /// <summary>
        /// クリアする
        /// </summary>
        public void Clear()
        {
            _betChipCost = 0;
            _uiBetText.text = "0";
            // Also empties the undo history, so an Undo after Clear does nothing.
            _betChipCostHistory.Clear();
            RefleshBetChip();
            SetChipNumUIVisiable(true);
        }

        /// <summary>
        /// ちゃんとベットできたから
        /// </summary>
        public void SelectRetryBet()
        {
            // Brings the root back from wherever the last animation left it. Rebuilding the stacks
            // for the current stake also trims away the copies that StartAnimation added for a
            // win, because those copies sit at the end of each list.
            _rootObject.transform.localPosition = BetChipCenterPos;
            RefleshBetChip();
        }


        /// <summary>
        /// ベットクライアントに拒否された
        /// </summary>
        public void SelectRetryBetFailure()
        {
            // Clear has already emptied the stacks, so only the position needs resetting
            // afterwards.
            Clear();
            _rootObject.transform.localPosition = BetChipCenterPos;
        }

        /// <summary>
        /// 掛け金を変えるを選択した
        /// </summary>
        public void SelectChangeBet()
        {
            _rootObject.transform.localPosition = BetChipCenterPos;
            RefleshBetChip();
            SetChipNumUIVisiable(true);
        }


        /// <summary>
        /// ベットチップの表現を再設定する
        /// </summary>
        private void RefleshBetChip()
        {
            // Example: a stake of 30 needs one 25 and one 5; a 5-stack of three chips loses its
            // top two, and an empty 25-stack gains one chip.
            int[] betPattern = CasinoUtility.GetBetPatternByMedalNum(_betChipCost);

            for (int i = 0; i < 4; i++)
            {
                //多いから削除
                if (betPattern[i] < _betPool[i].Count)
                {
                    // Removes from the top of the stack until destroyNum reaches 0; for example, 3
                    // chips with a pattern of 1 removes indices 2 and then 1.
                    int destroyNum = _betPool[i].Count - betPattern[i];

                    for (int j = _betPool[i].Count - 1; 0 <= j; j--)
                    {
                        Object.Destroy(_betPool[i][j]);
                        _betPool[i][j] = null;
                        _betPool[i].RemoveAt(j);
                        destroyNum--;

                        //終わったら抜ける
                        if (destroyNum == 0)
                        {
                            break;
                        }
                    }
                }
                //足りないから作成
                else if (_betPool[i].Count < betPattern[i])
                {
                    int createNum = betPattern[i] - _betPool[i].Count;

                    for (int j = 0; j < createNum; j++)
                    {
                        var chip = CreateBetChip((CasinoChipType)i);
                        // Each new chip is raised by 0.01 times the number of chips already in its
                        // stack, so chip k (0-based) sits 0.01*k above its type's base.
                        chip.transform.localPosition += _betPool[i].Count * new Vector3(0.0f, 0.01f, 0.0f);  //少しだけ上にずらす
                        _betPool[i].Add(chip);
                    }
                }
            }
        }

        /// <summary>
        /// アニメーションのアップデート
        /// </summary>
        public void UpdateAnimation()
        {
            // Does nothing unless StartAnimation has begun a run; the owner calls this every
            // frame.
            if (!_isAnimation)
            {
                return;
            }

            switch (_animationType)
            {
                // 勝ち
                case AnimationType.Win:
                    WinAnimation();
                    break;
                // 引き分け
                case AnimationType.Push:
                    PushAnimation();
                    break;
                // 負け
                case AnimationType.Lose:
                    LoseAnimation();
                    break;
            }
        }


        /// <summary>
        /// アニメーションを開始
        /// </summary>
        /// <param name="type"></param>
        public void StartAnimation(AnimationType type)
        {
            // アニメーション中はアニメーションを開始しない
            if (_isAnimation)
            {
                return;
            }

            // Restarts the timer; push and lose set the root's position from the first update,
            // while win leaves it in place for one second.
            _isAnimation = true;
            _animationType = type;
            _animationTimeCount = 0.0f;

            if (_animationType == AnimationType.Push)
            {
                _animationAllTime = 1.0f;
            }
            else if (_animationType == AnimationType.Lose)
            {
                _animationAllTime = 1.5f;
            }
            else if (_animationType == AnimationType.Win)
            {
                _animationAllTime = 2.5f;

                // Win doubles every stack; betNum is read before the inner loop so the copies
                // appended during it are not copied again.
                var betNum = 0;

                for(var i=0;i<4;++i)
                {
                    betNum = _betPool[i].Count;

                    for (var j = 0; j < betNum; ++j)
                    {
                        // Instantiate without a parent gives a root-level copy; it is nudged 0.06
                        // along x and then parented with worldPositionStays false, so that value
                        // becomes its local position under the root.
                        var go = UnityEngine.Object.Instantiate(_betPool[i][j]);
                        go.transform.localPosition += new Vector3(0.06f, 0.00f, 0.00f);

                        go.transform.SetParent(_rootObject.transform, false);

                        _betPool[i].Add(go);
                    }
                }
            }
        }

        /// <summary>
        /// アニメーション中か取得
        /// </summary>
        public bool GetIsAnimation()
        {
            return _isAnimation;
        }

        /// <summary>
        /// アニメーションの取得
        /// </summary>
        public AnimationType GetAnimationType()
        {
            return _animationType;
        }

        // 勝ちのアニメーション
        private void WinAnimation()
        {
            // The timer advances by Time.deltaTime, so the motion runs in seconds whatever the
            // frame rate.
            _animationTimeCount += Time.deltaTime;

            // The first second is a pause with the doubled stacks in place.
            if (_animationTimeCount < 1.0f)
            {
                return;
            }

            // 掛け金が向かっていくテーブル位置
            Vector3 endPosition = this.BetChipCenterPos + new Vector3(0.0f, 0.0f, -1.1f);

            // 掛け金が移動していく
            _rootObject.transform.localPosition = MathHelper.Lerp(
                this.BetChipCenterPos,
                endPosition,
                EaseHelper.BackEaseIn(Mathf.Clamp01((_animationTimeCount - 1.0f) / (_animationAllTime - 1.0f))));

            // Over the remaining 1.5 seconds the progress follows a back-ease-in curve: at 1.75 s
            // it is (1.75-1)/1.5 = 0.5 before easing. The run ends on the first frame past 2.5 s,
            // leaving the root at the end point.
            if (_animationAllTime < _animationTimeCount)
            {
                _isAnimation = false;
            }
        }

        // 引き分けのアニメーション
        private void PushAnimation()
        {
            // Linear move over 1.0 s to the same point as a win, 1.1 units along -z; at 0.5 s the
            // root is halfway.
            _animationTimeCount += Time.deltaTime;

            // 掛け金が向かっていくテーブル位置
            Vector3 endPosition = this.BetChipCenterPos + new Vector3(0.0f, 0.0f, -1.1f);

            // 掛け金が移動していく
            _rootObject.transform.localPosition = MathHelper.Lerp(
                this.BetChipCenterPos,
                endPosition,
                Mathf.Clamp01(_animationTimeCount / _animationAllTime));

            // Ends on the first frame after 1.0 s; the clamp already holds the root at the end
            // point.
            if (_animationAllTime < _animationTimeCount)
            {
                _isAnimation = false;
            }
        }

        // 負けのアニメーション
        private void LoseAnimation()
        {
            // Linear move over 1.5 s towards the offset (-1.25, 0, 1.9), opposite in z to the win
            // and push moves; at 0.75 s the root is halfway.
            _animationTimeCount += Time.deltaTime;

            // 掛け金が向かっていくテーブル位置
            Vector3 endPosition = this.BetChipCenterPos + new Vector3(-1.25f, 0.0f, 1.9f);

            // 掛け金が移動していく
            _rootObject.transform.localPosition = MathHelper.Lerp(
                this.BetChipCenterPos,
                endPosition,
                Mathf.Clamp01(_animationTimeCount / _animationAllTime));

            // The root stays at the end point until a Select method resets it.
            if (_animationAllTime < _animationTimeCount)
            {
                _isAnimation = false;
            }
        }
    }
}
