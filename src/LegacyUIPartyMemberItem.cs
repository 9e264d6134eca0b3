/*
 * Builds one row of the party member list (background panel, divider line, action button,
 * last-login badge, job icon and three texts) and binds a member's data to it. A row gets its
 * parts in one of two ways: CreateObjects builds them from scratch, or Duplicate wraps an already
 * cloned hierarchy by looking up children by index. Duplicate relies on the children being in the
 * same order CreateObjects adds them. SetData fills the texts, picks the badge cell and button
 * type, and starts an icon load. Update then drives a small state machine that polls the shared
 * UIResourceManager until the icon is ready.
 */
namespace Briletro {
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class LegacyUIPartyMemberItem : LegacyUITableViewItemBase {
        /// <summary>
        /// Row size in pixels. CreateObjects applies it through SetSize(Width, Height), and the
        /// list uses Height as the item height of its scroll area.
        /// </summary>
        public const int Width = 512;
        public const int Height = 136;

        /// <summary>
        /// Last data passed to SetData. The list reads it in OnPointerUp to tell its callback which
        /// member's button was pressed.
        /// </summary>
        public UIPartyMemberItemData data;

        /// <summary>
        /// Icon loading states: None is idle, LoadStart means a load must be requested on the next
        /// Update, and Loading means a resource is being polled.
        /// </summary>
        private enum StateId {
            None,
            LoadStart,
            Loading,
        }

        /// <summary>
        /// Chosen by SetData from the data's enabled and leave flags.
        /// </summary>
        private enum ButtonType {
            Invisible,
            Leave,
            Remove,
        }

        private StateId _state = StateId.None;

        private LegacyUIRawImage _baseImage;
        private LegacyUIRawImage _lineImage;
        private LegacyUIRawImage _iconImage;
        private LegacyUIRawImage _lastLoginImage;

        private CustomText _userNameText;
        private CustomText _explanationText;
        private CustomText _userIdText;
        private CustomText _buttonText;

        private LegacyUIRawImage _buttonImage;

        /// <summary>
        /// Set by SetIcon and read by StateLoadStart. _loadingResource is non-null only between the
        /// request and the frame the resource is ready.
        /// </summary>
        private string _loadingFilename;
        private IResource _loadingResource;

        /// <summary>
        /// Passed in by the owning list, so every row loads its icons through the same manager.
        /// </summary>
        private UIResourceManager _uiResourceManager;

        /// <summary>
        /// Used for cloned rows: gameObject, rectTransform and every part are assigned later by
        /// Duplicate.
        /// </summary>
        public LegacyUIPartyMemberItem(UIResourceManager uiResourceManager) {
            _uiResourceManager = uiResourceManager;
        }

        /// <summary>
        /// Used for the first, fully built row. The base constructor gets the parent, and the row
        /// is anchored upper-left inside the scroll content.
        /// </summary>
        public LegacyUIPartyMemberItem(RectTransform parent, UIResourceManager uiResourceManager) : base(parent) {
            _uiResourceManager = uiResourceManager;

            rectTransform.SetAnchor(RectTransformAnchor.UpperLeft);
        }

        /// <summary>
        /// The creation order of the nine parts below is the order Duplicate reads back with
        /// GetChild, so adding, removing or reordering a part here needs the same change there.
        /// </summary>
        public void CreateObjects(LegacyUICreator uiCreator) {
            UnityEngine.Object logoRes = UIResource.getResource(UIResource.NUM.LOGO_RES_START);
            UnityEngine.Object powered_logo_res = UIResource.getResource(UIResource.NUM.LOGO_BISHAMON);

            // 背景
            _baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);

            _baseImage.SetParent(rectTransform);
            _baseImage.SetAnchor(RectTransformAnchor.Center);
            _baseImage.SetImage(logoRes);
            _baseImage.SetUVPixel(512, 88, 56, 56);
            // The 24-pixel nine-patch borders keep the corners of the source cell unscaled while
            // the panel is stretched to 512 by 140.
            _baseImage.SetNinePatchBorder(24f, 24f, 24f, 24f);
            _baseImage.SetSize(512f, 140f);

            // ライン
            _lineImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);

