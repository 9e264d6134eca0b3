/*
 * Shows the ranking from first place down inside the parent ranking window and fetches further
 * pages as the user scrolls to the bottom. CreateObjects stores the shared references. Entering
 * the prepare state builds the list and sends the first request, and hiding destroys the list.
 * Every request goes through SendRequest, which locks scrolling and the parent's input and shows
 * the connecting icon. EndRequest undoes that lock on each result path. AddRows appends rows and
 * updates tailOfRowCount, totalAmountOfData and hasScrollArrow, which Update reads to decide
 * whether to fetch the next page.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro
{
	/// <summary>
	/// ランキングの上位ページ: 1位から順に表示し、下端まで来たら続きを取得する(保持は最大 MaximumPossessingList 行)。
	/// 最初の取得で自分の順位(MyLineNumber)を親に渡す。
	/// </summary>
	public class RankingTopPageWindow : MenuPageWindowBase, LegacyUITableViewListener
	{
		/// <summary>
		/// Taken from ParentActivity; supplies the message resource, category id, connecting icon,
		/// input observer and the shared update time and line number.
		/// </summary>
		private RankingParentWindow parentWindow;
		private RectTransform rectTransform;
		private SaveData saveData;
		private GameConfigData gameConfigData;
		private LegacyUICreator uiCreator;
		private RankingListRequest rankingListRequest;
		private LegacyUIRankingItemList rankingItemList;
		/// <summary>
		/// Number of rows held. The next request starts at rank tailOfRowCount + 1, and a reload
		/// resets it to 0.
		/// </summary>
		private int tailOfRowCount;
		/// <summary>
		/// Total row count reported by the latest result. Update stops paging once tailOfRowCount
		/// reaches it.
		/// </summary>
		private int totalAmountOfData;
		/// <summary>
		/// True only when the content is taller than the view, so a list that fits on screen never
		/// triggers paging from Update.
		/// </summary>
		private bool hasScrollArrow;

		/// <summary>
		/// Must run before the page is prepared, because CreateList and every request read these
		/// fields.
		/// </summary>
		public void CreateObjects(RectTransform rectTransform, SaveData saveData, GameConfigData gameConfigData, LegacyUICreator uiCreator)
		{
			this.rectTransform = rectTransform;
			parentWindow = ParentActivity;
			this.saveData = saveData;
			this.gameConfigData = gameConfigData;
			this.uiCreator = uiCreator;
		}

		/// <summary>
		/// The list is built before the request because InitializeRankingApiRequest clears and
		/// refills its data list. Passing true suppresses the reload notice.
		/// </summary>
		protected override void onPrepareStateEntered()
		{
			CreateList();
			InitializeRankingApiRequest(true);
			base.onPrepareStateEntered();
		}

		/// <summary>
		/// Destroying the list here lets the next prepare state build a fresh one through
		/// CreateList.
		/// </summary>
		protected override void onHideStateEntered()
		{
			Destroy();
		}

		private void CreateList()
		{
			// This guard keeps a single list, since both the prepare state and every reload call
			// CreateList.
			if (rankingItemList != null)
			{
				return;
			}
			rankingItemList = new LegacyUIRankingItemList(rectTransform, parentWindow.MessageResource, uiCreator);
			// Uses RankingMinePageWindow's scroll-area size, so both pages share one layout.
			rankingItemList.SetScrollAreaAndScrollbarSize(RankingMinePageWindow.ScrollAreaWidth, RankingMinePageWindow.ScrollAreaHeight);
			rankingItemList.SetScrollAreaPosition(0f, 0f);
			// With this page registered as the listener, the table view calls UpdateItem to fill
			// each visible row.
			rankingItemList.SetTableViewListener(this);
			rankingItemList.UpdateItemList();
		}

		// 1位から取り直す(タブ切り替え・再読み込み)。クリック以外ではデータ更新の通知を出す
		public void InitializeRankingApiRequest(bool isInitilizedByClick)
		{
			// Rebuilds the list if Destroy has removed it, so a reload still has somewhere to put
			// rows.
			CreateList();
			// In this file only the restart in onResultRanking passes false, so message 12 appears
			// when the ranking changes during paging, not on the first load.
			if (!isInitilizedByClick)
			{
				parentWindow.ShowErrorDialog(parentWindow.MessageResource.noticeBoardMessage.GetMessage(12), null);
			}
			// Resetting the tail and clearing the rows makes the request start again from rank 1.
			tailOfRowCount = 0;
			rankingItemList.rankingItemDataList.Clear();
			SendRequest(onResultRankingFirstView);
		}

		private void SendRequest(RankingListRequest.ResultRequest onResult)
		{
			// The first argument is the next rank and the second is the count already held. For
			// example, after 50 rows the request is built with (51, 50).
			rankingListRequest = new RankingListRequest(tailOfRowCount + 1, tailOfRowCount, parentWindow.MenuCategoryId, saveData, gameConfigData);
			rankingListRequest.OnResultRequest = onResult;
			rankingListRequest.OnFailedRequest = onFailedRanking;
			// The scroll is stopped and locked, so the position can't change while rows are being
			// added.
			rankingItemList.scrollView.StopMovement();
			rankingItemList.scrollView.SetEnableControl(false);
			rankingListRequest.Send();
			// The icon and the parent's input stay locked until EndRequest or onFailedRanking
			// releases them.
			parentWindow.fieldContext.connectingIcon.Show();
			parentWindow.uiObserver.setEnableControl(false);
		}

		private void onFailedRanking()
		{
			parentWindow.fieldContext.connectingIcon.Hide();
			parentWindow.uiObserver.setEnableControl(true);
			// Shows message 11 of noticeBoardMessage in the error dialog.
			parentWindow.ShowErrorDialog(parentWindow.MessageResource.noticeBoardMessage.GetMessage(11), null);
		}

		private void onResultRankingFirstView(RankingPointDataList rankingPointDataList)
		{
			// With no data, error text 24 is shown if the result has a calculation start,
			// otherwise 25. No rows are added and tailOfRowCount stays 0.
			if (rankingPointDataList.TotalRankingDataAmount == 0)
			{
				parentWindow.RankingErrorText.text = parentWindow.MessageResource.noticeBoardMessage.GetMessage(rankingPointDataList.PeriodForCalculatingStart != null ? 24 : 25);
				parentWindow.RankingErrorText.gameObject.SetActive(true);
				EndRequest();
				return;
			}
			// While out of service, the request ends without adding rows or updating the time.
			if (parentWindow.IsOutOfServide(rankingPointDataList.PeriodForCalculatingStart, rankingPointDataList.PeriodForCalculatingEnd))
			{
				EndRequest();
				return;
			}
			// If the result has no MyRanking, the parent's MyLineNumber keeps its earlier value.
			if (rankingPointDataList.MyRanking != null)
			{
				parentWindow.MyLineNumber = rankingPointDataList.MyRanking.LineNumber;
			}
			// The stored time is what CheckUpdateTime later compares each paging result against.
			parentWindow.SetLatestUpdateTime(rankingPointDataList.LatestUpdateTime);
			parentWindow.RankingTitleTimeText.text = rankingPointDataList.LatestUpdateTime;
			parentWindow.RankingErrorText.gameObject.SetActive(false);
			AddRows(rankingPointDataList);
		}

		private void onResultRanking(RankingPointDataList rankingPointDataList)
		{
			if (parentWindow.IsOutOfServide(rankingPointDataList.PeriodForCalculatingStart, rankingPointDataList.PeriodForCalculatingEnd))
			{
				EndRequest();
				return;
			}
			// 集計し直されていたら最初から
			if (parentWindow.CheckUpdateTime(rankingPointDataList.LatestUpdateTime))
			{
				// Restarts from rank 1 with the notice, dropping rows that belong to the older
				// calculation.
				InitializeRankingApiRequest(false);
				return;
			}
			AddRows(rankingPointDataList);
		}

		private void AddRows(RankingPointDataList rankingPointDataList)
		{
			// Refreshed on every page, so Update follows the server's latest total.
			totalAmountOfData = rankingPointDataList.TotalRankingDataAmount;
			// Stops at the end of the page or at the holding cap. For example, with 95 rows held
			// and a cap of 100, a page of 20 adds only 5.
			for (int i = 0; i < rankingPointDataList.RankingList.Count && rankingItemList.rankingItemDataList.Count < RankingListRequest.MaximumPossessingList; i++)
			{
				rankingItemList.rankingItemDataList.Add(rankingPointDataList.RankingList[i]);
			}
			// The tail always equals the number of rows held, so the next request starts right
			// after the last one.
			tailOfRowCount = rankingItemList.rankingItemDataList.Count;
			// Each row is 80 units tall, so 25 rows make content 2000 high.
			rankingItemList.scrollView.SetContentSize(RankingMinePageWindow.ScrollAreaWidth, 80 * rankingItemList.rankingItemDataList.Count);
			rankingItemList.itemScrollBar.SetScrollAreaSize(rankingItemList.scrollView.GetSize().y, rankingItemList.scrollView.GetContentSize().y);
			// Recomputed after every page, so paging stops once the rows fit the view.
			hasScrollArrow = rankingItemList.scrollView.GetSize().y < rankingItemList.scrollView.GetContentSize().y;
			// EndRequest resets the request before UpdateItemList fills the rows, because
			// UpdateItem ignores calls while the request reports IsConnecting.
			EndRequest();
			rankingItemList.UpdateItemList();
		}

		private void EndRequest()
		{
			// rankingListRequest is set by SendRequest before any result callback can reach this
			// point.
			rankingListRequest.ResetConnectingApi();
			rankingItemList.scrollView.SetEnableControl(true);
			parentWindow.fieldContext.connectingIcon.Hide();
			parentWindow.uiObserver.setEnableControl(true);
		}

		/// <summary>
		/// Does nothing until CreateList has built the list.
		/// </summary>
		public void Update()
		{
			if (rankingItemList == null)
			{
				return;
			}
			// 下端に来たら続きを取得(全件か保持上限まで)
			if (hasScrollArrow && !rankingListRequest.IsConnecting && rankingItemList.scrollView.GetScrollPosition().y <= 0.0f
				&& tailOfRowCount < totalAmountOfData && tailOfRowCount < RankingListRequest.MaximumPossessingList)
			{
				// IsConnecting in the condition keeps this per-call bottom check from opening a
				// second request. Paging results go to onResultRanking, which checks whether the
				// ranking was recalculated.
				SendRequest(onResultRanking);
			}
			// The list still updates every call, even while a request is open.
			rankingItemList.Update();
		}

		/// <summary>
		/// The field is nulled, so a second call does nothing, and CreateList can build again
		/// later.
		/// </summary>
		public void Destroy()
		{
			if (rankingItemList != null)
			{
				rankingItemList.Destroy();
				rankingItemList = null;
			}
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
		/// startIndex picks the view slot and allIndex the data row. Slots whose allIndex is past
		/// the rows held are left unchanged.
		/// </summary>
		public void UpdateItem(int startIndex, int allIndex)
		{
			if (rankingListRequest != null && rankingListRequest.IsConnecting)
			{
				return;
			}
			if (allIndex < rankingItemList.rankingItemDataList.Count)
			{
				LegacyUIRankingItem item = rankingItemList.itemList[startIndex];
				item.SetData(rankingItemList.rankingItemDataList[allIndex], saveData);
			}
		}

		/// <summary>
		/// Pointer events are not used by this page. The empty bodies only satisfy
		/// LegacyUITableViewListener.
		/// </summary>
		public void OnPointerDown(PointerEventData e, int viewIndex)
		{
		}

		public void OnPointerUp(PointerEventData e, int viewIndex)
		{
		}
	}
}
