/*
 * Draws one row of a ride list: a framed background, a rarity rank, a level number, an equipped
 * mark, a name, an explanation and an optional action button. Either CreateObjects builds the
 * row's child objects from textures, or Duplicate rebinds the fields to the children of a copied
 * row object. In both cases the children sit in a fixed order. SetData then pushes a
 * UIRideListItemData into every visual part. GetPushedType converts a pointer release into which
 * part of the row was hit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro {
    /// <summary>
    /// Table-view row for the ride list. Fields start null and are filled by CreateObjects or by
    /// Duplicate, so SetData and the setters must run only after one of those.
    /// </summary>
    public class UIRideListItem : LegacyUITableViewItemBase {
        /// <summary>
        /// Result of GetPushedType: the action button, the row background, or nothing.
        /// </summary>
        public enum PushedType {
            None,
            Base,
            Button
        }

        /// <summary>
        /// The menu uses Height as the scroll row height. SetSize at the end of CreateObjects
        /// applies 512 x 136 to the row itself.
        /// </summary>
        public const int Width   = 512;
        public const int Height  = 136;

        /// <summary>
        /// Data last bound by SetData. The menu reads its selected, buttonType and dataIndex to
        /// route clicks and find the view that shows a given entry.
        /// </summary>
        public UIRideListItemData itemData;

        private LegacyUIRawImage uiBaseImage        = null;
        private LegacyUIRawImage uiLine             = null;
        private LegacyUIRawImage uiSelectButton     = null;
        private LegacyUIRawImage uiEquipped         = null;
        private NumberRawImage   uiRideLevel        = null;
        private LegacyUIRawImage uiSelectedFrame    = null;
        
        private CustomText       textRideName       = null;
        private CustomText       textExplanation    = null;
        private CustomText       textRideLevel      = null;
        private CustomText       textSelectButton   = null;

        /// <summary>
        /// A field initializer, so both constructors get their own rank widget; CreateObjects or
        /// Duplicate then attaches it to real objects.
        /// </summary>
        private LegacyUILimitBreakRank uiRareRank   = new LegacyUILimitBreakRank(5);

        /// <summary>
        /// Builds the row's root under the given parent, anchored top-left so table views can lay
        /// rows out from the top.
        /// </summary>
        public UIRideListItem(RectTransform parentTransform) : base(parentTransform) {
            rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
        }

        /// <summary>
        /// Used for clones. Duplicate must be called next to set gameObject, rectTransform and
        /// every child field.
        /// </summary>
        public UIRideListItem() {}

        /// <summary>
        /// Children are created in a fixed sequence: base, line, rank widget, button, equipped
        /// mark, level number, selected frame, then the four texts. Duplicate reads children back
        /// by index in this same sequence, so adding or reordering a child here needs the same
        /// change there.
        /// </summary>
        public void CreateObjects(LegacyUICreator uiCreator, FieldMessageResource messageResource) {
            var commonTex      = UIResource.getResource(UIPreset.GetCommonTexture()) as Texture;
            var levelTex       = UIResource.getResource(UIResource.NUM.LOGO_BISHAMON) as Texture2D;
            var rideLevelTex   = UIResource.getResource(UIResource.NUM.TITLE_ILLUST)  as Texture2D;

            uiBaseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            uiBaseImage.SetParent(rectTransform);
            uiBaseImage.SetAnchor(RectTransformAnchor.Center);
            uiBaseImage.SetImage(commonTex);
            // The UV rectangle is given in source pixels. The 24-pixel nine-patch borders keep the
            // corners unstretched when the 56x56 patch fills 512x140.
            uiBaseImage.SetUVPixel(512, 88, 56, 56);
            uiBaseImage.SetNinePatchBorder(24.0f, 24.0f, 24.0f, 24.0f);
            uiBaseImage.SetSize(512, 140);

            uiLine = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            uiLine.SetParent(rectTransform);
            uiLine.SetAnchor(RectTransformAnchor.Center);
            uiLine.SetImage(commonTex);
            uiLine.SetUVPixel(536, 496, 24, 8);
            uiLine.SetNinePatchBorder(8, 0, 8, 0);
            uiLine.SetSize(440, 8);
            // A 440x8 divider stretched from a 24x8 source. Only the 8-pixel left and right caps
            // stay fixed.
            uiLine.SetPosition(24, 17);

            // The rank widget adds its children right after the line. This is why Duplicate hands
            // the running child counter to it.
            uiRareRank.CreateObjects(rectTransform, uiCreator);
            uiRareRank.SetAnchor(RectTransformAnchor.TopLeft);
            uiRareRank.SetPosition(76, -16);

            uiSelectButton = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            uiSelectButton.SetParent(rectTransform);
            uiSelectButton.SetAnchor(RectTransformAnchor.BottomRight);
            uiSelectButton.SetImage(commonTex);
            uiSelectButton.SetUVPixel(584, 400, 56, 48);
            uiSelectButton.SetNinePatchBorder(24, 0, 24, 0);
            uiSelectButton.SetSize(104, 48);
            // Bottom-right anchor, so the negative x and positive y move the button inward from
            // that corner.
            uiSelectButton.SetPosition(-76, 56);

            uiEquipped = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
            uiEquipped.SetParent(rectTransform);
            uiEquipped.SetAnchor(RectTransformAnchor.TopLeft);
            uiEquipped.SetImage(levelTex);
            uiEquipped.SetUVPixel(352, 88, 56, 56);
            uiEquipped.SetSize(56, 56);
            uiEquipped.SetPosition(28, -24);

            uiRideLevel = uiCreator.CreateNumberClipRectRawImage();
            uiRideLevel.rectTransform.SetParent(rectTransform, false);
            uiRideLevel.rectTransform.SetAnchor(RectTransformAnchor.MiddleRight);
            uiRideLevel.texture = rideLevelTex;
            UIResource.setGraphicAlphaSplitMaterial(uiRideLevel.texture, true, uiRideLevel);
            uiRideLevel.SetBaseUV(new Vector2(0, 432));
            uiRideLevel.SetBaseSize(new Vector2(24, 32));
            // Three digits are reserved, so levels up to 999 fit the number image.
            uiRideLevel.SetDigit(3);
            uiRideLevel.SetAnchor(NumberRawImageAnchor.Center);
            uiRideLevel.rectTransform.sizeDelta = new Vector2(48, 32);
            uiRideLevel.rectTransform.anchoredPosition = new Vector2(-45, -34);

            // Same size and anchor as the base. It is created later, so as a later sibling it
            // draws over the base. SetSelected only toggles its visibility.
            uiSelectedFrame = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            uiSelectedFrame.SetParent(rectTransform);
            uiSelectedFrame.SetAnchor(RectTransformAnchor.Center);
            uiSelectedFrame.SetImage(commonTex);
            uiSelectedFrame.SetUVPixel(736, 88, 56, 56);
            uiSelectedFrame.SetNinePatchBorder(24, 24, 24, 24);
            uiSelectedFrame.SetSize(512, 140);

            textRideName  = uiCreator.CreateClipRectText();
            textRideName.transform.SetParent(this.rectTransform, false);
            textRideName.rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
            textRideName.alignment = TextAnchor.UpperLeft;
            textRideName.color     = UIPreset.GetNormalTextColor();
            textRideName.SetFontSize(22);

            Vector2 rtextRideName = new Vector2(264, 22);
            textRideName.rectTransform.sizeDelta = rtextRideName;
            // Adding half the size turns the desired left/top offsets into a centre position:
            // 64+132=196 and -25-11=-36.
            textRideName.rectTransform.anchoredPosition = new Vector2(64+rtextRideName.x*0.5f, -25-rtextRideName.y*0.5f);

            textExplanation = uiCreator.CreateClipRectText();
            textExplanation.transform.SetParent(this.rectTransform, false);
            textExplanation.rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
            textExplanation.alignment = TextAnchor.UpperLeft;
            textExplanation.color     = UIPreset.GetNormalTextColor();
            textExplanation.SetFontSize(22);

            Vector2 rtextExplanation = new Vector2(286, 66);
            textExplanation.rectTransform.sizeDelta = rtextExplanation;
            // Same conversion: 19+143=162 horizontally and -55-33=-88 vertically, so the 286x66
            // box starts 19 from the left and 55 below the top.
            textExplanation.rectTransform.anchoredPosition = new Vector2(19+rtextExplanation.x*0.5f, -55-rtextExplanation.y*0.5f);

            textRideLevel = uiCreator.CreateClipRectText();
            textRideLevel.transform.SetParent(this.rectTransform, false);
            textRideLevel.rectTransform.SetAnchor(RectTransformAnchor.MiddleRight);
            textRideLevel.alignment = TextAnchor.MiddleRight;
            textRideLevel.color     = new Color32(49, 49, 49, 255);
            textRideLevel.SetFontSize(22);
            // This label text is set once here and not in SetData. Rows made by Duplicate keep it
            // because they are copies of this object.
            textRideLevel.text      = messageResource.rideMessage.GetMessage(103);
            textRideLevel.rectTransform.sizeDelta = new Vector2(22, 22);
            textRideLevel.rectTransform.anchoredPosition = new Vector2(-75, -36);
            
            Vector2 rtextSelectButton = new Vector2(66, 22);
            textSelectButton = uiCreator.CreateClipRectText();
            textSelectButton.transform.SetParent(this.rectTransform, false);
            textSelectButton.rectTransform.SetAnchor(RectTransformAnchor.BottomRight);
            textSelectButton.alignment = TextAnchor.MiddleCenter;
            textSelectButton.color     = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            textSelectButton.SetOutlineEnabled(true);
            textSelectButton.SetFontSize(22);
            textSelectButton.rectTransform.sizeDelta = rtextSelectButton;
            // Measured from the bottom-right anchor: -44-33=-77 and 47+11=58, which lays the label
            // over the select button.
            textSelectButton.rectTransform.anchoredPosition = new Vector2(-44-rtextSelectButton.x*0.5f, 47+rtextSelectButton.y*0.5f);

            SetSize(512, 136);
        }

        /// <summary>
        /// Takes an instantiated copy of a row built by CreateObjects and rebinds every field to
        /// its children by position. The counter must advance in exactly the creation order, or
        /// fields bind to the wrong child and GetComponent may find no component.
        /// </summary>
        public void Duplicate(RectTransform parentTransform, GameObject baseObject) {
            _parent             = parentTransform;
            gameObject          = baseObject;
            rectTransform       = gameObject.GetComponent<RectTransform>();
            rectTransform.SetParent(_parent, false);
            int cnt             = 0;
            var t               = gameObject.transform;
            uiBaseImage         = new LegacyUIRawImage((t.GetChild(cnt++).GetComponent<RawImage>()));
            uiLine              = new LegacyUIRawImage((t.GetChild(cnt++).GetComponent<RawImage>()));
                                  // The rank widget receives the counter by reference, so it can
                                  // take its own children and leave cnt on the select button.
                                  uiRareRank.Duplicate(t, ref cnt);
            uiSelectButton      = new LegacyUIRawImage((t.GetChild(cnt++).GetComponent<RawImage>()));
            uiEquipped          = new LegacyUIRawImage((t.GetChild(cnt++).GetComponent<RawImage>()));
            uiRideLevel         = t.GetChild(cnt++).GetComponent<NumberRawImage>();
            uiSelectedFrame     = new LegacyUIRawImage((t.GetChild(cnt++).GetComponent<RawImage>()));
            textRideName        = t.GetChild(cnt++).GetComponent<CustomText>();
            textExplanation     = t.GetChild(cnt++).GetComponent<CustomText>();
            textRideLevel       = t.GetChild(cnt++).GetComponent<CustomText>();
            textSelectButton    = t.GetChild(cnt++).GetComponent<CustomText>();
        }

        /// <summary>
        /// Rows are reused for different entries, so every visual state is reset here from the data
        /// instead of relying on earlier state. A row without the ride is grayed out and gets level
        /// 0, which hides the level display.
        /// </summary>
        public void SetData(UIRideListItemData inItemData, FieldMessageResource messageResource) {
            itemData = inItemData;

            SetSelected(itemData.selected);
            SetGrayout(!itemData.hasRide);

            SetButtonType(messageResource);
            SetEquipped(itemData.equipped);
            // Rank is applied whether or not the ride is owned; only the level depends on hasRide.
            SetRareRank(itemData.rideGrowth.rank, itemData.rideGrowth.maxRank);

            if (itemData.hasRide) {
                SetLevel(itemData.rideGrowth.level, itemData.rideGrowth.maxLevel);
            } else {
                SetLevel(0, 0);
            }

            textRideName.text    = itemData.rideCharaData.name;
            textExplanation.text = itemData.rideCharaData.explanation;
        }

        /// <summary>
        /// Shows or hides only the frame. The selection flag itself lives in the data and is
        /// managed by the menu.
        /// </summary>
        public void SetSelected(bool b) {
            uiSelectedFrame.SetActive(b);
        }

        /// <summary>
        /// Tints only the background image. Opaque white restores the texture's own colours.
        /// </summary>
        public void SetGrayout(bool b) {
            if (b) {
                uiBaseImage.SetColor(UIGlobal.GRAYOUT_COLOR);
            } else {
                uiBaseImage.SetColor(new Color32 (255, 255, 255, 255));            
            }
        }

        public void SetRareRank(int rareRank, int maxRareRank) {
            uiRareRank.SetRareRank(rareRank, maxRareRank);
        }

        /// <summary>
        /// Picks sprite, label and outline colour from the data's button type. Now uses the 640
        /// source column and its own outline colour. Select, Change and Open share the 584 sprite
        /// and the same outline, and differ only in message. None hides the button, and any other
        /// listed type shows it.
        /// </summary>
        private void SetButtonType(FieldMessageResource messageResource) {
            bool active = true;

            switch (itemData.buttonType) {
                case UIRideListItemData.ButtonType.None:
                    active = false;
                    break;

                case UIRideListItemData.ButtonType.Now:
                    // UV and border are set again in each case because a reused row may still
                    // carry the sprite of its previous type.
                    uiSelectButton.SetUVPixel(640, 400, 56, 48);
                    uiSelectButton.SetNinePatchBorder(24, 0, 24, 0);
                    textSelectButton.text = messageResource.rideMessage.GetMessage(104);
                    textSelectButton.SetOutlineColor(new Color32 (0x11, 0x02, 0x6D, 0xFF));
                    break;

                case UIRideListItemData.ButtonType.Select:
                    uiSelectButton.SetUVPixel(584, 400, 56, 48);
                    uiSelectButton.SetNinePatchBorder(24, 0, 24, 0);
                    textSelectButton.text = messageResource.rideMessage.GetMessage(105);
                    textSelectButton.SetOutlineColor(new Color32 (0xB4, 0x44, 0x01, 0xFF));
                    break;

                case UIRideListItemData.ButtonType.Change:
                    uiSelectButton.SetUVPixel(584, 400, 56, 48);
                    uiSelectButton.SetNinePatchBorder(24, 0, 24, 0);
                    textSelectButton.text = messageResource.rideMessage.GetMessage(106);
                    textSelectButton.SetOutlineColor(new Color32 (0xB4, 0x44, 0x01, 0xFF));
                    break;

                case UIRideListItemData.ButtonType.Open:
                    uiSelectButton.SetUVPixel(584, 400, 56, 48);
                    uiSelectButton.SetNinePatchBorder(24, 0, 24, 0);
                    textSelectButton.text = messageResource.rideMessage.GetMessage(107);
                    textSelectButton.SetOutlineColor(new Color32 (0xB4, 0x44, 0x01, 0xFF));
                    break;
            }

            // Image and label are toggled together, so GetPushedType, which checks the image,
            // never reports a hit on a hidden button.
            uiSelectButton.SetActive(active);
            textSelectButton.SetActive(active);
        }

        public void SetEquipped(bool b) {
            uiEquipped.SetActive(b);
        }

        /// <summary>
        /// Zero or negative hides both the number and its label. Otherwise the base UV row selects
        /// the digit style. For example, level 10 of maxLevel 10 uses row 464, and level 5 of 10
        /// uses row 432. SetData passes (0, 0) for unowned rides, which takes the hidden branch.
        /// </summary>
        public void SetLevel(int level, int maxLevel) {
            if (level <= 0) {
                uiRideLevel.SetActive(false);
                textRideLevel.SetActive(false);
            } else {
                if (level >= maxLevel) {
                    uiRideLevel.SetBaseUV(new Vector2(0, 464));
                } else {
                    uiRideLevel.SetBaseUV(new Vector2(0, 432));
                }
                uiRideLevel.SetValue(level);
                uiRideLevel.SetActive(true);
                textRideLevel.SetActive(true);
            }
        }

        /// <summary>
        /// The button lies inside the background rectangle, so it is tested first. A release on it
        /// reports Button and not Base. The event's press camera is used for the
        /// screen-to-rectangle test.
        /// </summary>
        public PushedType GetPushedType(PointerEventData e) {
            if (uiSelectButton.IsActive()) {
                if (RectTransformExtension.RectangleContainsScreenPoint(uiSelectButton.GetRectTransform(), e.position, e.pressEventCamera)) {
                    return PushedType.Button;
                }
            }
            // Any release inside the background that missed the active button counts as a press on
            // the row itself.
            if (RectTransformExtension.RectangleContainsScreenPoint(uiBaseImage.GetRectTransform(), e.position, e.pressEventCamera)) {
                return PushedType.Base;
            }
            return PushedType.None;
        }
    }
} // Briletro
