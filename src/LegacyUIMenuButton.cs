/*
 * A nine-patch menu button with centred text, anchored bottom-right, whose atlas region and hit
 * test follow a LegacyUIMenuButtonType. It is either built by the three-argument constructor,
 * which creates the image and text, or bound with Duplicate to an existing object whose first
 * child is a RawImage and second a CustomText. Duplicate fills the parent, game object and rect
 * transform itself and creates nothing, so it pairs with the parameterless constructor.
 * SetButtonType swaps the region, and GetPushedFlag reports a press only when the type is not
 * Invalid and the pointer lands inside the button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro
{
    public class LegacyUIMenuButton : LegacyUITableViewItemBase
    {
        private LegacyUIRawImage _image;
        private CustomText _text;

        /// <summary>
        /// Holds the enum's zero value until SetButtonType runs, although the constructor already
        /// shows the region SetButtonType uses for Normal.
        /// </summary>
        private LegacyUIMenuButtonType _buttonType;

        public LegacyUIMenuButton()
        {
        }

        public LegacyUIMenuButton(UICanvas uiCanvas, RectTransform parent, LegacyUICreator uiCreator)
            : base(parent)
        {
            rectTransform.SetAnchor(RectTransformAnchor.BottomRight);

            // Nine-patch with 24-pixel borders on a 56x56 source, so the button can be resized
            // without stretching its corners.
            _image = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _image.SetParent(gameObject.transform);
            _image.SetImage(UIResource.getResource(UIPreset.GetCommonTexture()));
            _image.SetUVPixel(512, 88, 56, 56);
            _image.SetNinePatchBorder(24, 24, 24, 24);

            _text = uiCreator.CreateClipRectText();
            _text.rectTransform.SetAnchor(RectTransformAnchor.Center);
            _text.alignment = TextAnchor.MiddleCenter;
            // Passing false keeps the local anchor and settings above instead of preserving world
            // position.
            _text.transform.SetParent(gameObject.transform, false);
            _text.color = UIPreset.GetNormalTextColor();
            _text.SetFontSize(22);
        }

        /// <summary>
        /// Child order is fixed here: index 0 must hold the RawImage and index 1 the CustomText.
        /// </summary>
        public void Duplicate(RectTransform parent, GameObject res)
        {
            _parent = parent;
            gameObject = res;
            rectTransform = res.GetComponent<RectTransform>();
            rectTransform.SetParent(parent, false);

            int idx = 0;
            Transform trans = res.transform;
            _image = new LegacyUIRawImage(trans.GetChild(idx++).GetComponent<RawImage>());
            _text = trans.GetChild(idx++).GetComponent<CustomText>();
        }

        public RectTransform GetTransform()
        {
            return rectTransform;
        }

        public override void SetSize(float _width, float _height)
        {
            base.SetSize(_width, _height);
        }

        public void SetImageSize(float _width, float _height)
        {
            _image.SetSize(_width, _height);
        }

        public void SetText(string text)
        {
            _text.text = text;
            // The text rect is shrunk to the text's preferred size, so with the centre anchor the
            // label stays in the middle of the button however long it is.
            _text.rectTransform.sizeDelta = new Vector2(_text.preferredWidth, _text.preferredHeight);
        }

        public void SetEnableControlColor(bool b)
        {
            // Only the image is tinted; the disabled tint is white times DISABLED_COLOR, and the
            // text keeps its color.
            Color baseColor = Color.white;
            if (b == true)
                _image.SetColor(baseColor);
            else
                _image.SetColor(baseColor * UIGlobal.DISABLED_COLOR);
        }

        public bool IsEnabled()
        {
            // Returns false only for the Invalid type.
            return _buttonType != LegacyUIMenuButtonType.Invalid;
        }

        public void SetButtonType(LegacyUIMenuButtonType type)
        {
            _buttonType = type;

            // Each state picks a 56x56 region on row 88, stepped 56 pixels right: Normal 512,
            // Selected 568, Cansel 624, Invalid 680. Any other value keeps the previous region but
            // still stores the type.
            switch (_buttonType)
            {
                case LegacyUIMenuButtonType.Normal:
                    _image.SetUVPixel(512, 88, 56, 56);
                    break;
                case LegacyUIMenuButtonType.Selected:
                    _image.SetUVPixel(568, 88, 56, 56);
                    break;
                case LegacyUIMenuButtonType.Cansel:
                    _image.SetUVPixel(624, 88, 56, 56);
                    break;
                case LegacyUIMenuButtonType.Invalid:
                    _image.SetUVPixel(680, 88, 56, 56);
                    break;
            }
        }

        public bool GetPushedFlag(PointerEventData e)
        {
            bool flag = false;

            // Invalid buttons never report a press, even with the pointer inside them.
            if (_buttonType != LegacyUIMenuButtonType.Invalid)
            {
                // The camera that handled the press is used, so the hit test uses the same camera
                // as the event.
                if (rectTransform.RectangleContainsScreenPoint(e.position, e.pressEventCamera) == true)
                    flag = true;
            }

            return flag;
        }
    }
}
