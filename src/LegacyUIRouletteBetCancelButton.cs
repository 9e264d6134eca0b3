/*
 * Creates a text button at the bottom right of a canvas, placed by orientation and hidden until
 * SetVisiable(true) is called. Callers poll GetPushedFlag and switch its control state with
 * SetEnableControl.
 */
using UnityEngine;

namespace Briletro
{
    public class LegacyUIRouletteBetCancelButton
    {
        private LegacyUIRawImageButton _cancelButton = null;

        private UICanvas _uiCanvas = null;

        /// <summary>
        /// Button size; LocateObject also reuses both values as position offsets.
        /// </summary>
        private const float Width = 128;
        private const float Height = 64;

        public LegacyUIRouletteBetCancelButton(UICanvas uiCanvas, LegacyUICreator uiCreator, FieldMessageResource message)
        {
            _uiCanvas = uiCanvas;

            Object commonTextureObject = UIResource.getResource(UIPreset.GetCommonTexture());

            _cancelButton = new LegacyUIRawImageButton(uiCreator);
            _cancelButton.SetParent(uiCanvas.canvasTransform);
            _cancelButton.SetAnchor(RectTransformAnchor.BottomRight);
            _cancelButton.baseImage.SetImage(commonTextureObject);
            _cancelButton.baseImage.SetUVPixel(4 * 128 + 112, 2 * 128 + 96, 56, 48);
            _cancelButton.baseImage.SetNinePatchBorder(24, 0, 24, 0);
            _cancelButton.SetSize(Width, Height);
            _cancelButton.SetColliderSize(Width, Height);
            _cancelButton.SetFontSize(32);
            _cancelButton.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
            _cancelButton.SetText(message.casinoMessage.GetMessage(CasinoMsgNo.ROULETTE_CANCEL_BUTTON_TITLE));//"戻る"
            LocateObject();
            SetVisiable(false);
        }

        public void Destroy()
        {
            if (_cancelButton != null)
            {
                _cancelButton.Destroy();
                _cancelButton = null;
            }
        }

        /// <summary>
        /// Offsets are measured from the canvas's right and bottom bounds. Landscape gives x =
        /// -rightX - 64 - 77 and y = bottomY + 32 + 128; portrait gives x = -rightX - 72 and y =
        /// bottomY + 448.
        /// </summary>
        public void LocateObject()
        {
            float bottomY = _uiCanvas.getCoords().getBottomY();
            float rightX = _uiCanvas.getCoords().getRightX();

            if (Hardware.IsLandscape())
            {
                _cancelButton.SetPosition(-rightX - Height - 77.0f,
                    (bottomY + 32 + Width));
            }
            else
            {
                _cancelButton.SetPosition(-rightX - Height - 8.0f,
                    bottomY + 32 + 416.0f);
            }
        }

        /// <summary>
        /// Calls SetActive only when the state differs.
        /// </summary>
        public void SetVisiable(bool b)
        {
            if (_cancelButton.IsActive() != b)
                _cancelButton.SetActive(b);
        }

        public void SetEnableControl(bool b)
        {
            _cancelButton.SetEnableControlAndColor(b);
        }

        /// <summary>
        /// Reports the button's active state, which SetVisiable controls.
        /// </summary>
        public bool GetIsVisiable()
        {
            return _cancelButton.IsActive();
        }

        public bool GetPushedFlag()
        {
            return _cancelButton.GetPushedFlag();
        }

    }
}
