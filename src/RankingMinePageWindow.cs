/*
 * Shows a scrollable slice of the ranking around the player's own row, and loads more rows from
 * the server when the view reaches its top or bottom edge. Entering the page sends a first request
 * that starts ten lines above the player's line number. Later requests fetch the rows after
 * tailOfRowCount or before headOfRowCount, and each reply is merged into
 * rankingItemList.rankingItemDataList. blockScrolling locks the view while a request is out, and
 * enableScrolling unlocks it. A reply whose update time has changed restarts the whole sequence
 * from the player's current rank.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro
{
    public class RankingMinePageWindow : MenuPageWindowBase, LegacyUITableViewListener
    {
        /// <summary>
        /// Scroll area size in pixels; the parent window also sizes its center image with these.
        /// Rows are 80 pixels tall, so 512 pixels show 6.4 rows.
        /// </summary>
        public const int ScrollAreaWidth = 448;
        public const int ScrollAreaHeight = 512;

        /// <summary>
        /// True only when the content is taller than the view. Update looks for edge loads only
        /// while it is set.
        /// </summary>
        private bool hasScrollArrow;
        /// <summary>
        /// The latest request. Each new request replaces it, and IsConnecting and
        /// ResetConnectingApi act on that one.
        /// </summary>
        private RankingListRequest rankingListRequest;
        /// <summary>
        /// Total row count reported by the server; it is the bottom limit for loading more rows.
        /// </summary>
        private int totalAmountOfData;
        /// <summary>
        /// Line numbers of the first and last loaded rows. A tail of head - 1 means nothing is
        /// loaded yet. Replies add their row counts to tail, or subtract them from head.
        /// </summary>
        private int headOfRowCount;
        private int tailOfRowCount;

        private RankingParentWindow parentWindow;
        private RectTransform rectTransform;

        private SaveData saveData;
        private GameConfigData gameConfigData;
        private LegacyUICreator uiCreator;
        /// <summary>
        /// Set when a request is sent. While it is set, Update keeps re-applying
        /// currentNormalizedPosition and starts no edge loads. It is cleared by the first-view
        /// reply or by the next pointer-down.
        /// </summary>
        private bool hasUpdatedOnScrollView = false;
        /// <summary>
        /// Normalized scroll position pinned after a load; Vector2.zero means nothing is pinned.
        /// </summary>
        private Vector2 currentNormalizedPosition = Vector2.zero;
        public bool IsConnecting
        {
            get
            {
                // False before any request has been created.
                return rankingListRequest != null ? rankingListRequest.IsConnecting : false;
            }
        }
        /// <summary>
        /// Owns the item views, the scroll view and the loaded rows; it is null after Destroy.
        /// </summary>
        private LegacyUIRankingItemList rankingItemList;

        /// <summary>
        /// Builds the list view, then requests the rows around the player's line number.
        /// </summary>
        protected override void onPrepareStateEntered()
        {
            rankingItemList = new LegacyUIRankingItemList(this.rectTransform, parentWindow.MessageResource, uiCreator);
            rankingItemList.SetScrollAreaAndScrollbarSize(RankingMinePageWindow.ScrollAreaWidth, RankingMinePageWindow.ScrollAreaHeight);
            rankingItemList.SetScrollAreaPosition(0f, 0f);
            rankingItemList.SetTableViewListener(this);
            rankingItemList.UpdateItemList();

            int myLineNumber = parentWindow.MyLineNumber;
            int headOfRowCount = myLineNumber - 10;
            this.headOfRowCount = Mathf.Clamp(headOfRowCount, 1, headOfRowCount);
            tailOfRowCount = this.headOfRowCount - 1;
            rankingListRequest = new RankingListRequest(this.headOfRowCount, tailOfRowCount, parentWindow.MenuCategoryId, saveData, gameConfigData);
            rankingListRequest.OnResultRequest = onResultRankigFirstView;
            rankingListRequest.OnFailedRequest = onFailedRanking;
            // The request and both callbacks must be set before blockScrolling, because
            // blockScrolling is what sends the request.
            blockScrolling();
            base.onPrepareStateEntered();
        }

        /// <summary>
        /// Hides the connecting icon and unlocks the parent UI, then shows an error dialog. Every
        /// request this page creates uses this method as its failure callback.
        /// </summary>
        void onFailedRanking()
        {
            parentWindow.fieldContext.connectingIcon.Hide();
            parentWindow.uiObserver.setEnableControl(true);
            parentWindow.ShowErrorDialog(parentWindow.MessageResource.noticeBoardMessage.GetMessage(11), null);
        }
        

        /// <summary>
        /// Called from Update when the view hits the bottom. Fetches the rows after tailOfRowCount
        /// unless a request is still running.
        /// </summary>
        private void reachedToLastData()
        {
            if (rankingListRequest.IsConnecting)
            {
                return;
            }

            // Every row is already loaded, so elastic movement lets the view bounce at the end and
            // no request is sent.
            if (tailOfRowCount >= totalAmountOfData)
            {
                rankingItemList.scrollView.SetMovementType(ScrollRect.MovementType.Elastic);
                return;
            }
            // Clamped movement is used while more rows load; the reply goes to onResultRankig.
            rankingItemList.scrollView.SetMovementType(ScrollRect.MovementType.Clamped);
            rankingListRequest = new RankingListRequest(tailOfRowCount + 1, tailOfRowCount, parentWindow.MenuCategoryId, saveData, gameConfigData);
            rankingListRequest.OnResultRequest = onResultRankig;
            rankingListRequest.OnFailedRequest = onFailedRanking;
            blockScrolling();
        }

        private void reachedToTopData()
        {
            if (rankingListRequest.IsConnecting)
            {
                return;
            }

            if (headOfRowCount <= 1)
            {
                rankingItemList.scrollView.SetMovementType(ScrollRect.MovementType.Elastic);
                return;
            }
            rankingItemList.scrollView.SetMovementType(ScrollRect.MovementType.Clamped);
            rankingListRequest = new RankingListRequest(headOfRowCount, parentWindow.MenuCategoryId, saveData, gameConfigData);
            rankingListRequest.OnResultRequest = onResultRankingReverse;
            rankingListRequest.OnFailedRequest = onFailedRanking;
            blockScrolling();
        }

        /// <summary>
        /// Prepends rows fetched from above headOfRowCount. Once 100 or more rows are held, only
        /// the top 8 of them are kept, placed below the new rows, and the rest are dropped, which
        /// keeps the list bounded.
        /// </summary>
        private void onResultRankingReverse(RankingPointDataList rankingPointDataList)
        {

            // Outside the calculation period: the parent has already shown its closed notice, so
            // this only unlocks the UI and stops.
            if(parentWindow.IsOutOfServide(rankingPointDataList.PeriodForCalculatingStart, rankingPointDataList.PeriodForCalculatingEnd))
            {
                parentWindow.fieldContext.connectingIcon.Hide();
                parentWindow.uiObserver.setEnableControl(true);
                rankingListRequest.ResetConnectingApi();
                return;
            }

            // A changed update time means the server data moved under the loaded rows, so loading
            // restarts from the player's current rank.
            if (parentWindow.CheckUpdateTime(rankingPointDataList.LatestUpdateTime) == true)
            {
                InitializeRankingApiRequest(false);
                return;
            }

            int baseIndex = rankingItemList.rankingItemDataList.Count;
            bool isLoadedRecentVersion = false;
            if (rankingItemList.rankingItemDataList.Count >= 100)
            {
                for (int i = 0; i < 8; i++)
                {
                    RankingPointData data = rankingItemList.rankingItemDataList[i];
                    rankingPointDataList.RankingList.Add(data);
                }
                rankingItemList.rankingItemDataList.Clear();
                tailOfRowCount = headOfRowCount + 7;
                isLoadedRecentVersion = true;
            }

            int headOfRowCountTemp = isLoadedRecentVersion ? headOfRowCount - (rankingPointDataList.RankingList.Count - 8)  :  headOfRowCount - rankingPointDataList.RankingList.Count;
            headOfRowCount = Mathf.Clamp(headOfRowCountTemp, 1, headOfRowCountTemp);
            totalAmountOfData = rankingPointDataList.TotalRankingDataAmount;

            // Inserting at index 0 from the last row to the first puts the reply ahead of the
            // existing rows in its own order.
            for (int i = rankingPointDataList.RankingList.Count - 1; 0 <= i; i--)
            {
                rankingItemList.rankingItemDataList.Insert(0, rankingPointDataList.RankingList[i]);

            }
            resizeScrollView();
            if (isLoadedRecentVersion)
            {
                // The list was rebuilt, so the view jumps near the bottom, where the 8 kept rows
                // now sit. Update treats y 0 as the bottom and y 1 as the top.
                rankingItemList.scrollView.SetScrollNormalizedPosition(new Vector2(0, 0.01f));
            }
            else
            {
                // With no trim, the view scrolls down by the added rows times the 80-pixel row
                // height, so the rows on screen stay in place. For example, 20 new rows shift it
                // by 1600 pixels.
                rankingItemList.scrollView.SetScrollPosition(0, ((rankingItemList.rankingItemDataList.Count - baseIndex) * 80));
                if (headOfRowCount <= 1)
                {
                    isLoadedRecentVersion = true;
                }
            }
            enableScrolling(isLoadedRecentVersion);
            if(isLoadedRecentVersion)
            {
                rankingItemList.scrollView.SetPrevScrollPosition();
            }
        }

        /// <summary>
        /// Last step of a restart. Replaces every row with the reply, stores the reply's update
        /// time as the new baseline for CheckUpdateTime, and centers the view on the player's line.
        /// </summary>
        private void onResultUpdateRanking(RankingPointDataList rankingPointDataList)
        {
            string updateTime = rankingPointDataList.LatestUpdateTime;
            parentWindow.SetLatestUpdateTime(updateTime);
            parentWindow.RankingTitleTimeText.text = updateTime;
            parentWindow.RankingErrorText.gameObject.SetActive(false);
            // The tail started at head - 1, so adding the row count gives the line number of the
            // last row received.
            tailOfRowCount = tailOfRowCount + rankingPointDataList.RankingList.Count;
            totalAmountOfData = rankingPointDataList.TotalRankingDataAmount;
            rankingItemList.rankingItemDataList.Clear();
            for (int i = 0; i < rankingPointDataList.RankingList.Count; i++)
            {
                rankingItemList.rankingItemDataList.Add(rankingPointDataList.RankingList[i]);
            }
            resizeScrollView();
            rankingItemList.MoveCenterByLineNumber(parentWindow.MyLineNumber, 1.0f);
            enableScrolling(true);
        }

        /// <summary>
        /// Appends rows fetched from after tailOfRowCount. It mirrors onResultRankingReverse,
        /// except that a trim keeps the last 8 rows and places them ahead of the new ones.
        /// </summary>
        private void onResultRankig(RankingPointDataList rankingPointDataList)
        {

            if (parentWindow.IsOutOfServide(rankingPointDataList.PeriodForCalculatingStart, rankingPointDataList.PeriodForCalculatingEnd))
            {
                parentWindow.fieldContext.connectingIcon.Hide();
                parentWindow.uiObserver.setEnableControl(true);
                rankingListRequest.ResetConnectingApi();
                return;
            }

            if (parentWindow.CheckUpdateTime(rankingPointDataList.LatestUpdateTime) == true)
            {
                InitializeRankingApiRequest(false);
                return;
            }

            bool isLoadedRecentVersion = false;
            int endIndex = rankingItemList.rankingItemDataList.Count;
            totalAmountOfData = rankingPointDataList.TotalRankingDataAmount;
            if (endIndex >= 100)
            {
                for (int i = 0; i < 8; i++)
                {
                    int index = endIndex - 1 - i;
                    RankingPointData data = rankingItemList.rankingItemDataList[index];
                    rankingPointDataList.RankingList.Insert(0, data);
                }

                rankingItemList.rankingItemDataList.Clear();
                headOfRowCount = tailOfRowCount - 7;
                isLoadedRecentVersion = true;
            }
            tailOfRowCount = tailOfRowCount + (isLoadedRecentVersion ?  rankingPointDataList.RankingList.Count - 8 : rankingPointDataList.RankingList.Count);
            for (int i = 0; i < rankingPointDataList.RankingList.Count; i++)
            {
                rankingItemList.rankingItemDataList.Add(rankingPointDataList.RankingList[i]);
            }
            resizeScrollView();
            if(isLoadedRecentVersion)
            {
                // The view jumps near the top, where the 8 kept rows now sit.
                rankingItemList.scrollView.SetScrollNormalizedPosition(new Vector2(0, 0.95f));
            }
            enableScrolling(isLoadedRecentVersion);
        }

        /// <summary>
        /// Second step of a restart. Reads the player's current line number from the reply, stores
        /// it on the parent, and requests the rows around it the same way onPrepareStateEntered
        /// does. The request is sent directly rather than through blockScrolling, because the lock
        /// from the first step stays in place until onResultUpdateRanking calls enableScrolling.
        /// </summary>
        private void onResultUpdateMyRanking(RankingPointDataList rankingPointDataList)
        {
            int lineNumber = rankingPointDataList.MyRanking.LineNumber;
            parentWindow.MyLineNumber = lineNumber;
            int headOfRowCount = lineNumber - 10;
            this.headOfRowCount = Mathf.Clamp(headOfRowCount, 1, headOfRowCount);
            tailOfRowCount = this.headOfRowCount - 1;
            rankingListRequest = new RankingListRequest(this.headOfRowCount, tailOfRowCount, parentWindow.MenuCategoryId, saveData, gameConfigData);
            rankingListRequest.OnResultRequest = onResultUpdateRanking;
            rankingListRequest.OnFailedRequest = onFailedRanking;
            rankingListRequest.Send();
        }

        /// <summary>
        /// Stops any fling, then locks the scroll view and the parent UI while the current request
        /// is sent. enableScrolling undoes this after a reply has been merged.
        /// </summary>
        private void blockScrolling()
        {
            rankingItemList.scrollView.StopMovement();
            rankingItemList.scrollView.SetEnableControl(false);
            rankingListRequest.Send();
            hasUpdatedOnScrollView = true;
            parentWindow.fieldContext.connectingIcon.Show();
            parentWindow.uiObserver.setEnableControl(false);
        }

        private void enableScrolling(bool hasEmpty)
        {
            rankingItemList.scrollView.SetEnableControl(true);
            rankingListRequest.ResetConnectingApi();
            parentWindow.fieldContext.connectingIcon.Hide();
            parentWindow.uiObserver.setEnableControl(true);
            currentNormalizedPosition = rankingItemList.scrollView.GetScrollPosition();
            
            // Keeps the pinned y between 0.05 and 0.95, away from the 0 and 1 edges that Update
            // treats as the bottom and top. A y of 1.0, for example, is stored as 0.95.
            if (currentNormalizedPosition.y > 0.95f)
            {
                currentNormalizedPosition = new Vector2(0, 0.95f);
            }
            else if (currentNormalizedPosition.y < 0.05f)
            {
                currentNormalizedPosition = new Vector2(0, 0.05f);
            }
            if (hasEmpty)
            {
                rankingItemList.UpdateItemList();
                
            }
            else
            {
                rankingItemList.scrollView.SetRowCount(rankingItemList.rankingItemDataList.Count);
            }
            
            
        }

        /// <summary>
        /// Sizes the content at 80 pixels per row and updates the scrollbar to match. If the view
        /// is 512 pixels tall, 7 rows (560 pixels) turn hasScrollArrow on, while 6 rows (480
        /// pixels) leave it off.
        /// </summary>
        private void resizeScrollView()
        {
            rankingItemList.scrollView.SetContentSize(RankingMinePageWindow.ScrollAreaWidth, 80 * rankingItemList.rankingItemDataList.Count);
            rankingItemList.itemScrollBar.SetScrollAreaSize(rankingItemList.scrollView.GetSize().y, rankingItemList.scrollView.GetContentSize().y);
            hasScrollArrow = rankingItemList.scrollView.GetSize().y < rankingItemList.scrollView.GetContentSize().y;
        }

        public void InitializeRankingApiRequest(bool isInitilizedByClick)
        {
            rankingItemList.scrollView.SetEnableControl(false);
            if (!isInitilizedByClick)
            {
                parentWindow.ShowErrorDialog(parentWindow.MessageResource.noticeBoardMessage.GetMessage(12), delegate ()
                {
                    rankingItemList.scrollView.SetEnableControl(true);
                });
            }
            headOfRowCount = 1;
            tailOfRowCount = 0;
            rankingListRequest = new RankingListRequest(headOfRowCount, tailOfRowCount, parentWindow.MenuCategoryId, saveData, gameConfigData);
            rankingListRequest.OnResultRequest = onResultUpdateMyRanking;
            rankingListRequest.OnFailedRequest = onFailedRanking;
            blockScrolling();
        }

        /// <summary>
        /// Reply to the request from onPrepareStateEntered. Otherwise it stores the update time as
        /// the baseline that CheckUpdateTime compares later replies against, fills the list, and
        /// centers the view on the player's line.
        /// </summary>
        private void onResultRankigFirstView(RankingPointDataList rankingPointDataList)
        {
            // Clearing this lets Update start edge loads right away, without waiting for a
            // pointer-down.
            hasUpdatedOnScrollView = false;
            // An empty ranking shows a message in place of the list. Which message depends on
            // whether a calculation period start was sent.
            if (rankingPointDataList.TotalRankingDataAmount == 0)
            {
                if (rankingPointDataList.PeriodForCalculatingStart != null)
                {
                    parentWindow.RankingErrorText.text = parentWindow.MessageResource.noticeBoardMessage.GetMessage(24);
                }
                else
                {
                    parentWindow.RankingErrorText.text = parentWindow.MessageResource.noticeBoardMessage.GetMessage(25);
                }
                parentWindow.RankingErrorText.gameObject.SetActive(true);
                parentWindow.fieldContext.connectingIcon.Hide();
                parentWindow.uiObserver.setEnableControl(true);
                return;
            }

            if (parentWindow.IsOutOfServide(rankingPointDataList.PeriodForCalculatingStart, rankingPointDataList.PeriodForCalculatingEnd))
            {
                parentWindow.fieldContext.connectingIcon.Hide();
                parentWindow.uiObserver.setEnableControl(true);
                rankingListRequest.ResetConnectingApi();
                return;
            }

            string updateTime = rankingPointDataList.LatestUpdateTime;
            parentWindow.SetLatestUpdateTime(updateTime);
            parentWindow.RankingTitleTimeText.text = updateTime;
            parentWindow.RankingErrorText.gameObject.SetActive(false);
            tailOfRowCount = tailOfRowCount + rankingPointDataList.RankingList.Count;
            totalAmountOfData = rankingPointDataList.TotalRankingDataAmount;
            rankingItemList.rankingItemDataList.Clear();
            for (int i = 0; i < rankingPointDataList.RankingList.Count; i++)
            {
                rankingItemList.rankingItemDataList.Add(rankingPointDataList.RankingList[i]);
            }
            resizeScrollView();
            enableScrolling(true);
            rankingItemList.UpdateItemList();
            rankingItemList.MoveCenterByLineNumber(parentWindow.MyLineNumber, 1.0f);
        }
        /// <summary>
        /// Hiding the page releases its list, and Update returns early until onPrepareStateEntered
        /// builds the list again.
        /// </summary>
        protected override void onHideStateEntered()
        {
            Destroy();
        }
        /// <summary>
        /// Stores what onPrepareStateEntered needs later. parentWindow is copied from
        /// ParentActivity here, and the parent window calls SetParent just before this.
        /// </summary>
        public void CreateObjects(RectTransform rectTransform, SaveData saveData, GameConfigData gameConfigData, LegacyUICreator uiCreator)
        {
            this.rectTransform = rectTransform;
            parentWindow = ParentActivity;
            this.saveData = saveData;
            this.gameConfigData = gameConfigData;
            this.uiCreator = uiCreator;
        }
        public void Destroy()
        {
            if (rankingItemList != null)
            {
                rankingItemList.Destroy();
                rankingItemList = null;
            }

        }
        /// <summary>
        /// Called each frame by the parent window while this page is active.
        /// </summary>
        public void Update()
        {

            if (rankingItemList == null)
            {
                return;
            }

            // After a load, the view is held at the recorded position until the user touches it.
            if(hasUpdatedOnScrollView && currentNormalizedPosition != Vector2.zero)
            {
                rankingItemList.scrollView.SetScrollNormalizedPosition(new Vector2(0, currentNormalizedPosition.y));
            }
            // An edge counts only when its arrow image is shown and no load has happened since the
            // last pointer-down. The position is recorded before the request is made.
            if (hasScrollArrow)
            {
                if (rankingItemList.scrollView.GetScrollPosition().y >= 1.0f && rankingItemList.upperArrowImage.IsActive() && !hasUpdatedOnScrollView)
                {
                    currentNormalizedPosition = rankingItemList.scrollView.GetScrollPosition();
                    reachedToTopData();
                }
                if (rankingItemList.scrollView.GetScrollPosition().y <= 0.0f && rankingItemList.lowerArrowImage.IsActive() && !hasUpdatedOnScrollView)
                {
                    currentNormalizedPosition = rankingItemList.scrollView.GetScrollPosition();
                    reachedToLastData();
                }                
            }
            rankingItemList.Update();
        }
        public void SetActive(bool b)
        {
            rectTransform.gameObject.SetActive(b);
        }
        public bool IsActive()
        {
            return rectTransform.gameObject.activeSelf;
        }
        public void SetPosition(float x, float y)
        {
            rectTransform.anchoredPosition = new Vector2(x, y);
        }
        /// <summary>
        /// Listener callback that fills view slot startIndex with row allIndex.
        /// </summary>
        public void UpdateItem(int startIndex, int allIndex)
        {
            // Rows past the loaded data are never filled. The list may exceed 100 rows before a trim.
            if (allIndex >= rankingItemList.rankingItemDataList.Count)
            {
                return;
            }

            // Row contents are left as they are while a request is out.
            if (rankingListRequest.IsConnecting)
            {
                return;
            }

            if (allIndex < rankingItemList.rankingItemDataList.Count)
            {
                LegacyUIRankingItem item = rankingItemList.itemList[startIndex];
                RankingPointData data = rankingItemList.rankingItemDataList[allIndex];
                item.SetData(data, this.saveData);

            }

        }
        /// <summary>
        /// Touching the list ends the pin from the last load and allows edge loads again.
        /// </summary>
        public void OnPointerDown(PointerEventData e, int viewIndex)
        {
            if(hasUpdatedOnScrollView)
            {
                hasUpdatedOnScrollView = false;
                currentNormalizedPosition = Vector2.zero;
            }
            
        }
        public void OnPointerUp(PointerEventData e, int viewIndex)
        {
            
        }

    }
}
