/*
 * Drives the housing menu as a frame-driven state machine. Start creates the background; Update
 * then grants each free room unlock the player lacks, one server request at a time, builds the
 * room editor and visiting list, and pushes the root panel (or the visit panel after
 * StartRoomSearch). Button taps push side panels paired with back-button hooks on _sideMenuFooks.
 * Server requests move to a wait state that Update ignores until a packet handler returns to
 * Update. Leaving goes through Release to Null, after which GetResult gives the chosen room owner
 * and room.
 */
using System.Collections;
using System.Collections.Generic;


namespace Briletro
{

public class HousingMenuMain : ISidePanelMenu, UIControllableObserverListner, IScene
{
  /// <summary>
  /// Registered with GameMain in Init and removed in Release, so the room editor's PostUpdate runs
  /// in the post-update pass every frame while the menu is alive.
  /// </summary>
  public class AnimationPostUpdateable : IPostUpdateable
  {
    private HousingMenuMain _menuMain;

    public AnimationPostUpdateable(HousingMenuMain menuMain)
    {
      _menuMain = menuMain;
    }

    public void PostUpdate()
    {
      _menuMain.UpdateAnimation();
    }
  }

  /// <summary>
  /// Update dispatches only Load, Init, Update, RoomVisitConfirm, PopupConfirm and Release. The
  /// other states are waits in which nothing is ticked until a packet handler or SetState moves on.
  /// Null is both the state before Start and the finished state.
  /// </summary>
  private enum StateId : int
  {
    Null = 0,
    Load,
    UnlockedListRequest,
    Init,
    Update,
    RoomsDataRequest,
    SettingResponseWait,
    RoomVisitConfirm,
    RoomEnter,
    RoomListSearch,
    PopupConfirm,
    Release,
  }

  /// <summary>
  /// Values double as side-panel button tags and hook IDs. VisitFriendRoom through VisitFavorite
  /// must stay contiguous and in VisitingListType order, since CreateVisitSubMenu maps them by
  /// subtraction.
  /// </summary>
  private enum MenuType
  {
    EditRoom,
    VisitRoom,
    Ranking,
    VisitMyRoom,
    VisitFriendRoom,
    VisitBondRoom,
    VisitRandomRoom,
    VisitFavorite,
    VisitCountRanking,
    LikeRanking,
    HousePointRanking,
  }

  private StateId   _state = StateId.Null;

  /// <summary>
  /// Init reads this to open straight on the visit panel with no room editor. StartRoomSearch must
  /// be called after Start, which clears it, and before the Init state runs.
  /// </summary>
  private bool      _bootRoomSearch = false;
  /// <summary>
  /// Set from outside; the next StateUpdate sees it, disables input and releases the menu.
  /// </summary>
  public  bool      gotoWebChangeShop = false;

  private UIControllableObserver            _uiObserver;
  private AnimationPostUpdateable           _animation;

  private UICanvas                      _uiCanvas = null;
  private FieldMessageResource          _message;
  private FieldContext                  _fieldContext;
  private LegacyUICreator               _uiCreator;
  private MasterDatas                   _masterDatas;
  private UserData                      _userData;

  private LegacyUIFullScreenMenuBG      _backGround = null;
  private LegacyUIRoomingEditMain       _uiRoomEditor = null;
  private VisitingListMain              _uiVisitMain = null;
  private UIPopupWindow                 uiPopup = null;
  private LegacyUIHousing3ButtonPopupWindow      ui3ButtonPopup = null;

  private int _playerCharacterId;
  /// <summary>
  /// Result pair read by GetResult. 0 in both means no room was chosen, and every cancel or refused
  /// entry restores that; the room ID stays 0 for visits.
  /// </summary>
  private int _roomOwnerCharacterId;
  private int _enterRoomId;

  /// <summary>
  /// Last 3-button popup choice, or -1 while none is waiting to be read by GetPopupResult.
  /// </summary>
  private int _result3ButtonPopup = -1;

  private List<int>   listUnlocked;
  /// <summary>
  /// Unlock IDs whose requests are sent or queued, in order. Each HousingFlagUnLock response is
  /// matched to the head, so only one request may be outstanding at a time.
  /// </summary>
  private List<int>   remainedUnlockList;

