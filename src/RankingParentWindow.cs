/*
 * Hosts the ranking window. It draws the frame and title texts, owns the top-ranking and
 * own-ranking pages, and switches which one is shown. The pages call back into it for shared
 * state: the message resource, category id, player line number, UI lock and connecting icon. It
 * also checks the server time against a ranking's calculation period and keeps the last seen
 * update time for change detection. It runs a single OK dialog whose callback fires from Update
 * once the dialog is confirmed. SetInformation must run before SetPosition and Update, since both
 * use what it creates.
 */
using System;
using UnityEngine;

namespace Briletro
{
    public class RankingParentWindow
    {
        public delegate void ActionCallback();

        public const int Width = 488;
        public const int Height = 636;
        /// <summary>
        /// Seconds after a click before Update clears the matching click flag.
        /// </summary>
        private const float INTERVAL_CLICK_TIME = 5f;

        public FieldMessageResource MessageResource;
        /// <summary>
        /// The player's line number in the full ranking. The own-ranking page reads it and rewrites
        /// it on a restart.
        /// </summary>
        public int MyLineNumber;
        public int RankingType;
        public int MenuCategoryId;
        public UIControllableObserver uiObserver;

        /// <summary>
        /// -1 means no page is shown yet, so the first ChangePage always switches.
        /// </summary>
        private int currentPageIndex = -1;
        

        private LegacyUIRawImage rankingWindowBackgroundImage;
        private LegacyUIRawImage rankingWindowCenterImage;

        public enum PAGE
        {
            RankingTop = 0,
            RankingMine = 1,
        }

        private CustomText rankingTitleLeftText;
        private CustomText rankingTitleMiddleText;
        public CustomText RankingTitleTimeText;
        public CustomText RankingErrorText;
        private int CurrentPageIndex {
            get {
                return currentPageIndex;
            }
            set {
                currentPageIndex = value;
            }
        }

        private RectTransform rectTransform;

        private RankingTopPageWindow rankingTopPageWindow;
        private RankingMinePageWindow rankingMinePageWindow;
        public FieldContext fieldContext;
        private UIRankingAlert alert;
        private bool isShowingErrorDialog = false;
        private ActionCallback onAction;
        private string latestUpdateTimeString;
        /// <summary>
        /// Builds every visual part, then both pages, each under its own RectTransform child, and
        /// finally shows the top page. Both images are cut from the same common texture by pixel
        /// rectangles.
        /// </summary>
        public void SetInformation(RectTransform rectTransform, FieldMessageResource messageResouece, FieldContext fieldContext, int categoryId, UIControllableObserver uiObserver, SaveData saveData, GameConfigData gameConfigData, LegacyUICreator uiCreator)
        {
            this.rectTransform = rectTransform;
            this.fieldContext = fieldContext;
            MessageResource = messageResouece;
            MenuCategoryId = categoryId;
            this.uiObserver = uiObserver;
            UnityEngine.Object image = UIResource.getResource(UIPreset.GetCommonTexture());

            rankingWindowBackgroundImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
            rankingWindowBackgroundImage.SetParent(this.rectTransform);
            rankingWindowBackgroundImage.SetAnchor(RectTransformAnchor.Middle);
            rankingWindowBackgroundImage.SetImage(image);
            rankingWindowBackgroundImage.SetUVPixel(512, 144, 104, 136);
            rankingWindowBackgroundImage.SetNinePatchBorder(48f, 64f, 48f, 64f);
            rankingWindowBackgroundImage.SetSize(Width, Height);

            rankingWindowCenterImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Tile, uiCreator);
            rankingWindowCenterImage.SetParent(this.rectTransform);

