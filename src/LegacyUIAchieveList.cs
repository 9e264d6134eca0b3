/*
 * Shows a sliding window with a vertical, pooled scroll list of achievement rows and three
 * buttons: active tab, completed tab and receive-all. Two network handlers fill separate active
 * and completed lists from master data, keep only entries inside their time window, and sort them.
 * UpdateItemList then points _dataList at one of those lists, and CreateList hands it to the
 * scroll area, which binds rows through UpdateItem. Update polls the buttons each frame and
 * forwards presses to the public callbacks, while OnPointerUp forwards row presses with the row's
 * data. The handlers have to run before UpdateItemList for any rows to appear.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro
{
	public class LegacyUIAchieveList : IUIAnimationLoop, LegacyUITableViewListener
	{
		public enum ListType
		{
			Active,
			Complete
		}

		public delegate void OnPointerUpCallBack(UIAchieveItemData data);

		public delegate void OnPointerUpButtonCallBack();

		/// <summary>
		/// Indices into the window's button array. CreateButtons passes the literal 3 to
		/// CreateButtons, which matches ButtonIndexMax.
		/// </summary>
		private const int ButtonIndexActive = 0;

		private const int ButtonIndexComplete = 1;

		private const int ButtonIndexReceiveAll = 2;

		private const int ButtonIndexMax = 3;

		private LegacyUIAchieveList.ListType _listType;

		private FieldMessageResource _message;

		private MasterDatas _masterDatas;

		private LegacyUICreator _uiCreator;

		private LegacyUIMenuWindow _window;

		private UIResourceManager _resourceManager;

		private LegacyUIListBase<UIAchieveItemData, LegacyUIAchieveItem> _scrollArea;

		private LegacyUIAnimationObjectNew _animObject;

		public LegacyUIAchieveList.OnPointerUpCallBack pointerUpCallBack;

		public LegacyUIAchieveList.OnPointerUpButtonCallBack pointerUpTakeAllCallBack;

		public LegacyUIAchieveList.OnPointerUpButtonCallBack pointerUpActiveCallBack;

		public LegacyUIAchieveList.OnPointerUpButtonCallBack pointerUpCompleteCallBack;

		private System.Collections.Generic.List<UIAchieveItemData> _activeAchieveList = new System.Collections.Generic.List<UIAchieveItemData>();

		private System.Collections.Generic.List<UIAchieveItemData> _completeAchieveList = new System.Collections.Generic.List<UIAchieveItemData>();

		/// <summary>
		/// Starts as its own empty list. After UpdateItemList it is the very same object as the
		/// active or completed list, so ClearList empties that list too.
		/// </summary>
		private System.Collections.Generic.List<UIAchieveItemData> _dataList = new System.Collections.Generic.List<UIAchieveItemData>();

		/// <summary>
		/// Window size that the constructor applies through SetSize.
		/// </summary>
		public const int Width = 552;

		public const int Height = 636;

		public const int ScrollAreaWidth = 512;

		public const int ScrollAreaHeight = 512;

		public LegacyUIAchieveList(UICanvas uiCanvas, FieldMessageResource message, UIResourceManager resourceManager, MasterDatas masterDatas, LegacyUICreator uiCreator)
		{
			this._message = message;
			this._resourceManager = resourceManager;
			this._masterDatas = masterDatas;
			this._uiCreator = uiCreator;
			this._animObject = new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform, "AchieveList");
			// Created inactive; IsActive reports the animation object's own active state.
			this._animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft);
			this._animObject.SetAnchor(RectTransformAnchor.CenterRight);
			this._animObject.SetActive(false);
			this._animObject.SetLoopObject(this);
			RectTransform transform = this._animObject.GetTransform();
			this._window = new LegacyUIMenuWindow(transform, uiCreator);
			this._scrollArea = new LegacyUIListBase<UIAchieveItemData, LegacyUIAchieveItem>(transform, "ScrollArea");
			this._scrollArea.CreateScrollAreaObject(LegacyUIScrollbar.ScrollDirection.Vertical, 512, 136, 512, 512, this, uiCreator);
			this._scrollArea.updateItemCallBack = new LegacyUIListBase<UIAchieveItemData, LegacyUIAchieveItem>.UpdateItemCallback(this.UpdateItem);
			// With reuse on, the scroll area calls UpdateItem with a view index and a data index,
			// so the five views built below can show lists longer than five entries.
			this._scrollArea.SetReuse(true);
			this.CreateButtons();
			this.CreateMenuItems(5);
			this.SetSize(552f, 636f);
		}

		public void Destroy()
		{
			// Both fields are set to null after teardown, so a second call skips them.
			if (this._scrollArea != null)
			{
				this._scrollArea.Destroy();
				this._scrollArea = null;
			}
			if (this._animObject != null)
			{
				this._animObject.Destroy();
				this._animObject = null;
			}
		}

		public void CreateMenuItems(int num)
		{
			this._scrollArea.CreateMenuItems(num);
			RectTransform contentRectTransform = this._scrollArea.GetContentRectTransform();
			for (int i = 0; i < num; i++)
			{
				LegacyUIAchieveItem legacyUIAchieveItem;
				// The first row is built from scratch. Each later row clones row 0's game object
				// with Instantiate and rebinds it through Duplicate, which relies on row 0 having
				// been added to the scroll area in the first pass. For example, num 5 gives one
				// built row and four clones.
				if (i < 1)
				{
					legacyUIAchieveItem = new LegacyUIAchieveItem(contentRectTransform, this._resourceManager, this._message);
					legacyUIAchieveItem.CreateObjects(this._uiCreator);
				}
				else
				{
					UnityEngine.GameObject original = this._scrollArea.GetItem(0).gameObject;
					GameObject go = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(original);
					legacyUIAchieveItem = new LegacyUIAchieveItem(this._resourceManager, this._message);
					legacyUIAchieveItem.Duplicate(contentRectTransform, go);
				}
				this._scrollArea.AddScrollItem(legacyUIAchieveItem);
				// Rows start hidden. Update and OnPointerUp only handle rows that are active.
				legacyUIAchieveItem.SetActive(false);
			}
		}

		private void CreateButtons()
		{
			// Index 0 is the active tab, 1 the completed tab and 2 receive-all, with widths of
			// 120, 120 and 152.
			this._window.CreateButtons(3);
			this._window.SetButton(0, LegacyUIMenuWindow.ButtonType.Normal, this._message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_ACHIEVE_LIST_BUTTON_ACTIVE));
			this._window.SetButtonSize(0, 120f);
			this._window.SetButtonPosition(0, -168f);
			this._window.SetButton(1, LegacyUIMenuWindow.ButtonType.Normal, this._message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_ACHIEVE_LIST_BUTTON_COMPLETE));
			this._window.SetButtonSize(1, 120f);
			this._window.SetButtonPosition(1, -42f);
			this._window.SetButton(2, LegacyUIMenuWindow.ButtonType.Normal, this._message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_ACHIEVE_LIST_BUTTON_RECEIVE_ALL));
			this._window.SetButtonSize(2, 152f);
			this._window.SetButtonPosition(2, 136f);
		}

		public void Update()
		{
			this._scrollArea.Update();
			// Hidden pooled rows are skipped; only active rows get their own Update.
			for (int i = 0; i < this._scrollArea.GetItemCount(); i++)
			{
				if (this._scrollArea.GetItem(i).IsActive())
				{
					this._scrollArea.GetItem(i).Update();
				}
			}
			if (this._window.GetButton(0).GetPushedFlag())
			{
				// Pressing the tab that is already current returns at once, which also skips the
				// checks for the other buttons this frame. This method only plays sound 1004 and
				// swaps the button highlights; _listType and the shown rows change only through
				// UpdateItemList.
				if (this._listType == LegacyUIAchieveList.ListType.Active)
				{
					return;
				}
				if (this.pointerUpActiveCallBack != null)
				{
					this.pointerUpActiveCallBack();
				}
				SoundManager.PlaySE(1004);
				this._window.SetButtonType(0, LegacyUIMenuWindow.ButtonType.Selected);
				this._window.SetButtonType(1, LegacyUIMenuWindow.ButtonType.Normal);
			}
			if (this._window.GetButton(1).GetPushedFlag())
			{
				if (this._listType == LegacyUIAchieveList.ListType.Complete)
				{
					return;
				}
				if (this.pointerUpCompleteCallBack != null)
				{
					this.pointerUpCompleteCallBack();
				}
				SoundManager.PlaySE(1004);
				this._window.SetButtonType(1, LegacyUIMenuWindow.ButtonType.Selected);
				this._window.SetButtonType(0, LegacyUIMenuWindow.ButtonType.Normal);
			}
			if (this._window.GetButton(2).GetPushedFlag())
			{
				// Receive-all ignores presses while it is Invalid. CreateList sets that state when
				// the active list is empty or its first entry shows no receive button.
				if (this._window.GetButtonType(2) == LegacyUIMenuWindow.ButtonType.Invalid)
				{
					return;
				}
				if (this.pointerUpTakeAllCallBack != null)
				{
					this.pointerUpTakeAllCallBack();
					return;
				}
			}
		}

		public void SetSize(float width, float height)
		{
			this._animObject.SetSize(width, height);
			this._window.SetSize(width, height);
		}

		/// <summary>
		/// Turns input on or off for both the window buttons and the list. The open and close
		/// animation methods call this.
		/// </summary>
		public void SetEnableControl(bool b)
		{
			this._window.SetEnableControl(b);
			this._scrollArea.SetEnableControl(b);
		}

		public void SetPosition(float x, float y)
		{
			this._animObject.SetPosition(x, y);
		}

		public bool IsActive()
		{
			return this._animObject.IsActive();
		}

		public void SetPrevScrollPosition()
		{
			this._scrollArea.SetPrevScrollPosition();
		}

		public int GetDataCount()
		{
			return this._scrollArea.GetDataCount();
		}

		public UIAchieveItemData GetData(int index)
		{
			return this._scrollArea.GetData(index);
		}

		public void CreateList()
		{
			// Rebinds the scroll area to whichever list _dataList refers to right now, and chooses
			// the empty-state text that matches the current tab.
			this._scrollArea.SetData(this._dataList);
			this._scrollArea.InitList();
			if (this._listType == LegacyUIAchieveList.ListType.Active)
			{
				this._scrollArea.ShowEmptyText(this._message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_ACHIEVE_LIST_EMPTY_ACTIVE), this._uiCreator);
			}
			else if (this._listType == LegacyUIAchieveList.ListType.Complete)
			{
				this._scrollArea.ShowEmptyText(this._message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_ACHIEVE_LIST_EMPTY_COMPLETE), this._uiCreator);
			}
			// The receive-all state depends only on the first entry of the sorted active list,
			// whichever tab is shown. An empty list, or a first entry without a receive button,
			// turns it into an Invalid "received" button with input off.
			if (this._activeAchieveList.Count == 0 || !this._activeAchieveList[0].isDispRecieveButton)
			{
				this._window.SetButtonType(2, LegacyUIMenuWindow.ButtonType.Invalid);
				this._window.GetButton(2).SetText(this._message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_ACHIEVE_LIST_BUTTON_RECEIVED));
				this._window.GetButton(2).SetEnableControl(false);
			}
			else
			{
				this._window.SetButtonType(2, LegacyUIMenuWindow.ButtonType.Normal);
				this._window.GetButton(2).SetText(this._message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_ACHIEVE_LIST_BUTTON_RECEIVE_ALL));
				this._window.GetButton(2).SetEnableControl(true);
			}
		}

		public void ClearList()
		{
			// Because _dataList may be the active or completed list itself, clearing it empties
			// that list before the scroll area is rebuilt empty.
			if (this._dataList != null)
			{
				this._dataList.Clear();
				this._scrollArea.ClearData();
				this.CreateList();
			}
		}

		public void UpdateItemList(LegacyUIAchieveList.ListType type)
		{
			switch (type)
			{
			case LegacyUIAchieveList.ListType.Active:
				// Assigns the list object itself, not a copy, so later additions or removals show
				// up after the next CreateList.
				this._dataList = this._activeAchieveList;
				this._window.SetButtonType(0, LegacyUIMenuWindow.ButtonType.Selected);
				this._window.SetButtonType(1, LegacyUIMenuWindow.ButtonType.Normal);
				break;
			case LegacyUIAchieveList.ListType.Complete:
				this._dataList = this._completeAchieveList;
				this._window.SetButtonType(0, LegacyUIMenuWindow.ButtonType.Normal);
				this._window.SetButtonType(1, LegacyUIMenuWindow.ButtonType.Selected);
				break;
			}
			this._listType = type;
			this.CreateList();
			this._window.SetTitle(this._message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_ACHIEVE_LIST_TITLE));
			// The count is read after CreateList, so it reflects the newly bound list.
			this._window.SetCount(this._scrollArea.GetDataCount().ToString());
		}

		public void UpdateItem(int startIndex, int allIndex)
		{
			// startIndex picks the pooled view, and allIndex picks the entry in the full data
			// list.
			LegacyUIAchieveItem item = this._scrollArea.GetItem(startIndex);
			UIAchieveItemData data = this._scrollArea.GetData(allIndex);
			item.SetData(data, this._masterDatas);
		}

		public void OnPointerDown(PointerEventData e, int viewIndex)
		{
		}

		public void OnPointerUp(PointerEventData e, int viewIndex)
		{
			// Every active row is asked whether the release hit its button, so the callback fires
			// once for each matching row with that row's data. viewIndex is not used.
			for (int i = 0; i < this._scrollArea.GetItemCount(); i++)
			{
				LegacyUIAchieveItem item = this._scrollArea.GetItem(i);
				if (item.gameObject.activeSelf)
				{
					if (item.GetPushedButtonFlag(e))
					{
						if (this.pointerUpCallBack != null)
						{
							this.pointerUpCallBack(item.achieveData);
						}
					}
				}
			}
		}

		public int GetActiveAchieveCount()
		{
			return this._activeAchieveList.Count;
		}

		public UIAchieveItemData GetActiveAchieveItemData(int index)
		{
			return this._activeAchieveList[index];
		}

		public void OnRecvAchievementMidListEvent(AchievementMidListEvent packet, FieldContext fieldContext, SaveData saveData, GameConfigData gameConfigData)
		{
			// The server time in ticks is the reference for every interval check in this pass.
			long ticks = fieldContext.serverDateTime.Ticks;
			for (int i = 0; i < packet.Achievement.Length; i++)
			{
				AchievementParameter achievementParameter = packet.Achievement[i];
				AchieveData byId = this._masterDatas.masterAchieveData.GetById(achievementParameter.AchieveID);
				if (byId != null)
				{
					// Store-review achievements are skipped here and handled separately below.
					// Unknown ids and entries outside their time window are dropped.
					if (byId.ReferParam != AchievementCategory.STORE_REVIEW)
					{
						int num;
						int num2;
						int num3;
						if (this.GetAchievementInterval(byId, ticks, this._masterDatas, out num, out num2, out num3))
						{
							// The reward is claimable only when progress exactly equals the
							// condition count: 10 of 10 qualifies, while 9 of 10 or 11 of 10 does
							// not.
							bool isRecieveReward = achievementParameter.CurrentState == byId.ConditionCount;
							UIAchieveItemData item = new UIAchieveItemData(byId, achievementParameter.CurrentState, isRecieveReward, false)
							{
								limitDay = num,
								limitHour = num2,
								limitMinute = num3
							};
							this._activeAchieveList.Add(item);
						}
					}
				}
			}
			if (gameConfigData.IsStoreReviewEnabled())
			{
				int storeReviewVersion = gameConfigData.GetStoreReviewVersion();
				int globalFlagU = saveData.GetGlobalFlagU8(20992);
				bool flag = saveData.IsGlobalFlag(21000);
				// flag2 is true when the stored store-review version differs from the configured
				// one. An active entry is added on a version mismatch, or when flag 21000 is not
				// set.
				bool flag2 = storeReviewVersion != globalFlagU;
				if (flag2 || !flag)
				{
					// Scans master records from the last to the first, adds only the first
					// store-review record that is inside its time window, then stops.
					int num4 = this._masterDatas.masterAchieveData.records.Length - 1;
					while (0 <= num4)
					{
						AchieveData achieveData = this._masterDatas.masterAchieveData.records[num4];
						if (achieveData.ReferParam == AchievementCategory.STORE_REVIEW)
						{
							int num;
							int num2;
							int num3;
							if (this.GetAchievementInterval(achieveData, ticks, this._masterDatas, out num, out num2, out num3))
							{
								UIAchieveItemData item2;
								// A version mismatch shows zero progress with the receive button.
								// A matching version without the flag shows full progress, the
								// receive button and the complete mark.
								if (flag2)
								{
									item2 = new UIAchieveItemData(achieveData, 0, true, false);
								}
								else
								{
									item2 = new UIAchieveItemData(achieveData, achieveData.ConditionCount, true, true);
								}
								item2.limitDay = num;
								item2.limitHour = num2;
								item2.limitMinute = num3;
								this._activeAchieveList.Add(item2);
								break;
							}
						}
						num4--;
					}
				}
			}
			// New entries are appended to whatever the list already holds, and the whole list is
			// re-sorted after each event.
			this._activeAchieveList.Sort(new System.Comparison<UIAchieveItemData>(UIAchieveItemSort.SortCompareByDefault));
		}

		public void OnRecvAchievementCompleteListEvent(AchievementCompleteListEvent packet, FieldContext fieldContext, SaveData saveData, GameConfigData gameConfigData)
		{
			long ticks = fieldContext.serverDateTime.Ticks;
			for (int i = 0; i < packet.AchievementIdList.Length; i++)
			{
				int achieveId = packet.AchievementIdList[i];
				AchieveData byId = this._masterDatas.masterAchieveData.GetById(achieveId);
				if (byId != null)
				{
					if (byId.ReferParam != AchievementCategory.STORE_REVIEW)
					{
						int num;
						int num2;
						int num3;
						if (this.GetAchievementInterval(byId, ticks, this._masterDatas, out num, out num2, out num3))
						{
							// Completed entries show full progress, no receive button and the
							// complete mark.
							UIAchieveItemData item = new UIAchieveItemData(byId, byId.ConditionCount, false, true)
							{
								limitDay = num,
								limitHour = num2,
								limitMinute = num3
							};
							this._completeAchieveList.Add(item);
						}
					}
				}
			}
			if (gameConfigData.IsStoreReviewEnabled())
			{
				int storeReviewVersion = gameConfigData.GetStoreReviewVersion();
				int globalFlagU = saveData.GetGlobalFlagU8(20992);
				bool flag = saveData.IsGlobalFlag(21000);
				// This is exactly the case the active-list handler leaves out, so for the same
				// config and save data the store-review entry lands in at most one of the two
				// lists.
				if (storeReviewVersion == globalFlagU && flag)
				{
					int num4 = this._masterDatas.masterAchieveData.records.Length - 1;
					while (0 <= num4)
					{
						AchieveData achieveData = this._masterDatas.masterAchieveData.records[num4];
						if (achieveData.ReferParam == AchievementCategory.STORE_REVIEW)
						{
							int num;
							int num2;
							int num3;
							if (this.GetAchievementInterval(achieveData, ticks, this._masterDatas, out num, out num2, out num3))
							{
								UIAchieveItemData item2 = new UIAchieveItemData(achieveData, achieveData.ConditionCount, false, true)
								{
									limitDay = num,
									limitHour = num2,
									limitMinute = num3
								};
								this._completeAchieveList.Add(item2);
								break;
							}
						}
						num4--;
					}
				}
			}
			this._completeAchieveList.Sort(new System.Comparison<UIAchieveItemData>(UIAchieveItemSort.SortCompareByDefault));
		}

		public void OnGetRewardSucess(int achieveId)
		{
			for (int i = 0; i < this._activeAchieveList.Count; i++)
			{
				// Removes only the first entry whose id matches; with no match the list is
				// unchanged. CreateList then refreshes the receive-all button from the new first
				// entry.
				if (this._activeAchieveList[i].achieveData.id == achieveId)
				{
					this._activeAchieveList.RemoveAt(i);
					break;
				}
			}
			if (this._listType == LegacyUIAchieveList.ListType.Active)
			{
				this._window.SetCount(this._scrollArea.GetDataCount().ToString());
			}
			this.CreateList();
		}

		private bool GetAchievementInterval(AchieveData achieveData, long nowTime, MasterDatas masterDatas, out int limitDay, out int limitHour, out int limitMinute)
		{
			limitDay = 0;
			limitHour = 0;
			limitMinute = 0;
			// Achievements without interval data are always kept, with a remaining time of zero.
			AchievementIntervalData byId = this._masterDatas.masterAchievementIntervalData.GetById(achieveData.id);
			if (byId != null)
			{
				// Returning false here drops the entry because the server time is outside its
				// interval.
				if (!byId.IsInnerInterval(nowTime))
				{
					return false;
				}
				long num = byId.GetEndTime() - nowTime;
				if (num < 0L)
				{
					num = 0L;
				}
				// At 100 ns per tick, 600,000,000 ticks make one minute, so num2 is whole minutes
				// left. For example, 1590 minutes gives 1 day, 2 hours (26 % 24) and 30 minutes.
				long num2 = num / 600000000L;
				limitDay = (int)(num2 / 60L / 24L);
				limitHour = (int)(num2 / 60L % 24L);
				limitMinute = (int)(num2 % 60L);
				// Less than a minute beyond whole days still shows one minute. 30 seconds left
				// gives 0, 0, 1, and exactly two days left gives 2 days, 0 hours and 1 minute.
				if (limitHour == 0 && limitMinute == 0 && num > 0L)
				{
					limitMinute = 1;
				}
			}
			return true;
		}

		public void StartOpenAnimation()
		{
			this._animObject.StartOpenAnimation();
			// Input is turned on at the start of opening and off at the start of closing.
			this.SetEnableControl(true);
		}

		public void StartCloseAnimation()
		{
			this._animObject.StartCloseAnimation();
			this.SetEnableControl(false);
		}

		public void UpdateLoopAnimation(float t)
		{
			this._scrollArea.UpdateLoopAnimation(t);
		}
	}
}
