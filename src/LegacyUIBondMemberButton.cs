/*
 * Builds and drives one row of a bond member list: a 448x136 item with a base frame, divider line,
 * name, ID and mood texts, an applicant comment, a leader badge, a last-login badge, a selection
 * frame and up to two action buttons. The constructor allocates the two button slots and then
 * CreateObjects builds every visual element. SetBondMemberData fills the texts from a
 * UIBondMemberListData and maps the list type to a ButtonType. SetButtonType turns that type into
 * texture regions, outline colours, labels and reported flags on slot 0, and also on slot 1 for
 * applicants. GetPushedButtonFlag hit-tests the enabled buttons before the row itself, and Destroy
 * releases the images and buttons and clears the references.
 */
namespace Briletro
{
    using System;
    using UnityEngine;

    /// <summary>
    /// レガシーUI絆用メンバーボタン
    /// </summary>
    public class LegacyUIBondMemberButton : LegacyUITableViewItemBase
    {
        /// <summary>
        /// Row size. CreateObjects sizes the base and selection frames to Height + 4 = 140, and its
        /// final SetSize call brings the base frame back to 448x136.
        /// </summary>
        public const int Width = 448;
        public const int Height = 136;
        /// <summary>
        /// Slot 0 holds the primary action. Slot 1 is only enabled for ListApplicant.
        /// </summary>
        private const int MAX_BUTTON_COUNT = 2;
        private FieldMessageResource message;                              // 固定メッセージ
        /// <summary>
        /// Starts as None and records the last applied type, so SetButtonType can skip setup that
        /// is already in place.
        /// </summary>
        private LegacyUIBondMemberButton.ButtonType buttonType;         // ボタンタイプ
        private LegacyUIBondMemberButton.ButtonData[] button;

        private LegacyUIRawImage baseImage;                                // ベース画像
        private LegacyUIRawImage lineImage;                                // 線
        private CustomText nameText;                                     // 名前
        private CustomText idText;                                       // ID
        private CustomText moodMsgText;                                    // ムードメッセージ
        private CustomText applyComment;                                 // 申請コメント
        private LegacyUIRawImage lastLoginImage;                           // 最終ログイン
        private LegacyUIRawImage roleImage;                                // 役職
        /// <summary>
        /// Stays null until SetBondMemberData runs. The Talk setup reads isFriend from it, so that
        /// type needs data set first.
        /// </summary>
        private UIBondMemberListData bondMemberData;                      // 絆メンバーリストデータ
        private LegacyUIRawImage selectedImage;                            // 選択中枠

        /// <summary>
        /// 押されたボタンの種類
        /// </summary>
        public enum PushedButtonFlagType
        {
            None,
            Action,
            /// <summary>
            /// Decide is an alias of Action with the same value 1, so comparing against either
            /// matches the same flag. Cancel is 2 and Base is 3.
            /// </summary>
            Decide = Action,
            Cancel,
            Base,
        }

        /// <summary>
        /// ボタンの種類
        /// </summary>
        public enum ButtonType
        {
            /// <summary>
            /// Under None and ListMember, SetButtonType leaves both button slots disabled.
            /// </summary>
            None,
            AppointLeader,
            DismissalLeader,
            RemoveMember,
            ListMember,
            Talk,
            ListApplicant,
        }

        /// <summary>
        /// ボタンデータ
        /// </summary>
        private class ButtonData
        {
            /// <summary>
            /// Pairs a nine-patch button image with a centred label, and tracks whether it is shown
            /// and which flag a hit on it reports.
            /// </summary>
            private CustomText text = null;
            private LegacyUIRawImage button = null;
            private bool enable = false;
            private PushedButtonFlagType type = PushedButtonFlagType.None;

            public ButtonData()
            {
                text = null;
                button = null;
                enable = false;
                type = PushedButtonFlagType.None;
            }