            rankingWindowCenterImage.SetAnchor(RectTransformAnchor.Middle);
            rankingWindowCenterImage.SetImage(image);
            rankingWindowCenterImage.SetUVPixel(624, 152, 64, 64);
            rankingWindowCenterImage.SetSize(RankingMinePageWindow.ScrollAreaWidth, RankingMinePageWindow.ScrollAreaHeight);
            rankingTitleLeftText = uiCreator.CreateClipRectText();
            rankingTitleLeftText.transform.SetParent(this.rectTransform, false);
            rankingTitleLeftText.rectTransform.SetAnchor(RectTransformAnchor.Middle);
            rankingTitleLeftText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            rankingTitleLeftText.SetFontSize(22);
            rankingTitleLeftText.SetOutlineEnabled(true);
            rankingTitleLeftText.SetOutlineColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
            rankingTitleLeftText.alignment = TextAnchor.MiddleCenter;

            rankingTitleMiddleText = uiCreator.CreateClipRectText();
            rankingTitleMiddleText.transform.SetParent(this.rectTransform, false);
            rankingTitleMiddleText.rectTransform.SetAnchor(RectTransformAnchor.Middle);
            rankingTitleMiddleText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            rankingTitleMiddleText.SetFontSize(19);
            rankingTitleMiddleText.SetOutlineEnabled(true);
            rankingTitleMiddleText.SetOutlineColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
            rankingTitleMiddleText.alignment = TextAnchor.MiddleCenter;
            rankingTitleMiddleText.text = MessageResource.noticeBoardMessage.GetMessage(NoticeBoardMsgNo.RANKING_MSG_TITLE_MIDDLE_MSG);

            RankingTitleTimeText = uiCreator.CreateClipRectText();
            RankingTitleTimeText.transform.SetParent(this.rectTransform, false);
            RankingTitleTimeText.rectTransform.SetAnchor(RectTransformAnchor.Middle);
            RankingTitleTimeText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            RankingTitleTimeText.SetFontSize(22);
            RankingTitleTimeText.SetOutlineEnabled(true);
            RankingTitleTimeText.SetOutlineColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
            RankingTitleTimeText.alignment = TextAnchor.MiddleLeft;
            RankingTitleTimeText.text = MessageResource.noticeBoardMessage.GetMessage(NoticeBoardMsgNo.RANKING_MSG_TITLE_TIME_UPDATE_DEFAULT);

            RankingErrorText = uiCreator.CreateClipRectText();
            RankingErrorText.transform.SetParent(this.rectTransform, false);
            RankingErrorText.rectTransform.SetAnchor(RectTransformAnchor.Middle);
            RankingErrorText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            RankingErrorText.SetFontSize(22);
            RankingErrorText.SetOutlineEnabled(true);
            RankingErrorText.SetOutlineColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
            RankingErrorText.alignment = TextAnchor.MiddleCenter;
            RankingErrorText.text = MessageResource.noticeBoardMessage.GetMessage(NoticeBoardMsgNo.RANKING_MSG_NO_DATA_MSG);

            var goTop = new GameObject("TotalAbilityTop");
            RectTransform rectTransformTop = goTop.AddComponent<RectTransform>();
            rectTransformTop.SetParent(this.rectTransform, false);
            rectTransformTop.SetAnchor(RectTransformAnchor.Middle);
            this.rankingTopPageWindow = new RankingTopPageWindow();

            // SetParent comes before CreateObjects, which reads the parent back through
            // ParentActivity.
            rankingTopPageWindow.SetParent(this);
            rankingTopPageWindow.CreateObjects(rectTransformTop, saveData, gameConfigData, uiCreator);

            var goMine = new GameObject("TotalAbilityMine");
            RectTransform rectTransformMine = goMine.AddComponent<RectTransform>();
            rectTransformMine.SetParent(this.rectTransform, false);
            rectTransformMine.SetAnchor(RectTransformAnchor.Middle);
            this.rankingMinePageWindow = new RankingMinePageWindow();
            rankingMinePageWindow.SetParent(this);
            rankingMinePageWindow.CreateObjects(rectTransformMine, saveData, gameConfigData, uiCreator);
            alert = new UIRankingAlert(MessageResource.commonMessage);
            ChangePage((int)PAGE.RankingTop);
        }

