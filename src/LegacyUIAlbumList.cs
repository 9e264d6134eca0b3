/*
 * Shows one quest category as a slide-in window with a scrolling list and a sort button.
 * UpdateItemList keeps master quests of that category that the save data marks as complete or
 * offered and that have cutscene data. It then sorts them, rebuilds the list and shows the count.
 * A few item views are created once and reused: the scroll area calls UpdateItem to bind data to a
 * view. A tap on a view fires pointerUpCallback, and the sort button, polled in Update, fires
 * pointerUpSortCallback.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletro
{
    /// <summary>
    /// Wraps one quest so it can be held by the scroll list and passed to the tap callback.
    /// </summary>
    public class UIAlbumItemData
    {
        public QuestData questData;

        public UIAlbumItemData(QuestData inQuestData)
        {
            questData = inQuestData;
        }
    }
    public class LegacyUIAlbumList : IUIAnimationLoop, LegacyUITableViewListener
    {
        const int Width = 552;
        const int Height = 636;
        const int ScrollAreaWidth = 512;
        const int ScrollAreaHeight = 512;

        private enum ButtonIndex
        {
            Sort,

            Max
        }
        
        public enum ListType
        {
            MainQuest,
            SubQuest,
            JobQuest,
            Event,
        }
        /// <summary>
        /// Kept so that the overload of UpdateItemList without a list type can rebuild the same
        /// category after a sort change.
        /// </summary>
        private ListType listType;

        private LegacyUIMenuWindow window;
    
        private AlbumSortType sortType;

        private FieldContext fieldContext;
        private FieldMessageResource fieldMessage;
        private LegacyUICreator uiCreator;

        private LegacyUIListBase<UIAlbumItemData, LegacyUIAlbumListItem> _scrollArea;
        private LegacyUIAnimationObjectNew _animObject;

        public delegate void OnPointerUpCallback(UIAlbumItemData itemData);
        public OnPointerUpCallback pointerUpCallback;

        public delegate void OnPointerUpSortFilterCallback();
        public OnPointerUpSortFilterCallback pointerUpSortCallback;

        /// <summary>
        /// Builds the hidden, slide-in root, then the window and scroll area under it, the item
        /// views and the sort button. The list stays empty until UpdateItemList is called.
        /// </summary>
        public LegacyUIAlbumList(UICanvas uiCanvas, FieldContext inFieldContext, LegacyUICreator inUICreator)
        {
            fieldContext = inFieldContext;
            fieldMessage = inFieldContext.messageResource;
            uiCreator = inUICreator;

            _animObject = new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform, "AlbumList");
            _animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft);
            _animObject.SetAnchor(RectTransformAnchor.MiddleLeft);
            _animObject.SetActive(false);
            // Registering as the loop object makes the animation object call UpdateLoopAnimation.
            _animObject.SetLoopObject(this);
            RectTransform parentTransform = _animObject.GetTransform();

            window = new LegacyUIMenuWindow(parentTransform, inUICreator);

            _scrollArea = new LegacyUIListBase<UIAlbumItemData, LegacyUIAlbumListItem>(parentTransform, "ScrollArea");
            _scrollArea.CreateScrollAreaObject(LegacyUIScrollbar.ScrollDirection.Vertical, ScrollAreaWidth, 136, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator);
            _scrollArea.updateItemCallBack = UpdateItem;
            // With reuse on, the five views built below are rebound to data by UpdateItem instead
            // of one view being made per item.
            _scrollArea.SetReuse(true);

            CreateMenuItems(5);
            CreateButtons();
        
            SetSize(Width, Height);
            LocateObjects();
        }

        public void Destroy()
        {
            if (_scrollArea != null)
            {
                _scrollArea.Destroy();
                _scrollArea = null;
            }
            if (_animObject != null)
            {
                _animObject.Destroy();
                _animObject = null;
            }
        }

        /// <summary>
        /// Builds num reusable views. View 0 is built from scratch, and each later view clones view
        /// 0's GameObject. View 0 must therefore be added to the scroll area before the loop asks
        /// GetItem(0) for it.
        /// </summary>
        public void CreateMenuItems(int num)
        {
            _scrollArea.CreateMenuItems(num);
            RectTransform parentTransform = _scrollArea.GetContentRectTransform();

            for (int i = 0; i < num; i++)
            {
                LegacyUIAlbumListItem item;
                if (i == 0)
                {
                    item = new LegacyUIAlbumListItem(parentTransform, fieldMessage);
                    item.CreateObjects(uiCreator);
                }
                else
                {
                    var duplicatedObject = UnityEngine.Object.Instantiate(_scrollArea.GetItem(0).gameObject);
                    item = new LegacyUIAlbumListItem(fieldMessage);
                    item.Duplicate(parentTransform, duplicatedObject);
                }
        
                _scrollArea.AddScrollItem(item);
            }
        }

        /// <summary>
        /// Resets the list's layout and passes the current category's empty-list message to the
        /// scroll area.
        /// </summary>
        public void CreateList()
        {
            _scrollArea.InitList();

            if (listType == ListType.MainQuest)
            {
                _scrollArea.ShowEmptyText(fieldMessage.albumMenuMessage.GetMessage(AlbumMenuMsgNo.ALBUM_MENU_MSG_LIST_EMPTY_MAIN_QUEST), uiCreator);
            }
            else if (listType == ListType.SubQuest)
            {
                _scrollArea.ShowEmptyText(fieldMessage.albumMenuMessage.GetMessage(AlbumMenuMsgNo.ALBUM_MENU_MSG_LIST_EMPTY_SUB_QUEST), uiCreator);
            }
            else if (listType == ListType.JobQuest)
            {
                _scrollArea.ShowEmptyText(fieldMessage.albumMenuMessage.GetMessage(AlbumMenuMsgNo.ALBUM_MENU_MSG_LIST_EMPTY_JOB_QUEST), uiCreator);
            }
            else if (listType == ListType.Event)
            {
                _scrollArea.ShowEmptyText(fieldMessage.albumMenuMessage.GetMessage(AlbumMenuMsgNo.ALBUM_MENU_MSG_LIST_EMPTY_EVENT), uiCreator);
            }
        }

        public void ClearMenu()
        {
            _scrollArea.ClearData();
        }

        /// <summary>
        /// Only the Sort button, at index 0, is created, 128 wide and placed at x 150.
        /// </summary>
        private void CreateButtons()
        {
            window.CreateButtons(0x01);

            window.SetButton((int)ButtonIndex.Sort, LegacyUIMenuWindow.ButtonType.Normal, fieldMessage.fieldMessage.GetMessage(602));
            window.SetButtonSize((int)ButtonIndex.Sort, 128);
            window.SetButtonPosition((int)ButtonIndex.Sort, 150f);
        }

        public void UpdateItemList(ListType inListType, MasterDatas masterDatas, SaveData saveData)
        {
            listType = inListType;
            UpdateItemList(masterDatas, saveData);
        }

        /// <summary>
        /// Rebuilds from scratch for the stored listType. It clears the data, adds the matching
        /// quests in master order, sorts them, rebuilds the views and shows the new count. An
        /// unknown type returns right after clearing and leaves the title and count as they were.
        /// </summary>
        public void UpdateItemList(MasterDatas masterDatas, SaveData saveData)
        {
            ClearMenu();

            switch (listType)
            {
                case ListType.MainQuest:
                    UpdateItemListQuest(QuestCategory.Main, CutsceneCategory.MainQuest, masterDatas, saveData);
                    window.SetTitle(fieldMessage.albumMenuMessage.GetMessage(AlbumMenuMsgNo.ALBUM_MENU_MSG_LIST_TITLE_MAIN_QUEST));
                    break;
                case ListType.SubQuest:
                    UpdateItemListQuest(QuestCategory.Sub, CutsceneCategory.SubQuest, masterDatas, saveData);
                    window.SetTitle(fieldMessage.albumMenuMessage.GetMessage(AlbumMenuMsgNo.ALBUM_MENU_MSG_LIST_TITLE_SUB_QUEST));
                    break;
                case ListType.JobQuest:
                    UpdateItemListQuest(QuestCategory.Job, CutsceneCategory.JobQuest, masterDatas, saveData);
                    window.SetTitle(fieldMessage.albumMenuMessage.GetMessage(AlbumMenuMsgNo.ALBUM_MENU_MSG_LIST_TITLE_JOB_QUEST));
                    break;
                case ListType.Event:
                    UpdateItemListEvent(QuestCategory.Event, CutsceneCategory.EventQuest, masterDatas, saveData);
                    window.SetTitle(fieldMessage.albumMenuMessage.GetMessage(AlbumMenuMsgNo.ALBUM_MENU_MSG_LIST_TITLE_EVENT));
                    break;
                default:
                    return;
            }
            Sort();

            CreateList();

            window.SetCount(_scrollArea.GetDataCount().ToString());
        }

        /// <summary>
        /// Scans every master quest record. A quest is kept only if it is in the category, complete
        /// or offered in the save data, and matched by a cutscene record.
        /// </summary>
        private void UpdateItemListQuest(QuestCategory questCategory, CutsceneCategory cutsceneCategory, MasterDatas masterDatas, SaveData saveData)
        {
            for (int i = 0; i < masterDatas.masterQuestData.records.Length; i++)
            {
                QuestData questData = masterDatas.masterQuestData.records[i];
                if (questData.questCategory != questCategory)
                {
                    continue;
                }

                int clearBitNum = questData.clearBitNum;
                if (!saveData.IsQuestComplete(clearBitNum) && !saveData.IsQuestOffer(questData.id))
                {
                    continue;
                }

                if (!HasCutscene(cutsceneCategory, questData.id, masterDatas))
                {
                    continue;
                }

                var itemData = new UIAlbumItemData(questData);
                _scrollArea.AddData(itemData);
            }
        }

        /// <summary>
        /// Like UpdateItemListQuest, except for quests tied to an interval. When IsEndIntervalAny
        /// is true for server time, the completion check is skipped and only the cutscene check
        /// applies. While the interval has not ended, the quest must be complete or offered. Quests
        /// with interval 0 always take the completion check.
        /// </summary>
        private void UpdateItemListEvent(QuestCategory questCategory, CutsceneCategory cutsceneCategory, MasterDatas masterDatas, SaveData saveData)
        {
            // 表示するかどうか（開催状況）は時刻で判断する
            long serverTime = fieldContext.serverDateTime.Ticks;

            for (int i = 0; i < masterDatas.masterQuestData.records.Length; i++)
            {
                QuestData questData = masterDatas.masterQuestData.records[i];
                if (questData.questCategory != questCategory)
                {
                    continue;
                }

                if (questData.intervalId != 0)
                {
                    if (!masterDatas.masterIntervalQuestEventData.IsEndIntervalAny(questData.intervalId, serverTime))
                    {
                        int clearBitNum = questData.clearBitNum;
                        if (!saveData.IsQuestComplete(clearBitNum) && !saveData.IsQuestOffer(questData.id))
                        {
                            continue;
                        }
                    }
                }
                else
                {
                    int clearBitNum = questData.clearBitNum;
                    if (!saveData.IsQuestComplete(clearBitNum) && !saveData.IsQuestOffer(questData.id))
                    {
                        continue;
                    }
                }

                if (!HasCutscene(cutsceneCategory, questData.id, masterDatas))
                {
                    continue;
                }

                var itemData = new UIAlbumItemData(questData);
                _scrollArea.AddData(itemData);
            }
        }

        /// <summary>
        /// A linear search over all cutscene records for one whose categoryID equals the quest id.
        /// It returns on the first match and is false on an empty table.
        /// </summary>
        private bool HasCutscene(CutsceneCategory cutsceneCategory, int id, MasterDatas masterDatas)
        {
            for (int i = 0; i < masterDatas.masterCutsceneData.records.Length; i++)
            {
                var cutsceneData = masterDatas.masterCutsceneData.records[i];
                if (cutsceneData.categoryID == id)
                {
                    return true;
                }
            }
            return false;
        }

        public void SetSortType(AlbumSortType inSortType)
        {
            sortType = inSortType;
        }

        public AlbumSortType GetSortType()
        {
            return sortType;
        }

        /// <summary>
        /// Only the two id orders are handled. Any other sort type leaves the items in master
        /// record order.
        /// </summary>
        private void Sort()
        {
            switch (sortType)
            {
                case AlbumSortType.IdAsc:
                    _scrollArea.SortData(CompareAlbumAsc);
                    break;
                case AlbumSortType.IdDesc:
                    _scrollArea.SortData(CompareAlbumDesc);
                    break;
            }
        }

        /// <summary>
        /// Orders by scenarioId, then by quest id. For two quests with the same scenario and ids 10
        /// and 7, it returns 3, so id 7 comes first.
        /// </summary>
        private static int CompareAlbumAsc(UIAlbumItemData lhs, UIAlbumItemData rhs)
        {
            if (lhs.questData.scenarioId != rhs.questData.scenarioId)
            {
                return lhs.questData.scenarioId - rhs.questData.scenarioId;
            }
            return lhs.questData.id - rhs.questData.id;
        }

        /// <summary>
        /// The arguments are swapped, which reverses the ascending order with no second comparison.
        /// </summary>
        private static int CompareAlbumDesc(UIAlbumItemData lhs, UIAlbumItemData rhs)
        {
            return CompareAlbumAsc(rhs, lhs);
        }

        /// <summary>
        /// The scroll area is updated first. Then the sort button's pushed flag is polled, which
        /// plays the sound and asks the owner to open the sort popup.
        /// </summary>
        public void Update()
        {
            _scrollArea.Update();

            if (window.GetButton((int)ButtonIndex.Sort).GetPushedFlag())
            {
                SoundManager.PlaySE(1004);

                if (pointerUpSortCallback != null)
                {
                    pointerUpSortCallback();
                }
                return;
            }
        }

        public void SetSize(float width, float height)
        {
            _animObject.SetSize(width, height);
            window.SetSize(width, height);
        }

        public void SetPosition(float x, float y)
        {
            _animObject.SetPosition(x, y);

            LocateObjects();
        }

        public bool IsActive()
        {
            return _animObject.IsActive();
        }

        public bool IsAnimation()
        {
            return _animObject.IsAnimation();
        }

        public void SetPrevScrollPosition()
        {
            _scrollArea.SetPrevScrollPosition();
        }

        public int GetDataCount()
        {
            return _scrollArea.GetDataCount();
        }

        private void LocateObjects()
        {
        }
        public void SetEnableControl(bool enable)
        {
            window.SetEnableControl(enable);
            _scrollArea.SetEnableControl(enable);
        }
    
        /// <summary>
        /// startIndex picks the reusable view slot, and allIndex picks the item in the full data
        /// list shown in it.
        /// </summary>
        public void UpdateItem(int startIndex, int allIndex)
        {
            LegacyUIAlbumListItem listItem = _scrollArea.GetItem(startIndex);

            UIAlbumItemData itemData = _scrollArea.GetData(allIndex);
            listItem.SetData(itemData);
        }

        public void OnPointerDown(PointerEventData e, int viewIndex)
        {
        }

        /// <summary>
        /// Checks only the active item views and fires the callback with the first one that reports
        /// being pushed by this event. At most one item is reported per release.
        /// </summary>
        public void OnPointerUp(PointerEventData e, int viewIndex)
        {
            for (int i = 0, max = _scrollArea.GetItemCount(); i < max; i++)
            {
                LegacyUIAlbumListItem item = _scrollArea.GetItem(i);

                if (!item.gameObject.activeSelf)
                {
                    continue;
                }

                if (item.GetPushedFlag(e))
                {
                    if (pointerUpCallback != null)
                    {
                        pointerUpCallback(item.albumData);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Control follows visibility: opening enables input and closing disables it, so a list
        /// that is sliding away cannot be tapped.
        /// </summary>
        public void StartOpenAnimation()
        {
            _animObject.StartOpenAnimation();
            SetEnableControl(true);
        }

        public void StartCloseAnimation()
        {
            _animObject.StartCloseAnimation();
            SetEnableControl(false);
        }

        /// <summary>
        /// Called through the loop object set in the constructor, and passed on to the scroll
        /// area's items.
        /// </summary>
        public void UpdateLoopAnimation(float t)
        {
            _scrollArea.UpdateLoopAnimation(t);
        }
    }
}