  /// <summary>
  /// One hook per submenu panel pushed above the root panel; the back button runs the top hook,
  /// which pops itself and its panel.
  /// </summary>
  private RoomingUtility.Stack<RoomingUtility.FookHandler>  _sideMenuFooks;

  public void Start(FieldContext fieldContext, LegacyUICreator uiCreator, int characterId, MasterDatas masterDatas, UserData userData)
  {
    _uiCanvas = UICanvasManager.getInstance().getCanvas(14);
    _message = fieldContext.messageResource;
    _fieldContext = fieldContext;
    _uiCreator = uiCreator;
    _masterDatas = masterDatas;
    _userData = userData;
    _playerCharacterId = characterId;
    _roomOwnerCharacterId = 0;
    _enterRoomId = 0;
    _bootRoomSearch = false;
    gotoWebChangeShop = false;
    // SetState runs Load at once, so the background exists before the first Update.
    SetState(StateId.Load);
  }

  public void StartRoomSearch()
  {
    _bootRoomSearch = true;
  }

  public void Destroy()
  {
    // 強制解放.
    Release();
  }

  public void Update()
  {
    switch (_state) {
    case StateId.Load:                StateLoad(); break;
    case StateId.Init:                StateInit(); break;
    case StateId.Update:              StateUpdate(); break;
    case StateId.RoomVisitConfirm:    StateRoomVisitConfirm(); break;
    case StateId.PopupConfirm:        StatePopupConfirm(); break;
    case StateId.Release:             StateRelease(); break;
    }
  }

  public void UpdateAnimation()
  {
    if (_uiRoomEditor != null)
    {
      _uiRoomEditor.PostUpdate();
    }
  }

  public bool IsFinished()
  {
    return _state == StateId.Null;
  }

  public void GetResult(out int outCharacterId, out int outRoomId)
  {
    outCharacterId = _roomOwnerCharacterId;
    outRoomId = _enterRoomId;
  }

  /// <summary>
  /// Called by the UI observer; forwards to SetEnabled so the side panel and the room editor gain
  /// or lose input together.
  /// </summary>
  public void TotalizedEnableStatedChanged(bool enable)
  {
    SetEnabled(enable);
  }

  private void SetEnabled(bool enable)
  {
    _fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(enable);
    if (_uiRoomEditor != null)
    {
      _uiRoomEditor.SetEnableControl(enable);
    }
  }
  
  /// <summary>
  /// Layout is skipped in Load, Init and Release; in the other states LocateObjects uses
  /// _backGround, which Load creates, and places the editor only if one exists.
  /// </summary>
  public void CalledChangedScreenSize()
  {
    switch (_state)
    {
    case StateId.Load:
    case StateId.Init:
    case StateId.Release:
      // Do nothing.
      break;
    default:
      LocateObjects();
      break;
    }
  }

  private void SetState(StateId state)
  {
    _state = state;
    // Only Load and UnlockedListRequest run work on entry. Every other state does its work from
    // Update on later frames, so entering Init runs Init() on the next Update.
    switch (state)
    {
    case StateId.Load:                    Load(); break;
    case StateId.UnlockedListRequest:     UnlockedListRequest(); break;
    }
  }

  private void Load()
  {
    _backGround = new LegacyUIFullScreenMenuBG(_uiCanvas, _uiCreator);
  }
   
  private void UnlockedListRequest()
  {
    listUnlocked = _fieldContext.housingManager.GetUnlockedList();

    remainedUnlockList = new List<int>();
    // Collects free unlocks (unlockCost zero or less) that the server list doesn't already hold;
    // e.g. records {1 cost 0, 2 cost 500, 3 cost 0} with 1 unlocked leave [3].
    for (int i = 0; i < _masterDatas.masterHousingRoomUnlockData.records.Length; i++)
    {
      var master_data = _masterDatas.masterHousingRoomUnlockData.records[i];
      if (master_data.unlockCost > 0)
      {
        continue;
      }
      if (listUnlocked.Contains(master_data.id))
      {
        continue;
      }
      remainedUnlockList.Add(master_data.id);
    }

    // Sends just the head and stays in UnlockedListRequest, which Update ignores;
    // OnRecvHousingFlagUnLockEvent sends the rest one by one and finally enters Init. With nothing
    // to grant, Init runs on the next Update.
    if (remainedUnlockList.Count > 0)
    {
      int unlock_id = remainedUnlockList[0];
      _fieldContext.sendBuffer.SendHousingFlagUnLock(unlock_id);
      _fieldContext.connectingIcon.Show();
    }
    else
    {
      SetState(StateId.Init);
    }
  }

