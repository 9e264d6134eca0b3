/*
 * Defines one row of the rule selection list: a data record with a title, description and rule,
 * and a table view item that draws a nine-patch background, a divider, a button image and three
 * texts. CreateObjects builds a row from scratch, and Duplicate rebuilds one around a cloned
 * GameObject by reading its children back by position, so the two must agree on child order.
 * SetData fills the texts from a record, and GetPushedButtonFlag and GetRule let the list tell
 * whether the button was hit and which rule the row holds.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace  Briletro
{
    #region class AlstCardBattleRuleData
    /// <summary>
    /// One entry of the list's data: title and description fill the row texts, and gameRule is what
    /// GetRule returns.
    /// </summary>
    public class AlstCardBattleRuleData
    {
        public string title;
        public string description;
        public AlstCardBattleRule gameRule;
    }
    #endregion

    public class LegacyUIAlstCardBattleRuleItem : LegacyUITableViewItemBase
    {
        #region const param
        public const int Width = 512;
        /// <summary>
        /// Totals 136, the same height that CreateObjects sets at its end and the row height the
        /// list passes to its scroll area.
        /// </summary>
        public const int Height = 88 + 24 + 24;
        #endregion

        #region Constructor
        /// <summary>
        /// Used for cloned rows; the rect transform is set later by Duplicate.
        /// </summary>
        public LegacyUIAlstCardBattleRuleItem(FieldMessageResource message)
        {
            _message = message;
        }
        /// <summary>
        /// Used for the first row, which builds its own objects under parent.
        /// </summary>
        public LegacyUIAlstCardBattleRuleItem(RectTransform parent, FieldMessageResource message) : base(parent)
        {
            _message = message;
			
			this.rectTransform.SetAnchor( RectTransformAnchor.CenterLeft );
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Creates six child objects in a fixed order (background, divider, button image, rule
        /// name, description and button text), and Duplicate reads them back by index. Adding,
        /// removing or reordering children here breaks cloned rows.
        /// </summary>
        public void CreateObjects(LegacyUICreator uiCreator)
        {
            var texture = UIResource.getResource(UIPreset.GetCommonTexture());
            
            _baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _baseImage.SetParent(this.rectTransform); 
            _baseImage.SetAnchor(RectTransformAnchor.Center);
            _baseImage.SetImage(texture);
            _baseImage.SetUVPixel(512, 88, 56, 56);
            _baseImage.SetNinePatchBorder(24.0f, 24.0f, 24.0f, 24.0f);
            // Temporary height: the SetSize call at the end resizes the background to 136 through
            // the override.
            _baseImage.SetSize(512, 140);
            
            _lineImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _lineImage.SetParent(this.rectTransform);
            _lineImage.SetAnchor(RectTransformAnchor.Center);
            _lineImage.SetImage(texture);
            _lineImage.SetUVPixel(536, 496, 24, 8);
            _lineImage.SetNinePatchBorder(8.0f, 0.0f, 8.0f, 0.0f);
            _lineImage.SetSize(392.0f, 8.0f);
            _lineImage.SetPosition(48.0f, 17.0f);
            
            _buttonImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _buttonImage.SetParent(this.rectTransform);
			_buttonImage.SetAnchor( RectTransformAnchor.BottomRight );
            _buttonImage.SetImage(texture);
            _buttonImage.SetUVPixel(584, 400, 56, 48);
            _buttonImage.SetNinePatchBorder(24.0f, 0.0f, 24.0f, 0.0f);
            _buttonImage.SetSize(104.0f, 48.0f);
            _buttonImage.SetPosition(-76.0f, 56.0f);

            _ruleName       = uiCreator.CreateClipRectText();
            _ruleName.rectTransform.SetAnchor( RectTransformAnchor.CenterLeft );
            _ruleName.alignment = TextAnchor.UpperLeft;
            _ruleName.transform.SetParent(this.rectTransform, false);
            _ruleName.SetFontSize(22);
            _ruleName.color = UIGlobal.NORMAL_TEXT_COLOR_BLACK;
            Vector2 ruleNameRectSize = new Vector2(264, 22);
            _ruleName.rectTransform.sizeDelta = ruleNameRectSize;
            // Half the size is added to each offset: x is 108 + 132 = 240 and y is -(25 + 11) =
            // -36, which puts the text box's top-left corner at (108, -25).
            _ruleName.rectTransform.anchoredPosition = new Vector2(108 + (ruleNameRectSize.x * 0.5f), -(25 +  (ruleNameRectSize.y * 0.5f)));


            _description    = uiCreator.CreateClipRectText();
            _description.rectTransform.SetAnchor( RectTransformAnchor.CenterLeft );
            _description.alignment = TextAnchor.UpperLeft;
            _description.transform.SetParent(this.rectTransform, false);
            _description.SetFontSize(22);
            _description.color = UIGlobal.NORMAL_TEXT_COLOR_BLACK;
            Vector2 descriptionRectSize = new Vector2(286, 66);
            _description.rectTransform.sizeDelta = descriptionRectSize;
            // Same rule: 19 + 143 = 162 and -(55 + 33) = -88, which puts the top-left corner at
            // (19, -55).
            _description.rectTransform.anchoredPosition = new Vector2(19 + (descriptionRectSize.x * 0.5f), -(55 + (descriptionRectSize.y * 0.5f)));

            _buttonText = uiCreator.CreateClipRectText();
            _buttonText.transform.SetParent(this.rectTransform, false);
            _buttonText.rectTransform.SetAnchor( RectTransformAnchor.BottomRight );
            _buttonText.alignment = TextAnchor.MiddleCenter;
            _buttonText.SetOutlineEnabled(true);
            _buttonText.SetFontSize(22);
            Vector2 decideTextRectSize = new Vector2(66, 22);
            _buttonText.rectTransform.sizeDelta = decideTextRectSize;
            // Measured from the bottom-right corner: -(44 + 33) = -77 and 47 + 11 = 58, close to
            // the button image's (-76, 56).
            _buttonText.rectTransform.anchoredPosition = new Vector2(-(44 + (decideTextRectSize.x * 0.5f)), 47 + (decideTextRectSize.y * 0.5f));
            _buttonText.text = _message.itemMenuMessage.GetMessage(FieldItemMenuMessage.Id.SelectItem);

            SetSize(512, 136);
        }
        /// <summary>
        /// Rebinds this item to a GameObject cloned from the first row; GetChild indices 0 to 5
        /// must match the creation order in CreateObjects. SetSize is not called here, so the clone
        /// keeps the size it was copied with.
        /// </summary>
        public void Duplicate(RectTransform parent, GameObject res)
        {
            this._parent = parent;
            this.gameObject = res;
            this.rectTransform = res.GetComponent<RectTransform>();
            this.rectTransform.SetParent(parent, false);

            var count = 0;
            var tr = res.transform;

            _baseImage          = new LegacyUIRawImage(tr.GetChild(count++).GetComponent<RawImage>());
            _lineImage          = new LegacyUIRawImage(tr.GetChild(count++).GetComponent<RawImage>());
            _buttonImage        = new LegacyUIRawImage(tr.GetChild(count++).GetComponent<RawImage>());
            _ruleName           = tr.GetChild(count++).GetComponent<CustomText>();
            _description        = tr.GetChild(count++).GetComponent<CustomText>();
            _buttonText         = tr.GetChild(count++).GetComponent<CustomText>();
        }

        /// <summary>
        /// Must run before GetRule, which reads the stored record.
        /// </summary>
        public void SetData(AlstCardBattleRuleData data, FieldMessageResource messageResource)
        {
            _data = data;
            SetRuleName(_data.title);
            SetDescription(_data.description);
        }

        /// <summary>
        /// Only the button image's rectangle counts, tested with the press event camera, so a
        /// release elsewhere on the row returns false.
        /// </summary>
        public bool GetPushedButtonFlag(PointerEventData e)
		{
			bool isPushedButton = false;

            if (_buttonImage.GetRectTransform().RectangleContainsScreenPoint(e.position, e.pressEventCamera))
            {
                isPushedButton = true;
            }

            return isPushedButton;
        }


        /// <summary>
        /// Keeps the background the same size as the item.
        /// </summary>
        public override void SetSize(float _width, float _height)
        {
            base.SetSize(_width, _height);
            _baseImage.SetSize(_width, _height);

        }

        public AlstCardBattleRule GetRule()
        {
            return _data.gameRule;
        }
        #endregion

        #region Private Methods
        private void SetRuleName(string ruleName)
        {
            _ruleName.text = ruleName;
        }

        private void SetDescription(string description)
        {
            _description.text = description;
        }
        #endregion

        #region Private Member(s)
        private AlstCardBattleRuleData      _data;
        private LegacyUIRawImage               _baseImage;
        private LegacyUIRawImage               _lineImage;
        private LegacyUIRawImage               _buttonImage;
        private CustomText                  _ruleName;
        private CustomText                  _description;
        private CustomText                  _buttonText;
        private FieldMessageResource        _message;
        #endregion
    }
}
