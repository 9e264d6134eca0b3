/*
 * Builds one currency display: a translucent black nine-patch panel holding an icon, a
 * right-aligned amount and an optional small button. All of them are parented to the panel, so
 * moving the panel moves them too. SetIconType sets the icon and chooses the normal or long panel.
 * The flag it stores decides where SetPosition lays out the children, so SetIconType should run
 * before SetPosition. Enable calls and the pressed flag go straight to the button.
 */
using UnityEngine;

namespace Briletro
{
    public class UIMoneyHeaderItem
    {
        private const float BaseWidthNormal = 170;
        private const float BaseWidthLong = 210;
        private const float BaseHeight = 40;

        private LegacyUIRawImage _baseImage;
        private LegacyUIRawImage _iconImage;
        private CustomText _valueText;
        private LegacyUIRawImageButton _button;

        private bool _expandEnabled;

        public UIMoneyHeaderItem(RectTransform parent, LegacyUICreator uiCreator)
        {
            Object texIcon = UIResource.getResource(UIResource.NUM.LOGO_RES_START);
            Object texBase = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);

            _baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
            _baseImage.SetParent(parent);
            _baseImage.SetImage(texBase);
            _baseImage.SetColor(UIGlobal.IMAGE_COLOR_BLACK);
            _baseImage.SetAlphaColor(0.75f);
            _baseImage.SetUVPixel(42, 196, 40, 40);
            _baseImage.SetNinePatchBorder(19, 19, 19, 19);
            _baseImage.SetSize(BaseWidthNormal, BaseHeight);

            _iconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
            _iconImage.SetParent(_baseImage.GetRectTransform());
            _iconImage.SetImage(texIcon);
            _iconImage.SetSize(45, 45);

            _button = new LegacyUIRawImageButton(uiCreator);
            _button.SetParent(_baseImage.GetRectTransform());
            _button.baseImage.SetImage(texBase);
            _button.baseImage.SetUVPixel(84, 196, 28, 28);
            _button.baseImage.SetColor(UIGlobal.IMAGE_COLOR_WHITE);
            _button.SetSize(24, 24);
            // The hit area is 50 by 50, larger than the 24 by 24 image.
            _button.SetColliderSize(50, 50);

            _valueText = uiCreator.CreateClipRectText();
            _valueText.alignment = TextAnchor.MiddleRight;
            _valueText.transform.SetParent(_baseImage.GetRectTransform(), false);
            _valueText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _valueText.SetFontSize(22);
            _valueText.alignment = TextAnchor.MiddleRight;
        }

        public void SetIconType(CostIconType type, bool expandEnabled)
        {
            LegacyUIUtil.SetCostIcon(type, _iconImage);

            // The long panel is 40 pixels wider, making room for the button beside the amount.
            if (expandEnabled)
            {
                _baseImage.SetSize(BaseWidthLong, BaseHeight);
                _button.SetActive(true);
            }
            else
            {
                _baseImage.SetSize(BaseWidthNormal, BaseHeight);
                _button.SetActive(false);
            }

            _expandEnabled = expandEnabled;
        }

        public void SetValue(int value)
        {
            _valueText.text = TextUtil.GetNumberTextWithComma(value);
        }

        public void SetPosition(float x, float y)
        {
            // Offsets are from the panel center. The long panel spans ±105, so the icon at -85 and
            // the button at 84 sit near its ends. The normal panel spans ±85, with the icon at
            // -75.
            if (_expandEnabled)
            {
                _iconImage.SetPosition(-85, 0);
                _valueText.SetPosition(68, 0);
                _button.SetPosition(84, 0);
            }
            else
            {
                _iconImage.SetPosition(-75, 0);
                _valueText.SetPosition(70, 0);
            }

            _baseImage.SetPosition(x, y);
        }

        public bool GetPushedFlag()
        {
            return _button.GetPushedFlag();
        }

        public void TotalizedEnableStatedChanged(bool b)
        {
            _button.SetEnableControl(b);
        }

        public void SetEnableControl(bool b)
        {
            _button.SetEnableControlReserve(b);
        }
    }
}
