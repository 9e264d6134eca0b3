/*
 * Builds group finder list entries for each content category from master data and the player's
 * save state, and tracks which category list is currently displayed. InitContentList must run
 * before SetContentList, because it creates the four category lists. Each rerun clears and refills
 * those same list objects, so currentContentList keeps pointing at a valid list. Each master
 * record is first filtered by its display interval, then checked against its condition elements to
 * produce show and entry flags, a required level and the quest named by the show condition. The
 * sort type is applied only at the end of InitContentList, so calling SetSortType alone reorders
 * nothing.
 */
using System.Collections.Generic;

namespace Briletro
{
	/// <summary>
	/// グループフィンダーのコンテキスト
	/// </summary>
	public class GroupFinderMenuContext
	{
		/// <summary>
		/// The constructor sets none of these public fields; the caller must assign them before
		/// InitContentList reads them.
		/// </summary>
		public FieldContext fieldContext;											//!< フィールドコンテキスト
		public QuestManager questManager;											//!< クエストマネージャー
		public FieldMessageResource messageResource;								//!< メッセージリソース
		public LegacyUICreator uiCreator;												//!< UIクリエイター

		public MasterDatas masterDatas;												//!< マスターデータ
		public SaveData saveData;													//!< セーブデータ
		public UserData userData;													//!< ユーザーデータ

		public List<UIGroupFinderListItemData> currentContentList;					//!< 現在表示リスト

		/// <summary>
		/// Indexed by the integer value of the record's contentCategory, which InitContentList uses
		/// directly as the array index. There are four slots, matching the four cases in
		/// SetContentList.
		/// </summary>
		private List<UIGroupFinderListItemData>[] contentLists;						//!< カテゴリーごとのリスト

		private GroupFinderSortType sortType;										//!< ソート方法

		public GroupFinderMenuContext()
		{
		}

		/// <summary>
		/// コンテンツリストの作成
		/// </summary>
		public void InitContentList()
		{
			if (contentLists == null)
			{
				contentLists = new List<UIGroupFinderListItemData>[4];
				for (int i = 0; i < contentLists.Length; i++)
				{
					contentLists[i] = new List<UIGroupFinderListItemData>();
				}
				// currentContentList is set only when the lists are first created. Later calls
				// clear the same lists in place, so the reference stays current.
				currentContentList = contentLists[0];
			}
			else
			{
				for (int i = 0; i < contentLists.Length; i++)
				{
					contentLists[i].Clear();
				}
			}

			// 現在日時
			System.DateTime nowDateTime = fieldContext.serverDateTime;
			long nowTicks = nowDateTime.Ticks;

			// プレイヤーのレベル
			int playerLevel = saveData.GetPlayer().status.growth.baseLevel;

			for (int i = 0; i < masterDatas.masterGroupFinderData.records.Length; ++i)
			{
				// マスターデータ
				GroupFinderData record = masterDatas.masterGroupFinderData.records[i];
				List<UIGroupFinderListItemData> list = contentLists[(int)record.contentCategory];

				// マスター参照
				long startTimeTicks = 0;
				GroupFinderIntervalData intervalData = masterDatas.masterGroupFinderIntervalData.GetById(record.id);
				if (intervalData != null)
				{
					startTimeTicks = intervalData.GetStartTimeTicks();
					// Records without interval data are always listed and keep a start time of 0,
					// which sorts them first under OldRegister.
					if (!intervalData.IsInnerInterval(nowTicks))
					{
						// このコンテンツはリストに出す対象期間ではないのでスキップ
						continue;
					}
				}

				string showConditionQuestTitle = string.Empty;
				int showConditionQuestSequence = -1;
				// Both unmatched flags start true and are ANDed with each element's result, so
				// they end true only if every element fails. Once one element matches, later
				// elements are no longer checked for that condition. With no elements at all, both
				// flags stay true and needLevel stays int.MaxValue.
				bool showConditionUnmatched = true;
				bool entryConditionUnmatched = true;
				bool outOfInterval = false;
				int needLevel = int.MaxValue;
				GroupFinderConditionData conditionData = masterDatas.masterGroupFinderConditionData.GetById(record.id);
				for (int j = 0; j < conditionData.elems.Length; j++)
				{
					GroupFinderConditionElemData elem = conditionData.elems[j];
					if (showConditionUnmatched)
					{
						// 表示条件
						bool unmatched = false;
						if (elem.showConditionType == GroupFinderContentShowConditionType.QuestOffer)
						{
							if (!saveData.IsQuestOffer(elem.showConditionQuestId))
							{
								unmatched = true;
							}
							else
							{
								if (elem.showConditionQuestSequence > questManager.GetMainSequence(elem.showConditionQuestId))
								{
									unmatched = true;
								}
							}
							QuestData questData = masterDatas.masterQuestData.GetById(elem.showConditionQuestId);
							// The title kept comes from the last quest-type element checked: the
							// first matching one if any matches, otherwise the last quest-type
							// element. The sequence is updated only by QuestOffer elements.
							showConditionQuestTitle = questData.questTitleName;
							showConditionQuestSequence = elem.showConditionQuestSequence;
						}
						else if (elem.showConditionType == GroupFinderContentShowConditionType.QuestClear)
						{
							QuestData questData = masterDatas.masterQuestData.GetById(elem.showConditionQuestId);
							if (!saveData.IsQuestComplete(questData.clearBitNum))
							{
								unmatched = true;
							}
							showConditionQuestTitle = questData.questTitleName;
						}
						showConditionUnmatched &= unmatched;
					}
					if (entryConditionUnmatched)
					{
						// 参加条件
						bool unmatched = false;
						if (playerLevel < elem.minLevel || elem.maxLevel < playerLevel)
						{
							unmatched = true;
						}
						// needLevel is the smallest minLevel among the elements checked before the
						// first entry match. For example, minLevels 30, 10, 20 with the player
						// matching the second element gives 10; a match on the first gives 30.
						if (elem.minLevel < needLevel)
						{
							needLevel = elem.minLevel;
						}
						if (elem.clearQuestId != 0)
						{
							QuestData questData = masterDatas.masterQuestData.GetById(elem.clearQuestId);
							if (!saveData.IsQuestComplete(questData.clearBitNum))
							{
								unmatched = true;
							}
						}
						// The item requirement comes from the record, not the element, so it
						// applies identically to every element checked.
						if (record.needItemId != 0)
						{
							ItemData needItemData = masterDatas.masterItemData.GetById(record.needItemId);
							int checkExistCount = userData.inventory.bag.CheckExistCountByMstId(needItemData.id);
							if (checkExistCount < record.needItemCount)
							{
								unmatched = true;
							}
						}
						entryConditionUnmatched &= unmatched;
					}
				}

				GroupBattleIntervalData groupBattleIntervalData = null;
				// グループバトルだけ別マスターに定義
				if (record.contentCategory == GroupFinderContentCategory.GroupBattle)
				{
					groupBattleIntervalData = masterDatas.masterGroupBattleIntervalData.GetById(record.id);
					// Unlike the interval check above, an out-of-period group battle is still
					// added to the list and is only flagged through outOfInterval.
					if (groupBattleIntervalData != null && !groupBattleIntervalData.IsInnerInterval(fieldContext.serverDateTime))
					{
						// コンテンツの開催期間外
						outOfInterval = true;
					}
				}

				UIGroupFinderListItemData item = new UIGroupFinderListItemData();
				// dataIndex is the item's position at insertion time. The sort that follows can
				// move the item, so dataIndex need not match its final index.
				item.dataIndex = list.Count;
				item.contentData = record;
				item.conditionData = conditionData;
				item.intervalData = intervalData;
				item.groupBattleIntervalData = groupBattleIntervalData;
				item.needLevel = needLevel;
				item.startTimeTicks = startTimeTicks;
				item.showConditionQuestTitle = showConditionQuestTitle;
				item.showConditionQuestSequence = showConditionQuestSequence;
				item.showConditionUnmatched = showConditionUnmatched;
				item.entryConditionUnmatched = entryConditionUnmatched;
				item.outOfInterval = outOfInterval;
				list.Add(item);
			}

			SortContentList();
		}

