/*
 * Builds and drives a bet-chip selector placed at the bottom right of the given canvas: a strip
 * that shows three of seven chips, with a pager button at each end. The constructor picks the
 * starting tier from the player's casino medals, builds the objects and positions them for the
 * current orientation. It then disables the chip buttons until SetBetChipButtonEnable(true) is
 * called. Each frame, Update reads the pagers, which rotate _betType and lay the strip out again
 * through UpdateBetMenu, and records which chip was pushed. Callers read that chip's cost and
 * position through the getters in the same frame.
 */
using UnityEngine;

namespace Briletro
{
    public class LegacyUICasinoBetMenu
    {
        private UICanvas _uiCanvas = null;
        private LegacyUICreator _uiCreator = null;
        private LegacyUIAnimationObjectNew _animationObject = null;
        public RectTransform rectTransform = null;
        private LegacyUIAnimationObjectNew _chipParent = null;
        private LegacyUIRawImageButton  _pagerLeft = null;
        private LegacyUIRawImageButton _pagerRight = null;
        private LegacyUICasinoChip[] _chip = null;
        /// <summary>
        /// Index of the chip pushed during the latest Update, or -1 when none was; the getters
        /// below treat -1 as "no push".
        /// </summary>
        private int _pushedChipIndex = 0;
        /// <summary>
        /// Tier shown in the centre of the strip; its int value doubles as the index into _chip.
        /// </summary>
        private CasinoChipBetType _betType = CasinoChipBetType.Bet_1;

        private const int ButtonUVX = 384;
        private const int ButtonUVY = 240;
        private const int ButtonUVW = 56;
        private const int ButtonUVH = 88;
        private const int ShowChipNum = 3;
        /// <summary>
        /// Horizontal distance between neighbouring chip centres; with ShowChipNum at 3 the chip
        /// strip is 216 wide.
        /// </summary>
        private const float ChipSpace = 72 * 1.0f;
        private const float AnimationTime = 0.3f;

        public LegacyUICasinoBetMenu(UICanvas uiCanvas, LegacyUICreator uiCreator, CasinoUIResourceCache uiResource, UserData userData)
        {
            _uiCanvas = uiCanvas;
            _uiCreator = uiCreator;
            InitBetTypeByCasinoMedalNum(userData.inventory.casinoMedal.money);

            // One chip per tier, indexed by the tier's int value; the loops below use a fixed
            // count of seven.
            _chip = new LegacyUICasinoChip[7];

            CreateObjects(uiResource);
            LocateObjects();
            SetBetChipButtonEnable(false);
        }