            _lineImage.SetParent(rectTransform);
            _lineImage.SetAnchor(RectTransformAnchor.Center);
            _lineImage.SetImage(logoRes);
            _lineImage.SetUVPixel(536, 496, 24, 8);
            _lineImage.SetNinePatchBorder(8f, 0f, 8f, 0f);
            _lineImage.SetSize(392f, 8f);
            _lineImage.SetPosition(48f, 17f);

            // ボタン
            _buttonImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);

            _buttonImage.SetParent(rectTransform);
            _buttonImage.SetAnchor(RectTransformAnchor.LowerRight);
            _buttonImage.SetImage(logoRes);
            // No source cell or nine-patch border is set here. SetButtonType sets both once the
            // button kind is known.
            _buttonImage.SetSize(104f, 48f);
            _buttonImage.SetPosition(-76f, 56f);

            // 最終ログイン文字列
            _lastLoginImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);

            _lastLoginImage.SetParent(rectTransform);
            _lastLoginImage.SetAnchor(RectTransformAnchor.UpperLeft);
            _lastLoginImage.SetImage(powered_logo_res);
            // The source cell is chosen later by SetLastLoginTime from the minutes since logout.
            _lastLoginImage.SetSize(80f, 32f);
            _lastLoginImage.SetPosition(302f, -36f);

            // アイコン
            _iconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);

            _iconImage.SetParent(rectTransform);
            _iconImage.SetAnchor(RectTransformAnchor.UpperLeft);
            _iconImage.SetSize(50f, 50f);
            // Left without an image until the job icon finishes loading.
            _iconImage.SetPosition(72f, -35f);

            _userNameText = uiCreator.CreateClipRectText();
            _userNameText.rectTransform.SetAnchor(RectTransformAnchor.UpperLeft);
            _userNameText.alignment = TextAnchor.UpperLeft;
            _userNameText.gameObject.transform.SetParent(rectTransform, false);
            _userNameText.color = UIGlobal.NORMAL_TEXT_COLOR_BLACK;
            _userNameText.SetFontSize(22);
            {
                Vector2 areaSize = new Vector2(132, 22);
                _userNameText.rectTransform.sizeDelta = areaSize;
                // Adding half the area size places the box's top-left edge 108 right of and 25
                // below the upper-left anchor when the pivot is centred: x = 108 + 66 = 174, y =
                // -(25 + 11) = -36.
                _userNameText.rectTransform.anchoredPosition = new Vector2(108 + areaSize.x * 0.5f, -(25 + areaSize.y * 0.5f));
            }

            _userIdText = uiCreator.CreateClipRectText();
            _userIdText.rectTransform.SetAnchor(RectTransformAnchor.UpperRight);
            _userIdText.alignment = TextAnchor.UpperRight;
            _userIdText.gameObject.transform.SetParent(rectTransform, false);
            _userIdText.color = UIGlobal.NORMAL_TEXT_COLOR_BLACK;
            _userIdText.SetFontSize(22);
            {
                Vector2 areaSize = new Vector2(132, 22);
                _userIdText.rectTransform.sizeDelta = areaSize;
                // Measured from the upper-right anchor: the right edge sits 28 in and the top 30
                // down, giving x = -(28 + 66) = -94 and y = -(30 + 11) = -41.
                _userIdText.rectTransform.anchoredPosition = new Vector2(-(28 + areaSize.x * 0.5f), -(30 + areaSize.y * 0.5f));
            }

            _explanationText = uiCreator.CreateClipRectText();
            _explanationText.rectTransform.SetAnchor(RectTransformAnchor.UpperLeft);
            _explanationText.alignment = TextAnchor.UpperLeft;
            _explanationText.gameObject.transform.SetParent(rectTransform, false);
            _explanationText.color = UIGlobal.NORMAL_TEXT_COLOR_BLACK;
            _explanationText.SetFontSize(22);
            {
                Vector2 areaSize = new Vector2(286, 66);
                _explanationText.rectTransform.sizeDelta = areaSize;
                // A 286 by 66 box, tall enough for about three 22-point lines, with its top-left
                // at 19, 55: x = 19 + 143 = 162, y = -(55 + 33) = -88.
                _explanationText.rectTransform.anchoredPosition = new Vector2(19 + areaSize.x * 0.5f, -(55 + areaSize.y * 0.5f));
            }

            _buttonText = uiCreator.CreateClipRectText();
            _buttonText.gameObject.transform.SetParent(rectTransform, false);
            _buttonText.rectTransform.SetAnchor(RectTransformAnchor.LowerRight);
            _buttonText.alignment = TextAnchor.MiddleCenter;
            _buttonText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _buttonText.SetOutlineEnabled(true);
            _buttonText.SetFontSize(22);
            {
                Vector2 areaSize = new Vector2(66, 22);
                _buttonText.rectTransform.sizeDelta = areaSize;
                // From the lower-right anchor: x = -(44 + 33) = -77, y = 47 + 11 = 58, which puts
                // the label close to the button's own position of -76, 56.
                _buttonText.rectTransform.anchoredPosition = new Vector2(-(44 + areaSize.x * 0.5f), (47 + areaSize.y * 0.5f));
            }

            SetSize(Width, Height);
        }

        /// <summary>
        /// 参照したデータを作る。
        /// </summary>
        /// <param name="parent">親</param>
        /// <param name="res">参照を持つデータ</param>
        public void Duplicate(RectTransform parent, GameObject res) {
            _parent = parent;
            gameObject = res;
            rectTransform = res.GetComponent<RectTransform>();
            // Passing false keeps the clone's local position, size and anchors instead of
            // preserving its world position under the new parent.
            rectTransform.SetParent(parent, false);
            int i = 0;
            Transform resTransform = res.transform;
            _baseImage = new LegacyUIRawImage(resTransform.GetChild(i++).GetComponent<RawImage>());
            _lineImage = new LegacyUIRawImage(resTransform.GetChild(i++).GetComponent<RawImage>());
            _buttonImage = new LegacyUIRawImage(resTransform.GetChild(i++).GetComponent<RawImage>());
            _lastLoginImage = new LegacyUIRawImage(resTransform.GetChild(i++).GetComponent<RawImage>());
            _iconImage = new LegacyUIRawImage(resTransform.GetChild(i++).GetComponent<RawImage>());
            _userNameText = resTransform.GetChild(i++).GetComponent<CustomText>();
            _userIdText = resTransform.GetChild(i++).GetComponent<CustomText>();
            _explanationText = resTransform.GetChild(i++).GetComponent<CustomText>();
            _buttonText = resTransform.GetChild(i++).GetComponent<CustomText>();
        }

        /// <summary>
        /// Called each frame by the list, but only for active rows. It does work only while an icon
        /// load is pending.
        /// </summary>
        public void Update() {
            switch (_state) {
            case StateId.LoadStart:
                StateLoadStart();
                break;

            case StateId.Loading:
                StateLoading();
                break;
            }
        }

        /// <summary>
        /// Each call restarts the icon load, even when the job has not changed. The user id and
        /// detail lines are message templates filled by TextUtil.Replace.
        /// </summary>
        public void SetData(UIPartyMemberItemData data, FieldMessageResource message) {
            this.data = data;
            _userNameText.text = data.characterName;
            _userIdText.text = TextUtil.Replace(message.partyMenuMessage.GetMessage((int)PartyMenuMessage.Id.UserId), data.characterId.ToString());
            _explanationText.text = TextUtil.Replace(message.partyMenuMessage.GetMessage((int)PartyMenuMessage.Id.Detail), data.jobData.jobName, data.jobLevel.ToString(), TextUtil.GetPlaceName(data.mapData, message.placeNameMessage));
            SetIcon();
            SetLastLoginTime(data.logOutMinute);

            // A disabled row hides its button and is tinted gray. Otherwise the leave flag, which
            // the list sets for the player's own row, picks between the leave and remove buttons.
            if (!data.enabled) {
                SetButtonType(ButtonType.Invisible, message);
                SetColor(UIGlobal.GRAYOUT_COLOR);
            } else if (data.leave) {
                SetButtonType(ButtonType.Leave, message);
                SetColor(Color.white);
            } else {
                SetButtonType(ButtonType.Remove, message);
                SetColor(Color.white);
            }
        }

        public bool GetPushedButtonFlag(PointerEventData e) {
            // A hidden button never counts as a hit. The press event camera is used to convert the
            // screen point into the button's rectangle.
            if (_buttonImage.IsActive() && RectTransformExtension.RectangleContainsScreenPoint(_buttonImage.GetRectTransform(), e.position, e.pressEventCamera)) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Text colours are multiplied component-wise by the tint, so white keeps the default
        /// colours and the gray-out colour dims them. The last-login badge is not tinted.
        /// </summary>
        private void SetColor(Color baseColor) {
            _baseImage.SetColor(baseColor);
            _lineImage.SetColor(baseColor);
            _buttonImage.SetColor(baseColor);
            _iconImage.SetColor(baseColor);
            _userNameText.color = UIGlobal.NORMAL_TEXT_COLOR_BLACK * baseColor;
            _userIdText.color = UIGlobal.NORMAL_TEXT_COLOR_BLACK * baseColor;
            _explanationText.color = UIGlobal.NORMAL_TEXT_COLOR_BLACK * baseColor;
            _buttonText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE * baseColor;
        }

        private void SetIcon() {
            // The icon is cleared first so a previous member's job icon is not shown while the new
            // one loads. Any earlier pending resource is replaced when StateLoadStart runs.
            _state = StateId.None;
            _loadingFilename = TextUtil.GetJobIconFilename(data.jobData.id);
            _iconImage.SetImageForDefaultMaterial(null);
            _state = StateId.LoadStart;
        }

        /// <summary>
        /// The thresholds are 43200 (30 days), 10080 (7 days) and 1440 (1 day) minutes, then more
        /// than 60, then at least 1, with 0 or negative falling to the last cell. For example, 90
        /// selects the fourth cell, while exactly 60 fails "60 &lt; logOutMinute" and selects the
        /// fifth.
        /// </summary>
        private void SetLastLoginTime(int logOutMinute) {
            if (43200 <= logOutMinute) {
                _lastLoginImage.SetUVPixel(816, 232, 80, 32);
            } else if (10080 <= logOutMinute) {
                _lastLoginImage.SetUVPixel(816, 200, 80, 32);
            } else if (1440 <= logOutMinute) {
                _lastLoginImage.SetUVPixel(816, 168, 80, 32);
            } else if (60 < logOutMinute) {
                _lastLoginImage.SetUVPixel(816, 136, 80, 32);
            } else if (1 <= logOutMinute) {
                _lastLoginImage.SetUVPixel(816, 104, 80, 32);
            } else {
                _lastLoginImage.SetUVPixel(592, 232, 80, 32);
            }
        }

        /// <summary>
        /// Invisible only deactivates the button and its label. A later SetData with Leave or
        /// Remove sets the cell, border, outline colour and text again and reactivates both.
        /// </summary>
        private void SetButtonType(ButtonType type, FieldMessageResource message) {
            switch (type) {
            case ButtonType.Invisible:
                _buttonImage.SetActive(false);
                _buttonText.SetActive(false);
                break;

            case ButtonType.Leave:
                _buttonImage.SetUVPixel(640, 400, 56, 48);
                _buttonImage.SetNinePatchBorder(24f, 0f, 24f, 0f);
                _buttonImage.SetActive(true);

                _buttonText.SetOutlineColor(new Color32(17, 2, 109, 255));
                _buttonText.text = message.partyMenuMessage.GetMessage((int)PartyMenuMessage.Id.Exit);
                _buttonText.SetActive(true);
                break;

            case ButtonType.Remove:
                _buttonImage.SetUVPixel(696, 400, 56, 48);
                _buttonImage.SetNinePatchBorder(24f, 0f, 24f, 0f);
                _buttonImage.SetActive(true);

                _buttonText.SetOutlineColor(new Color32(106, 0, 0, 255));
                _buttonText.text = message.partyMenuMessage.GetMessage((int)PartyMenuMessage.Id.Remove);
                _buttonText.SetActive(true);
                break;
            }
        }

        /// <summary>
        /// Requires _loadingResource to be non-null. When the resource is not ready yet, nothing
        /// changes and the Loading state keeps polling.
        /// </summary>
        private void SetIconImage() {
            if (_loadingResource.IsReady()) {
                _iconImage.SetImage(_loadingResource.GetResource());
                _loadingResource = null;
                _state = StateId.None;
            }
        }

        private void StateLoadStart() {
            // Readiness is checked right after the request, so a resource that is already
            // available shows in the same frame and the state returns to None at once.
            _loadingResource = _uiResourceManager.startLoading(_loadingFilename);
            _state = StateId.Loading;
            SetIconImage();
        }

        private void StateLoading() {
            // This guard covers the case where the resource has already been applied and cleared.
            if (_loadingResource != null) {
                SetIconImage();
            }
        }
    }
}