  private void Init()
  {
    // The animation hook, the observer and the hook stack are created here, not in Start, so they
    // exist only after the unlock phase ends.
    _animation = new AnimationPostUpdateable(this);
    GameMain.Instance.AddPostUpdatable(_animation);

    _uiObserver = new UIControllableObserver(_uiCanvas, this);
    UIGlobal.uiManager.instantiateAndAdd(_uiObserver);

    _sideMenuFooks = new RoomingUtility.Stack<RoomingUtility.FookHandler>(4);

    // Room-search boot builds only the visiting list and shows the visit panel as the first level,
    // so no VisitRoom hook is pushed and _uiRoomEditor stays null.
    if (_bootRoomSearch)
    {
      _uiVisitMain = new VisitingListMain(this, _uiCanvas, _fieldContext, _uiCreator);
      CreateVisitMenu();
    }
    else
    {
      // The editor is built hidden; CreateEditMenu starts it when EditRoom is chosen.
      _uiRoomEditor = new LegacyUIRoomingEditMain(this, _uiCanvas, _fieldContext.housingManager, _message, _uiCreator, _masterDatas, _userData);
      _uiRoomEditor.SetAnimationType(LegacyUIAnimationObject.AnimationType.SlideInFromLeft);
      _uiRoomEditor.SetActive(false);

      _uiVisitMain = new VisitingListMain(this, _uiCanvas, _fieldContext, _uiCreator);

      CreateRootMenu();
    }
  }

  /// <summary>
  /// Each part is destroyed only if present and then nulled, so a later call skips parts already
  /// destroyed.
  /// </summary>
  private void Release()
  {
    GameMain.Instance.RemovePostUpdatable(_animation);

    if (_uiObserver != null)
    {
      _uiObserver.setDestroyImmediately();
      _uiObserver = null;
    }

    if (_uiVisitMain != null)
    {
      _uiVisitMain.Destroy();
      _uiVisitMain = null;
    }
    
    if (_uiRoomEditor != null)
    {
      _uiRoomEditor.Destroy();
      _uiRoomEditor = null;
    }
    if (_backGround != null)
    {
      _backGround.Destroy();
      _backGround = null;
    }
    if (uiPopup != null)
    {
      uiPopup.setDestroyImmediately();
      uiPopup = null;
    }
    if (ui3ButtonPopup != null)
    {
      ui3ButtonPopup.Destroy();
      ui3ButtonPopup = null;
    }
  }

  private void LocateObjects()
  {
    float left = _uiCanvas.getCoords().getLeftX();
    float bottom = _uiCanvas.getCoords().getBottomY();

    // The editor sits right of the side panel: x = left + 160 + 272 - 16 = left + 416 and y =
    // bottom + 288 - 2 = bottom + 286. On a canvas with left -640 and bottom -360 that is (-224,
    // -74).
    if (_uiRoomEditor != null)
    {
      float wx = left + 160.0f + 272.0f;        // : left edge of screen + side panel width.
      float wy = bottom + 288.0f;               // : bottom edge of screen + edge of screen to panel offset.
      _uiRoomEditor.SetPosition(wx - 16.0f, wy - 2.0f);
    }

    _backGround.LocateObjects();
    if (ui3ButtonPopup != null)
    {
      ui3ButtonPopup.SetDefaultPosition();
    }
  }


  /// <summary>
  /// Runs on the first Update after Start, so the unlock check starts one frame after the
  /// background is created.
  /// </summary>
  private void StateLoad()
  {
    SetState(StateId.UnlockedListRequest);
  }

  /// <summary>
  /// Init and the move to Update happen in the same frame.
  /// </summary>
  private void StateInit()
  {
    Init();
    SetState(StateId.Update);
  }

  private void StateUpdate()
  {
    // The editor ticks before the shop flag is checked; the visiting list ticks only when the menu
    // is not leaving.
    if (_uiRoomEditor != null)
    {
      _uiRoomEditor.Update();
    }
    if (gotoWebChangeShop)
    {
      SetEnabled(false);
      SetState(StateId.Release);
    }
    else
    {
      if (_uiVisitMain != null)
      {
        _uiVisitMain.Update();
      }
    }
  }

