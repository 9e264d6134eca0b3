/*
 * Runs the blocked-user list as a scene whose state machine Update advances once per call. Start
 * creates the observer and the list on canvas 14 and enters Load; Load moves to Init, and Init
 * lays things out and settles in Close, where the list sits idle. TransitionBlockListMode and
 * TransitionCloseMode switch between Update and Close, turning observer control off and starting
 * the slide. When the slide ends, the list's callback turns observer and side panel control on
 * only if it ended open. The Release state destroys everything and moves to Null, which makes
 * IsFinished true.
 */
using UnityEngine;

namespace Briletro {
  public class UserBlockListMain : UIControllableObserverListner, IScene {
    public delegate void SidePanelControlEnable(bool b);
    public SidePanelControlEnable sidePanelControlEnable;

    /// <summary>
    /// Load and Init are passed through once after Start, and IsReady is false in exactly those two
    /// states.
    /// </summary>
    enum StateId {
      Null,
      Load,
      Init,
      Close,
      Update,
      Release,
    }
    UIControllableObserver _uiObserver;
    UICanvas _uiCanvas;
    FieldMessageResource _message;
    FieldContext _fieldContext;
    SaveData _saveData;
    UserData _userData;
    LegacyUICreator _uiCreator;
    StateId _state;
    LegacyUIUserBlockItemList _blockList;
    public OnPointerUpFriendMenuButton onPointerUpCallBack;

    public UserBlockListMain() {
    }

    public bool IsFinished() {
      return _state == StateId.Null;
    }

    public bool IsReady() {
      return _state != StateId.Load && _state != StateId.Init;
    }

    public bool IsClose() {
      return _state == StateId.Close;
    }

    public void Start(bool bootSystemMenu, FieldContext fieldContext, FieldMain field, MasterDatas masterDatas, SaveData saveData, UserData userData, GameConfigData gameConfigData, LegacyUICreator uiCreator) {
      _uiCanvas = UICanvasManager.getInstance().getCanvas(14);
      _message = fieldContext.messageResource;
      _fieldContext = fieldContext;
      _saveData = saveData;
      _userData = userData;
      _uiCreator = uiCreator;

      CreateObjects();
      LocateObjects();
      SetState(StateId.Load);
    }

    public void Destroy() {
      Release();
    }

    public void Update() {
      switch (_state) {
      case StateId.Load:
        StateLoad();
        break;
      case StateId.Init:
        StateInit();
        break;
      case StateId.Close:
        StateClose();
        break;
      case StateId.Update:
        StateUpdate();
        break;
      case StateId.Release:
        StateRelease();
        break;
      }
    }

    public void TotalizedEnableStatedChanged(bool enable) {
      _blockList.SetEnableControl(enable);
    }

    /// <summary>
    /// Lays the window out again only outside setup and release; during Load, Init and Release the
    /// layout is left as it is.
    /// </summary>
    public void CalledChangedScreenSize() {
      switch (_state) {
      case StateId.Load:
      case StateId.Init:
      case StateId.Release:
        break;
      default:
        LocateObjects();
        break;
      }
    }

    //================================================================================
    // phase
    //================================================================================

    void SetState(StateId state) {
      _state = state;
    }

    void StateLoad() {
      SetState(StateId.Init);
    }

    /// <summary>
    /// CreateObjects builds only the parts that are still null, so calling it again after Start
    /// creates nothing twice and only repeats the layout.
    /// </summary>
    void StateInit() {
      CreateObjects();
      LocateObjects();
      SetState(StateId.Close);
    }

    void StateClose() {
    }

    void StateUpdate() {
      _blockList.Update();
    }

    void StateRelease() {
      Release();

      SetState(StateId.Null);
    }

    /// <summary>
    /// Each part is released once and set to null, so Destroy and the Release state can both call
    /// this without destroying anything twice.
    /// </summary>
    void Release() {
      if (_uiObserver != null) {
        _uiObserver.setDestroyImmediately();
        _uiObserver = null;
      }

      if (_blockList != null) {
        _blockList.Destroy();
        _blockList = null;
      }
    }

    //================================================================================
    // local
    //================================================================================
    void CreateObjects() {
      // The observer is registered with the UI manager right after it is created, and the list's
      // callbacks are connected before its first UpdateList.
      if (_uiObserver == null) {
        _uiObserver = new UIControllableObserver(_uiCanvas, this);
        UIGlobal.uiManager.instantiateAndAdd(_uiObserver);
      }

      if (_blockList == null) {
        _blockList = new LegacyUIUserBlockItemList(_uiCanvas, _fieldContext, _message,
          _saveData, _userData, _uiCreator);
        _blockList.animationEndCallBack = OnAnimationEndCallBack;
        _blockList.pointerUpCallBack = OnPointerUp;
        _blockList.UpdateList();
      }
    }

    public void LocateObjects() {
      _blockList.LocateObjects();
    }

    /// <summary>
    /// b is true when the slide ended open, so observer and side panel control are turned on after
    /// opening and turned off after closing.
    /// </summary>
    void OnAnimationEndCallBack(bool b) {
      _uiObserver.setEnableControl(b);
      sidePanelControlEnable(b);
    }

    //================================================================================
    // public
    //================================================================================

    public void AddBlockData(int characterId, string name) {
      _blockList.AddBlockData(characterId, name);
    }

    public void RemoveBlockData(int characterId) {
      _blockList.RemoveBlockData(characterId);
    }

    /// <summary>
    /// Plays a sound effect on every delete press. Then, only when a handler is attached, it passes
    /// the row's ID and name on as FriendMenuData with isBlock set.
    /// </summary>
    void OnPointerUp(UIUserBlockListData blockData) {
      SoundManager.PlaySE(1004);

      if (onPointerUpCallBack != null) {
        FriendMenuData param = new FriendMenuData();
        param.CharacterId = blockData.PartnerID;
        param.Name = blockData.Name;
        param.isBlock = true;
        onPointerUpCallBack(param);
      }
    }

    /// <summary>
    /// Already being in Update means the list is open or opening, so a repeat call changes nothing.
    /// Observer control stays off until the open slide ends.
    /// </summary>
    public void TransitionBlockListMode() {
      if (_state == StateId.Update) {
        return;
      }

      _uiObserver.setEnableControl(false);
      SetState(StateId.Update);
      _blockList.StartOpenAnimation();
    }

    /// <summary>
    /// The close slide turns off the list's own control at once. The observer stays off because the
    /// end callback passes false.
    /// </summary>
    public void TransitionCloseMode() {
      if (_state == StateId.Close) {
        return;
      }

      _uiObserver.setEnableControl(false);
      _blockList.StartCloseAnimation();
      SetState(StateId.Close);
    }
  }
}
