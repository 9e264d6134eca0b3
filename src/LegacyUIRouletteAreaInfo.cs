/*
 * Shows a small box that follows a point in the 3D scene and displays a rate text built from the
 * casino message table. SetPosition takes a world position and projects it through the camera onto
 * the centre-anchored canvas. SetRate rebuilds the text only when the rate changes.
 */
using UnityEngine;

namespace Briletro
{
    public class LegacyUIRouletteAreaInfo
    {
        private LegacyUIAnimationObjectNew _rootObject = null;
        private LegacyUIRawImage _image = null;
        private CustomText _rateText = null;
        private UICanvas _uiCanvas = null;
        private FieldMessageResource _message = null;

        private int _currentRate = 0;

        private const float Width = 92;
        /// <summary>
        /// The root is 92 by 180, while the background below is 92 square and anchored to the
        /// root's top.
        /// </summary>
        private const float Height = 180;

        public LegacyUIRouletteAreaInfo(UICanvas uiCanvas, LegacyUICreator uiCreator, FieldMessageResource messageResource)
        {
            _uiCanvas = uiCanvas;
            _message = messageResource;

            _rootObject = new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform);
            _rootObject.SetAnchor(RectTransformAnchor.Center);
            _rootObject.SetSize(Width, Height);

            Object resource = UIResource.getResource(
                 UIPreset.GetCommonTexture()
                 );
            _image = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch,uiCreator);
            _image.SetImage(resource);
            _image.SetUVPixel(5 * 128 + 40, 2 * 128 + 96, 80, 48);
            _image.SetNinePatchBorder(24, 16, 24, 16);
            _image.SetParent(_rootObject.GetTransform());
            _image.SetAnchor(RectTransformAnchor.Top);
            _image.SetSize(Width, Width);

            _rateText = uiCreator.CreateText();
            _rateText.rectTransform.SetParent(_image.GetRectTransform(), false);
            _rateText.rectTransform.SetAnchor(RectTransformAnchor.Center);
            _rateText.alignment = TextAnchor.MiddleCenter;
            _rateText.SetFontSize(24);
            _rateText.color = UIGlobal.NORMAL_TEXT_COLOR_BLACK;
            _rateText.rectTransform.sizeDelta = new Vector2(72, 24);
        }

        public void Destroy()
        {
            if (_rootObject != null)
            {
                _rootObject.Destroy();
                _rootObject = null;
            }
        }

        public void SetActive(bool b)
        {
            if (_rootObject.IsActive() != b)
                _rootObject.SetActive(b);
        }

        public void SetPosition(Vector3 worldPos)
        {
            // Viewport coordinates run from 0 to 1 starting at the bottom left; subtracting 0.5
            // makes them relative to the centre to match the centre anchor. For example, viewport
            // (0.75, 0.5) on a 1280-wide canvas gives (320, 0).
            Vector3 viewPortPos = CameraManager.Camera.WorldToViewportPoint(worldPos);
            float width = _uiCanvas.getWidth();
            float height = _uiCanvas.getHeight();
            _rootObject.SetPosition((viewPortPos.x - 0.5f) * width, (viewPortPos.y - 0.5f) * height);
        }

        /// <summary>
        /// Because _currentRate starts at 0, a first call with 0 leaves the text as it was created.
        /// </summary>
        public void SetRate(int rate)
        {
            if (_currentRate != rate)
            {
                _currentRate = rate;
                // The message template gets the rate inserted into it by TextUtil.Replace.
                SetText(TextUtil.Replace(_message.casinoMessage.GetMessage(CasinoMsgNo.ROULETTE_AREA_INFO_RATE), _currentRate.ToString()));
            }
        }

        private void SetText(string text)
        {
            _rateText.text = text;
        }
    }
}