		/// <summary>
		/// 現在表示リストの変更
		/// </summary>
		public void SetContentList(UIGroupFinderMenuType menuType)
		{
			// Any other menu type leaves currentContentList unchanged.
			switch (menuType)
			{
				case UIGroupFinderMenuType.Dungeon:
					currentContentList = contentLists[0];
					break;
				case UIGroupFinderMenuType.BossBattle:
					currentContentList = contentLists[1];
					break;
				case UIGroupFinderMenuType.Event:
					currentContentList = contentLists[2];
					break;
				case UIGroupFinderMenuType.GroupBattle:
					currentContentList = contentLists[3];
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// ソート方式の変更
		/// </summary>
		public void SetSortType(GroupFinderSortType newSortType)
		{
			sortType = newSortType;
		}

		/// <summary>
		/// ソート方式の取得
		/// </summary>
		public GroupFinderSortType GetSortType()
		{
			return sortType;
		}

		/// <summary>
		/// コンテンツリストのソート
		/// </summary>
		private void SortContentList()
		{
			// Any other sort type keeps the master data order.
			switch (sortType)
			{
				case GroupFinderSortType.OldRegister:
					for (int i = 0; i < contentLists.Length; i++)
					{
						contentLists[i].Sort(CompareByStartTimeAsc);
					}
					break;
				case GroupFinderSortType.NewRegister:
					for (int i = 0; i < contentLists.Length; i++)
					{
						contentLists[i].Sort(CompareByStartTimeDesc);
					}
					break;
			}
		}

		private static int CompareByStartTimeAsc(UIGroupFinderListItemData l, UIGroupFinderListItemData r)
		{
			// The long tick difference is reduced to -1 or 1 rather than returned, because the
			// result must be an int. Equal ticks fall back to ascending record id; for example,
			// ids 7 and 3 return 4, which puts id 3 first.
			long diff = l.startTimeTicks - r.startTimeTicks;
			if (diff < 0)
			{
				return -1;
			}
			else if (diff > 0)
			{
				return 1;
			}
			return l.contentData.id - r.contentData.id;
		}

		private static int CompareByStartTimeDesc(UIGroupFinderListItemData l, UIGroupFinderListItemData r)
		{
			// Swapping the arguments reverses both the start time order and the id tiebreak.
			return CompareByStartTimeAsc(r, l);
		}
	}
}
