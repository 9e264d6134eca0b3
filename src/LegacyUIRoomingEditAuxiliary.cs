/*
 * Builds an information panel anchored to the bottom center of the canvas. It is a nine-patch
 * window image with a wrapping, upper-left aligned white text box laid over it. Callers fill the
 * text with SetText or clear it with ClearText. Update must be called each frame; it forwards to
 * PostUpdate.
 */
namespace Briletro
{
    using UnityEngine;
    using UnityEngine.UI;

    public class LegacyUIRoomingEditAuxiliary : LegacyUIAnimationObject
    {
        /// <summary>
        /// Total insets taken off the panel size to get the text box size: 16 across and 96 down.
        /// </summary>
        private struct measure
        {
            public const float text_margin_h = 16f;
            public const float text_margin_v = 96f;
        };

        //////////////////////////////////////////////////////////////

        private LegacyUIRawImage _window;
        private CustomText _texts;

        //////////////////////////////////////////////////////////////

        public LegacyUIRoomingEditAuxiliary(UICanvas uiCanvas, float width, float height, LegacyUICreator uiCreator)
            : base(uiCanvas.canvasTransform, "EditAux")
        {
            SetAnchor(RectTransformAnchor.BottomCenter);

            _window = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
            _window.SetParent(_rectTransform);
            _window.SetAnchor(RectTransformAnchor.Center);
            _window.SetImage(UIResource.getResource(UIResource.NUM.LOGO_RES_START));
            _window.SetUVPixel(968, 328, 56, 72);
            _window.SetNinePatchBorder(24, 40, 24, 24);
            _window.SetSize(width, height);

            SetSize(width, height);

            //textに改行入れるからレイアウトなどを個別指定
            _texts = uiCreator.CreateClipRectText();
            // The text object is created by the creator and then configured by hand here, anchored
            // at the center of this panel.
            _texts.rectTransform.SetAnchor(RectTransformAnchor.Center);
            _texts.alignment = TextAnchor.UpperLeft;
            _texts.transform.SetParent(_rectTransform, false);
            _texts.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _texts.SetFontSize(22);
            _texts.horizontalOverflow = HorizontalWrapMode.Wrap;
            // With the editor's 480 by 480 panel, the text box is 464 by 384 and sits centered at
            // (0, 0).
            _texts.rectTransform.sizeDelta = new Vector2(width - measure.text_margin_h, height - measure.text_margin_v);
            _texts.SetPosition(0, 0);
        }

        /// <summary>
        /// The text is only dropped as a reference. The window image is destroyed explicitly before
        /// the base object is torn down.
        /// </summary>
        public override void Destroy()
        {
            _texts = null;
            _window.Destroy();
            base.Destroy();
        }

        public void Update()
        {
            PostUpdate();
        }

        public override void SetSize(float width, float height)
        {
            base.SetSize(width, height);
        }

        public override void SetEnableControl(bool b)
        {
            base.SetEnableControl(b);
        }

        //////////////////////////////////////////////////////////////

        public void ClearText()
        {
            _texts.text = string.Empty;
        }

        public void SetText(string msg)
        {
            _texts.text = msg;
        }
    }
}