  private void StateRoomVisitConfirm()
  {
    // -1 means the popup is still open. Result 0 cancels and clears the target. Any other result
    // asks the housing manager to start a visit to the owner set in ConfirmVisitRoom; on refusal
    // the target is cleared and the state returns to Update.
    var select = uiPopup.getResult();
    if (select == -1)
    {
      return;
    }

    uiPopup.setDestroyImmediately();
    uiPopup = null;

    if (select == 0)
    {
      _roomOwnerCharacterId = 0;
      _enterRoomId = 0;
      SetState(StateId.Update);
    }
    else
    {
      bool is_enter = _fieldContext.housingManager.StartHousingVisit(_roomOwnerCharacterId);
      if (!is_enter)
      {
        _roomOwnerCharacterId = 0;
        _enterRoomId = 0;
        SetState(StateId.Update);
        return;
      }
      // Release leaves the owner ID set, so GetResult reports it.
      SetState(StateId.Release);
    }
  }

  private void StatePopupConfirm()
  {
    // Keeps polling while -1; the choice is stored for one read through GetPopupResult before the
    // state returns to Update.
    var select = ui3ButtonPopup.GetResult();
    if (select == -1)
    {
      return;
    }

    _result3ButtonPopup = select;
    ui3ButtonPopup.Destroy();
    ui3ButtonPopup = null;
    SetState(StateId.Update);
  }

  private void StateRelease()
  {
    // Waits frame by frame until the side panel stops animating before tearing down. It then
    // re-enables and closes the panels and ends in Null, which IsFinished reports.
    if (_fieldContext.uiField.uiImproveSidePanel.IsAnimation())
    {
      return;
    }

    Release();
    _fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(true);
    _fieldContext.uiField.uiImproveSidePanel.SetAllClose();
    _fieldContext.uiField.uiImproveSidePanel.PopPanel();
    SetState(StateId.Null);
  }

  /// <summary>
  /// Reply to RequestRoomsData. Like the other room handlers below, it needs _uiRoomEditor and ends
  /// the wait state by returning to Update.
  /// </summary>
  public void OnRecvHousingRoomsDataEvent(HousingRoomsDataEvent packet)
  {
    _fieldContext.connectingIcon.Hide();
    _uiRoomEditor.DeliverPacket(this, new HousingRoomPacketEvent.EventArgs(packet));
    SetState(StateId.Update);
  }

  public void OnRecvHousingCreateRoomEvent(HousingCreateRoomEvent packet)
  {
    _fieldContext.connectingIcon.Hide();
    _uiRoomEditor.DeliverPacket(this, new HousingRoomPacketEvent.EventArgs(packet));
    SetState(StateId.Update);
  }

  public void OnRecvHousingDeleteRoomEvent(HousingDeleteRoomEvent packet)
  {
    _fieldContext.connectingIcon.Hide();
    _uiRoomEditor.DeliverPacket(this, new HousingRoomPacketEvent.EventArgs(packet));
    SetState(StateId.Update);
  }

  public void OnRecvHousingReplaceRoomEvent(HousingReplaceRoomEvent packet)
  {
    _fieldContext.connectingIcon.Hide();
    _uiRoomEditor.DeliverPacket(this, new HousingRoomPacketEvent.EventArgs(packet));
    SetState(StateId.Update);
  }

  public void OnRecvSearchRoomListEvent(SearchRoomListEvent packet)
  {
    _fieldContext.connectingIcon.Hide();
    // The return value doesn't change the flow; the state goes back to Update either way.
    if (!_uiVisitMain.OnRecvSearchRoomListEvent(packet))
    {
      // レスポンス待ち中はポップアップを閉じれない
    }

    SetState(StateId.Update);
  }

