// Stands in for the missing UIRideSkinInfo: name and explanation of a mount look, shown under the mount information
namespace Briletro
{
    using UnityEngine;

    public class UIRideSkinInfo
    {
        /// <summary>
        /// The frame is 432 by 150, and both texts are 400 wide (Width - 32), which leaves 16 on
        /// each side.
        /// </summary>
        private const int Width = 432;
        private const int Height = 150;

        private LegacyUIRawImage baseImage;
        private CustomText nameText;
        private CustomText explanationText;

        public UIRideSkinInfo(RectTransform rectTransform, LegacyUICreator uiCreator)
        {
            baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
            baseImage.SetParent(rectTransform);
            baseImage.SetImage(UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA));
            // This is a 28 by 28 pixel area of the texture; with 13-pixel borders on every side,
            // only a 2-pixel centre is stretched to fill the frame.
            baseImage.SetUVPixel(114, 196, 28, 28);
            baseImage.SetNinePatchBorder(13, 13, 13, 13);
            baseImage.SetSize(Width, Height);

            // Anchored at the frame centre, the name box is centred 48 up (150 / 2 - 27), so it
            // spans 33 to 63 and stops 12 below the frame top at 75. The explanation box is 90
            // high and centred 18 down, so it spans 27 to -63, which is 12 above the bottom at
            // -75.
            nameText = CreateText(uiCreator, 22, new Vector2(Width - 32, 30), new Vector2(0, Height / 2 - 27));
            explanationText = CreateText(uiCreator, 18, new Vector2(Width - 32, Height - 60), new Vector2(0, -18));
        }

        /// <summary>
        /// Parents the text to baseImage, so baseImage must exist before this is called. Passing
        /// false keeps the size and position given here as local values instead of keeping the
        /// text's world place.
        /// </summary>
        private CustomText CreateText(LegacyUICreator uiCreator, int fontSize, Vector2 size, Vector2 position)
        {
            CustomText text = uiCreator.CreateText();
            text.transform.SetParent(baseImage.GetRectTransform(), false);
            text.rectTransform.SetAnchor(RectTransformAnchor.Center);
            text.rectTransform.sizeDelta = size;
            text.rectTransform.anchoredPosition = position;
            text.alignment = TextAnchor.UpperLeft;
            text.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            text.SetFontSize(fontSize);
            return text;
        }

        /// <summary>
        /// Nulls baseImage so that a second call does nothing; the other methods must not be called
        /// afterwards, because they use baseImage directly.
        /// </summary>
        public void Destroy()
        {
            if (baseImage != null) { baseImage.Destroy(); baseImage = null; }
        }

        // 騎獣が今まとっている見た目
        public void SetData(RideOpenLookData lookData, FieldMessageResource message)
        {
            nameText.text = lookData.name;
            explanationText.text = lookData.explanation;
        }

        // 解放済みの見た目 (一覧で選んだもの)
        public void SetDataOpened(RideOpenLookData lookData, FieldMessageResource message)
        {
            SetData(lookData, message);
        }

        /// <summary>
        /// The texts are children of baseImage's RectTransform, so anchoring or moving it carries
        /// them along.
        /// </summary>
        public void SetAnchor(RectTransformAnchor anchor)
        {
            baseImage.SetAnchor(anchor);
        }

        public void SetPosition(float x, float y)
        {
            baseImage.SetPosition(x, y);
        }

        public void SetActive(bool b)
        {
            baseImage.SetActive(b);
        }
    }
}