            /// <summary>
            /// Each part is built only while its field is null, so a repeated call keeps the
            /// existing objects. The button must come first because the text is parented to its
            /// RectTransform. Both start hidden to match enable = false.
            /// </summary>
            public void Create(LegacyUICreator _creator, Transform _parent, UnityEngine.Object _tex)
            {
                if (button == null)
                {
                    button = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, _creator);
                    button.SetParent(_parent);
                    button.SetAnchor(RectTransformAnchor.MiddleCenter);
                    button.SetImage(_tex);
                    button.SetActive(false);
                }

                if (text == null)
                {
                    text = _creator.CreateClipRectText();
                    text.transform.SetParent(button.GetRectTransform(), false);
                    text.rectTransform.SetAnchor(RectTransformAnchor.Center);
                    text.alignment = TextAnchor.MiddleCenter;
                    text.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
                    text.SetOutlineEnabled(true);
                    text.SetFontSize(22);
                    // 66x22 leaves room for about three glyphs at the font size of 22 set just
                    // above.
                    Vector2 sizeDelta = new Vector2(22 * 3, 22);
                    text.rectTransform.sizeDelta = sizeDelta;
                    text.SetActive(false);
                }
            }

            public void SetSize(int _width, int _height)
            {
                if (button != null)
                {
                    button.SetSize(_width, _height);
                }
            }

            public void SetPosition(int _x, int _y)
            {
                if (button != null)
                {
                    button.SetPosition(_x, _y);
                }
            }

            public void SetPushedButtonFlagType(PushedButtonFlagType _type)
            {
                type = _type;
            }

            public PushedButtonFlagType GetPushedButtonFlagType()
            {
                return type;
            }

            /// <summary>
            /// Clearing the field turns the later null-checked calls (SetSize, SetPosition,
            /// SetUVPixel, SetNinePatchBorder, GetRectTransForm) into no-ops.
            /// </summary>
            public void Destroy()
            {
                if (button != null)
                {
                    button.Destroy();
                    button = null;
                }
            }

            public bool IsEnable()
            {
                return enable;
            }

            /// <summary>
            /// Visibility changes only when the value differs, which keeps enable in step with the
            /// active state of both parts. Button and text are used without null checks, so Create
            /// must have run.
            /// </summary>
            public void SetEnable(bool _enable)
            {
                if (enable != _enable)
                {
                    button.SetActive(_enable);
                    text.SetActive(_enable);
                    enable = _enable;
                }
            }

            /// <summary>
            /// Returns null before Create or after Destroy.
            /// </summary>
            public RectTransform GetRectTransForm()
            {
                if (button != null)
                {
                    return button.GetRectTransform();
                }

                return null;
            }

            public void SetUVPixel(int _x, int _y, int _width, int _height)
            {
                if (button != null)
                {
                    button.SetUVPixel(_x, _y, _width, _height);
                }
            }

            /// <summary>
            /// The order is left, top, right, bottom. With a 56-pixel-wide source region and
            /// 24-pixel left and right caps, only the middle 8 pixels stretch when the button is
            /// widened to 104.
            /// </summary>
            public void SetNinePatchBorder(float _l, float _t, float _r, float _b)
            {
                if (button != null)
                {
                    button.SetNinePatchBorder(_l, _t, _r, _b);
                }
            }

            public void SetOutlineColor(Color32 _color)
            {
                if (text != null)
                {
                    text.SetOutlineColor(_color);
                }
            }