  public void OnRecvHousingFlagUnLockEvent(HousingFlagUnLockEvent packet)
  {
    // 捨てられてたらここに飛んでくる
    if (_uiRoomEditor != null)
    {
      // With an editor present, the reply answers UnlockFlag: the head ID is popped, kept on
      // success, and the editor gets the result.
      _fieldContext.connectingIcon.Hide();
      int unlock_id = remainedUnlockList[0];
      remainedUnlockList.RemoveAt(0);
      if (packet.Result)
      {
        listUnlocked.Add(unlock_id);
      }
      _uiRoomEditor.DeliverPacket(this, new HousingRoomPacketEvent.EventArgs(packet));
      SetState(StateId.Update);
    }
    else
    {
      // This branch serves the boot chain from UnlockedListRequest, which runs before any editor
      // exists. With queue [3, 7], success for 3 records it and sends 7 while the connecting icon
      // stays up; success for 7 empties the queue and starts Init. A failure drops the remaining
      // IDs and starts Init.
      int unlock_id = remainedUnlockList[0];
      remainedUnlockList.RemoveAt(0);
      if (packet.Result)
      {
        listUnlocked.Add(unlock_id);
        if (remainedUnlockList.Count > 0)
        {
          int unlock_id_next = remainedUnlockList[0];
          _fieldContext.sendBuffer.SendHousingFlagUnLock(unlock_id_next);
        }
        else
        {
          _fieldContext.connectingIcon.Hide();
          SetState(StateId.Init);
        }
      }
      else
      {
        remainedUnlockList.Clear();
        SetState(StateId.Init);
      }
    }
  }

  public void OnRecvInventoryUpdateEvent(InventoryUpdateEvent packet)
  {
  }

  /// <summary>
  /// Sends a favorite request without changing state, so the menus keep updating while it is
  /// pending; the reply goes to the visiting list.
  /// </summary>
  public void SendFavorite(int character_id)
  {
    _fieldContext.connectingIcon.Show();
    _fieldContext.sendBuffer.SendHousingFavorite(character_id, false);
  }

  public void OnRecvFavoriteEvent(HousingFavoriteEvent packet)
  {
    _fieldContext.connectingIcon.Hide();
    _uiVisitMain.OnRecvFavorite(packet);
  }

  // ---------------------------------------------------------------------------------------------
  //          内装編集用処理
  // ---------------------------------------------------------------------------------------------

  public void RequestRoomsData()
  {
    // The wait state stops editor and list updates until OnRecvHousingRoomsDataEvent returns to
    // Update.
    _fieldContext.sendBuffer.SendHousingRoomsDataReq();
    _fieldContext.connectingIcon.Show();
    SetState(StateId.RoomsDataRequest);
  }

  public void CreateRoom(RoomingEditData.RoomParameter roomParam)
  {
    var parameter = new HousingEditRoomParameter();
    // RoomId 0 marks a new room.
    parameter.RoomId = 0;
    parameter.Floor = roomParam.Floor;
    parameter.Number = roomParam.Number;
    parameter.RoomGrade = (HousingRoomGrade)roomParam.RoomGrade;
    parameter.BgmId = roomParam.BgmId;
    parameter.RoomName = roomParam.RoomName;
    parameter.EntranceRoom = roomParam.EntranceRoom;
    // Surface type IDs are forced to fixed defaults and written back into roomParam as well, so
    // the caller's data matches what is sent.
    parameter.FloorTypeId = roomParam.FloorTypeId = 10000001;
    parameter.WallTypeId = roomParam.WallTypeId = 20000001;
    parameter.CeilingTypeId = roomParam.CeilingTypeId = 30000001;
    parameter.LandscapeTypeId = roomParam.LandscapeTypeId = 40000001;
    // The size flag is derived from the grade, not taken from roomParam.
    parameter.UnlockRoomSizeFlag = HousingUtility.HousingRoomGradeToSizeFlag(parameter.RoomGrade);
    _fieldContext.sendBuffer.SendHousingCreateRoom(parameter);
    _fieldContext.connectingIcon.Show();
    SetState(StateId.SettingResponseWait);
  }

