/*
 * Shows the selected party member's name, job name and level in a bottom-anchored panel, with
 * arrow buttons that cycle through the party. The constructor builds the nine-patch backgrounds,
 * the two arrow buttons and three text fields, then positions them with LocateObjects. The caller
 * picks a member with SetCurrentCharacter, which reads the save data and the job master data. Each
 * frame the caller can run UpdateCurrentCharacter to step the index on an arrow press and
 * UpdateAnimation to make the arrows bob outward. SetEnabled controls whether GetPushedFlag
 * reports presses.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
    public class LegacyUIEquipCharacterName : LegacyUIObjectBase
    {
        public const int Width = 400;
        public const int Height = 88;

        UICanvas _uiCanvas;
        private FieldMessageResource _message;
        private MasterDatas _masterDatas;
        private SaveData _saveData;
        private LegacyUIRawImage _nameBaseImage;
        private LegacyUIRawImage _baseImageLeft;
        private LegacyUIRawImage _baseImageRight;
        private LegacyUIRawImageButton _leftButton;
        private LegacyUIRawImageButton _rightButton;
        private CustomText _nameText;
        private CustomText _jobNameText;
        private CustomText _jobLevelText;
        /// <summary>
        /// Position in the party list, not a character id; GetCurrentCharacterId converts it
        /// through the save data.
        /// </summary>
        private int _currentCharacterIndex;
        /// <summary>
        /// Read once in the constructor, so later changes to the party size are not seen by the
        /// wrap-around in UpdateCurrentCharacter.
        /// </summary>
        private int partyMemberNum;
        private bool _enabled;
        /// <summary>
        /// Despite the name, this is time elapsed within the current 0.6 s arrow cycle: it counts
        /// up and wraps.
        /// </summary>
        private float _currentAnimTimeLeft;
        const float _animDuration = 0.6f;
        const float _animOffset = 8;

        public LegacyUIEquipCharacterName(
            UICanvas uiCanvas, FieldMessageResource message, LegacyUICreator uiCreator, MasterDatas masterDatas, SaveData saveData)
            : base(uiCanvas.canvasTransform, "CharacterName")
        {
            _uiCanvas = uiCanvas;
            _message = message;
            _masterDatas = masterDatas;
            _saveData = saveData;
            SetAnchor(RectTransformAnchor.Bottom);

            // パーティメンバー人数取得
            partyMemberNum = saveData.GetPartyMemberCount();

            UnityEngine.Object resIcon = UIResource.getResource(UIPreset.GetCommonTexture());

            _baseImageLeft = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
            _baseImageLeft.SetParent(_rectTransform);
            _baseImageLeft.SetImage(resIcon);
            _baseImageLeft.SetUVPixel(520, 808, 64, Height);
            _baseImageLeft.SetNinePatchBorder(56, 0, 0, 0);
            _baseImageLeft.SetSize(298, 88);

            _baseImageRight = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
            _baseImageRight.SetParent(_rectTransform);
            _baseImageRight.SetImage(resIcon);
            _baseImageRight.SetUVPixel(584, 808, 40, Height);
            _baseImageRight.SetNinePatchBorder(32, 0, 0, 0);
            _baseImageRight.SetSize(102, 88);

            _nameBaseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
            _nameBaseImage.SetParent(_rectTransform);
            _nameBaseImage.SetImage(resIcon);
            _nameBaseImage.SetUVPixel(440, 840, 72, 64);
            _nameBaseImage.SetNinePatchBorder(64, 0, 5, 0);
            _nameBaseImage.SetSize(336, 64);

            _leftButton = new LegacyUIRawImageButton(uiCreator);
            _leftButton.SetParent(_rectTransform);
            _leftButton.baseImage.SetImage(resIcon);
            _leftButton.baseImage.SetUVPixel(920, 288, 32, 32); // COMMON_ALL_BASE
            _leftButton.SetSize(32, 32);
            _leftButton.SetColliderSize(128, 64);

            _rightButton = new LegacyUIRawImageButton(uiCreator);
            _rightButton.SetParent(_rectTransform);
            _rightButton.baseImage.SetImage(resIcon);
            _rightButton.baseImage.SetUVPixel(952, 288,-32, 32); // COMMON_ALL_BASE
            _rightButton.SetSize(32, 32);
            _rightButton.SetColliderSize(128, 64);

            _nameText = uiCreator.CreateText();
            _nameText.rectTransform.SetAnchor(RectTransformAnchor.Center);
            _nameText.alignment = TextAnchor.MiddleCenter;
            _nameText.transform.SetParent(_rectTransform, false);
            _nameText.color = UIPreset.GetNormalTextColor(); // 待機色
            _nameText.SetFontSize(22);

            _jobNameText = uiCreator.CreateText();
            _jobNameText.rectTransform.SetAnchor(RectTransformAnchor.Center);
            _jobNameText.alignment = TextAnchor.MiddleLeft;
            _jobNameText.transform.SetParent(_rectTransform, false);
            _jobNameText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE; // 通常色
            _jobNameText.SetFontSize(22);

            _jobLevelText = uiCreator.CreateText();
            _jobLevelText.rectTransform.SetAnchor(RectTransformAnchor.Center);
            _jobLevelText.alignment = TextAnchor.MiddleRight;
            _jobLevelText.transform.SetParent(_rectTransform, false);
            _jobLevelText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE; // 通常色
            _jobLevelText.SetFontSize(22);

            // With a single member, cycling has nowhere to go, so both arrows are hidden.
            if (2 > partyMemberNum)
            {// 1名の場合、矢印非表示
                _leftButton.gameObject.SetActive(false);
                _rightButton.gameObject.SetActive(false);
            }

            // The panel uses Width with the same 88 height the background pieces use.
            SetSize(Width, 88);
            // The bob cycle starts at zero, which is the arrows' widest offset.
            _currentAnimTimeLeft = 0;
            LocateObjects();
        }

        /// <summary>
        /// Stretches the left base and the name base by the canvas's right X so the panel reaches
        /// the screen edge. Both grow by right and move by right/2, so, treating positions as
        /// centres, their left edges stay put: the left base spans -51 + right/2 - (298 + right)/2
        /// = -200 for any right. With right = 40, the left base is 338 wide at -31, ending at 138,
        /// and the right base at 189 (102 wide) starts at 138, so the two stay flush.
        /// </summary>
        private void LocateObjects()
        {
            float right = _uiCanvas.getCoords().getRightX();
            _baseImageLeft.SetSize(298 + right, 88);
            _baseImageLeft.SetPosition(-51 + right * 0.5f, 0);
            _baseImageRight.SetSize(102, 88);
            _baseImageRight.SetPosition(149 + right, 0);
            _nameBaseImage.SetSize(336 + right, 64);
            _nameBaseImage.SetPosition(32 + right * 0.5f, 28);
            // These resting arrow positions are the same base values UpdateAnimation offsets from,
            // so changes here must be mirrored there.
            _leftButton.SetPosition(-72, 28);
            _rightButton.SetPosition(152, 28);
            _nameText.rectTransform.anchoredPosition = new Vector2(40, 26);
            _jobNameText.rectTransform.anchoredPosition = new Vector2(-158, -18);
            _jobLevelText.rectTransform.anchoredPosition = new Vector2(95, -18);
        }

        /// <summary>
        /// Colours the arrows to match the enabled state and gates GetPushedFlag.
        /// UpdateCurrentCharacter reads the buttons directly, so this flag does not gate it.
        /// </summary>
        public void SetEnabled(bool b)
        {
            _enabled = b;

            _leftButton.SetEnableControlColor(b);
            _rightButton.SetEnableControlColor(b);
        }

        /// <summary>
        /// 決定ボタンが押されたらtrue
        /// </summary>
        public bool GetPushedFlag()
        {
            // Reports a press on either arrow only while enabled; it does not say which arrow was
            // pressed.
            if (_enabled == true)
            {
                if (_leftButton.GetPushedFlag() || _rightButton.GetPushedFlag())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// ステータスウインドウを操作する現在のキャラクターを設定する
        /// </summary>
        /// <param name="characterIndex"></param>
        public void SetCurrentCharacter(int characterIndex)
        {
            // characterIndex is not range-checked here; it is passed straight to GetPartyMemberId.
            _currentCharacterIndex = characterIndex;

            int characterId = _saveData.GetPartyMemberId(_currentCharacterIndex);
            CharacterData baseData = _saveData.GetCharacterData(characterId);
            CharacterStatus status = _saveData.GetCharacterStatus(characterId);
            JobData jobData = _masterDatas.masterJobData.GetById(status.growth.jobId);

            _nameText.text = baseData.name;
            _jobNameText.text = jobData.jobName;
            // The level string comes from a message template whose placeholder TextUtil.Replace
            // fills with the base level.
            _jobLevelText.text = TextUtil.Replace(_message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_MSG_LV), status.growth.baseLevel.ToString());
        }

        /// <summary>
        /// 現在操作中のキャラクターを更新する
        /// </summary>
        public void UpdateCurrentCharacter()
        {
            bool isPushed = false;
            // Left has priority: if both arrows report a press in the same frame, only the left
            // step is applied.
            if (_leftButton.GetPushedFlag())
            {   // 左に移動する
                isPushed = true;
                _currentCharacterIndex--;
                // Wraps to the last member. With 3 members, index 0 steps to 2.
                if (_currentCharacterIndex < 0)
                {
                    _currentCharacterIndex = partyMemberNum - 1;
                }
            }
            else if (_rightButton.GetPushedFlag())
            {   // 右へ移動する
                isPushed = true;
                _currentCharacterIndex++;
                // Wraps to the first member. With 3 members, index 2 steps to 0.
                if (_currentCharacterIndex >= partyMemberNum)
                {
                    _currentCharacterIndex = 0;
                }
            }

            // Text is refreshed only when the index actually changed, which avoids rereading the
            // save data every frame.
            if (isPushed)
            {
                SetCurrentCharacter(_currentCharacterIndex);
            }
        }

        /// <summary>
        /// 現在のキャラクターの番号を取得する
        /// </summary>
        /// <returns></returns>
        public int GetCurrentCharacterIndex()
        {
            return _currentCharacterIndex;
        }

        /// <summary>
        /// 現在のキャラクターIdを取得する
        /// </summary>
        /// <returns></returns>
        public int GetCurrentCharacterId()
        {
            // Resolved on every call, so it reflects the current save data rather than an id
            // cached at selection time.
            return _saveData.GetPartyMemberId(_currentCharacterIndex);
        }

        /// <summary>
        /// Moves the arrows apart and back on a 0.6 s loop. It must be called every frame, and it
        /// overwrites the positions set by LocateObjects.
        /// </summary>
        public void UpdateAnimation()
        {
            _currentAnimTimeLeft += Time.deltaTime;

            if (_currentAnimTimeLeft > _animDuration)
            {
                // Subtracting the duration, rather than zeroing, carries the overshoot into the
                // next cycle so the timing does not drift.
                _currentAnimTimeLeft -= _animDuration;
            }

            // Turns elapsed time into a triangle wave from 0 to 1 and back. At 0.45 s, 0.45 / 0.6
            // × 2 = 1.5, which folds to 2 − 1.5 = 0.5.
            float wallinessProgress = _currentAnimTimeLeft / _animDuration * 2f;
            if (wallinessProgress > 1f)
            {
                wallinessProgress = 2f - wallinessProgress;
            }

            // The eased progress blends between _animOffset (8) and 0, so the arrows sit 8 units
            // out at the start and end of each cycle and closest in at its midpoint.
            float offset = MathHelper.Lerp(_animOffset, 0.0f, EaseHelper.QuadEaseOut(wallinessProgress));
            // The left arrow moves left and the right arrow moves right by the same amount, so
            // they spread symmetrically.
            _leftButton.SetPosition(-72 - offset, 28);
            _rightButton.SetPosition(152 + offset, 28);
        }
    }
}