        /// <summary>
        /// Places every part relative to (x, y). Height / 2 is 318 in integer division, so the
        /// title row sits 283 above y and the error text 218 above y.
        /// </summary>
        public void SetPosition(float x, float y)
        {
            rankingWindowBackgroundImage.SetPosition(x, y);
            rankingWindowCenterImage.SetPosition(x, y);
            this.rankingTitleLeftText.rectTransform.anchoredPosition = new Vector2(x - 100f, y + (Height / 2) - 35f);
            this.rankingTitleMiddleText.rectTransform.anchoredPosition = new Vector2(x + 40f, y + (Height / 2) - 35f);
            this.RankingTitleTimeText.rectTransform.anchoredPosition = new Vector2(x + 94f, y + (Height / 2) - 35f);
            this.RankingErrorText.rectTransform.anchoredPosition = new Vector2(x, y + (Height / 2) - 100f);
            rankingTopPageWindow.SetPosition(x, y);
            rankingMinePageWindow.SetPosition(x, y);

        }

        /// <summary>
        /// Returns false only when the server time lies strictly between the two parsed times. A
        /// time equal to either bound counts as out of service, and showing the closed screen is a
        /// side effect of that result. DateTime.Parse throws on a null or unparsable string.
        /// </summary>
        public bool IsOutOfServide(string startTimeString, string endTimeString)
        {
            DateTime startTime = DateTime.Parse(startTimeString);
            DateTime endTime = DateTime.Parse(endTimeString);
            DateTime severTime = fieldContext.serverDateTime;
            if (severTime.CompareTo(startTime) > 0 && severTime.CompareTo(endTime) < 0)
            {
                return false;
            }
            else
            {
                showOutOfService();
                return true;
            }

        }

        /// <summary>
        /// Replaces both pages with a closed notice and an alert, and resets the title time text.
        /// </summary>
        private void showOutOfService()
        {
            rankingTopPageWindow.SetActive(false);
            rankingMinePageWindow.SetActive(false);
            RankingErrorText.SetActive(true);
            RankingErrorText.text = MessageResource.noticeBoardMessage.GetMessage(NoticeBoardMsgNo.RANKING_MSG_SERVICE_ALREADY_CLOSED_IN_CATEGORY_MSG);
            alert.AlertOK(MessageResource.noticeBoardMessage.GetMessage(NoticeBoardMsgNo.RANKING_MSG_SERVICE_ALREADY_CLOSED_MSG));
            RankingTitleTimeText.text = MessageResource.noticeBoardMessage.GetMessage(NoticeBoardMsgNo.RANKING_MSG_TITLE_TIME_UPDATE_DEFAULT);
        }
        public void SetLatestUpdateTime(string time)
        {
            this.latestUpdateTimeString = time;
        }

        /// <summary>
        /// True when the given time differs from the one stored by SetLatestUpdateTime, which the
        /// own-ranking page answers by restarting its loading. A value must have been stored first.
        /// </summary>
        public bool CheckUpdateTime(string time)
        {
            return latestUpdateTimeString.Equals(time) ? false : true;
        }
        /// <summary>
        /// Shows the alert and keeps onAction until Update sees OK. A second call before OK
        /// replaces the pending callback.
        /// </summary>
        public void ShowErrorDialog(string msg, ActionCallback onAction)
        {
            alert.AlertOK(msg);
            this.isShowingErrorDialog = true;
            this.onAction = onAction;
        }

        public bool IsShowingErrorDialog
        {
            get
            {
                return this.isShowingErrorDialog;
            }
        }
        public void SetRankingTitleLeftText(string titleString)
        {
            // Strips every "\n" so a multi-line label shows on one line.
            this.rankingTitleLeftText.text = titleString.Replace("\n", string.Empty);
        }
        public void ChangeCategoryByTab()
        {
            // A tab change restarts the top page's loading, passing true as the by-click flag.
            this.rankingTopPageWindow.InitializeRankingApiRequest(true);
        }
        private bool isClickedTopRanking = false;
        private bool isClickedMyRanking = false;
        private float myRankingClickPassedTime = 0;
        private float topRankingClickPassedTime = 0;
        /// <summary>
        /// Returns false, with no change, when the page is already shown.
        /// </summary>
        public bool ChangePage(int pageIndex)
        {
            if (CurrentPageIndex == pageIndex)
            {
                return false;
            }
            changePage(pageIndex);
            return true;
        }