  public void SettingRoom(RoomingEditData.RoomParameter roomParam)
  {
    // Builds the same request as CreateRoom but keeps the existing room ID, EnterFlag and the
    // chosen surface types.
    var parameter = new HousingEditRoomParameter();
    parameter.RoomId = roomParam.RoomId;
    parameter.Floor = roomParam.Floor;
    parameter.Number = roomParam.Number;
    parameter.RoomGrade = (HousingRoomGrade)roomParam.RoomGrade;
    parameter.BgmId = roomParam.BgmId;
    parameter.RoomName = roomParam.RoomName;
    parameter.EntranceRoom = roomParam.EntranceRoom;
    parameter.EnterFlag = roomParam.EnterFlag;
    parameter.FloorTypeId = roomParam.FloorTypeId;
    parameter.WallTypeId = roomParam.WallTypeId;
    parameter.CeilingTypeId = roomParam.CeilingTypeId;
    parameter.LandscapeTypeId = roomParam.LandscapeTypeId;
    parameter.UnlockRoomSizeFlag = HousingUtility.HousingRoomGradeToSizeFlag(parameter.RoomGrade);
    _fieldContext.sendBuffer.SendHousingCreateRoom(parameter);
    _fieldContext.connectingIcon.Show();
    SetState(StateId.SettingResponseWait);
  }

  public void RemoveRoom(int roomId)
  {
    // Like the other edits, this waits in SettingResponseWait until its OnRecv handler returns to
    // Update.
    _fieldContext.sendBuffer.SendHousingDeleteRoom(roomId);
    _fieldContext.connectingIcon.Show();
    SetState(StateId.SettingResponseWait);
  }

  public void SwapRoom(int floor1, int number1, int floor2, int number2)
  {
    _fieldContext.sendBuffer.SendHousingReplaceRoom(floor1, number1, floor2, number2);
    _fieldContext.connectingIcon.Show();
    SetState(StateId.SettingResponseWait);
  }

  public void EnterRoomForEdit(int roomId)
  {
    // Edit entry is always for the player's own house; if the housing manager refuses, the menu
    // stays as it is.
    bool is_enter = _fieldContext.housingManager.StartHousingEdit(_playerCharacterId);
    if (!is_enter)
    {
      return;
    }

    _roomOwnerCharacterId = _playerCharacterId;
    _enterRoomId = roomId;
    SetState(StateId.Release);
  }

  // ---------------------------------------------------------------------------------------------
  //          他人の部屋見学用処理
  // ---------------------------------------------------------------------------------------------

  private void ConfirmVisitRoom(int characterId)
  {
    // The target is stored before the popup so StateRoomVisitConfirm can start the visit;
    // VisitMyRoom passes the player's own ID.
    _roomOwnerCharacterId = characterId;
    _enterRoomId = 0;
    uiPopup = UIPopupWindow.createNewPopupWindowWithNoYes(_message.housingNpcuiMessage.GetMessage(4001), _message.visitingListMenuMessage.GetMessage(11), _message.commonMessage.GetMessage(103), _message.commonMessage.GetMessage(102));
    UIGlobal.uiManager.instantiateAndAdd(uiPopup);
    SetState(StateId.RoomVisitConfirm);
  }

  public void EnterRoomForVisit(int characterId)
  {
    // Enters without a confirm popup; the result is stored only once the housing manager accepts.
    bool is_enter = _fieldContext.housingManager.StartHousingVisit(characterId);
    if (!is_enter)
    {
      return;
    }

    _roomOwnerCharacterId = characterId;
    _enterRoomId = 0;
    SetState(StateId.Release);
  }

  public void SearchRoomList(SearchRoomListCategory category)
  {
    // Asks for 50 entries (5 * 10).
    _fieldContext.sendBuffer.SendSearchRoomList(category, 5 * 10);
    _fieldContext.connectingIcon.Show();
    SetState(StateId.RoomListSearch);
  }

  public void UnlockFlag(int unlockId)
  {
    // Queued before sending, so the response handler finds this ID at the head.
    remainedUnlockList.Add(unlockId);
    _fieldContext.sendBuffer.SendHousingFlagUnLock(unlockId);
    _fieldContext.connectingIcon.Show();
    SetState(StateId.SettingResponseWait);
  }

  private void CreatePopup(string title, string message)
  {
    // The popup goes on canvas 26, apart from the menu's canvas 14; side panel and editor input
    // are turned off while it is open.
    UICanvas uiCanvas = UICanvasManager.getInstance().getCanvas(26);
    ui3ButtonPopup = new LegacyUIHousing3ButtonPopupWindow(uiCanvas, _message, _uiCreator);
    ui3ButtonPopup.SetText(title, message);
    SetEnabled(false);
    SetState(StateId.PopupConfirm);
  }

