/*
 * Builds a menu window under a new RectTransform: a nine-patch frame, a tiled centre panel, title,
 * bottom and count texts, and up to six extension buttons along its bottom edge. The constructor
 * creates and places the fixed parts; SetSize resizes the frame and inset centre, and SetPosition
 * moves the window, both re-running LocateObjects. Buttons are made by CreateButtons, then each is
 * styled by SetButton or SetButtonType, sized by SetButtonSize and placed by SetButtonPosition.
 * The type stored per index decides how SetButtonSize sizes that button, and every style reads the
 * current UI preset to choose between Type2 and default atlas regions.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

namespace Briletro
{
    public class LegacyUIMenuWindow
    {
        /// <summary>
        /// Cancel differs most: it is drawn at half scale and SetButtonSize doubles both its
        /// dimensions.
        /// </summary>
        public enum ButtonType
        {
            Normal,
            Selected,
            Cancel,
            Invalid,
        }

        /// <summary>
        /// Capacity of both button arrays; CreateButtons must not be given more than this.
        /// </summary>
        private const int ExtensionButtonMax = 6;

        private RectTransform _rectTransform;

        private LegacyUIRawImage _windowImage;
        private LegacyUIRawImage _windowCenterImage;
        private CustomText _titleText;
        private CustomText _countText;
        private CustomText _bottomText;

        /// <summary>
        /// Number of buttons created by the last CreateButtons; the enable loops walk only this
        /// many, so they do nothing before buttons exist.
        /// </summary>
        private int _extensionButtonNum;
        private LegacyUIRawImageButton[] _extensionButtons = new LegacyUIRawImageButton[ExtensionButtonMax];
        /// <summary>
        /// Per-index type read back by SetButtonSize and GetButtonType; entries are Normal until
        /// SetButtonType writes them.
        /// </summary>
        private ButtonType[] _buttonTypes = new ButtonType[ExtensionButtonMax];

        private LegacyUICreator _uiCreator;


        //	コンストラクタ
        public LegacyUIMenuWindow(Transform parent, LegacyUICreator uiCreator)
        {
            // Stored before CreateObjects, which builds every image and text through it.
            _uiCreator = uiCreator;

            var go = new GameObject("MenuWindow");
            go.transform.SetParent(parent, false);
            _rectTransform = go.AddComponent<RectTransform>();

            // CreateObjects must run first, since LocateObjects positions the texts it creates.
            CreateObjects();
            LocateObjects();
        }

        private void CreateObjects()
        {
            //	ウィンドウ枠
            UnityEngine.Object texture = UIResource.getResource(UIPreset.GetCommonTexture());
            _windowImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, _uiCreator);
            _windowImage.SetParent(_rectTransform);
            _windowImage.SetImage(texture);
            // The frame uses a 104x136 region with 48/64/48/64 borders; the tiled centre panel is
            // added after it, so it is drawn over the frame.
            _windowImage.SetUVPixel(512, 144, 104, 136);
            _windowImage.SetNinePatchBorder(48, 64, 48, 64);

            //	ウィンドウ中央
            _windowCenterImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Tile, _uiCreator);
            _windowCenterImage.SetParent(_rectTransform);
            _windowCenterImage.SetImage(texture);
            _windowCenterImage.SetUVPixel(624, 152, 64, 64);

            //	メニュータイトルテキスト
            _titleText = _uiCreator.CreateText();
            _titleText.rectTransform.SetAnchor(RectTransformAnchor.Top);
            _titleText.alignment = TextAnchor.MiddleCenter;
            _titleText.transform.SetParent(_rectTransform, false);
            _titleText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _titleText.SetFontSize(22);

            //	メニュー下テキスト
            _bottomText = _uiCreator.CreateText();
            _bottomText.rectTransform.SetAnchor(RectTransformAnchor.Bottom);
            _bottomText.alignment = TextAnchor.MiddleCenter;
            _bottomText.transform.SetParent(_rectTransform, false);
            _bottomText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _bottomText.SetFontSize(22);
            // Set as localPosition, not the anchoredPosition LocateObjects rewrites, so this
            // offset stays from creation on.
            _bottomText.transform.localPosition = new Vector3(0, -22, 0);
            _bottomText.text = string.Empty;

            //	メニューカウントテキスト
            _countText = _uiCreator.CreateText();
            _countText.rectTransform.SetAnchor(RectTransformAnchor.BottomLeft);
            _countText.alignment = TextAnchor.MiddleRight;
            _countText.transform.SetParent(_rectTransform, false);
            _countText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _countText.SetFontSize(22);
        }

        public RectTransform GetRectTransform()
        {
            return _rectTransform;
        }

        /// <summary>
        /// Forwards to each created button only; before CreateButtons the count is zero and nothing
        /// happens.
        /// </summary>
        public void SetEnableControl(bool b)
        {
            for (int i = 0; i < _extensionButtonNum; ++i)
                _extensionButtons[i].SetEnableControl(b);
        }

        public void SetEnableControlReserve(bool b)
        {
            for (int i = 0; i < _extensionButtonNum; ++i)
                _extensionButtons[i].SetEnableControlReserve(b);
        }

        private void LocateObjects()
        {
            // Both are anchor-relative, so the title stays 44 units below the top edge and the
            // count text keeps its offset from the bottom-left corner when SetSize changes the
            // window.
            _titleText.rectTransform.anchoredPosition = new Vector2(0, -44);
            _countText.rectTransform.anchoredPosition = new Vector2(-56, -44);
        }


        //	ウィンドウの座標の設定
        public void SetPosition(float x, float y)
        {
            _rectTransform.anchoredPosition = new Vector2(x, y);
            LocateObjects();
        }

        //	ウィンドウのサイズの設定
        public void SetSize(float width, float height)
        {
            _rectTransform.sizeDelta = new Vector2(width, height);
            _windowImage.SetSize(width, height);
            // The tiled centre is inset by 40 in width and 124 in height; e.g. a 400x300 window
            // gets a 360x176 centre, and sizes below 40x124 make it negative.
            _windowCenterImage.SetSize(width - 40f, height - 124f);

            LocateObjects();
        }

        //	ウィンドウのサイズの取得
        public Vector2 GetSize()
        {
            return _rectTransform.sizeDelta;
        }

        //	タイトルのテキストの設定
        public void SetTitle(string title)
        {
            _titleText.text = title;
        }

        //	下部テキストの設定.
        public void SetBottomText(string text)
        {
            _bottomText.text = text;
        }

        //	カウントのテキストの設定
        public void SetCount(string count)
        {
            _countText.text = count;
        }

        //	追加ボタンを作る
        public void CreateButtons(int num)
        {
            UnityEngine.Object _texture = null;
            // The preset picks the texture every button uses; SetButtonType reads the preset
            // again, so its regions match this texture only if the preset is the same at both
            // calls.
            if (UIPreset.GetPresetType() == UIPreset.PresetType.Type2)
            {
                _texture = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);
            }
            else
            {
                _texture = UIResource.getResource(UIResource.NUM.LOGO_RES_START);
            }
            // Buttons from an earlier call are overwritten in the array here, not destroyed.
            for (int i = 0; i < num; ++i)
            {
                var button = new LegacyUIRawImageButton(_uiCreator);
                _extensionButtons[i] = button;

                button.SetParent(_rectTransform);
                button.SetAnchor(RectTransformAnchor.Bottom);
                button.baseImage.SetImage(_texture);
            }

            // A later call with a smaller num shrinks this count, leaving older buttons beyond it
            // out of the enable loops.
            _extensionButtonNum = num;
        }

        /// <summary>
        /// index must be below the created count, or the button slot is null.
        /// </summary>
        public void SetButton(int index, ButtonType type, string text)
        {
            SetButtonType(index, type);
            _extensionButtons[index].SetText(text);
        }

        public void SetButtonType(int index, ButtonType type)
        {
            // Stored before styling so a later SetButtonSize sizes the button for this type.
            _buttonTypes[index] = type;

            var button = _extensionButtons[index];
            // Normal, Selected and Invalid undo an earlier Cancel's tint, alpha and half scale
            // through ResetCancelStyle. Cancel does not reset; on the default preset it only
            // restores the base image color inside GetCancelButtonUV.
            switch (type)
            {
                case ButtonType.Normal:
                    GetNormalButtonUV(ref button.baseImage);
                    ResetCancelStyle(button);
                    button.baseImage.SetColor(Color.white);
                    button.SetTextColor(UIPreset.GetNormalTextColor());
                    break;
                case ButtonType.Selected:
                    GetSelectButtonUV(ref button.baseImage);
                    ResetCancelStyle(button);
                    button.baseImage.SetColor(new Color32(255, 180, 61, 255));
                    button.SetTextColor(UIPreset.GetNormalTextColor());
                    break;
                case ButtonType.Cancel:
                    GetCancelButtonUV(ref button.baseImage);
                    if (UIPreset.GetPresetType() == UIPreset.PresetType.Type2)
                    {
                        button.SetBaseColor(new Color32(0, 216, 255, 255));
                        button.SetAlphaColor(0.75f);
                    }
                    // Half scale pairs with SetButtonSize doubling both sizes for Cancel; e.g.
                    // width 100 gives a 200x80 button at scale 0.5.
                    button.baseImage.SetScale(0.5f);
                    button.SetTextColor(UIPreset.GetNormalTextColor());
                    break;
                case ButtonType.Invalid:
                    GetNormalButtonUV(ref button.baseImage);
                    ResetCancelStyle(button);
                    button.baseImage.SetColor(Color.gray);
                    button.SetTextColor(UIPreset.GetInvalidTextColor());
                    break;
            }
        }

        /// <summary>
        /// Reverses everything the Cancel branch can change: base color, alpha and scale.
        /// </summary>
        private void ResetCancelStyle(LegacyUIRawImageButton button)
        {
            button.SetBaseColor(Color.white);
            button.SetAlphaColor(1f);
            button.baseImage.SetScale(1f);
        }

        /// <summary>
        /// Type2 uses 40x40 regions with 19-pixel borders; the default preset uses one 56x40 region
        /// with 24-pixel borders for both normal and selected, so there Selected differs only by
        /// its tint.
        /// </summary>
        void GetNormalButtonUV(ref LegacyUIRawImage image)
        {
            if (UIPreset.GetPresetType() == UIPreset.PresetType.Type2)
            {
                image.SetUVPixel(0, 196, 40, 40);
                image.SetNinePatchBorder(19, 19, 19, 19);
            }
            else
            {
                image.SetUVPixel(816, 80, 56, 40);
                image.SetNinePatchBorder(24, 24, 24, 24);
            }
        }

        void GetSelectButtonUV(ref LegacyUIRawImage image)
        {
            if (UIPreset.GetPresetType() == UIPreset.PresetType.Type2)
            {
                image.SetUVPixel(40, 196, 40, 40);
                image.SetNinePatchBorder(19, 19, 19, 19);
            }
            else
            {
                image.SetUVPixel(816, 80, 56, 40);
                image.SetNinePatchBorder(24, 24, 24, 24);
            }
        }

        void GetCancelButtonUV(ref LegacyUIRawImage image)
        {
            if (UIPreset.GetPresetType() == UIPreset.PresetType.Type2)
            {
                image.SetUVPixel(42, 196, 40, 40);
                image.SetNinePatchBorder(19, 19, 19, 19);
            }
            else
            {
                // The default cancel region is the same 56x56 one LegacyUIMenuButton uses for its
                // Cansel state.
                image.SetUVPixel(624, 88, 56, 56);
                image.SetNinePatchBorder(24, 24, 24, 24);
                image.SetColor(Color.white);
            }
        }

        public LegacyUIRawImageButton GetButton(int index)
        {
            return _extensionButtons[index];
        }

        public int GetButtonNum()
        {
            return _extensionButtonNum;
        }

        public void SetButtonSize(int index, float width)
        {
            // Reads the stored type, so call it after SetButtonType. Cancel gets twice the width
            // and height 80, others the width and 40, while the collider is width by 56 in both
            // cases.
            if (_buttonTypes[index] == ButtonType.Cancel)
                _extensionButtons[index].SetSize(width * 2f, 80);
            else
                _extensionButtons[index].SetSize(width, 40);

            _extensionButtons[index].SetColliderSize(width, 56f);
        }

        public void SetButtonPosition(int index, float x)
        {
            // Only x varies; every button sits 33 units above its bottom anchor.
            _extensionButtons[index].SetPosition(x, 33f);
        }

        public ButtonType GetButtonType(int index)
        {
            return _buttonTypes[index];
        }
    }
}
