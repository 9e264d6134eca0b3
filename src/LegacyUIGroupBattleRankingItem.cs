/*
 * Shows one row of the group battle ranking table: player name, formatted points, a background
 * tinted by group membership, and a rank shown as a number image or a top-rank badge.
 * CreateObjects builds the children in a fixed order. Duplicate rebinds an object that was already
 * built by reading its children by index in that same order, so the two must stay in step. SetData
 * then picks which rank graphic to show from the record's rank.
 */
using UnityEngine;
using UnityEngine.UI;
using Briletro;

namespace Briletro
{
	public class LegacyUIGroupBattleRankingItem : LegacyUITableViewItemBase
    {
        public const int Width = 512;
        public const int Height = 80;

        private GroupBattleRankingData _data = null;

        private LegacyUIRawImage _uiBaseImage = null;
        private CustomText _textPlayerName;
        private NumberRawImage _rankImage;
        private LegacyUIRawImage _rankTopImage = null;
        private CustomText _textPoint;

        public LegacyUIGroupBattleRankingItem(RectTransform parent)
            : base(parent)
        {
            this.rectTransform.SetAnchor(RectTransformAnchor.UpperCenter);
        }

        public LegacyUIGroupBattleRankingItem()
            : base()
        {
        }

        public void CreateObjects(LegacyUICreator uiCreator)
        {
            UnityEngine.Object commonTexture = UIResource.getResource(UIPreset.GetCommonTexture());
            UnityEngine.Object numTexture = UIResource.getResource(UIResource.NUM.TITLE_ILLUST);
            UnityEngine.Object localizeTexture = UIResource.getResource(UIPreset.GetLocalizeTexture());
            UnityEngine.Color textColor = UIPreset.GetNormalTextColor();

            _uiBaseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _uiBaseImage.SetParent(this.rectTransform);
            _uiBaseImage.SetAnchor(RectTransformAnchor.Center);
            _uiBaseImage.SetImage(commonTexture);
            // The nine-patch with 24-pixel borders stretches a 56x56 source region to the 512 by
            // 84 row. The row is 4 pixels taller than the item height of 80.
            _uiBaseImage.SetUVPixel(512, 88, 56, 56);
            _uiBaseImage.SetNinePatchBorder(24f, 24f, 24f, 24f);
            _uiBaseImage.SetSize(512f, 80f + 4);

            _rankImage = uiCreator.CreateNumberClipRectRawImage();
            _rankImage.rectTransform.SetParent(this.rectTransform, false);
            _rankImage.rectTransform.SetAnchor(RectTransformAnchor.Center);
            _rankImage.texture = numTexture as Texture2D;
            UIResource.setGraphicAlphaSplitMaterial(_rankImage.texture, true, _rankImage);
            _rankImage.SetBaseUV(new Vector2(0, 464));
            _rankImage.SetBaseSize(new Vector2(24, 32));
            _rankImage.SetAnchor(NumberRawImageAnchor.Center);
            // Both rank graphics start hidden; SetData decides which one, if any, to show.
            _rankImage.gameObject.SetActive(false);

            _rankTopImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
            _rankTopImage.SetParent(this.rectTransform);
            _rankTopImage.SetAnchor(RectTransformAnchor.Center);
            _rankTopImage.SetImage(localizeTexture);
            _rankTopImage.SetSize(48f, 32f);
            // The badge sits at x -179, close to the -180 base that SetData uses for the number
            // image, so both fill the same slot.
            _rankTopImage.GetRectTransform().anchoredPosition = new Vector2(-179, 0);
            _rankTopImage.SetActive(false);

            _textPlayerName = uiCreator.CreateClipRectText();
            _textPlayerName.transform.SetParent(this.rectTransform, false);
            _textPlayerName.rectTransform.SetAnchor(RectTransformAnchor.Left);
            _textPlayerName.alignment = TextAnchor.MiddleLeft;
            _textPlayerName.color = textColor;
            _textPlayerName.SetFontSize(22);
            _textPlayerName.rectTransform.sizeDelta = new Vector2(0, 22);
            // The name is anchored to the left edge and shifted a quarter of the row width, 128
            // pixels, inward.
            _textPlayerName.rectTransform.anchoredPosition = new Vector2(512 * 0.25f, 0);

            _textPoint = uiCreator.CreateClipRectText();
            _textPoint.transform.SetParent(this.rectTransform, false);
            _textPoint.rectTransform.SetAnchor(RectTransformAnchor.Right);
            _textPoint.alignment = TextAnchor.MiddleRight;
            _textPoint.color = textColor;
            _textPoint.SetFontSize(22);
            _textPoint.rectTransform.sizeDelta = new Vector2(0, 22);
            // The points are anchored to the right edge and shifted an eighth of the row width, 64
            // pixels, inward.
            _textPoint.rectTransform.anchoredPosition = new Vector2(512 * -0.125f, 0);

            SetSize(512, 80);
        }