  public void CreateRoomOpenConfirm(int roomOpenCost, int coin)
  {
    string message = TextUtil.Replace(_message.housingNpcuiMessage.GetMessage(2801), roomOpenCost.ToString(), coin.ToString());
    CreatePopup(_message.housingNpcuiMessage.GetMessage(210), message);
  }
  public void CreateRoomSizeUnlockConfirm(int unlockCost, int coin)
  {
    string message = TextUtil.Replace(_message.housingNpcuiMessage.GetMessage(12004), unlockCost.ToString(), coin.ToString());
    CreatePopup(_message.housingNpcuiMessage.GetMessage(12001), message);
  }
  public int GetPopupResult()
  {
    // Read once: returns the stored choice and resets it to -1, so a second call returns -1.
    int result = _result3ButtonPopup;
    _result3ButtonPopup = -1;
    return result;
  }

  private void CreateRootMenu()
  {
    // The root level pushes no hook, so back from here leaves the menu through BackRootMenu.
    SidePanelData data = new SidePanelData(this);
    data.SetIsShowAllCloseButton(false);
    data.PushButtonData((int)MenuType.EditRoom, SideMenuIcon.General, _message.housingNpcuiMessage.GetMessage(2));
    data.PushButtonData((int)MenuType.VisitRoom, SideMenuIcon.General, _message.housingNpcuiMessage.GetMessage(3));
    _fieldContext.uiField.uiImproveSidePanel.PushPanel(data);
    LocateObjects();
  }

  private void CreateEditMenu()
  {
    // The edit panel has no buttons; the editor supplies its own controls once
    // SetStartEditingOperation runs.
    SidePanelData data = new SidePanelData(this);
    data.SetIsShowAllCloseButton(false);
    _fieldContext.uiField.uiImproveSidePanel.PushPanel(data);
    LocateObjects();

    _uiRoomEditor.SetStartEditingOperation();
  }

  private void CreateVisitMenu()
  {
    SidePanelData data = new SidePanelData(this);
    data.SetIsShowAllCloseButton(false);
    data.PushButtonData((int)MenuType.VisitMyRoom, SideMenuIcon.General, _message.housingNpcuiMessage.GetMessage(5));
    data.PushButtonData((int)MenuType.VisitFriendRoom, SideMenuIcon.General, _message.housingNpcuiMessage.GetMessage(6));
    data.PushButtonData((int)MenuType.VisitBondRoom, SideMenuIcon.General, _message.housingNpcuiMessage.GetMessage(7));
    data.PushButtonData((int)MenuType.VisitRandomRoom, SideMenuIcon.General, _message.housingNpcuiMessage.GetMessage(8));
    data.PushButtonData((int)MenuType.VisitFavorite, SideMenuIcon.General, _message.housingNpcuiMessage.GetMessage(22002));
    _fieldContext.uiField.uiImproveSidePanel.PushPanel(data);
    LocateObjects();
  }

  private void CreateVisitSubMenu(MenuType menuId)
  {
    // The hook is pushed before the panel, so one back press pops both together.
    PushFookMenuTitleButton((int)menuId);

    // Maps the menu to a list type by offset: VisitFriendRoom (4) gives 0, VisitBondRoom 1,
    // VisitRandomRoom 2 and VisitFavorite (7) gives 3.
    int no = (int)menuId - (int)MenuType.VisitFriendRoom;
    var data = new SidePanelData(this);
    data.SetIsShowAllCloseButton(false);
    _fieldContext.uiField.uiImproveSidePanel.PushPanel(data);
    LocateObjects();

    _uiVisitMain.Start((VisitingListType)no);
  }

  private void CreateRankingMenu()
  {
    PushFookMenuTitleButton((int)MenuType.Ranking);

    SidePanelData data = new SidePanelData(this);
    data.SetIsShowAllCloseButton(false);
    data.PushButtonData((int)MenuType.VisitCountRanking, SideMenuIcon.General, _message.housingNpcuiMessage.GetMessage(9));
    data.PushButtonData((int)MenuType.LikeRanking, SideMenuIcon.General, _message.housingNpcuiMessage.GetMessage(10));
    data.PushButtonData((int)MenuType.HousePointRanking, SideMenuIcon.General, _message.housingNpcuiMessage.GetMessage(11));
    _fieldContext.uiField.uiImproveSidePanel.PushPanel(data);
    LocateObjects();
  }