        /// <summary>
        /// Releases each part and nulls it, so a second call does nothing. The root GameObject goes
        /// last, and DestroyImmediate takes its remaining children, including the page containers,
        /// with it.
        /// </summary>
        public void Destroy()
        {
            if(rankingWindowBackgroundImage != null)
            {
                rankingWindowBackgroundImage.Destroy();
                rankingWindowBackgroundImage = null;
            }

            if(rankingWindowCenterImage != null)
            {
                rankingWindowCenterImage.Destroy();
                rankingWindowCenterImage = null;
            }
            if(rankingTopPageWindow != null)
            {
                rankingTopPageWindow.Destroy();
                rankingTopPageWindow = null;
            }
            
            if(rankingMinePageWindow != null)
            {
                rankingMinePageWindow.Destroy();
                rankingMinePageWindow = null;
            }
            if (alert != null)
            {
                alert.Release();
                alert = null;
            }
            if(rectTransform != null)
            {
                GameObject.DestroyImmediate(rectTransform.gameObject);
                rectTransform = null;
            }

        }
        /// <summary>
        /// Runs once per frame. It delivers the dialog callback once after OK, ages the click
        /// flags, and updates only the active page, so a hidden page's Update never runs.
        /// </summary>
        public void Update()
        {

            if (alert != null && alert.TryOK())
            {
                isShowingErrorDialog = false;
                if (onAction != null)
                {
                    onAction();
                    onAction = null;
                }
            }

            // A flag clears once more than 5 unscaled seconds have passed, so a changed time scale
            // does not stretch the wait.
            if (isClickedTopRanking)
            {
                topRankingClickPassedTime += Time.unscaledDeltaTime;
                if (topRankingClickPassedTime > INTERVAL_CLICK_TIME)
                {
                    isClickedTopRanking = false;
                    topRankingClickPassedTime = 0;
                }
            }
            if (isClickedMyRanking)
            {
                myRankingClickPassedTime += Time.unscaledDeltaTime;
                if (myRankingClickPassedTime > INTERVAL_CLICK_TIME)
                {
                    isClickedMyRanking = false;
                    myRankingClickPassedTime = 0;
                }
            }

            if(rankingTopPageWindow.IsActive())
            {
                rankingTopPageWindow.Update();
            }

            if(rankingMinePageWindow.IsActive())
            {
                rankingMinePageWindow.Update();
            }
        }

        public void SetActive(bool b)
        {
            rectTransform.gameObject.SetActive(b);
        }

        /// <summary>
        /// Calls OnExit on the current page, if there is one, then hides the other page and calls
        /// OnEntered on the new one. The page being left is made active before its OnExit runs.
        /// </summary>
        private void changePage(int pageIndex)
        {
            if(CurrentPageIndex != -1)
            {
                switch ((PAGE)CurrentPageIndex)
                {
                    case PAGE.RankingTop: rankingTopPageWindow.SetActive(true); rankingTopPageWindow.OnExit(); break;
                    case PAGE.RankingMine: rankingMinePageWindow.SetActive(true); rankingMinePageWindow.OnExit(); break;
                }
            }
            
            CurrentPageIndex = pageIndex;
            SetActive(true);
            switch ((PAGE)CurrentPageIndex)
            {
                case PAGE.RankingTop:
                    rankingMinePageWindow.SetActive(false);
                    rankingTopPageWindow.SetActive(true);
                    rankingTopPageWindow.OnEntered();
                    break;
                case PAGE.RankingMine:
                    rankingTopPageWindow.SetActive(false);
                    rankingMinePageWindow.SetActive(true);
                    rankingMinePageWindow.OnEntered();
                    break;
            }
        }
    }
}
