/*
 * Builds and fills one row of a chat-style message list: either a nine-patch speech bubble with
 * text or a stamp image loaded asynchronously, plus optional name, system-notice and time labels.
 * The visibility flags decide which child objects exist. They must be set before CreateObjects
 * builds the children or Duplicate rebinds them from an existing hierarchy, and both methods walk
 * the children in the same order. SetItemData then sizes and positions the row from character and
 * line counts carried in the data, and picks the side and bubble texture region by sender type.
 * Update polls a pending stamp load and applies the texture once it is ready.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Briletro
{
    /// <summary>
    /// UIMessageBoardItemの表示生成を行うUIObject。
    /// </summary>
    public class LegacyUIMessageBoardItem : LegacyUITableViewItemBase
    {
        /// <summary>
        /// Default row width and bubble height; Height is also the pixel height of the bubble's
        /// texture region.
        /// </summary>
        public const int Width = 360;
        public const int Height = 40;
        /// <summary>
        /// Row height used for a stamp row, 22 pixels taller than the 128-pixel stamp image.
        /// </summary>
        public const int StampLineHeight = 150;

        // 画像の大きさ
        private const int StampImageWidth = 128;
        private const int StampImageHeight = 128;

        // 文字とフレームの余白
        private const int FrameWidth = 14;
        /// <summary>
        /// Smallest bubble width. A one-character message computes 11 + 28 = 39 and is widened to
        /// 48.
        /// </summary>
        private const int MinWidth = 48;

        private UIResourceManager _uiResourceManager;
        /// <summary>
        /// Stamp load still waiting for its texture. It is null when nothing is pending, and then
        /// Update does nothing.
        /// </summary>
        private IResource _loadingResource;
        private LegacyUIRawImage _messageBaseImage;
        private CustomText _messageText;
        private CustomText _nameText;
        private LegacyUIRawImage _systemBaseImage;
        private CustomText _systemText;
        private LegacyUIRawImage _stampImage;
        private CustomText _talkDateText;

        /// <summary>
        /// Read by CreateObjects and Duplicate to decide whether each optional child exists.
        /// SetItemData touches a child only when its flag is set, so the flags must not change
        /// after the children are built.
        /// </summary>
        private bool _visibleName;
        private bool _visibleSystem;
        private bool _visibleTalkDate;

        public LegacyUIMessageBoardItem(UIResourceManager uiResourceManager)
        {
            _uiResourceManager = uiResourceManager;
        }

        /// <summary>
        /// Anchors the row to the top center of the parent; SetItemData re-anchors it for each
        /// sender type.
        /// </summary>
        public LegacyUIMessageBoardItem(RectTransform parent, UIResourceManager uiResourceManager) : base(parent)
        {
            _uiResourceManager = uiResourceManager;
            rectTransform.SetAnchor(RectTransformAnchor.TopCenter);
        }

        /// <summary>
        /// Creates the children under this row in a fixed order: bubble, stamp, optional system
        /// base, message text, optional name, optional system text, optional time. Duplicate reads
        /// children back by index in that same order, so the two methods must change together.
        /// </summary>
        public void CreateObjects(LegacyUICreator uiCreator)
        {
            UnityEngine.Object texMessage = UIResource.getResource(UIPreset.GetCommonTexture());

            _messageBaseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _messageBaseImage.SetParent(rectTransform);
            _messageBaseImage.SetImage(texMessage);
            // Takes a 56 by 40 pixel region of the shared texture as the bubble. The nine-patch
            // borders keep its corners fixed while SetItemData stretches the bubble to fit the
            // message.
            _messageBaseImage.SetUVPixel(872, 120, 56, Height);
            _messageBaseImage.SetNinePatchBorder(24, 20, 24, 20);

            _stampImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
            _stampImage.SetParent(rectTransform);
            _stampImage.SetAnchor(RectTransformAnchor.Center);
            _stampImage.SetSize(StampImageWidth, StampImageHeight);

            if (_visibleSystem)
            {
                _systemBaseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
                _systemBaseImage.SetAnchor(RectTransformAnchor.Center);
                _systemBaseImage.SetParent(rectTransform);
                _systemBaseImage.SetImage(texMessage);
                // The system notice uses a different 56-pixel-wide region of the same texture,
                // with borders on only two sides.
                _systemBaseImage.SetUVPixel(872, 80, 56, Height);
                _systemBaseImage.SetNinePatchBorder(24, 0, 24, 0);
                _systemBaseImage.SetSize(136, 40);
            }

            _messageText = uiCreator.CreateClipRectText();
            _messageText.rectTransform.SetAnchor(RectTransformAnchor.Left);
            _messageText.alignment = TextAnchor.UpperLeft;
            _messageText.color = UIGlobal.NORMAL_TEXT_COLOR_BLACK;
            _messageText.transform.SetParent(rectTransform, false);
            _messageText.SetFontSize(22);
            _messageText.rectTransform.sizeDelta = new Vector2(0, 22);
            // The x offset of FrameWidth starts the text 14 pixels in. SetItemData replaces the
            // height with the line count times 22.
            _messageText.rectTransform.anchoredPosition = new Vector2(FrameWidth, 0);

            if (_visibleName)
            {
                _nameText = uiCreator.CreateClipRectText();
                _nameText.rectTransform.SetAnchor(RectTransformAnchor.Center);
                _nameText.alignment = TextAnchor.MiddleCenter;
                _nameText.transform.SetParent(rectTransform, false);
                _nameText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
                _nameText.SetFontSize(20);
                _nameText.rectTransform.sizeDelta = new Vector2(0, 20);
            }

            if (_visibleSystem)
            {
                _systemText = uiCreator.CreateClipRectText();
                _systemText.rectTransform.SetAnchor(RectTransformAnchor.Center);
                _systemText.alignment = TextAnchor.MiddleCenter;
                _systemText.transform.SetParent(rectTransform, false);
                _systemText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
                _systemText.SetFontSize(22);
                _systemText.rectTransform.sizeDelta = new Vector2(0, 22);
            }

            if (_visibleTalkDate)
            {
                _talkDateText = uiCreator.CreateClipRectText();
                _talkDateText.rectTransform.SetAnchor(RectTransformAnchor.Center);
                _talkDateText.alignment = TextAnchor.MiddleCenter;
                _talkDateText.transform.SetParent(rectTransform, false);
                _talkDateText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
                _talkDateText.SetFontSize(20);
                // Fixed 60 by 20 box. SetItemData uses these sizes to place the label just outside
                // the bubble.
                _talkDateText.rectTransform.sizeDelta = new Vector2(60, 20);
            }

            SetSize(Width, Height);
            LocateObjects();
        }

        /// <summary>
        /// Rebinds this wrapper to an existing copy of a row hierarchy instead of creating
        /// children. The visibility flags must match those used to build the copy's source, or the
        /// running child index i picks the wrong objects.
        /// </summary>
        public void Duplicate(RectTransform parent, GameObject res)
        {
            _parent = parent;
            gameObject = res;
            rectTransform = res.GetComponent<RectTransform>();
            rectTransform.SetParent(parent, false);

            int i = 0;
            Transform objectRoot = res.transform;
            _messageBaseImage = new LegacyUIRawImage((objectRoot.GetChild(i++)).GetComponent<RawImage>());
            _stampImage = new LegacyUIRawImage((objectRoot.GetChild(i++)).GetComponent<RawImage>());

            if (_visibleSystem)
            {
                _systemBaseImage = new LegacyUIRawImage((objectRoot.GetChild(i++)).GetComponent<RawImage>());
            }

            _messageText = (objectRoot.GetChild(i++)).GetComponent<CustomText>();

            if (_visibleName)
            {
                _nameText = (objectRoot.GetChild(i++)).GetComponent<CustomText>();
            }
            
            if (_visibleSystem)
            {
                _systemText = (objectRoot.GetChild(i++)).GetComponent<CustomText>();
            }

            if (_visibleTalkDate)
            {
                _talkDateText = (objectRoot.GetChild(i++)).GetComponent<CustomText>();
            }
        }

        public void SetVisibleName(bool b)
        {
            _visibleName = b;
        }

        /// <summary>
        /// Controls the system-notice base image and text (_visibleSystem). The time label is
        /// controlled by SetVisibleTalkDate.
        /// </summary>
        public void SetVisibleDate(bool b)
        {
            _visibleSystem = b;
        }

        public void SetVisibleTalkDate(bool b)
        {
            _visibleTalkDate = b;
        }

        /// <summary>
        /// Fills and lays out the row for one message. All sizes come from counts in data, using 22
        /// pixels per line and 11 pixels per counted character.
        /// </summary>
        public void SetItemData(UIMessageBoardItemData data)
        {
            _messageText.text = data.message;

            if (_visibleName)
            {
                _nameText.text = data.title;
            }
            if (_visibleSystem)
            {
                // The system label gets the same message text as the bubble. The sender-type
                // switch below decides which of the two stays visible.
                _systemText.text = data.message;
            }
            if (_visibleTalkDate)
            {
                _talkDateText.text = TextUtil.GetTimeStringHM(data.msgDate.Hour, data.msgDate.Minute);
            }

            // A nonzero stampId replaces the bubble and its text with the stamp image.
            bool isStamp = (data.stampId != 0);
            _stampImage.SetActive(isStamp);
            _messageBaseImage.SetActive(!isStamp);
            _messageText.SetActive(!isStamp);

            // Example: titleCount 4 gives (4 + 2) * 22 * 0.5 = 66 pixels wide. titleLineCount 1
            // gives 22 pixels high, which is added to the height of non-stamp rows.
            float nameWidth = (data.titleCount + 2) * 22 * 0.5f;
            float nameHeight = data.titleLineCount * 22;

            float ySize;
            if (isStamp)
            {
                // ySize is the bubble height used by the layout below. For stamps it is 128, while
                // the row itself is 128 by 150.
                ySize = StampImageWidth;
                SetSize(StampImageWidth, StampLineHeight);
                _loadingResource = _uiResourceManager.startLoading(data.stampName);
                // A resource that is already loaded is applied now. Otherwise the stamp is cleared
                // so the previous data's image does not show, and Update applies the texture once
                // it is ready.
                if (_loadingResource != null && _loadingResource.IsReady())
                {
                    SetImage();
                }
                else
                {
                    _stampImage.SetImage(null);
                }
            }
            else
            {
                // Example: messageCount 10 gives 10 * 11 + 28 = 138 pixels. messageCount 0 gives
                // 28, which is raised to MinWidth 48.
                float width = data.messageCount * 22 * 0.5f + FrameWidth * 2;
                if (MinWidth > width)
                {
                    width = MinWidth;
                }

                // Example: 2 lines give a 44-pixel text box and a 62-pixel bubble (18 pixels of
                // padding). With a one-line name the row becomes 84 pixels high.
                float height = data.messageLineCount * 22;
                _messageText.rectTransform.sizeDelta = new Vector2(0, height);
                ySize = height + 18;
                SetSize(width, ySize + nameHeight);

                // Drops any stamp load left from earlier data, so Update cannot later put that
                // stamp on this text row.
                _loadingResource = null;
            }

            switch (data.senderType)
            {
                // Own messages are anchored right and shifted left by half the row width. The name
                // is aligned to the bubble's right edge and the time is placed to its left.
                case UIMessageBoardItemData.SenderType.My:
                    rectTransform.SetAnchor(RectTransformAnchor.Right);
                    SetPosition(-GetSize().x * 0.5f, data.posY);
                    _messageBaseImage.SetUVPixel(872, 120, 56, Height);
                    _messageBaseImage.SetSize(GetSize().x, ySize);
                    if (_visibleName)
                    {
                        if (data.titleCount < 1)
                        {
                            _nameText.SetActive(false);
                        }
                        else
                        {
                            _nameText.SetActive(true);
                            _nameText.rectTransform.sizeDelta = new Vector2(nameWidth, nameHeight);
                            // Aligns the name's right edge with the bubble's right edge and sets
                            // it just above the bubble. For a 138 by 62 bubble and a 66 by 22
                            // name, x = 69 - 33 = 36 and y = 31 + 11 = 42.
                            _nameText.rectTransform.anchoredPosition = new Vector2(
                                _messageBaseImage.GetSize().x * 0.5f - (_nameText.GetWidth() * 0.5f),
                                ySize * 0.5f + (_nameText.GetHeight() * 0.5f));
                        }
                    }
                    if (_visibleSystem)
                    {
                        _systemBaseImage.SetActive(false);
                        _systemText.SetActive(false);
                    }
                    if (_visibleTalkDate)
                    {
                        _talkDateText.SetActive(true);
                        // Places the time just left of the bubble with the bottoms aligned. For a
                        // 138 by 62 bubble, x = -69 - 30 = -99 and y = -31 + 10 = -21.
                        _talkDateText.rectTransform.anchoredPosition = new Vector2(
                            -_messageBaseImage.GetSize().x * 0.5f - _talkDateText.rectTransform.sizeDelta.x * 0.5f,
                            -ySize * 0.5f + _talkDateText.rectTransform.sizeDelta.y * 0.5f);
                    }
                    break;
                // Other senders mirror the own-message layout. The row is shifted right by half
                // its width, uses another bubble texture region, left-aligns the name and puts the
                // time to the right of the bubble.
                case UIMessageBoardItemData.SenderType.Other:
                    rectTransform.SetAnchor(RectTransformAnchor.TopCenter);
                    SetPosition(GetSize().x * 0.5f, data.posY);
                    _messageBaseImage.SetUVPixel(816, 120, 56, Height);
                    _messageBaseImage.SetSize(GetSize().x, ySize);
                    if (_visibleName)
                    {
                        if (data.titleCount < 1)
                        {
                            _nameText.SetActive(false);
                        }
                        else
                        {
                            _nameText.SetActive(true);
                            _nameText.rectTransform.sizeDelta = new Vector2(nameWidth, nameHeight);
                            _nameText.rectTransform.anchoredPosition = new Vector2(
                                -_messageBaseImage.GetSize().x * 0.5f + (_nameText.GetWidth() * 0.5f),
                                ySize * 0.5f + (_nameText.GetHeight() * 0.5f));
                        }
                    }
                    if (_visibleSystem)
                    {
                        _systemBaseImage.SetActive(false);
                        _systemText.SetActive(false);
                    }
                    if (_visibleTalkDate)
                    {
                        _talkDateText.SetActive(true);
                        _talkDateText.rectTransform.anchoredPosition = new Vector2(
                            _messageBaseImage.GetSize().x * 0.5f + _talkDateText.rectTransform.sizeDelta.x * 0.5f,
                            -ySize * 0.5f + _talkDateText.rectTransform.sizeDelta.y * 0.5f);
                    }
                    break;
                // System rows hide the bubble, text and name. The notice is shown only when the
                // system children exist, and the row is centered horizontally at posY.
                case UIMessageBoardItemData.SenderType.System:
                    _messageBaseImage.SetActive(false);
                    _messageText.SetActive(false);

                    if (_visibleName)
                    {
                        _nameText.SetActive(false);
                    }
                    if (_visibleSystem)
                    {
                        _systemBaseImage.SetActive(true);
                        _systemText.SetActive(true);
                        // Width grows with the message's byte count from
                        // CharCode.GetStringLengthByte: 10 bytes give (10 + 3) * 11 = 143 pixels.
                        // The height stays fixed at 40.
                        _systemBaseImage.SetSize(
                            (CharCode.GetStringLengthByte(data.message) + 3) * 22 * 0.5f,
                            40);
                        rectTransform.SetAnchor(RectTransformAnchor.Top);
                        SetPosition(0, data.posY);
                    }
                    if (_visibleTalkDate)
                    {
                        _talkDateText.SetActive(false);
                    }

                    SetPosition(0, data.posY);
                    break;
            }
        }

        /// <summary>
        /// Must be called repeatedly while a stamp is pending. It does nothing once SetImage has
        /// cleared _loadingResource.
        /// </summary>
        public void Update()
        {
            if (_loadingResource != null && _loadingResource.IsReady())
            {
                SetImage();
            }
        }

        private void LocateObjects()
        {

        }

        /// <summary>
        /// Applies the loaded texture, shows the stamp and clears the pending load, so each load is
        /// applied once.
        /// </summary>
        private void SetImage()
        {
            _stampImage.SetImage(_loadingResource.GetResource());
            _stampImage.SetActive(true);
            _loadingResource = null;
        }
    }
}