        public void Duplicate(RectTransform parentTransform, GameObject baseObject)
        {
            // Child indices must match the order in CreateObjects: base image, rank number, top
            // badge, name text, point text.
            _parent = parentTransform;
            this.gameObject = baseObject;
            this.rectTransform = this.gameObject.GetComponent<RectTransform>();
            this.rectTransform.SetParent(_parent, false);

            int idx = 0;
            Transform myTransform = this.gameObject.transform;

            _uiBaseImage = new LegacyUIRawImage(myTransform.GetChild(idx++).GetComponent<RawImage>());
            _rankImage = myTransform.GetChild(idx++).GetComponent<NumberRawImage>();
            _rankTopImage = new LegacyUIRawImage(myTransform.GetChild(idx++).GetComponent<RawImage>());
            _textPlayerName = myTransform.GetChild(idx++).GetComponent<CustomText>();
            _textPoint = myTransform.GetChild(idx++).GetComponent<CustomText>();
        }

        public void SetData(GroupBattleRankingData itemData, FieldMessageResource messageResource)
        {
            _data = itemData;

            // Player group rows use BUTTON_NO_COLOR; all other rows use BUTTON_YES_COLOR.
            if (_data.IsPlayerGroup)
            {
                _uiBaseImage.SetColor(UIGlobal.BUTTON_NO_COLOR);
            }
            else
            {
                _uiBaseImage.SetColor(UIGlobal.BUTTON_YES_COLOR);
            }

            _textPlayerName.text = _data.PlayerName;
            // The point value is put into message 204 through TextUtil.Replace.
            _textPoint.text = TextUtil.Replace(messageResource.groupBattleMessage.GetMessage(204), _data.Point.ToString());

            // Ranks above 9999 show no rank graphic, because the digit count stops at four.
            if (_data.Rank > 9999)
            {
                _rankImage.gameObject.SetActive(false);
                _rankTopImage.SetActive(false);
            }
            else if (_data.Rank > 3)
            {
                // The digit count covers ranks of one to four digits.
                int digit = getDigitRankNumber(_data.Rank);

                _rankImage.gameObject.SetActive(true);
                _rankTopImage.SetActive(false);
                _rankImage.SetDigit(digit);
                // Width and offset grow with the digit count. Rank 42 has 2 digits, so the width
                // is 34 and x is -180 - 5 = -185.
                _rankImage.rectTransform.sizeDelta = new Vector2(17 * digit, 32);
                _rankImage.rectTransform.anchoredPosition = new Vector2(-180 - (digit -1) * 5, 0);
                _rankImage.SetValue(_data.Rank);
            }
            else if (_data.Rank > 0)
            {
                _rankTopImage.SetActive(true);
                _rankImage.gameObject.SetActive(false);
                // Ranks 1 to 3 take badges side by side at u 800, 848 and 896. Better ranks are
                // drawn larger: rank 1 is 72x48, rank 2 is 68x46, rank 3 is 64x44.
                _rankTopImage.SetUVPixel(800 + 48 * (_data.Rank -1), 800, 48, 32);
                _rankTopImage.SetSize(64 + (3- _data.Rank) * 4, 44 + (3 - _data.Rank) * 2);
            }
            else
            {
                // A rank of 0 or below, such as the -1 placeholder, shows no rank graphic.
                _rankImage.gameObject.SetActive(false);
                _rankTopImage.SetActive(false);
            }
        }

        private int getDigitRankNumber(int rank)
        {
            // Any rank of 1000 or more returns 4; SetData only calls this for ranks 4 to 9999.
            return rank < 10 ? 1 : rank < 100 ? 2 : rank < 1000 ? 3 : 4;
        }
    }
}
