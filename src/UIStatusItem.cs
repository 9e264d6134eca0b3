/*
 * Shows one status entry: a titled header image with one or more value lines below it and an
 * optional right-aligned change value. The entry's height grows with the number of value lines.
 * SetItemData fills the title, rebuilds the value texts with CreateValueText, resizes the entry
 * and re-runs LocateObjects. Duplicate lets a wrapper adopt a cloned GameObject by picking up its
 * first three children in creation order. UIStatusItemListData is the record passed into
 * SetItemData.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
    public class LegacyUIStatusItem : LegacyUITableViewItemBase
    {
        public const int Width = 265;
        public const int Height = 54;

        /// <summary>
        /// The last data passed to SetItemData, kept so callers can read back which entry this row
        /// shows.
        /// </summary>
        public UIStatusItemListData itemData;
        private LegacyUIRawImage _titleImage; // タイトル画像
        private CustomText _titleText; // 説明
        /// <summary>
        /// Null until CreateValueText runs; LocateObjects checks for that.
        /// </summary>
        private CustomText[] _valueTexts; // 数値
        private CustomText _changeValueText; // 変更があった時
        private FieldMessageResource _message;

        /// <summary>
        /// Builds no UI objects; Duplicate must be called afterwards to attach a GameObject before
        /// the item is used.
        /// </summary>
        public LegacyUIStatusItem(FieldMessageResource message)
        {
            _message = message;
        }

        public LegacyUIStatusItem(RectTransform parent, FieldMessageResource message, LegacyUICreator uiCreator )
            : base( parent )
        {
            _message = message;
            rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
            CreateObjects(uiCreator);
        }

        private void CreateObjects(LegacyUICreator uiCreator)
        {
            // The texture comes from a different resource than the other widgets here, so the
            // region below refers to that resource's layout.
            UnityEngine.Object resButton = UIResource.getResource(UIResource.NUM.LOGO_RES_START);

            // タイトル画像を作る
            _titleImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _titleImage.SetParent(rectTransform);
            _titleImage.SetAnchor(RectTransformAnchor.TopLeft);
            _titleImage.SetImage(resButton);
            _titleImage.SetUVPixel(848, 328, 40, 32);
            _titleImage.SetNinePatchBorder(16, 0, 16, 0);
            _titleImage.SetSize(164, 32);

            _titleText = uiCreator.CreateClipRectText();
            _titleText.rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
            _titleText.alignment = TextAnchor.MiddleCenter;
            _titleText.transform.SetParent(rectTransform, false);
            _titleText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _titleText.SetFontSize(22);
            // A zero width with a fixed height of 22; LocateObjects uses this height when centring
            // value rows.
            _titleText.rectTransform.sizeDelta = new Vector2(0,22);

            _changeValueText = uiCreator.CreateClipRectText();
            _changeValueText.rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
            _changeValueText.alignment = TextAnchor.MiddleRight;
            _changeValueText.transform.SetParent(rectTransform, false);
            _changeValueText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _changeValueText.SetFontSize(22);
            _changeValueText.rectTransform.sizeDelta = new Vector2(0, 22);

            SetSize(Width, Height);
            LocateObjects();
        }

        /// <summary>
        /// The child order read here must match the creation order in CreateObjects: title image,
        /// title text, then change text. Reordering either side binds the wrong components. Value
        /// texts are not rebound, so SetItemData or CreateValueText must run before LocateObjects
        /// positions any rows.
        /// </summary>
        public void Duplicate( RectTransform parent, GameObject res)
        {
            _parent = parent;
            gameObject = res;
            rectTransform = res.GetComponent<RectTransform>();
            rectTransform.SetParent(parent, false);

            int num = 0;
            Transform t = res.transform;
            _titleImage = new LegacyUIRawImage(t.GetChild(num++).GetComponent<RawImage>());
            _titleText  = t.GetChild(num++).GetComponent<CustomText>();
            _changeValueText = t.GetChild(num++).GetComponent<CustomText>();
        }

        private void LocateObjects()
        {
            // The title image and title text share the same point, so the text sits centred over
            // the image.
            _titleImage.SetPosition(86, -16);
            _titleText.rectTransform.anchoredPosition = new Vector2(86, -16);

            if(_valueTexts != null)
            {
                for(int i = 0; i < _valueTexts.Length; i++)
                {
                    // Stacks rows 22 apart below a 32-unit header. With a 22-high text, row 0 sits
                    // at y -43 and row 1 at y -65.
                    _valueTexts[i].rectTransform.anchoredPosition = new Vector2(37, -32 - _valueTexts[i].rectTransform.sizeDelta.y / 2 - 22 * i);
                }
            }

            // Aligned to the top row's height near the right edge: x = 265 − 8 = 257, y = -43.
            _changeValueText.rectTransform.anchoredPosition = new Vector2(Width - 8, -32 - _changeValueText.rectTransform.sizeDelta.y / 2);
        }

        public RectTransform GetTransform()
        {
            return this.rectTransform;
        }

        /// <summary>
        /// Simply forwards to the base class.
        /// </summary>
        public override void SetSize(float _width, float _height)
        {
            base.SetSize(_width, _height);
        }

        /// <summary>
        /// 数値の文字列を作成する
        /// </summary>
        /// <param name="num"></param>
        public void CreateValueText(int num, LegacyUICreator uiCreator)
        {
            // Destroys earlier text objects, then replaces the array with new ones.
            if (_valueTexts != null)
            {
                for (int i = 0; i < _valueTexts.Length; i++)
                {
                    if (_valueTexts[i] != null)
                    {
                        UnityEngine.Object.Destroy(_valueTexts[i].gameObject);
                    }
                }
            }
            // num may be zero, which leaves an empty array and no value rows.
            _valueTexts = new CustomText[num];

            for ( int i=0; i< _valueTexts.Length; i++)
            {
                CustomText item = uiCreator.CreateClipRectText();
                _valueTexts[i] = item;
                item.rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
                item.alignment = TextAnchor.MiddleLeft;
                item.transform.SetParent(rectTransform, false);
                item.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
                item.SetFontSize(22);
                item.rectTransform.sizeDelta = new Vector2(0, 22);
            }
        }

        /// <summary>
        /// 変化値を設定する
        /// </summary>
        /// <param name="value">0以上はプラス、0未満はマイナスになる</param>
        public void SetChangeValue(int value)
        {
            // The template from message 1137 wraps a positive number; negatives already carry
            // their minus sign from ToString.
            if( 0 < value )
            {   // 上昇
                _changeValueText.text = TextUtil.Replace(_message.fieldMessage.GetMessage(1137), value.ToString());
                _changeValueText.color = new Color32(0xA4, 0xC5, 0xF1, 0xFF);
                _changeValueText.gameObject.SetActive(true);
            }
            else if( 0 > value )
            {   // 減少
                _changeValueText.text = value.ToString();
                _changeValueText.color = new Color32(0xF1, 0xA4, 0xA4, 0xFF);
                _changeValueText.gameObject.SetActive(true);
            }
            else
            {   // 増減無し
                _changeValueText.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// data.values must not be null; its length sets the row count. Three values give a height
        /// of 32 + 3 × 22 = 98.
        /// </summary>
        public void SetItemData( UIStatusItemListData data, LegacyUICreator uiCreator)
        {
            _titleText.text = data.title;

            int height = 0;
            CreateValueText(data.values.Length, uiCreator);
            for (int i = 0; i < data.values.Length; i++)
            {
                _valueTexts[i].text = data.values[i];
                height += 22;
            }

            SetSize(Width, 32 + height);
            LocateObjects();
            this.itemData = data;
        }
    }

    /// <summary>
    /// Plain data for one status entry; only title and values are read by LegacyUIStatusItem in
    /// this code.
    /// </summary>
    public class UIStatusItemListData
    {
        public LegacyUIStatusWindow.StatusType statusType; // 項目タイプ
        public bool isChangeStatus;  // ステータスによって、この項目が変更したかどうか
        public String title; // タイトル文字列
        public String[] values; // 表示する数値
        public int beforeValue; // 変化前の数値
        public int afterValue;  // 変化後の数値
        public int posIndexX;   // 装備パラメータごとにx位置を変えたい時（装備数値パラメータ)
    }
}
