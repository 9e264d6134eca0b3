/*
 * Shows a sliding panel that lists daily or weekly missions, with two tab buttons and a
 * receive-all button. The constructor builds the animated container, the menu window, a reusable
 * vertical scroll list and five pooled item views. UpdateItemList rebuilds the data rows for the
 * tab held in _listType from the mission manager and then re-initialises the list. Update is
 * polled each frame to drive the item views and react to button presses. Taps and button actions
 * are passed to the owner through the public callback fields. Reward claims come back in through
 * OnGetRewardSuccess.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletro
{

public class LegacyUIMissionList : IUIAnimationLoop, LegacyUITableViewListener
{
    /// <summary>
    /// Selects which mission list is shown. The zero value Daily is also the starting tab, because
    /// _listType is never set in the constructor.
    /// </summary>
    public enum ListType : int
    {
        Daily,
        Weekly
    }

    public delegate void OnPointerUpCallBack( UIMissionItemData data );
    public delegate void OnPointerUpButtonCallBack();


    public const int Width = 552;
    public const int Height = 636;
    public const int ScrollAreaWidth = 512;
    public const int ScrollAreaHeight = 512;

    /// <summary>
    /// Indices into the window's button array. ButtonIndexMax is the count passed to CreateButtons,
    /// so any new button needs its index below it.
    /// </summary>
    private const int ButtonIndexDaily = 0;
    private const int ButtonIndexWeekly = 1;
    private const int ButtonIndexReceiveAll = 2;
    private const int ButtonIndexMax = 3;

    private ListType _listType;
    private FieldContext _fieldContext;
    private MissionAchievementManager _manager;
    private FieldMessageResource _message;
    private LegacyUICreator _uiCreator;
    private MasterDatas _masterDatas;

    private LegacyUIMenuWindow _window;
    private UIResourceManager _resourceManager;

    private LegacyUIListBase<UIMissionItemData,LegacyUIMissionItem> _scrollArea;
    private LegacyUIAnimationObjectNew _animObject;

    /// <summary>
    /// Set by the owner. The list only invokes these when they are non-null, so leaving them unset
    /// simply ignores the event.
    /// </summary>
    public OnPointerUpCallBack pointerUpCallBack = null;
    public OnPointerUpButtonCallBack pointerUpAllReceiveCallBack = null; 
    public OnPointerUpButtonCallBack pointerUpDailyCallBack = null;
    public OnPointerUpButtonCallBack pointerUpWeeklyCallBack = null;

    public LegacyUIMissionList( UICanvas uiCanvas, FieldContext fieldContext, MissionAchievementManager manager, FieldMessageResource message, UIResourceManager resourceManager, LegacyUICreator uiCreator, MasterDatas masterDatas )
    {
        _fieldContext = fieldContext;
        _manager = manager;
        _message = message;
        _resourceManager = resourceManager;
        _uiCreator = uiCreator;
        _masterDatas = masterDatas;

        // Everything else is parented under this object's transform, so showing, hiding and
        // sliding it moves the whole panel. Registering this instance as the loop object routes
        // the loop animation time into UpdateLoopAnimation.
        _animObject = new LegacyUIAnimationObjectNew( uiCanvas.canvasTransform, "MissionList" );
        _animObject.SetAnimationType( LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft );
        _animObject.SetAnchor( RectTransformAnchor.Center );
        _animObject.SetActive( false );
        _animObject.SetLoopObject( this );
        
        RectTransform parent = _animObject.GetTransform();

        _window = new LegacyUIMenuWindow( parent, uiCreator );

        _scrollArea = new LegacyUIListBase<UIMissionItemData,LegacyUIMissionItem>( parent, "ScrollArea" );
        _scrollArea.CreateScrollAreaObject( LegacyUIScrollbar.ScrollDirection.Vertical, Width - 40, 136, 512, 512, this, uiCreator );
        // With reuse on, the list recycles a few item views and calls UpdateItem to bind a view
        // slot to a data row as it scrolls.
        _scrollArea.updateItemCallBack = UpdateItem;
        _scrollArea.SetReuse( true );

        CreateButtons();


        // Five views form the pool that is recycled across however many missions the data holds.
        CreateMenuItems(5);

        SetSize( 552, 636 );
    }

    public void Destroy()
    {
        if ( _scrollArea != null )
        {
            _scrollArea.Destroy();
            _scrollArea = null;
        }
        if ( _animObject != null )
        {
            _animObject.Destroy();
            _animObject = null;
        }
    }


    /// <summary>
    /// Only the first view is built from scratch. The rest are cloned from view 0's GameObject,
    /// which is cheaper and keeps their layout identical. That is why index 0 must be created
    /// before any clone.
    /// </summary>
    public void CreateMenuItems(int num)
    {
        _scrollArea.CreateMenuItems(num);

        RectTransform parent = _scrollArea.GetContentRectTransform();

        for (int i = 0; i < num; i++)
        {
            LegacyUIMissionItem item;
            if (i < 1)
            {
                item = new LegacyUIMissionItem( parent, _resourceManager, _message );
                item.CreateObjects(_uiCreator);
            }
            else
            {
                GameObject obj = UnityEngine.Object.Instantiate( _scrollArea.GetItem(0).gameObject );
                item = new LegacyUIMissionItem( _resourceManager, _message );
                item.Duplicate( parent, obj );
            }
            _scrollArea.AddScrollItem(item);
            // Views start hidden and only appear once the list binds data to them.
            item.gameObject.SetActive(false);
        }
    }

    private void CreateButtons()
    {
        //ボタン生成
        _window.CreateButtons(ButtonIndexMax);
        _window.SetButton( ButtonIndexDaily, LegacyUIMenuWindow.ButtonType.Normal, _message.questMenuMessage.GetMessage( QuestMenuMsgNo.QUEST_MENU_MSG_MISSION_LIST_BUTTON_DAILY ) );
        _window.SetButtonSize( ButtonIndexDaily, 140f );
        _window.SetButtonPosition( ButtonIndexDaily, -168f );

        _window.SetButton( ButtonIndexWeekly, LegacyUIMenuWindow.ButtonType.Normal, _message.questMenuMessage.GetMessage( QuestMenuMsgNo.QUEST_MENU_MSG_MISSION_LIST_BUTTON_WEEKLY ) );
        _window.SetButtonSize( ButtonIndexWeekly, 140f );
        _window.SetButtonPosition( ButtonIndexWeekly, -24f );

        _window.SetButton( ButtonIndexReceiveAll, LegacyUIMenuWindow.ButtonType.Normal, _message.questMenuMessage.GetMessage( QuestMenuMsgNo.QUEST_MENU_MSG_MISSION_LIST_BUTTON_RECEIVE_ALL ) );
        _window.SetButtonSize( ButtonIndexReceiveAll, 152f );
        _window.SetButtonPosition( ButtonIndexReceiveAll, 157f );
    }

    /// <summary>
    /// Button flags are polled rather than event-driven. A tab press on the tab already selected
    /// returns at once, so the remaining button checks are skipped for that frame.
    /// </summary>
    public void Update()
    {
        _scrollArea.Update();
        for (int i = 0; i < _scrollArea.GetItemCount(); i++)
        {
            if (_scrollArea.GetItem(i).IsActive())
            {
                _scrollArea.GetItem(i).Update();
            }
        }

        if ( _window.GetButton( ButtonIndexDaily ).GetPushedFlag() )
        {
            if ( _listType == ListType.Daily ) return;
            
            SoundManager.PlaySE( 1004 );
            _listType = ListType.Daily;
            UpdateItemList();
        }

        if ( _window.GetButton( ButtonIndexWeekly ).GetPushedFlag() )
        {
            if ( _listType == ListType.Weekly ) return;

            SoundManager.PlaySE( 1004 );
            _listType = ListType.Weekly;
            UpdateItemList();
        }

        if ( _window.GetButton( ButtonIndexReceiveAll ).GetPushedFlag() )
        {
            // The receive-all button is switched to Invalid when nothing is claimable, and a press
            // in that state is ignored.
            if ( _window.GetButtonType( ButtonIndexReceiveAll ) == LegacyUIMenuWindow.ButtonType.Invalid ) return;

            if ( pointerUpAllReceiveCallBack != null ) pointerUpAllReceiveCallBack();
        }
    }

    public void SetPosition(float x, float y)
    {
        _animObject.SetPosition(x, y);
    }

    public void SetSize(float width, float height)
    {
        _animObject.SetSize(width, height);
        _window.SetSize(width, height);
    }

    /// <summary>
    /// Used by the open and close animations so input is on only while the panel is open.
    /// </summary>
    public void SetEnableControl(bool b)
    {
        _window.SetEnableControl(b);
        _scrollArea.SetEnableControl(b);
    }

    public bool IsActive()
    {
        return _animObject.IsActive();
    }

    public int GetDataCount()
    {
        return _scrollArea.GetDataCount();
    }

    public UIMissionItemData GetData(int index)
    {
        return _scrollArea.GetData(index);
    }

    /// <summary>
    /// Returns the first row whose progress has reached its target and has not been received, or
    /// null when none is claimable. OnGetRewardSuccess relies on that null to decide the
    /// receive-all state.
    /// </summary>
    public MissionProgressData GetReceivableData()
    {
        for ( int i = 0; i < _scrollArea.GetDataCount(); i++ )
        {
            var data = _scrollArea.GetData( i ).progressData;
            if ( !data.received && data.count >= data.targetCount ) return data;
        }

        return null;
    }

    /// <summary>
    /// Only a visible view whose mission id matches is rebound, so its claimed state redraws. A row
    /// that is scrolled out of view is refreshed the next time UpdateItem binds it.
    /// </summary>
    public void OnGetRewardSuccess( int id )
    {
        for ( int i = 0; i < _scrollArea.GetItemCount(); i++ )
        {
            var item = _scrollArea.GetItem( i );
            
            if ( item.gameObject.activeSelf && item.missionData.progressData.missionData.id == id )
            {
                item.SetData( item.missionData );
                break;
            }
        }

        bool isReceivedAll = ( GetReceivableData() == null );
        SetReceiveAllButton( isReceivedAll );
    }

    /// <summary>
    /// Invalid plus the "received" caption when nothing is left to claim, otherwise Normal plus the
    /// "receive all" caption.
    /// </summary>
    private void SetReceiveAllButton( bool isReceivedAll )
    {
        if ( isReceivedAll )
        {
            _window.SetButtonType( ButtonIndexReceiveAll, LegacyUIMenuWindow.ButtonType.Invalid );
            _window.GetButton( ButtonIndexReceiveAll ).SetText( _message.questMenuMessage.GetMessage( QuestMenuMsgNo.QUEST_MENU_MSG_MISSION_LIST_BUTTON_RECEIVED ) );
        }
        else
        {
            _window.SetButtonType( ButtonIndexReceiveAll, LegacyUIMenuWindow.ButtonType.Normal );
            _window.GetButton( ButtonIndexReceiveAll ).SetText( _message.questMenuMessage.GetMessage( QuestMenuMsgNo.QUEST_MENU_MSG_MISSION_LIST_BUTTON_RECEIVE_ALL ) );
        }
    }

    public void CreateList()
    {
        _scrollArea.InitList();        
    }

    /// <summary>
    /// Rebuilds every row from the manager's list for the current tab, then resets the scroll list,
    /// header and receive-all button.
    /// </summary>
    public void UpdateItemList()
    {
        _scrollArea.ClearData();

        DateTime now = _fieldContext.serverDateTime;
        // The daily deadline is the next midnight after the server time.
        DateTime todayLimit = now.Date.AddDays( 1 );

        // DayOfWeek counts from Sunday = 0, so 1 - day is the offset to Monday. A zero or negative
        // offset is pushed a week ahead, giving the next Monday strictly after today. On a
        // Wednesday the offset is 1 - 3 = -2 + 7 = 5; on a Monday it is 0 + 7 = 7; on a Sunday it
        // is 1.
        int thisWeekLimitDiff = 1 - (int)now.Date.DayOfWeek;
        if ( thisWeekLimitDiff <= 0 ) thisWeekLimitDiff += 7;
        DateTime thisWeekLimit = now.Date.AddDays( thisWeekLimitDiff );

        // This stays true unless some row is complete and unclaimed. It then sets the receive-all
        // button in the same pass instead of scanning again.
        bool isReceivedAll = true;
        
        if (_listType == ListType.Daily)
        {
            _window.SetButtonType(ButtonIndexDaily, LegacyUIMenuWindow.ButtonType.Selected);
            _window.SetButtonType(ButtonIndexWeekly, LegacyUIMenuWindow.ButtonType.Normal);
            
            for (int i = 0; i < _manager.dailyDataList.Count; i++)
            {
                UIMissionItemData data = new UIMissionItemData();
                data.allIndex = i;
                data.progressData = _manager.dailyDataList[i];
                
                //アイテム情報の登録
                int[] itemIds = data.progressData.questRewardData.rewardItemIds;
                for (int j = 0; j < itemIds.Length; j++)
                {
                    // An item id of zero marks an empty reward slot, so that slot of
                    // rewardItemDatas is left as created.
                    if (itemIds[j] == 0) continue;
                    data.rewardItemDatas[j] = _masterDatas.masterItemData.GetById( itemIds[j] );
                }

                // Whole minutes remaining, truncated by the cast. At 22:30:40 this is 89 minutes,
                // not 90. The value is the same for every daily row.
                data.limitMinute = (int)( todayLimit - now ).TotalMinutes;
                if ( data.progressData.count >= data.progressData.targetCount && !data.progressData.received ) isReceivedAll = false;

                _scrollArea.AddData( data );
            }
        }
        else if (_listType == ListType.Weekly)
        {
            _window.SetButtonType(ButtonIndexWeekly, LegacyUIMenuWindow.ButtonType.Selected);
            _window.SetButtonType(ButtonIndexDaily, LegacyUIMenuWindow.ButtonType.Normal);

            for (int i = 0; i < _manager.weeklyDataList.Count; i++)
            {
                UIMissionItemData data = new UIMissionItemData();
                data.allIndex = i;
                data.progressData = _manager.weeklyDataList[i];

                 //アイテム情報の登録
                int[] itemIds = data.progressData.questRewardData.rewardItemIds;
                for (int j = 0; j < itemIds.Length; j++)
                {
                    if (itemIds[j] == 0) continue;
                    data.rewardItemDatas[j] = _masterDatas.masterItemData.GetById( itemIds[j] );
                }

                 // Same as the daily case but measured to the next Monday midnight. For a Saturday
                 // at 12:00 that is 36 hours, which is 2160 minutes.
                 data.limitMinute = (int)( thisWeekLimit - now ).TotalMinutes;
                 if ( data.progressData.count >= data.progressData.targetCount && !data.progressData.received ) isReceivedAll = false;
                
                 _scrollArea.AddData( data );
            }
        }

        //リストアイテム生成
        CreateList();

        //全受け取りボタンの更新
        _window.SetTitle( _message.questMenuMessage.GetMessage( QuestMenuMsgNo.QUEST_MENU_MSG_MISSION_LIST_TITLE ) );
        // The header count shows the number of data rows, not the five pooled views.
        _window.SetCount(_scrollArea.GetDataCount().ToString() );
        SetReceiveAllButton( isReceivedAll );
    }

    /// <summary>
    /// The list's reuse callback. startIndex picks the pooled view and allIndex picks the data row
    /// it should now display.
    /// </summary>
    public void UpdateItem(int startIndex, int allIndex)
    {
        LegacyUIMissionItem item = _scrollArea.GetItem(startIndex);
        UIMissionItemData data = _scrollArea.GetData(allIndex);

        item.SetData(data);
    }

    public void OnPointerDown(PointerEventData e, int viewIndex)
    {
    }

    /// <summary>
    /// Each visible view checks whether the release landed on its own button. Every matching view
    /// reports its bound mission data through pointerUpCallBack.
    /// </summary>
    public void OnPointerUp(PointerEventData e, int viewIndex)
    {
        for (int i = 0; i < _scrollArea.GetItemCount(); i++)
        {
            LegacyUIMissionItem itemObj = _scrollArea.GetItem(i);
            if (!itemObj.gameObject.activeSelf) continue;

            if ( itemObj.GetPushedButtonFlag( e ) && pointerUpCallBack != null ) pointerUpCallBack( itemObj.missionData );
        }
    }


    public void StartOpenAnimation()
    {
        _animObject.StartOpenAnimation();
        // Input is enabled as the open animation starts.
        SetEnableControl(true);
    }

    public void StartCloseAnimation()
    {
        _animObject.StartCloseAnimation();
        // Input is disabled as the close animation starts, so the panel cannot be used while it
        // slides out.
        SetEnableControl(false);
    }
    
    public void UpdateLoopAnimation(float t)
    {
        _scrollArea.UpdateLoopAnimation(t);
    }
}

}