            public void SetText(string _text)
            {
                if (text != null)
                {
                    text.text = _text;
                }
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LegacyUIBondMemberButton(UICanvas _uiCanvas, RectTransform _parent, FieldMessageResource _message, LegacyUICreator _uiCreator) : base(_parent)
        {
            // The slot array must exist before CreateObjects, which loops over button.Length to
            // fill it.
            message = _message;
            button = new ButtonData[MAX_BUTTON_COUNT];
            buttonType = ButtonType.None;
            // A top-left anchor means the owning list positions each row from its top-left corner.
            rectTransform.SetAnchor(RectTransformAnchor.TopLeft);

            // CreateObjects ends with SetSize(Width, Height), so the row starts out 448x136.
            CreateObjects(_uiCreator);
        }

        /// <summary>
        /// サイズを設定
        /// </summary>
        public override void SetSize(float _width, float _height)
        {
            // Only the base frame follows the item size. The line, the selection frame and the
            // buttons keep the fixed sizes set in CreateObjects.
            base.SetSize(_width, _height);
            baseImage.SetSize(_width, _height);
        }

        /// <summary>
        /// 絆メンバーデータの設定
        /// </summary>
        public void SetBondMemberData(UIBondMemberListData _data, LegacyUIBondMemberList.ListType _type)
        {
            // _data must be non-null. Storing it lets GetBondMemberData and the Talk setup read it
            // later.
            bondMemberData = _data;

            // The player id is stored as the item tag, so the row can be matched back to a member
            // by id.
            tag = _data.playerId;

            nameText.text = _data.name;
            SetIdText(_data.playerId);
            SetMoodMsgText(_data.moodMsg);
            SetRole(_data.role);
            SetLastLoginTime(_data.logOutMinute);
            // The applicant comment comes from the same moodMsg string. It is shown either in full
            // in moodMsgText or cut down in applyComment, depending on the list type below.
            SetApplyComment(_data.moodMsg);

            // Every listed type except ListApplicant shows the last-login badge and mood text.
            // Applicants instead see the comment box, which sits in the same place. A type not
            // listed here leaves the button setup and these visibilities as they were.
            switch (_type)
            {
                case LegacyUIBondMemberList.ListType.AppointLeader:     SetButtonType(ButtonType.AppointLeader);    lastLoginImage.SetActive(true);   moodMsgText.SetActive(true);  applyComment.SetActive(false);  break;
                case LegacyUIBondMemberList.ListType.DismissalLeader:   SetButtonType(ButtonType.DismissalLeader);  lastLoginImage.SetActive(true);   moodMsgText.SetActive(true);  applyComment.SetActive(false);  break;
                case LegacyUIBondMemberList.ListType.RemoveMember:      SetButtonType(ButtonType.RemoveMember);     lastLoginImage.SetActive(true);   moodMsgText.SetActive(true);  applyComment.SetActive(false);  break;
                case LegacyUIBondMemberList.ListType.ListMember:        SetButtonType(ButtonType.ListMember);       lastLoginImage.SetActive(true);   moodMsgText.SetActive(true);  applyComment.SetActive(false);  break;
                // The friend member list maps to the Talk button rather than to a list type of the
                // same name.
                case LegacyUIBondMemberList.ListType.ListFriendMember:  SetButtonType(ButtonType.Talk);             lastLoginImage.SetActive(true);   moodMsgText.SetActive(true);  applyComment.SetActive(false);  break;
                case LegacyUIBondMemberList.ListType.ListApplicant:     SetButtonType(ButtonType.ListApplicant);    lastLoginImage.SetActive(false);  moodMsgText.SetActive(false); applyComment.SetActive(true); break;
            }
        }

        /// <summary>
        /// 役職画像の設定
        /// </summary>
        public void SetRole(BondRoleCategory role)
        {
            // Only a Leader gets the badge. Every other role hides it.
            if (role == BondRoleCategory.Leader)
            {
                roleImage.SetActive(true);
            }
            else
            {
                roleImage.SetActive(false);
            }
        }

        /// <summary>
        /// 選択中枠表示の設定
        /// </summary>
        public void SetSelected(bool b)
        {
            // The selection frame is the only element this toggles; CreateObjects creates it
            // hidden.
            selectedImage.SetActive(b);
        }

        /// <summary>
        /// 押されているボタンを取得
        /// </summary>
        public PushedButtonFlagType GetPushedButtonFlag(UnityEngine.EventSystems.PointerEventData e)
        {
            // ボタンにヒットしているか判定
            for (int i = 0; i < button.Length; i++)
            {
                ButtonData data = button[i];
                if (data != null && data.IsEnable())
                {
                    RectTransform rect = data.GetRectTransForm();
                    // The camera from the press event is used to map the screen point into the
                    // button's rectangle.
                    if (rect.RectangleContainsScreenPoint(e.position, e.pressEventCamera))
                    {
                        return data.GetPushedButtonFlagType();
                    }
                }
            }

            // ベースにヒットしているか判定
            if (rectTransform.RectangleContainsScreenPoint(e.position, e.pressEventCamera))
            {
                return PushedButtonFlagType.Base;
            }

            return PushedButtonFlagType.None;
        }

        /// <summary>
        /// ボタンのタイプを設定
        /// </summary>
        public void SetButtonType(ButtonType _type)
        {
            // This is skipped when the type is unchanged, so the button setup is not reapplied,
            // except for Talk, whose visibility follows the isFriend of the member now shown.
            if (_type != buttonType || _type == ButtonType.Talk)
            {
                // Clearing both slots first means switching from ListApplicant to a one-button
                // type does not leave slot 1 showing.
                SetAllButtonEnable(false);

                ButtonData target = null;
                string text = string.Empty;
                switch (_type)
                {
                    case ButtonType.AppointLeader:
                        target = GetButton(0);
                        target.SetEnable(true);
                        target.SetPushedButtonFlagType(PushedButtonFlagType.Action);
                        // The texture column and outline colour come in fixed pairs across the
                        // cases: x 584 with (180,68,1), x 696 with (106,0,0), and x 640 with
                        // (17,2,109).
                        target.SetUVPixel(584, 400, 56, 48);
                        target.SetNinePatchBorder(24f, 0f, 24f, 0f);
                        target.SetOutlineColor(new Color32(180, 68, 1, 255));
                        text = message.bondMenuMessage.GetMessage(BondMenuMsgNo.BOND_MENU_MSG_MEMBER_LIST_BUTTON_APPOINT);
                        target.SetText(text);
                        break;

                    case ButtonType.DismissalLeader:
                        target = GetButton(0);
                        target.SetEnable(true);
                        target.SetPushedButtonFlagType(PushedButtonFlagType.Action);
                        target.SetUVPixel(696, 400, 56, 48);
                        target.SetNinePatchBorder(24f, 0f, 24f, 0f);
                        target.SetOutlineColor(new Color32(106, 0, 0, 255));
                        text = message.bondMenuMessage.GetMessage(BondMenuMsgNo.BOND_MENU_MSG_MEMBER_LIST_BUTTON_DISMISSAL);
                        target.SetText(text);
                        break;

                    case ButtonType.RemoveMember:
                        target = GetButton(0);
                        target.SetEnable(true);
                        target.SetPushedButtonFlagType(PushedButtonFlagType.Action);
                        target.SetUVPixel(696, 400, 56, 48);
                        target.SetNinePatchBorder(24f, 0f, 24f, 0f);
                        target.SetOutlineColor(new Color32(106, 0, 0, 255));
                        text = message.bondMenuMessage.GetMessage(BondMenuMsgNo.BOND_MENU_MSG_MEMBER_LIST_BUTTON_REMOVE);
                        target.SetText(text);
                        break;

                    case ButtonType.ListMember:
                        // Both slots stay disabled from the clear above, so a press on such a row
                        // reports only Base or None.
                        break;

                    case ButtonType.Talk:
                        target = GetButton(0);
                        // The button is shown only when the member is a friend. Its flag, texture
                        // and label are still set, so it has the right look and flag whenever it
                        // is enabled.
                        target.SetEnable(bondMemberData.isFriend);
                        target.SetPushedButtonFlagType(PushedButtonFlagType.Action);
                        target.SetUVPixel(584, 400, 56, 48);
                        target.SetNinePatchBorder(24f, 0f, 24f, 0f);
                        target.SetOutlineColor(new Color32(180, 68, 1, 255));
                        text = message.friendListMenuMessage.GetMessage(FriendListMenuMsgNo.FRIEND_LIST_MENU_MSG_LIST_BUTTON_TALK);
                        target.SetText(text);
                        break;

                    case ButtonType.ListApplicant:
                        target = GetButton(0);
                        target.SetEnable(true);
                        target.SetPushedButtonFlagType(PushedButtonFlagType.Action);
                        target.SetUVPixel(584, 400, 56, 48);
                        target.SetNinePatchBorder(24f, 0f, 24f, 0f);
                        target.SetOutlineColor(new Color32(180, 68, 1, 255));
                        text = message.bondMenuMessage.GetMessage(BondMenuMsgNo.BOND_MENU_MSG_APPLICANT_APPROVAL_BUTTON_NAME);
                        target.SetText(text);

                        // Slot 1 was placed at x = -76 - 104 = -180 in CreateObjects, directly
                        // left of slot 0. It reports Cancel while slot 0 reports Action.
                        target = GetButton(1);
                        target.SetEnable(true);
                        target.SetPushedButtonFlagType(PushedButtonFlagType.Cancel);
                        target.SetUVPixel(640, 400, 56, 48);
                        target.SetNinePatchBorder(24f, 0f, 24f, 0f);
                        target.SetOutlineColor(new Color32(17, 2, 109, 255));
                        text = message.bondMenuMessage.GetMessage(BondMenuMsgNo.BOND_MENU_MSG_APPLICANT_DENIAL_BUTTON_NAME);
                        target.SetText(text);
                        break;
                    default:
                        break;
                }

                // This is recorded after setup, so the next call with the same non-Talk type is
                // skipped.
                buttonType = _type;
            }
        }

        public UIBondMemberListData GetBondMemberData()
        {
            return bondMemberData;
        }

        /// <summary>
        /// After this, message and bondMemberData are null, so SetBondMemberData and the button
        /// setup can no longer be used on this row.
        /// </summary>
        public void Destroy()
        {
            if (baseImage != null)
            {
                baseImage.Destroy();
                baseImage = null;
            }

            if (lineImage != null)
            {
                lineImage.Destroy();
                lineImage = null;
            }

            if (lastLoginImage != null)
            {
                lastLoginImage.Destroy();
                lastLoginImage = null;
            }

            if (roleImage != null)
            {
                roleImage.Destroy();
                roleImage = null;
            }

            if (selectedImage != null)
            {
                selectedImage.Destroy();
                selectedImage = null;
            }

            for (int i = 0; i < button.Length; i++)
            {
                button[i].Destroy();
                button[i] = null;
            }

            message = null;
            bondMemberData = null;
        }

        // IDテキスト
        private void SetIdText(int _id)
        {
            // The format string comes from the message resource, and TextUtil.Replace fills it
            // with the decimal form of the id.
            string format = message.bondMenuMessage.GetMessage(BondMenuMsgNo.BOND_MENU_MSG_MEMBER_LIST_BUTTON_ID);
            string idString = _id.ToString();
            idText.text = TextUtil.Replace(format, idString);
        }

        // 最終ログインイメージ
        private void SetLastLoginTime(int _logOutMinute)
        {
            // The bands in minutes are: 43200 and up (30 days), 10080 and up (7 days), 1440 and up
            // (1 day), over 60, 1 and up, and anything below 1. The 60 test is strict, so 60 picks
            // the region at y 104 while 61 picks the one at y 136.
            if (43200 <= _logOutMinute)
            {
                lastLoginImage.SetUVPixel(816, 232, 80, 32);
            }
            else if (10080 <= _logOutMinute)
            {
                lastLoginImage.SetUVPixel(816, 200, 80, 32);
            }
            else if (1440 <= _logOutMinute)
            {
                lastLoginImage.SetUVPixel(816, 168, 80, 32);
            }
            else if (60 < _logOutMinute)
            {
                lastLoginImage.SetUVPixel(816, 136, 80, 32);
            }
            else if (1 <= _logOutMinute)
            {
                lastLoginImage.SetUVPixel(816, 104, 80, 32);
            }
            else
            {
                // Zero and negative values take a region from a different column (x 592) of the
                // same texture.
                lastLoginImage.SetUVPixel(592, 232, 80, 32);
            }
        }

        // ムードメッセージ
        private void SetMoodMsgText(string _text)
        {
            moodMsgText.text = _text;
        }

        // 申請コメント
        private void SetApplyComment(string _comment)
        {
            // The original length is kept so that a cut can be detected. For example, if a
            // 60-character comment comes back shorter from GetLeftByteString with limit 47, "…" is
            // appended. The comment must be non-null because its Length is read first.
            int count = _comment.Length;
            _comment = CharCode.GetLeftByteString(_comment, 47);

            if (count > _comment.Length)
            {
                // The ellipsis is added after the cut, so the shown text can be one character
                // longer than the cut result.
                _comment += "…";
            }

            applyComment.text = _comment;
        }

        // オブジェクトの生成
        private void CreateObjects(LegacyUICreator _uiCreator)
        {
            // Both textures are looked up once here and shared by every image this method creates.
            UnityEngine.Object uiTextureSimple = UIResource.getResource(UIPreset.GetCommonTexture());
            UnityEngine.Object localizeCommonTexture = UIResource.getResource(UIPreset.GetLocalizeTexture());
            Color normalTextColor = UIPreset.GetNormalTextColor();

            // ベース
            baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, _uiCreator);
            baseImage.SetAnchor(RectTransformAnchor.Center);
            baseImage.SetParent(rectTransform);
            baseImage.SetImage(uiTextureSimple);
            baseImage.SetUVPixel(512, 88, 56, 56);
            baseImage.SetNinePatchBorder(24f, 24f, 24f, 24f);
            // The extra 4 pixels in height last only until the final SetSize call, which sets the
            // base back to 136 and leaves the selection frame at 140.
            baseImage.SetSize(Width, Height + 4);

            // 線
            lineImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, _uiCreator);
            lineImage.SetParent(rectTransform);
            lineImage.SetAnchor(RectTransformAnchor.Center);
            lineImage.SetImage(uiTextureSimple);
            lineImage.SetUVPixel(536, 496, 24, 8);
            lineImage.SetNinePatchBorder(8f, 0f, 8f, 0f);
            lineImage.SetSize(424f, 8f);
            // The divider sits 17 pixels off the row centre, and its 8-pixel caps keep the ends
            // unstretched at 424 wide.
            lineImage.SetPosition(0f, 17f);

