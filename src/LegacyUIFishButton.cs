/*
 * Renders and hit-tests one fixed-size row of an item list, showing a fish icon, name, count,
 * stack, two explanation columns, rarity, two crowns, a selection overlay, an optional help icon
 * and an action button. Its child widgets are either built fresh by CreateObjects or bound by
 * Duplicate to an existing hierarchy read back by child index, so those two methods must list
 * children in the same order. After either one, setters fill in text and toggle images.
 * SetButtonType or SetButtonText styles the action button. The pointer methods classify a press
 * against the action button, the enlarged help hit area or the whole row. _enabled, set by
 * SetEnabled, controls whether the action button is shown and whether it can be hit.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
    public class LegacyUIFishButton : LegacyUITableViewItemBase
    {
        /// <summary>
        /// Row footprint; CreateObjects ends by calling SetSize(Width, Height), so the 512x140
        /// given to the base image at creation becomes 512x136.
        /// </summary>
        public const int Width = 512;
        public const int Height = 136;
        private const int MaxLimitBreak = 4;

        /// <summary>
        /// Owned rarity widget whose children sit between the action button and the icon in the
        /// child list; CreateObjects or Duplicate must run before its setters are used.
        /// </summary>
        private LegacyUIRarity _rarity = new LegacyUIRarity();
        public int allIndex;

        /// <summary>
        /// Each value picks, in SetButtonType, a texture region, an outline color and a message id
        /// for the action button.
        /// </summary>
        public enum ButtonType
        {
            Use,
            Select,
            Remove,
            EquipAttach,
            EquipDetach,
            TradeIn,
            Detail,
            Change,
        }

        /// <summary>
        /// Last value given to SetButtonType; SetButtonText restyles the button without changing
        /// it, and before any call it holds the enum default, Use.
        /// </summary>
        private ButtonType _buttonType;

        /// <summary>
        /// Result of GetPushedButtonType: None when the point is outside the row, otherwise the
        /// most specific region hit.
        /// </summary>
        public enum PushedButtonType
        {
            None,
            Base,
            Use,
            Help,
        }

        public UIItemListData itemData;
        public UIDirectData directData;

        private LegacyUIRawImage _baseImage;
        private LegacyUIRawImage _lineImage;

        private CustomText _itemName;
        private CustomText _countText;
        private CustomText _itemStack;
        private CustomText _itemExplanationLeft;
        private CustomText _itemExplanationRight;
        private CustomText _useButtonText;

        private LegacyUIRawImage _useButton;

        private LegacyUIRawImage _selectedImage;
        private LegacyUIRawImage _iconImage;
        private LegacyUIRawImage _largeCrownImage;
        private LegacyUIRawImage _smallCrownImage;

        private LegacyUIRawImage _helpButton;

        /// <summary>
        /// Invisible rect at the help icon's position but twice its size; help presses are tested
        /// against this rect, not the icon, to give a larger target.
        /// </summary>
        private RectTransform _dummyHelpButtonTransform;

        /// <summary>
        /// Starts false, so GetPushedButtonType and GetPushedButtonFlag never report the action
        /// button until SetEnabled(true) is called.
        /// </summary>
        private bool _enabled;

        /// <summary>
        /// Relies on the base's parameterless constructor, so no parent or rectTransform exists
        /// yet; Duplicate assigns both from a given GameObject before any setter is usable.
        /// </summary>
        public LegacyUIFishButton(FieldMessageResource message)
        {
            _message = message;
        }

        private FieldMessageResource _message;

        /// <summary>
        /// Every child field stays null until CreateObjects runs, so it must be called before any
        /// setter, SetSize or hit test.
        /// </summary>
        public LegacyUIFishButton(RectTransform parent, FieldMessageResource message)
            : base(parent)
        {
            _message = message;
            rectTransform.SetAnchor(RectTransformAnchor.TopCenter);
        }

        /// <summary>
        /// Children are parented in a fixed sequence, which sets their sibling indexes; Duplicate
        /// reads them back by those indexes, so adding, removing or reordering a child here needs
        /// the same change there.
        /// </summary>
        public void CreateObjects(LegacyUICreator uiCreator)
        {
            UnityEngine.Object baseTexture = UIResource.getResource(UIPreset.GetCommonTexture());
            UnityEngine.Object localizeTexture = UIResource.getResource(UIPreset.GetLocalizeTexture());
            Color fontColor = UIPreset.GetNormalTextColor();

            // Base
            _baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _baseImage.SetParent(rectTransform);
            _baseImage.SetAnchor(RectTransformAnchor.Center);
            _baseImage.SetImage(baseTexture);
            _baseImage.SetUVPixel(Width, 88, 56, 56);
            _baseImage.SetNinePatchBorder(24, 24, 24, 24);
            _baseImage.SetSize(512, 140);

            _lineImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _lineImage.SetParent(rectTransform);
            _lineImage.SetAnchor(RectTransformAnchor.Center);
            _lineImage.SetImage(baseTexture);
            _lineImage.SetUVPixel(536, 496, 24, 8);
            _lineImage.SetNinePatchBorder(8, 0, 8, 0);
            _lineImage.SetSize(392, 8);
            _lineImage.SetPosition(48, 17);

            // No texture region is set yet; SetButtonType or SetButtonText supplies the region and
            // border before the button looks right.
            _useButton = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _useButton.SetParent(rectTransform);
            _useButton.SetAnchor(RectTransformAnchor.BottomRight);
            _useButton.SetImage(baseTexture);
            _useButton.SetSize(104, 48);
            _useButton.SetPosition(-76, 56);

            // The rarity widget adds its own children at this point in the sequence, which is why
            // Duplicate passes its index by reference to the rarity.
            _rarity.CreateObjects(rectTransform, uiCreator);
            _rarity.SetAnchor(RectTransformAnchor.TopCenter);
            _rarity.SetPosition(120, -16);

            _iconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
            _iconImage.SetParent(rectTransform);
            _iconImage.SetAnchor(RectTransformAnchor.TopCenter);
            _iconImage.SetImage(localizeTexture);
            _iconImage.SetSize(48, 48);
            _iconImage.SetPosition(72, -27);

            _helpButton = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
            _helpButton.SetParent(rectTransform);
            _helpButton.SetAnchor(RectTransformAnchor.TopCenter);
            _helpButton.SetImage(localizeTexture);
            _helpButton.SetUVPixel(112, 304, 32, 32);
            _helpButton.SetSize(32, 32);
            _helpButton.SetPosition(24, -30);
            // Hidden by default; SetHelp shows or hides it together with the larger hit rect
            // created at the end of this method.
            _helpButton.SetActive(false);

            _selectedImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _selectedImage.SetParent(rectTransform);
            _selectedImage.SetAnchor(RectTransformAnchor.Center);
            _selectedImage.SetImage(baseTexture);
            _selectedImage.SetUVPixel(736, 88, 56, 56);
            _selectedImage.SetNinePatchBorder(24, 24, 24, 24);
            _selectedImage.SetSize(512, 140);
            // Overlay the same size as the base image, shown only through SetSelected(true).
            _selectedImage.SetActive(false);

            // Both crowns start with the same placeholder region; SetCrown swaps in the
            // rank-specific region before showing one.
            _largeCrownImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
            _largeCrownImage.SetParent(rectTransform);
            _largeCrownImage.SetAnchor(RectTransformAnchor.TopCenter);
            _largeCrownImage.SetImage(localizeTexture);
            _largeCrownImage.SetUVPixel(800, 800, 48, 32);
            _largeCrownImage.SetSize(48, 32);
            _largeCrownImage.SetPosition(230, -85);
            _largeCrownImage.SetActive(false);

            _smallCrownImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
            _smallCrownImage.SetParent(rectTransform);
            _smallCrownImage.SetAnchor(RectTransformAnchor.TopCenter);
            _smallCrownImage.SetImage(localizeTexture);
            _smallCrownImage.SetUVPixel(800, 800, 48, 32);
            _smallCrownImage.SetSize(48, 32);
            _smallCrownImage.SetPosition(30, -85);
            _smallCrownImage.SetActive(false);

            _itemName = uiCreator.CreateClipRectText();
            _itemName.rectTransform.SetAnchor(RectTransformAnchor.TopCenter);
            _itemName.alignment = TextAnchor.UpperLeft;
            _itemName.transform.SetParent(rectTransform, false);
            _itemName.color = fontColor;
            _itemName.SetFontSize(22);
            Vector2 itemNameSize = new Vector2(264, 22);
            _itemName.rectTransform.sizeDelta = itemNameSize;
            // Each text position adds half its size to a top-left offset, so with a centered pivot
            // the text's top-left corner lands at that offset, e.g. x = 108 + 264 * 0.5 = 240 and
            // y = -(25 + 22 * 0.5) = -36.
            _itemName.rectTransform.anchoredPosition = new Vector2(108 + itemNameSize.x * 0.5f, -(25 + itemNameSize.y * 0.5f));

            _countText = uiCreator.CreateClipRectText();
            _countText.rectTransform.SetAnchor(RectTransformAnchor.TopRight);
            _countText.alignment = TextAnchor.UpperRight;
            _countText.transform.SetParent(rectTransform, false);
            _countText.color = fontColor;
            _countText.SetFontSize(22);
            Vector2 countTextSize = new Vector2(264, 22);
            _countText.rectTransform.sizeDelta = itemNameSize;
            // Anchored top-right, so x = -160 places the box's pivot 160 pixels left of the right
            // edge, and y = -(25 + 11) = -36 lines it up with the item name.
            _countText.rectTransform.anchoredPosition = new Vector2(-(160), -(25 + countTextSize.y * 0.5f));

            _itemStack = uiCreator.CreateClipRectText();
            _itemStack.rectTransform.SetAnchor(RectTransformAnchor.TopRight);
            _itemStack.alignment = TextAnchor.UpperRight;
            _itemStack.transform.SetParent(rectTransform, false);
            _itemStack.color = fontColor;
            _itemStack.SetFontSize(22);
            Vector2 itemStackSize = new Vector2(44, 22);
            _itemStack.rectTransform.sizeDelta = itemStackSize;
            // Worked position: x = -(28 + 44 * 0.5) = -50, y = -(30 + 22 * 0.5) = -41 from the
            // top-right corner.
            _itemStack.rectTransform.anchoredPosition = new Vector2(-(28 + itemStackSize.x * 0.5f), -(30 + itemStackSize.y * 0.5f));

            _itemExplanationLeft = uiCreator.CreateClipRectText();
            _itemExplanationLeft.rectTransform.SetAnchor(RectTransformAnchor.TopCenter);
            _itemExplanationLeft.alignment = TextAnchor.UpperLeft;
            _itemExplanationLeft.transform.SetParent(rectTransform, false);
            _itemExplanationLeft.color = fontColor;
            _itemExplanationLeft.SetFontSize(22);
            Vector2 textExplanationSize = new Vector2(286, 66);
            _itemExplanationLeft.rectTransform.sizeDelta = textExplanationSize;
            // Worked position: x = 52 + 286 * 0.5 = 195, y = -(55 + 66 * 0.5) - 22 = -110; the
            // right column uses the same size and y but starts 200 further right.
            _itemExplanationLeft.rectTransform.anchoredPosition = new Vector2(52 + textExplanationSize.x * 0.5f, -(55 + textExplanationSize.y * 0.5f) - 22);

            _itemExplanationRight = uiCreator.CreateClipRectText();
            _itemExplanationRight.rectTransform.SetAnchor(RectTransformAnchor.TopCenter);
            _itemExplanationRight.alignment = TextAnchor.UpperLeft;
            _itemExplanationRight.transform.SetParent(rectTransform, false);
            _itemExplanationRight.color = fontColor;
            _itemExplanationRight.SetFontSize(22);
            _itemExplanationRight.rectTransform.sizeDelta = textExplanationSize;
            _itemExplanationRight.rectTransform.anchoredPosition = new Vector2(252 + textExplanationSize.x * 0.5f, -(55 + textExplanationSize.y * 0.5f) - 22);

            _useButtonText = uiCreator.CreateClipRectText();
            _useButtonText.transform.SetParent(rectTransform, false);
            _useButtonText.rectTransform.SetAnchor(RectTransformAnchor.BottomRight);
            _useButtonText.alignment = TextAnchor.MiddleCenter;
            _useButtonText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _useButtonText.SetOutlineEnabled(true);
            _useButtonText.SetFontSize(22);
            Vector2 useButtonSize = new Vector2(66, 22);
            _useButtonText.rectTransform.sizeDelta = useButtonSize;
            // Bottom-right anchored: x = -(44 + 33) = -77, y = 47 + 11 = 58, which places the
            // label over the action button at (-76, 56).
            _useButtonText.rectTransform.anchoredPosition = new Vector2(-(44 + useButtonSize.x * 0.5f), 47 + useButtonSize.y * 0.5f);

            // Plain GameObject with only a RectTransform and no graphic, so it draws nothing and
            // exists purely as the help hit area.
            GameObject dummyHelpButton = new GameObject("dummyHelpButton");
            _dummyHelpButtonTransform = dummyHelpButton.AddComponent<RectTransform>();
            _dummyHelpButtonTransform.SetParent(rectTransform, false);
            _dummyHelpButtonTransform.SetAnchor(RectTransformAnchor.TopCenter);
            _dummyHelpButtonTransform.localScale = Vector3.one;
            _dummyHelpButtonTransform.anchoredPosition = new Vector2(24, -30);
            // Sized from the help icon after its SetSize(32, 32), giving 64x64 around the same
            // anchored position, so it must stay after the help icon setup.
            _dummyHelpButtonTransform.sizeDelta = new Vector2(_helpButton.GetSize().x * 2, _helpButton.GetSize().y * 2);

            // The override also resizes the base image, so this call is what gives the background
            // its final 512x136 size.
            SetSize(Width, Height);
        }

        /// <summary>
        /// Binds this row to an existing GameObject whose children follow exactly the CreateObjects
        /// sequence: base, line, action button, rarity children, icon, help, selected overlay,
        /// large crown, small crown, six texts, then the help hit rect. Nothing is restyled and
        /// _message and _enabled are left as they are, so visual state comes from res itself.
        /// </summary>
        public void Duplicate(RectTransform parent, GameObject res)
        {
            _parent = parent;
            gameObject = res;
            rectTransform = res.GetComponent<RectTransform>();
            // worldPositionStays is false, so the object keeps its local anchors and size under
            // the new parent.
            rectTransform.SetParent(parent, false);

            int rootIndex = 0;

            Transform resTrans = res.transform;
            _baseImage = new LegacyUIRawImage(resTrans.GetChild(rootIndex++).GetComponent<RawImage>());
            _lineImage = new LegacyUIRawImage(resTrans.GetChild(rootIndex++).GetComponent<RawImage>());
            _useButton = new LegacyUIRawImage(resTrans.GetChild(rootIndex++).GetComponent<RawImage>());
            // The rarity consumes its own children and advances rootIndex past them, keeping the
            // later indexes aligned.
            _rarity.Duplicate(resTrans, ref rootIndex);
            _iconImage = new LegacyUIRawImage(resTrans.GetChild(rootIndex++).GetComponent<RawImage>());
            _helpButton = new LegacyUIRawImage(resTrans.GetChild(rootIndex++).GetComponent<RawImage>());
            _selectedImage = new LegacyUIRawImage(resTrans.GetChild(rootIndex++).GetComponent<RawImage>());
            _largeCrownImage = new LegacyUIRawImage(resTrans.GetChild(rootIndex++).GetComponent<RawImage>());
            _smallCrownImage = new LegacyUIRawImage(resTrans.GetChild(rootIndex++).GetComponent<RawImage>());

            _itemName = resTrans.GetChild(rootIndex++).GetComponent<CustomText>();
            _countText = resTrans.GetChild(rootIndex++).GetComponent<CustomText>();
            _itemStack = resTrans.GetChild(rootIndex++).GetComponent<CustomText>();
            _itemExplanationLeft = resTrans.GetChild(rootIndex++).GetComponent<CustomText>();
            _itemExplanationRight = resTrans.GetChild(rootIndex++).GetComponent<CustomText>();
            _useButtonText = resTrans.GetChild(rootIndex++).GetComponent<CustomText>();
            _dummyHelpButtonTransform = resTrans.GetChild(rootIndex++).GetComponent<RectTransform>();
        }

        public RectTransform GetTransform()
        {
            return rectTransform;
        }

        public RectTransform GetUseButtonTransform()
        {
            return _useButton.GetRectTransform();
        }

        /// <summary>
        /// Only the background follows the new size; every other child keeps the fixed offsets from
        /// CreateObjects.
        /// </summary>
        public override void SetSize(float _width, float _height)
        {
            base.SetSize(_width, _height);
            _baseImage.SetSize(_width, _height);
        }

        public void SetItemName(string text)
        {
            _itemName.text = text;
        }

        public void SetCountText(string text)
        {
            _countText.text = text;
        }

        public void SetItemExplanation(string text, string textRight)
        {
            _itemExplanationLeft.text = text;
            _itemExplanationRight.text = textRight;
        }

        public void SetImage(Texture prefabObj)
        {
            _baseImage.SetImage(prefabObj);
        }

        public void SetUVPixel(int _x, int _y, int _width, int _height)
        {
            _baseImage.SetUVPixel(_x, _y, _width, _height);
        }

        public void SetNinePatchBorder(float l, float t, float r, float b)
        {
            _baseImage.SetNinePatchBorder(l, t, r, b);
        }

        /// <summary>
        /// Shows or hides the action button image and its label together, and the same flag gates
        /// the hit tests.
        /// </summary>
        public void SetEnabled(bool b)
        {
            _enabled = b;
            if (_enabled == true)
            {
                _useButton.SetActive(true);
                _useButtonText.gameObject.SetActive(true);
            }
            else
            {
                _useButton.SetActive(false);
                _useButtonText.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// True only when enabled and the press lies inside the action button rect, tested with the
        /// press event's camera.
        /// </summary>
        public bool GetPushedButtonFlag(UnityEngine.EventSystems.PointerEventData e)
        {
            bool flag = false;

            if (_enabled == true)
            {
                if (RectTransformExtension.RectangleContainsScreenPoint(_useButton.GetRectTransform(), e.position, e.pressEventCamera) == true)
                {
                    flag = true;
                }
            }

            return flag;
        }

        /// <summary>
        /// Checks in priority order: action button (only when enabled), then help (only while the
        /// help icon is active, using the enlarged rect), then anywhere in the row as Base. A press
        /// on the action button while disabled falls through to Help or Base, provided it is inside
        /// the row rect.
        /// </summary>
        public PushedButtonType GetPushedButtonType(UnityEngine.EventSystems.PointerEventData e)
        {
            PushedButtonType type = PushedButtonType.None;

            if (_enabled == true)
            {
                if (RectTransformExtension.RectangleContainsScreenPoint(_useButton.GetRectTransform(), e.position, e.pressEventCamera) == true)
                {
                    type = PushedButtonType.Use;
                }
            }

            if (type == PushedButtonType.None)
            {
                // The help hit rect is 64x64 against a 32x32 icon at the same anchored position,
                // so a press up to 16 pixels outside the icon still counts as Help.
                if (_helpButton.IsActive() == true && RectTransformExtension.RectangleContainsScreenPoint(_dummyHelpButtonTransform, e.position, e.pressEventCamera) == true)
                {
                    type = PushedButtonType.Help;
                }
                else if (RectTransformExtension.RectangleContainsScreenPoint(rectTransform, e.position, e.pressEventCamera) == true)
                {
                    type = PushedButtonType.Base;
                }
            }

            return type;
        }

        /// <summary>
        /// Plain row hit test that ignores _enabled and the help and action regions.
        /// </summary>
        public bool GetPushedFlag(UnityEngine.EventSystems.PointerEventData e)
        {
            bool flag = false;

            if (RectTransformExtension.RectangleContainsScreenPoint(rectTransform, e.position, e.pressEventCamera) == true)
            {
                flag = true;
            }

            return flag;
        }

        /// <summary>
        /// Each crown is set on its own: None hides it, Gold selects one texture region, and any
        /// other rank selects the second region before the crown is shown.
        /// </summary>
        public void SetCrown(FishingUtil.FishSizeRank SizeRankLarge, FishingUtil.FishSizeRank SizeRankSmall)
        {
            if (SizeRankLarge == FishingUtil.FishSizeRank.None)
            {
                _largeCrownImage.SetActive(false);
            }
            else
            {
                if (SizeRankLarge == FishingUtil.FishSizeRank.Gold)
                {
                    _largeCrownImage.SetUVPixel(880, 272, 48, 32);
                }
                else
                {
                    _largeCrownImage.SetUVPixel(928, 272, 48, 32);
                }

                _largeCrownImage.SetActive(true);
            }

            if (SizeRankSmall == FishingUtil.FishSizeRank.None)
            {
                _smallCrownImage.SetActive(false);
            }
            else
            {
                if (SizeRankSmall == FishingUtil.FishSizeRank.Gold)
                {
                    _smallCrownImage.SetUVPixel(880, 272, 48, 32);
                }
                else
                {
                    _smallCrownImage.SetUVPixel(928, 272, 48, 32);
                }

                _smallCrownImage.SetActive(true);
            }
        }

        public void SetSelected(bool b)
        {
            _selectedImage.SetActive(b);
        }

        /// <summary>
        /// Toggles the icon and its hit rect together; GetPushedButtonType checks only the icon's
        /// active state before testing the rect.
        /// </summary>
        public void SetHelp(bool b)
        {
            _helpButton.SetActive(b);
            _dummyHelpButtonTransform.gameObject.SetActive(b);
        }

        /// <summary>
        /// Clears any awaken state previously set on the shared rarity widget before applying the
        /// rank.
        /// </summary>
        public void SetRareRank(int rareRank)
        {
            _rarity.SetAwaken(ItemAwakenType.None);
            _rarity.SetRareRank(rareRank);
        }

        /// <summary>
        /// Applies the same region, border and outline as the Use style, but with caller-supplied
        /// text; _buttonType is left unchanged, so GetButtonType still reports the earlier type.
        /// </summary>
        public void SetButtonText(string text)
        {
            _useButton.SetUVPixel(584, 400, 56, 48);
            _useButton.SetNinePatchBorder(24, 0, 24, 0);
            _useButtonText.SetOutlineColor(new Color32(180, 68, 1, 255));

            _useButtonText.text = text;
        }

        /// <summary>
        /// Remove and EquipDetach share the 640 texture region and the second outline color; every
        /// other type uses the 584 region and the first outline color. The label is looked up in
        /// itemMenuMessage by a per-type id. A value outside these cases changes nothing visible
        /// but is still stored.
        /// </summary>
        public void SetButtonType(ButtonType type)
        {
            switch (type)
            {
                case ButtonType.Use:
                    _useButton.SetUVPixel(584, 400, 56, 48);
                    _useButton.SetNinePatchBorder(24, 0, 24, 0);
                    _useButtonText.SetOutlineColor(new Color32(180, 68, 1, 255));
                    _useButtonText.text = _message.itemMenuMessage.GetMessage(2101);
                    break;
                case ButtonType.Change:
                    _useButton.SetUVPixel(584, 400, 56, 48);
                    _useButton.SetNinePatchBorder(24, 0, 24, 0);
                    _useButtonText.SetOutlineColor(new Color32(180, 68, 1, 255));
                    _useButtonText.text = _message.itemMenuMessage.GetMessage(2108);
                    break;
                case ButtonType.Select:
                    _useButton.SetUVPixel(584, 400, 56, 48);
                    _useButton.SetNinePatchBorder(24, 0, 24, 0);
                    _useButtonText.SetOutlineColor(new Color32(180, 68, 1, 255));
                    _useButtonText.text = _message.itemMenuMessage.GetMessage(2102);
                    break;
                case ButtonType.Remove:
                    _useButton.SetUVPixel(640, 400, 56, 48);
                    _useButton.SetNinePatchBorder(24, 0, 24, 0);
                    _useButtonText.SetOutlineColor(new Color32(17, 2, 109, 255));
                    _useButtonText.text = _message.itemMenuMessage.GetMessage(2103);
                    break;
                case ButtonType.EquipAttach:
                    _useButton.SetUVPixel(584, 400, 56, 48);
                    _useButton.SetNinePatchBorder(24, 0, 24, 0);
                    _useButtonText.SetOutlineColor(new Color32(180, 68, 1, 255));
                    _useButtonText.text = _message.itemMenuMessage.GetMessage(2104);
                    break;
                case ButtonType.EquipDetach:
                    _useButton.SetUVPixel(640, 400, 56, 48);
                    _useButton.SetNinePatchBorder(24, 0, 24, 0);
                    _useButtonText.SetOutlineColor(new Color32(17, 2, 109, 255));
                    _useButtonText.text = _message.itemMenuMessage.GetMessage(2105);
                    break;
                case ButtonType.TradeIn:
                    _useButton.SetUVPixel(584, 400, 56, 48);
                    _useButton.SetNinePatchBorder(24, 0, 24, 0);
                    _useButtonText.SetOutlineColor(new Color32(180, 68, 1, 255));
                    _useButtonText.text = _message.itemMenuMessage.GetMessage(2106);
                    break;
                case ButtonType.Detail:
                    _useButton.SetUVPixel(584, 400, 56, 48);
                    _useButton.SetNinePatchBorder(24, 0, 24, 0);
                    _useButtonText.SetOutlineColor(new Color32(180, 68, 1, 255));
                    _useButtonText.text = _message.itemMenuMessage.GetMessage(2107);
                    break;
            }

            _buttonType = type;
        }

        public void SetIcon()
        {
            // The icon type is always derived from CommandEffectType.Fish, whatever item this row
            // shows.
            int iconType = LegacyUIUtil.GetItemIconByCommandEffectType(CommandEffectType.Fish);
            bool isSuccess = LegacyUIUtil.SetItemIcon((ItemIconType)iconType, _iconImage);
            // The icon is hidden whenever SetItemIcon reports failure, so no stale or empty icon
            // stays visible.
            _iconImage.SetActive(isSuccess);
        }

        public ButtonType GetButtonType()
        {
            return _buttonType;
        }

        public LegacyUIRawImage GetUseButtonImage()
        {
            return _useButton;
        }
    }
}