  private void SelectMenu(MenuType tag)
  {
    // EditRoom and VisitRoom push their hook here. Ranking and the visit lists push theirs inside
    // their builders. VisitMyRoom opens the confirm popup without a new panel.
    switch (tag)
    {
    case MenuType.EditRoom:
      PushFookMenuTitleButton((int)MenuType.EditRoom);
      CreateEditMenu();
      break;
    case MenuType.VisitRoom:
      PushFookMenuTitleButton((int)MenuType.VisitRoom);
      CreateVisitMenu();
      break;
    case MenuType.Ranking:
      CreateRankingMenu();
      break;
    case MenuType.VisitMyRoom:
      ConfirmVisitRoom(_playerCharacterId);
      break;
    case MenuType.VisitFriendRoom:
    case MenuType.VisitBondRoom:
    case MenuType.VisitRandomRoom:
    case MenuType.VisitFavorite:
      CreateVisitSubMenu(tag);
      break;
    }
  }

  private void BackRootMenu()
  {
    // Disables observer control so no further taps land while StateRelease waits for the panel
    // animation.
    _uiObserver.setEnableControl(false);
    SetState(StateId.Release);
  }
    
  private void OnPointerUpMenu(int tag)
  {
    SoundManager.PlaySE(1004);
    SelectMenu((MenuType)tag);
  }

  public void OnPointerUpMenuButton(ImproveUISidePanel panel, int tag)
  {
    SoundManager.PlaySE(1004);
    SelectMenu((MenuType)tag);
  }

  public void OnPointerUpMenuBackButton(bool close)
  {
    // A blocked top hook ignores the back press. A hook callback that returns false leaves the
    // whole menu instead of one level; onFookSideMenuTitleButton returns true on every path.
    if (_sideMenuFooks.Count > 0)
    {
      var fook = _sideMenuFooks.Peek();
      if (!fook.Block)
      {
        SoundManager.PlaySE(1001);
        if (!fook.Clbk(_fieldContext.uiField.uiImproveSidePanel, fook))
        {
          BackRootMenu();
        }
      }
    }
    else
    {
      // 第一層なので一個前の層に戻るのではなくフィールドメニューに戻る.
      SoundManager.PlaySE(1001);
      BackRootMenu();
    }
  }

  public void PushFookMenuTitleButton(RoomingUtility.FookHandler fook)
  {
    _sideMenuFooks.Push(fook);
  }
  public void PushFookMenuTitleButton(int fookId)
  {
    // The default hook carries the menu ID and routes back presses to onFookSideMenuTitleButton.
    var fook = new RoomingUtility.FookHandler(fookId, string.Empty, onFookSideMenuTitleButton);
    PushFookMenuTitleButton(fook);
  }
  public RoomingUtility.FookHandler PopFookMenuTitleButton()
  {
    var fook = _sideMenuFooks.Pop();
    return fook;
  }
  public void SetFookMenuTitleButtonBlock(bool block)
  {
    // block disable, unblock enable.
    bool enable = !block;
    // Changes side panel input only; the Block flag on hooks is left as it is.
    _fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(enable);
  }

  private bool onFookSideMenuTitleButton(object sender, object param)
  {
    // Pops the top hook, which is the one OnPointerUpMenuBackButton peeked and passed in, then
    // closes what that level opened and pops its panel.
    var fook = (param as RoomingUtility.FookHandler);
    PopFookMenuTitleButton();
    switch ((MenuType)fook.FookId)
    {
    case MenuType.EditRoom:
      // The edit level plays the editor's close animation before its panel pops.
      _uiRoomEditor.StartCloseAnimationWithPalette();
      break;
    case MenuType.VisitRoom:
      break;
    case MenuType.Ranking:
      break;
    case MenuType.VisitFriendRoom:
    case MenuType.VisitBondRoom:
    case MenuType.VisitRandomRoom:
    case MenuType.VisitFavorite:
      _uiVisitMain.Close();
      _fieldContext.uiField.uiImproveSidePanel.PopPanel();
      return true;
    }
    _fieldContext.uiField.uiImproveSidePanel.PopPanel();
    return true;
  }
}

}