            // ボタン
            for (int i = 0; i < button.Length; i++)
            {
                ButtonData data = button[i];
                data = new ButtonData();
                // All slots share the common texture. The default region at x 584 holds until
                // SetButtonType picks one per type.
                data.Create(_uiCreator, rectTransform, uiTextureSimple);
                data.SetSize(104, 48);
                // Slot 0 sits at x -76 and slot 1 at -180. They are 104 apart, equal to the button
                // width, so the two buttons touch edge to edge.
                data.SetPosition(-76 - i * 104, 56);
                data.SetUVPixel(584, 400, 56, 48);
                data.SetNinePatchBorder(24f, 0f, 24f, 0f);
                button[i] = data;
            }

            // 役職
            roleImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, _uiCreator);
            roleImage.SetParent(rectTransform);
            roleImage.SetAnchor(RectTransformAnchor.TopLeft);
            roleImage.SetImage(localizeCommonTexture);
            roleImage.SetUVPixel(336, 256, 48, 32);
            roleImage.SetSize(48f, 32f);
            roleImage.SetPosition(32f, -32f);

            // 最終ログイン
            lastLoginImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, _uiCreator);
            lastLoginImage.SetParent(rectTransform);
            lastLoginImage.SetAnchor(RectTransformAnchor.TopLeft);
            lastLoginImage.SetImage(localizeCommonTexture);
            lastLoginImage.SetSize(80f, 32f);
            lastLoginImage.SetPosition(227f, -36f);

            // 選択中枠
            selectedImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, _uiCreator);
            selectedImage.SetParent(rectTransform);
            selectedImage.SetAnchor(RectTransformAnchor.Center);
            selectedImage.SetImage(uiTextureSimple);
            selectedImage.SetUVPixel(736, 88, 56, 56);
            selectedImage.SetNinePatchBorder(24f, 24f, 24f, 24f);
            selectedImage.SetSize(Width, Height + 4);
            // The selection frame starts hidden until SetSelected(true).
            selectedImage.SetActive(false);

            nameText = _uiCreator.CreateClipRectText();
            nameText.rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
            nameText.alignment = TextAnchor.MiddleCenter;
            nameText.transform.SetParent(rectTransform, false);
            nameText.color = normalTextColor;
            nameText.SetFontSize(22);
            Vector2 nameTextSizeDelta = new Vector2(132f, 22f);
            nameText.rectTransform.sizeDelta = nameTextSizeDelta;
            // x = 42 + 132/2 = 108 and y = -(22 + 22/2) = -33. The offset is the box centre, half
            // its size past the left and top margins of 42 and 22.
            nameText.rectTransform.anchoredPosition = new Vector2(42f + nameTextSizeDelta.x * 0.5f, -(22f + nameTextSizeDelta.y * 0.5f));

            idText = _uiCreator.CreateClipRectText();
            idText.rectTransform.SetAnchor(RectTransformAnchor.TopRight);
            idText.alignment = TextAnchor.UpperLeft;
            idText.transform.SetParent(rectTransform, false);
            idText.color = normalTextColor;
            idText.SetFontSize(22);
            Vector2 idTextSizeDelta = new Vector2(132f, 22f);
            idText.rectTransform.sizeDelta = idTextSizeDelta;
            // Anchored top-right, so x is negative: -(32 + 66) = -98, which puts the box 32 pixels
            // in from the right edge.
            idText.rectTransform.anchoredPosition = new Vector2(-(32f + idTextSizeDelta.x * 0.5f), -(18f + idTextSizeDelta.y * 0.5f));

            moodMsgText = _uiCreator.CreateClipRectText();
            moodMsgText.rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
            moodMsgText.alignment = TextAnchor.UpperLeft;
            moodMsgText.transform.SetParent(rectTransform, false);
            moodMsgText.color = normalTextColor;
            moodMsgText.SetFontSize(22);
            Vector2 moodMsgTextSizeDelta = new Vector2(286f, 66f);
            moodMsgText.rectTransform.sizeDelta = moodMsgTextSizeDelta;
            moodMsgText.rectTransform.anchoredPosition = new Vector2(19f + moodMsgTextSizeDelta.x * 0.5f, -(55f + moodMsgTextSizeDelta.y * 0.5f));

            applyComment = _uiCreator.CreateClipRectText();
            applyComment.rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
            applyComment.alignment = TextAnchor.UpperLeft;
            applyComment.transform.SetParent(rectTransform, false);
            applyComment.color = normalTextColor;
            applyComment.SetFontSize(22);
            Vector2 applyCommentSizeDelta = new Vector2(176f, 88f);
            applyComment.rectTransform.sizeDelta = applyCommentSizeDelta;
            // The comment box starts at the same margins (19, 55) as the mood text but is narrower
            // at 176x88. SetBondMemberData shows only one of the two at a time.
            applyComment.rectTransform.anchoredPosition = new Vector2(19f + applyCommentSizeDelta.x * 0.5f, -(55f + applyCommentSizeDelta.y * 0.5f));
            applyComment.horizontalOverflow = HorizontalWrapMode.Wrap;
            // Long comments wrap onto new lines, and anything past the 88-pixel height is cut off
            // instead of spilling out.
            applyComment.verticalOverflow = VerticalWrapMode.Truncate;

            // Goes through the override, so both the item and the base frame end up 448x136.
            SetSize(Width, Height);
        }

        // ボタンデータの取得
        private ButtonData GetButton(int _index)
        {
            // There is no bounds check, so valid indexes are 0 and 1 (MAX_BUTTON_COUNT - 1).
            return button[_index];
        }

        // ボタンの有効化設定
        private void SetAllButtonEnable(bool _enable)
        {
            // Routed through ButtonData.SetEnable, so slots already in the requested state are
            // left untouched.
            for (int i = 0; i < button.Length; i++)
            {
                ButtonData data = button[i];
                data.SetEnable(_enable);
            }
        }
    }
}
