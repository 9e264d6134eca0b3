/*
 * Builds and runs a quest menu panel with a scrollable list of quest rows, a detail window for one
 * chosen quest, and filter and sort buttons, all inside a container set to slide in from the left.
 * The constructor creates the container, menu window, pooled scroll list and detail window, then
 * sizes and places them. UpdateItemList records the list type and chosen quest id, rebuilds the
 * rows from master and save data, sorts them, and fills the detail window for the chosen quest.
 * Update polls the pushed flags of the buttons and passes each press to a public callback that the
 * owner assigns. The filter list and sort type are stored here and only take effect on the next
 * rebuild.
 */
namespace Briletro
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.EventSystems;
    
    public partial class LegacyUIQuestList
      : IUIAnimationLoop, LegacyUITableViewListener
    {
        /// <summary>
        /// Full panel size. SetSize compares the height it is given with Height to work out how
        /// much to shrink the scroll area.
        /// </summary>
        public const int Width	= 552;
        public const int Height	= 636;
        
        /// <summary>
        /// Scroll area size at full panel height. SetSize keeps the width and takes any height
        /// shortfall off ScrollAreaHeight.
        /// </summary>
        private const int ScrollAreaWidth = 512;
        private const int ScrollAreaHeight = 450;
        /// <summary>
        /// Indices of the two menu window buttons. ButtonIndexMax is the button count passed to the
        /// window's CreateButtons.
        /// </summary>
        private const int ButtonIndexFilter = 0;
        private const int ButtonIndexSort = 1;
        private const int ButtonIndexMax = 2;
        
        /// <summary>
        /// Decides which categories IsListQuest accepts and which empty-list text CreateList shows.
        /// </summary>
        private ListType _listType;
        /// <summary>
        /// Id of the quest shown in the detail window. The row with this id is marked selected and
        /// gets a Cancel button.
        /// </summary>
        private int _navigateId;
        
        public delegate void OnPointerUpCallBack(UIQuestItemData itemData);
        public delegate void OnPointerUpCallBackWithPos(UIQuestItemData itemData, float posY);
        public delegate void OnPointerUpSortButtonCallBack();
        
        public enum ListType
        {
            MainQuest = 0,
            SubQuest,
            Event,
            
            Max
        };
        
        private FieldContext _fieldContext;
        private FieldMessageResource _message;
        private QuestManager _questManager;
        private MapManager _mapManager;
        private LegacyUICreator _uiCreator;
        private LegacyUIMenuWindow _window;
        private LegacyUIActiveQuestWindow _activeWindow;
        private LegacyUIListBase<UIQuestItemData, LegacyUIQuestListItem> _scrollArea;
        private LegacyUIAnimationObjectNew _animObject;
        /// <summary>
        /// Starts empty, so IsListQuest keeps every non-event quest until SetFilterList gives it
        /// filters.
        /// </summary>
        private SortFilterTypeData[] _filterList = new SortFilterTypeData[0];
        
        /// <summary>
        /// Sort only reorders for IdAsc and IdDesc. Any other value keeps the master record order
        /// the rows were added in.
        /// </summary>
        private QuestSortType _sortType;
        
        /// <summary>
        /// Owner-assigned handlers. A null handler means the press is ignored, though the button
        /// sound still plays for every button except warp.
        /// </summary>
        public OnPointerUpCallBackWithPos pointerUpOrderCallBack;
        public OnPointerUpCallBack pointerUpWarpCallBack;
        public OnPointerUpCallBack pointerUpAutoRunCallBack;
        /// <summary>
        /// When set and the list type is MainQuest, the menu controls are locked and only the
        /// tutorial's target row keeps a visible button.
        /// </summary>
        public QuestAutoRunTutorialContext autorunTutorialContext;
        
        public OnPointerUpSortButtonCallBack pointerUpFilterButtonCallBack;
        public OnPointerUpSortButtonCallBack pointerUpSortButtonCallBack;
        
        public LegacyUIQuestList(UICanvas uiCanvas, FieldMessageResource message, FieldContext fieldContext,
                                 QuestManager questManager, MapManager mapManager, LegacyUICreator uiCreator)
        {
            _fieldContext = fieldContext;
            _message = message;
            _questManager = questManager;
            _mapManager = mapManager;
            _uiCreator = uiCreator;
            
            _animObject = new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform, "QuestList");
            _animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft);
            _animObject.SetAnchor(RectTransformAnchor.Left);
            _animObject.SetActive(false);
            // Registers this object as the loop target. UpdateLoopAnimation passes the time value
            // on to the scroll area.
            _animObject.SetLoopObject(this);
            
            RectTransform parent = _animObject.GetTransform();
            _window = new LegacyUIMenuWindow(parent, uiCreator);
            _scrollArea = new LegacyUIListBase<UIQuestItemData, LegacyUIQuestListItem>(parent, "ScrollArea");
            // Passes this object as the table view listener, so the scroll area's pointer events
            // arrive at OnPointerDown and OnPointerUp.
            _scrollArea.CreateScrollAreaObject(LegacyUIScrollbar.ScrollDirection.Vertical, ScrollAreaWidth,
                                               136, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator);
            _scrollArea.updateItemCallBack = UpdateItem;
            // With reuse on, the five row objects built below form a fixed pool. The list binds
            // data to them through UpdateItem, using a row index and a data index.
            _scrollArea.SetReuse(true);
            // Order matters here. The rows need the scroll area's content transform, and
            // LocateObjects needs _activeWindow, which is only created on the line before SetSize.
            CreateMenuItems(5);
            CreateButtons();
            _activeWindow = new LegacyUIActiveQuestWindow(parent, message, uiCreator);
            SetSize(Width, Height);
            LocateObjects();
        }
        
        /// <summary>
        /// References are set to null after destroying, so a second call does nothing. Update reads
        /// _scrollArea without a null check, so it must not run after this.
        /// </summary>
        public void Destroy()
        {
            if(_scrollArea != null)
            {
                _scrollArea.Destroy();
                _scrollArea = null;
            }
            if(_animObject != null){
                _animObject.Destroy();
                _animObject = null;
            }
        }
        
        /// <summary>
        /// Only one press is handled per call, checked in this order: auto-run, warp, filter, sort.
        /// A filter or sort press returns early, which skips _activeWindow.Update for that call.
        /// </summary>
        public void Update()
        {
            _scrollArea.Update();
            if (_activeWindow.IsActiveAutoRunButton() && _activeWindow.GetPushedAutoRunButton()){
                SoundManager.PlaySE(SoundManager.SE.ID.BTN_SUB);
                if (pointerUpAutoRunCallBack != null){
                    pointerUpAutoRunCallBack(_activeWindow.GetQuestData());
                }
            } else if (_activeWindow.IsActiveWarpButton() && _activeWindow.GetPushedWarpButton()){
               
                if (pointerUpWarpCallBack != null){
                    pointerUpWarpCallBack(_activeWindow.GetQuestData());
                }
            } else { 
                if (_window.GetButton(ButtonIndexFilter).GetPushedFlag()){
                    SoundManager.PlaySE(SoundManager.SE.ID.BTN_SUB);
                    if (pointerUpFilterButtonCallBack != null){
                        pointerUpFilterButtonCallBack();
                    }
                    return;
                } else if(_window.GetButton(ButtonIndexSort).GetPushedFlag()){
                    SoundManager.PlaySE(SoundManager.SE.ID.BTN_SUB);
                    if (pointerUpSortButtonCallBack != null){
                        pointerUpSortButtonCallBack();
                    }
                    return;
                }
            }
            _activeWindow.Update();
        }
        
        /// <summary>
        /// If the navigated id matches no quest, GetById gives null and SetActiveQuest either
        /// clears the detail window or plays the deselect effect. The tutorial lock runs after the
        /// rebuild so it is not undone.
        /// </summary>
        public void UpdateItemList(ListType listType, int navigateId, MasterDatas masterDatas, SaveData saveData, UserData userData)
        {
            _listType = listType;
            _navigateId = navigateId;
            UpdateItemList(masterDatas, saveData, userData);
            SetActiveQuest(masterDatas.masterQuestData.GetById(_navigateId),
                           _navigateId, masterDatas, saveData, userData);
                           
            if (autorunTutorialContext != null
                && _listType == ListType.MainQuest){
                _activeWindow.SetEnableControl(false);
                _window.SetEnableControl(false);
            }
        }
        
        // Rebuilds the rows for _listType: each quest of its categories that is offered, or not yet
        // cleared (or repeatable) with its needed quests and flag done, passing the filters.
        public void UpdateItemList(MasterDatas masterDatas, SaveData saveData, UserData userData)
        {
            ClearMenu();
            // Server time in ticks, used by GetQuestInterval to test time windows and work out
            // remaining time.
            long nowTime = _fieldContext.serverDateTime.Ticks;
            foreach (QuestData questData in masterDatas.masterQuestData.records){
                if (!IsListQuest(questData)){
                    continue;
                }
                UIQuestItemData data = new UIQuestItemData(questData);
                data.isOffer = saveData.IsQuestOffer(questData.id);
                data.needQuestAllComplete = IsNeedQuestAllComplete(questData, masterDatas, saveData);
                // A quest that has not been offered is kept only if its prerequisites are met and
                // it is either not cleared or repeatable. For example, a cleared repeatable quest
                // with its prerequisites met stays in the list, while a cleared one-time quest is
                // dropped.
                if (!data.isOffer && (!data.needQuestAllComplete || (saveData.IsQuestComplete(questData.clearBitNum) && !questData.IsRepeat()))){
                    continue;
                }
                // Timed quests outside their current interval are dropped. For kept quests, the
                // remaining time is written into the row data.
                if (!GetQuestInterval(questData, nowTime, masterDatas, saveData, out data.limitDay, out data.limitHour, out data.limitMinute)){
                    continue;
                }
                data.selected = (questData.id == _navigateId);
                SetQuestProgress(data, masterDatas, userData);
                SetKeyQuest(data);
                _scrollArea.AddData(data);
            }
            // Sorting happens after every row is added. The count shown is the number of rows that
            // passed all the checks.
            Sort();
            _window.SetCount(_scrollArea.GetDataCount().ToString());
            CreateList();
        }
        
        private bool IsListQuest(QuestData questData)
        {
            // The Event list accepts only Daily, Weekly and Event quests and ignores the filters.
            // The other lists accept Sub and Job quests, plus Main quests on the MainQuest list
            // only.
            QuestCategory category = questData.questCategory;
            if (_listType == ListType.Event){
                return category == QuestCategory.Daily || category == QuestCategory.Weekly || category == QuestCategory.Event;
            }
            if (category != QuestCategory.Sub && category != QuestCategory.Job
                && (category != QuestCategory.Main || _listType != ListType.MainQuest)){
                return false;
            }
            // No filter, or All, keeps every quest; otherwise one chosen filter must match.
            bool match = _filterList.Length == 0;
            for (int i = 0; i < _filterList.Length; i++){
                QuestFilterType type = (QuestFilterType)_filterList[i].type;
                // The category check compares the filter's numeric value with the category's
                // numeric value. With a single Key filter, only key quests remain.
                match |= type == QuestFilterType.All || (int)type == (int)category
                         || (type == QuestFilterType.Key && questData.IsKeyQuest());
            }
            return match;
        }
        
        // needClearQuestIds cleared (by their clear bits), each joined to the ones before it by its
        // operator (Or, else And), id 0 ending the list; and the needed global flag, if any, set.
        public static bool IsNeedQuestAllComplete(QuestData questData, MasterDatas masterDatas, SaveData saveData)
        {
            bool result = true;
            // Entries are folded from left to right with no precedence, and the operator at index
            // 0 is never read. For example, ids [A,B,C] with operators [-,And,Or] give (A&&B)||C.
            // A missing needed quest counts as not cleared. An empty list gives true.
            for (int i = 0; i < questData.needClearQuestIds.Length && questData.needClearQuestIds[i] != 0; i++){
                QuestData needQuest = masterDatas.masterQuestData.GetById(questData.needClearQuestIds[i]);
                bool complete = needQuest != null && saveData.IsQuestComplete(needQuest.clearBitNum);
                result = (i > 0 && questData.needClearQuestLogicalOperators[i] == QuestLogicalOperator.Or) ? (result || complete) : (result && complete);
            }
            // A needGlobalFlagBitNum of 0 means no flag is needed.
            return result && (questData.needGlobalFlagBitNum == 0 || saveData.IsGlobalFlag(questData.needGlobalFlagBitNum));
        }
        
        public void SetPosition(float x, float y)
        {
            _animObject.SetPosition(x, y);
            // The child offsets in LocateObjects are fixed, so they are applied again after the
            // container moves.
            LocateObjects();
        }
        
        public void SetSize(float width, float height)
        {
            _animObject.SetSize(width, height);
            _window.SetSize(width, height);
            // The scroll height shrinks by the same amount the panel falls short of Height. For
            // example, a height of 600 gives 450 - 36 = 414.
            _scrollArea.SetScrollAreaAndScrollbarSize(ScrollAreaWidth,
                                                (ScrollAreaHeight - (Height - height)));
        }
        
        public bool IsActive()
        {
            return _animObject.IsActive();
        }
        
        public void SetEnableControl(bool b)
        {
            _scrollArea.SetEnableControl(b);
            _activeWindow.SetEnableControl(b);
            // During the tutorial the filter and sort buttons stay disabled even when control is
            // turned on.
            if (autorunTutorialContext != null){
                _window.SetEnableControl(false);
            } else {
                _window.SetEnableControl(b);
            }
        }
        
        /// <summary>
        /// startIndex picks the pooled row object and allIndex picks the data entry bound to it.
        /// The button is Order when prerequisites are met and Invisible otherwise. Selected always
        /// overrides the result to Cancel.
        /// </summary>
        public void UpdateItem(int startIndex, int allIndex)
        {
            LegacyUIQuestListItem item = _scrollArea.GetItem(startIndex);
            UIQuestItemData data = _scrollArea.GetData(allIndex);
            item.SetData(data);
            
            LegacyUIQuestListItem.ButtonType buttonType;
            
            if(data.needQuestAllComplete){
                buttonType = LegacyUIQuestListItem.ButtonType.Order;
            } else {
                buttonType = LegacyUIQuestListItem.ButtonType.Invisible;
            }
            
            // During the main-list tutorial step, only the target quest's row keeps its button.
            // Binding the target row advances the tutorial sequence and attaches the guide to that
            // row's button transform.
            if (autorunTutorialContext != null
                && _listType == ListType.MainQuest
                && autorunTutorialContext.IsOpenQuestItem()){
                if (data.questData.id == autorunTutorialContext.GetTargetQuestId()){
                    autorunTutorialContext.NextSequence();
                    autorunTutorialContext.AttachGuideByTransform(null);
                    autorunTutorialContext.AttachGuideByTransform(item.GetButtonTransform());
                } else {
                    buttonType = LegacyUIQuestListItem.ButtonType.Invisible;
                }
            }
            
            if(data.selected){
                buttonType = LegacyUIQuestListItem.ButtonType.Cancel;
            }
            item.SetButtonType(buttonType);
        }
        
        public void OnPointerDown(PointerEventData e, int viewIndex)
        {
            // do nothing
        }
        
        /// <summary>
        /// Scans the pooled rows, skipping inactive ones. The first row that reports a press calls
        /// the order handler with the row's quest and its anchored y position. The scan stops
        /// there, so at most one row is handled per event.
        /// </summary>
        public void OnPointerUp(PointerEventData e, int viewIndex)
        {
            for (int i = 0; i < _scrollArea.GetItemCount(); i++)
            {
                LegacyUIQuestListItem item = _scrollArea.GetItem(i);
                if (!item.gameObject.activeSelf)
                {
                    continue;
                }
                if (item.GetPushedFlag(e))
                {
                    if (pointerUpOrderCallBack != null)
                    {
                        Vector2 pos = item.rectTransform.anchoredPosition;
                        pointerUpOrderCallBack(item.questData, pos.y);
                    }
                    break;
                }
            }
        }
        
        public void StartOpenAnimation()
        {
			_animObject.StartOpenAnimation();
			// Control is enabled as soon as the open animation starts, without waiting for it to
			// finish.
			SetEnableControl(true);
        }
        
        public void StartCloseAnimation()
        {
            _animObject.StartCloseAnimation();
            // Control is turned off as soon as the close animation starts.
            SetEnableControl(false);
        }
        
        public void UpdateLoopAnimation(float t)
        {
            _scrollArea.UpdateLoopAnimation(t);
        }
        
        /// <summary>
        /// The array is stored as given and only applied on the next UpdateItemList.
        /// </summary>
        public void SetFilterList(SortFilterTypeData[] filterList)
        {
            _filterList = filterList;
        }
        
        public SortFilterTypeData[] GetFilterList()
        {
            return _filterList;
        }
        
        public void SetSortType(QuestSortType sortType)
        {
            _sortType = sortType;
        }
        
        public QuestSortType GetSortType()
        {
            return _sortType;
        }
        
        public void StartSelectQuestEffect(float y)
        {
            _activeWindow.StartSelectEffect(y);
        }
        
        public void DisableAutoRunButton()
        {
            _activeWindow.DisableAutoRunButton();
        }
        
        /// <summary>
        /// The content's anchored y, which is the current scroll offset of the list.
        /// </summary>
        public float GetScrollPos()
        {
            return _scrollArea.GetContentRectTransform().anchoredPosition.y;
        }
        
        /// <summary>
        /// Row 0 is built fully through the UI creator. Every later row clones row 0's game object
        /// with Object.Instantiate. Row 0 therefore has to be added to the scroll area before the
        /// second pass of the loop reads GetItem(0).
        /// </summary>
        private void CreateMenuItems(int num)
        {    
            _scrollArea.CreateMenuItems(num);
            
            RectTransform parent = _scrollArea.GetContentRectTransform();
            for (int i = 0; i < num; i++)
            {
                LegacyUIQuestListItem item;
                if(i < 1){
                    item = new LegacyUIQuestListItem(parent, _message);
                    item.CreateObjects(_uiCreator);
                    item.SetButtonType(LegacyUIQuestListItem.ButtonType.Order);
                } else {
                    GameObject duplicateObject = Object.Instantiate(_scrollArea.GetItem(0).gameObject);
                    item = new LegacyUIQuestListItem(_message);
                    item.Duplicate(parent, duplicateObject);
                    item.SetButtonType(LegacyUIQuestListItem.ButtonType.Order);
                }
                _scrollArea.AddScrollItem(item);
            }
        }
        
        private void CreateButtons()
        {
            // Both buttons get a width of 128, with the filter button placed at 20 and the sort
            // button at 150.
            _window.CreateButtons(ButtonIndexMax);
            _window.SetButton(ButtonIndexFilter,
                LegacyUIMenuWindow.ButtonType.Normal,
                _message.fieldMessage.GetMessage(604));
            _window.SetButtonSize(ButtonIndexFilter, 128f);
            _window.SetButtonPosition(ButtonIndexFilter, 20f);
            _window.SetButton(ButtonIndexSort,
                LegacyUIMenuWindow.ButtonType.Normal,
                _message.fieldMessage.GetMessage(602));
            _window.SetButtonSize(ButtonIndexSort, 128f);
            _window.SetButtonPosition(ButtonIndexSort, 150f);
        }
        
        private void LocateObjects()
        {
            // Fixed offsets inside the container. Both SetPosition and the constructor call this
            // after the container is placed.
            float y = -30;
            _scrollArea.SetPosition(0, y);
            _activeWindow.SetPosition(0, -26);
        }
        
        private void ClearMenu()
        {
            _scrollArea.ClearData();
        }
        
        /// <summary>
        /// The list is initialised after its data is loaded. The empty text is chosen by list type,
        /// and Max gets none.
        /// </summary>
        private void CreateList()
        {
            _scrollArea.InitList();
            if (_listType == ListType.MainQuest){
                _scrollArea.ShowEmptyText(_message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_EMPTY_MAIN_QUEST), _uiCreator);
            } else if (_listType == ListType.SubQuest){
                _scrollArea.ShowEmptyText(_message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_EMPTY_SUB_QUEST), _uiCreator);
            } else if (_listType == ListType.Event){
                _scrollArea.ShowEmptyText(_message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_EMPTY_EVENT_QUEST), _uiCreator);
            }
        }
        
        /// <summary>
        /// Only offered quests ask the quest manager for their sequence. Other quests use -1 and
        /// match the progress entry with that sequence, if one exists. Progress counts are summed
        /// only for offered quests.
        /// </summary>
        private void SetQuestProgress(UIQuestItemData data, MasterDatas masterDatas, UserData userData)
        {
            List<QuestProgressData> list = masterDatas.masterQuestProgressData.GetListByQuestId(data.questData.id);
            QuestProgressData progressData = null;
            int sequence;
            if(data.isOffer){
                sequence = _questManager.GetMainSequence(data.questData.id);
            } else {
                sequence = -1;
            }
            if(list != null){
                for(int i = 0, count = list.Count; i < count; i++){
                    QuestProgressData item = list[i];
                    if(item.sequence == sequence){
                        progressData = item;
                        break;
                    }
                }
            }
            
            int completeNum = 0;
            int allNum      = 0;
            if(progressData != null && data.isOffer){
                // Each requirement array stops at its first count below 1. Each entry adds
                // min(required, held) to the numerator and the required count to the denominator.
                // For example, sub counts [3,2,0] with 5 and 1 held give 3+1=4 over 5.
                for(int i = 0; i < progressData.subCountDatas.Length; i++){
                    int quest  = progressData.subCountDatas[i].count;
                    if(quest < 1){
                        break;
                    }
                    int player = _questManager.GetSubCount(data.questData.id, i);
                    completeNum += Mathf.Min(quest, player);
                    allNum      += quest;
                }
                ItemBag inventory = userData.inventory.bag;
                for(int i = 0; i < progressData.itemDatas.Length; i++){
                    int quest  = progressData.itemDatas[i].count;
                    if(quest < 1){
                        break;
                    }
                    int player = inventory.CheckExistCountByMstId(progressData.itemDatas[i].itemId);
                    completeNum += Mathf.Min(quest, player);
                    allNum      += quest;
                }
                for(int i = 0; i < progressData.keyItemDatas.Length; i++){
                    int quest  = progressData.keyItemDatas[i].count;
                    if(quest < 1){
                        break;
                    }
                    int player = _questManager.GetKeyItemCount(data.questData.id, i);
                    completeNum += Mathf.Min(quest, player);
                    allNum      += quest;
                }
            }
            
            data.numerator = completeNum;
            data.denominator = allNum;
            
            data.progress = progressData;
            data.progressList = list;
            data.sequence = sequence;
        }
        
        /// <summary>
        /// Returns false only for a Daily, Weekly or Event quest with a nonzero interval id that is
        /// not in a current interval. Every other quest passes with all three limits left at zero.
        /// </summary>
        private bool GetQuestInterval(QuestData questData, long nowTime, MasterDatas masterDatas, SaveData saveData,
                                      out int limitDay, out int limitHour, out int limitMinute)
        {
            limitDay = 0;
            limitHour = 0;
            limitMinute = 0;
            if(questData.questCategory == QuestCategory.Daily
               || questData.questCategory == QuestCategory.Weekly
               || questData.questCategory == QuestCategory.Event){
                if(questData.intervalId != 0){
                    IntervalQuestEventData innerInterval = masterDatas.masterIntervalQuestEventData.IsInnerInterval(
                                                             questData.intervalId, nowTime);
                                                             
                    if (innerInterval == null) {
                        return false;
                    }

                    long timeLimit = innerInterval.GetEndTime() - nowTime;
                    if(timeLimit < 0){
                        timeLimit = 0;
                    }

                    // There are 600,000,000 ticks of 100 ns in a minute, so this gives whole
                    // minutes left. For example, 1565 minutes gives 1 day, 26 % 24 = 2 hours and
                    // 1565 % 60 = 5 minutes.
                    long createTime = timeLimit / (60*1000*1000*10L);

                    limitDay    = (int)(createTime / 60 / 24);
                    limitHour   = (int)(createTime / 60 % 24);
                    limitMinute = (int)(createTime % 60);
                    // When hours and minutes are both zero but some time remains, the minute is
                    // shown as 1. For example, 30 seconds left shows as 1 minute, and exactly one
                    // day left shows as 1 day 0 hours 1 minute.
                    if(limitHour == 0 && limitMinute == 0)
                    {
                        if(timeLimit > 0L)
                        {
                            limitMinute = 1;
                        }
                    }
                }
            }
            return true;
        }
        
        private void SetKeyQuest(UIQuestItemData data)
        {
            data.keyQuest = data.questData.IsKeyQuest();
        }
        
        /// <summary>
        /// With no quest, an empty detail window is cleared again, and one that holds a quest plays
        /// the deselect effect instead. Otherwise this builds the detail data, including any warp
        /// route to the progress goal map.
        /// </summary>
        private void SetActiveQuest(QuestData questData, int navigateId, MasterDatas masterDatas, SaveData saveData, UserData userData)
        {
            if(questData == null){
                if (_activeWindow.GetQuestData() == null){
                    _activeWindow.SetData(null);
                } else {
                    StartDeselectQuestEffect();
                }
                return;
            }
            int fare = -1;
            WarpData warpData = null;
            string warpPlaceName = string.Empty;
            UIQuestItemData activeData = new UIQuestItemData(questData);
            activeData.isOffer = saveData.IsQuestOffer(navigateId);
            QuestProgressData questProgressData = _questManager.GetProgressData(navigateId, activeData.isOffer);
            if(questProgressData != null){
                // Looks through the warp entries listed for the current map id and skips those
                // leading back to the current map. The first warp whose destination map is the
                // progress goal map supplies the fare, the warp data and the place name. A fare of
                // -1 means no such warp was found.
                List<WarpData> list = masterDatas.masterWarpData.GetListByWarpId(_mapManager.mapId);
                if(list != null){
                    for(int i = 0, count = list.Count; i < count; i++){
                        WarpData wd = list[i];
                        MapPosData posData = masterDatas.masterMapPosData.GetById(wd.warpMapPosId);
                        MapData mapData = masterDatas.masterMapData.GetById(posData.warpMapId);
                        if(_mapManager.mapId == mapData.id){
                            continue;
                        }
                        if(questProgressData.mapGoalId == mapData.id){
                            fare = wd.fare;
                            warpData = wd;
                            warpPlaceName = TextUtil.GetPlaceName(mapData, _message.placeNameMessage);
                            break;
                        }
                    }
                }
            }
            
            long nowTime = _fieldContext.serverDateTime.Ticks;
            int limitDay, limitHour, limitMinute;
            // The return value is ignored here. Outside its interval a quest still gets a detail
            // window, with its limits left at zero.
            GetQuestInterval(questData, nowTime, masterDatas, saveData,
                             out limitDay, out limitHour, out limitMinute);
                             
            activeData.fare = fare;
            activeData.warpData = warpData;
            activeData.warpPlaceName = warpPlaceName;
            SetQuestProgress(activeData, masterDatas, userData);
            activeData.limitDay = limitDay;
            activeData.limitHour = limitHour;
            activeData.limitMinute = limitMinute;
            
            SetKeyQuest(activeData);
            
            // On the Comfortable course the fare becomes 0, but only when a warp was found. A
            // missing warp keeps its fare of -1.
            if(userData.courseManager.IsCourse(CourseType.Comfortable) &&
               activeData.warpData != null){
                activeData.fare = 0;
            }
            
            _activeWindow.SetData(activeData);
        }
        
        /// <summary>
        /// Returns the progress entry's journal text, or an empty string when there is no progress
        /// data.
        /// </summary>
        private string GetQuestButtonStr(QuestData quest_data, QuestProgressData questProgressData)
        {
            string questButtonStr;
            if(questProgressData != null){
                questButtonStr = questProgressData.journal;
            } else {
                questButtonStr = string.Empty;
            }
            return questButtonStr;
        }
        
        /// <summary>
        /// Rebuilds the whole list with the given row's quest as the navigated one, which moves
        /// both the selection and the detail window to it.
        /// </summary>
        private void UpdateActiveQuest(UIQuestItemData data, MasterDatas masterDatas, SaveData saveData, UserData userData)
        {
            UpdateItemList(_listType, data.questData.id, masterDatas, saveData, userData);
        }
        
        private void StartDeselectQuestEffect()
        {
            _activeWindow.StartDeselectEffect();
        }
        
        /// <summary>
        /// Called after all rows are added. The comparers come from UIQuestItemSort.
        /// </summary>
        private void Sort()
        {
            switch (_sortType){
                case QuestSortType.IdAsc :
                    _scrollArea.SortData(UIQuestItemSort.SortCompareByDefaultAsc);
                    break;
                case QuestSortType.IdDesc :
                    _scrollArea.SortData(UIQuestItemSort.SortCompareByDefaultDesc);
                    break;
            }
        }
    }
}