        public void Update(){
            //これをFixedUpdateにやると反応しないことがある
            _pushedChipIndex = -1;
            // Left is checked first, so if both pagers report a push in one frame only the left
            // shift runs.
            if (_pagerLeft.GetPushedFlag())
            {
                SoundManager.PlaySE(1004);
                Shift(true);
            }
            else if (_pagerRight.GetPushedFlag())
            {
                SoundManager.PlaySE(1004);
                Shift(false);
            }

            // The lowest-index pushed chip wins; other chips pushed in the same frame are ignored.
            for (int i = 0; i < 7; i++)
            {
                if (_chip[i].GetPushedFlag())
                {
                    _pushedChipIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// The two animation roots are nulled after destruction, so a second call skips them.
        /// </summary>
        public void Destroy(){
            if (_animationObject != null){
                _animationObject.Destroy();
                _animationObject = null;
            }

            if (_chipParent != null)
            {
                _chipParent.Destroy();
                _chipParent = null;
            }

            for (int i = 0; i < _chip.Length; i++)
            {
                _chip[i] = null;
            }
        }

        public void SetVisiable(bool b)
        {
            _animationObject.SetActive(b);
        }

        public void SetBetChipButtonEnable(bool b)
        {
            for (int i = 0; i < _chip.Length; i++)
            {
                _chip[i].SetButtonEnable(b);
            }
        }

        public void SetEnableControl(bool b)
        {
            _pagerLeft.SetEnableControl(b);
            _pagerRight.SetEnableControl(b);
        }

        /// <summary>
        /// Returns the medal value of the centre tier, not its index.
        /// </summary>
        public int GetSelectedBetTypeValue()
        {
            return CasinoUtility.GetValueByBetType(_betType);
        }

        /// <summary>
        /// Returns -1 when no chip was pushed in the latest Update, otherwise the pushed chip's
        /// tier value; the result holds only until the next Update.
        /// </summary>
        public int GetPushedChipCost()
        {
            if (_pushedChipIndex == -1)
                return _pushedChipIndex;

            return _chip[_pushedChipIndex].GetCost();
        }

        /// <summary>
        /// Returns Vector3.zero when nothing was pushed, so a zero vector alone cannot tell "no
        /// push" apart; GetPushedChipCost returning -1 can.
        /// </summary>
        public Vector3 GetPushedChipPostion()
        {
            if (_pushedChipIndex == -1)
                return Vector3.zero;

            return _chip[_pushedChipIndex].rectTransform.position;
        }

        public bool GetLeftPagerPushedFlag()
        {
            return _pagerLeft.GetPushedFlag();
        }

        public bool GetRightPagerPushedFlag()
        {
            return _pagerRight.GetPushedFlag();
        }

        /// <summary>
        /// Starts on the highest tier the player can afford: scanning from index 6 downward, it
        /// takes the first tier whose value is at most casinoMedal. With zero medals, or with fewer
        /// medals than any tier costs, _betType keeps its initial Bet_1.
        /// </summary>
        private void InitBetTypeByCasinoMedalNum(int casinoMedal)
        {
            if(casinoMedal == 0){
                _betType = CasinoChipBetType.Bet_1;
                return;
            }

            for (int i = 6; 0 <= i; i--)
            {
                CasinoChipBetType tempBetType = (CasinoChipBetType)i;
                int tempBetValue = CasinoUtility.GetValueByBetType(tempBetType);
                if(tempBetValue <= casinoMedal){
                    _betType = tempBetType;
                    break;
                }
            }
        }

        /// <summary>
        /// Builds the strip root, both pagers and the seven chips, then lays the chips out around
        /// _betType.
        /// </summary>
        private void CreateObjects(CasinoUIResourceCache uiResource)
        {
            _animationObject = new LegacyUIAnimationObjectNew(_uiCanvas.canvasTransform);
            _animationObject.SetAnchor(RectTransformAnchor.BottomRight);
            // Root width is two pager buttons plus three chip slots: 56*2 + 3*72 = 328, with a
            // height of 100. The position shifts it by half of each (164 and 50); LocateObjects
            // later replaces this position.
            _animationObject.SetSize(ButtonUVW * 2 + ShowChipNum * ChipSpace, 100);
            _animationObject.SetPosition(-(ButtonUVW * 2 + ShowChipNum * ChipSpace) * 0.5f, 100 * 0.5f);
            rectTransform = _animationObject.GetTransform();

            Object casinoResourceTexture = uiResource.GetResource(CasinoUIResourceCache.Type.Casino);

            _pagerLeft = new LegacyUIRawImageButton(_uiCreator);
            _pagerLeft.baseImage.SetImage(casinoResourceTexture);
            _pagerLeft.baseImage.SetUVPixel(ButtonUVX, ButtonUVY, ButtonUVW, ButtonUVH);
            _pagerLeft.SetSize(ButtonUVW, ButtonUVH);
            // Each pager's touch area covers half the chip strip. Its width is 56 + 3*72*0.5 =
            // 164, offset 54 toward the centre. The left pager sits at x 28, so its area spans 0
            // to 164 of the 328-wide root; the right pager's area spans 164 to 328.
            _pagerLeft.SetColliderSize(ButtonUVW + ShowChipNum * ChipSpace * 0.5f, ButtonUVH);
            _pagerLeft.SetColliderOffSet(new Vector2(+ShowChipNum * ChipSpace * 0.25f, 0));
            _pagerLeft.SetParent(rectTransform);
            _pagerLeft.SetAnchor(RectTransformAnchor.Left);
            _pagerLeft.SetPosition(ButtonUVW * 0.5f, 0);

            _pagerRight = new LegacyUIRawImageButton(_uiCreator);
            _pagerRight.baseImage.SetImage(casinoResourceTexture);
            _pagerRight.baseImage.SetUVPixel(ButtonUVX, ButtonUVY, ButtonUVW, ButtonUVH);
            _pagerRight.SetSize(ButtonUVW, ButtonUVH);
            _pagerRight.SetColliderSize(ButtonUVW + ShowChipNum * ChipSpace * 0.5f, ButtonUVH);
            _pagerRight.SetColliderOffSet(new Vector2(-ShowChipNum * ChipSpace * 0.25f, 0));
            _pagerRight.SetParent(rectTransform);
            _pagerRight.SetAnchor(RectTransformAnchor.Right);
            _pagerRight.SetPosition(-ButtonUVW * 0.5f, 0);

            // Both pagers use the same texture region; turning the right one 180 degrees about Y
            // mirrors it to face the other way.
            _pagerRight.baseImage.GetRectTransform().localRotation = Quaternion.Euler(0, 180.0f, 0);

            _chipParent = new LegacyUIAnimationObjectNew(rectTransform);
            _chipParent.gameObject.layer = (int)ObjectLayer.LAYER_ENUM.UI;
            _chipParent.SetAnchor(RectTransformAnchor.Center);
            _chipParent.SetPosition(0, 0);
            _chipParent.SetSize(ShowChipNum * ChipSpace, 64);
            var chipParentRect = _chipParent.GetTransform();
            chipParentRect.localPosition += Vector3.forward * 10.0f;

            for (int i = 0; i < 7; i++)
            {
                _chip[i] = new LegacyUICasinoChip(chipParentRect, _uiCreator, (CasinoChipBetType)i, uiResource);
                // Starting slot is -72 + 72*i. UpdateBetMenu below moves the three visible chips
                // to -72, 0 and 72 and hides the rest, so these values are kept only by hidden
                // chips.
                _chip[i].rectTransform.anchoredPosition = new Vector2(-ChipSpace + ChipSpace * i, 0);

                if(i == (int)_betType){
                    _chip[i].SetIsCenter(true);
                }else{
                    _chip[i].SetIsCenter(false);
                }
            }

            UpdateBetMenu();
        }

        /// <summary>
        /// Sets absolute rotation and position, so it can be called again after the orientation
        /// changes. In landscape the strip is horizontal, 240 left of the canvas right bound and 70
        /// above the bottom. In portrait it is turned 90 degrees and placed 45 and 220 from those
        /// bounds. Each chip then re-lays out its own label.
        /// </summary>
        public void LocateObjects(){
            if (Hardware.IsLandscape())
            {
                _animationObject.GetTransform().localEulerAngles = new Vector3(0, 0, 0);
                _animationObject.SetPosition(-240 - _uiCanvas.getCoords().getRightX(), 70 + _uiCanvas.getCoords().getBottomY());
            }
            else
            {
                _animationObject.GetTransform().localEulerAngles = new Vector3(0, 0, 90);
                _animationObject.SetPosition(-45 - _uiCanvas.getCoords().getRightX(), 220 + _uiCanvas.getCoords().getBottomY());
            }

            for (int i = 0; i < 7; i++)
            {
                _chip[i].LoacateObject();
            }
        }

        /// <summary>
        /// A left shift moves to the next higher tier and wraps to Bet_1 when it reaches Num. A
        /// right shift moves to the next lower tier and wraps from Bet_1 to Bet_5000.
        /// </summary>
        private void Shift(bool isLeftShift)
        {
            if (isLeftShift)
            {
                _betType = (CasinoChipBetType)((int)_betType + 1);
                if (_betType == CasinoChipBetType.Num)
                    _betType = CasinoChipBetType.Bet_1;
            }
            else
            {
                if (_betType == 0)
                    _betType = CasinoChipBetType.Bet_5000;
                else
                    _betType = (CasinoChipBetType)((int)_betType - 1);
            }

            UpdateBetMenu();
        }

        public void SetColorByIndex(int index)
        {
            // Only colour rows 0 to 3 exist in the chip and icon textures' use here, so
            // out-of-range indices are clamped before each chip picks its row.
            index = Mathf.Clamp(index, 0, 3);

            for (int i = 0; i < 7; i++)
            {
                _chip[i].SetColorByIndex(index);
            }
        }

        /// <summary>
        /// Finds the neighbour on each side of the centre tier, with wrap-around at both ends. It
        /// places the left neighbour at -72, the centre at 0 and the right neighbour at +72. Every
        /// other chip is shrunk, greyed and hidden.
        /// </summary>
        private void UpdateBetMenu()
        {
            CasinoChipBetType leftBetType, rightBetType;
            // At the first tier the left neighbour is the fixed Bet_500; at Bet_5000 the right
            // neighbour wraps to Bet_1.
            if (_betType == 0)
            {
                leftBetType = CasinoChipBetType.Bet_500;
                rightBetType = _betType + 1;
            }
            else if (_betType == CasinoChipBetType.Bet_5000)
            {
                leftBetType = _betType - 1;
                rightBetType = CasinoChipBetType.Bet_1;
            }
            else
            {
                leftBetType = _betType - 1;
                rightBetType = _betType + 1;
            }

            for (int i = 0; i < 7; i++)
            {
                if ((int)leftBetType == i)
                {
                    _chip[i].rectTransform.anchoredPosition = new Vector2(-ChipSpace, 0);
                    _chip[i].SetIsCenter(false);
                    _chip[i].SetVisiable(true);
                }else if((int)_betType == i){
                    _chip[i].rectTransform.anchoredPosition = new Vector2(0, 0);
                    _chip[i].SetIsCenter(true);
                    _chip[i].SetVisiable(true);
                }else if((int)rightBetType == i){
                    _chip[i].rectTransform.anchoredPosition = new Vector2(ChipSpace, 0);
                    _chip[i].SetIsCenter(false);
                    _chip[i].SetVisiable(true);
                }else{
                    _chip[i].SetIsCenter(false);
                    _chip[i].SetVisiable(false);
                }
            }
        }
    }
}
