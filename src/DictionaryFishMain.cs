/*
 * Shows the fish dictionary inside the dictionary menu: a list of every fish in the master data,
 * with caught fish filled in from the server's fishing list, plus a 3D preview of the selected
 * fish. Start sets up the preview, requests the fish list and enters Load. StateLoad waits until
 * OnRecvFishListEvent delivers the list, Init then builds the observer and item list and fills it,
 * and StateUpdate drives the list each frame. Closing goes through ForceRelease or BackRootMenu
 * into Release, which waits for the list's close animation, tears everything down and reaches
 * Null. The preview is updated on every Update call until it is released.
 */
using System.Collections.Generic;
using UnityEngine;
using Briletro;

namespace Briletro
{
    public class DictionaryFishMain : UIControllableObserverListner, IDictionarySubScene
    {
        /// <summary>
        /// Registered with GameMain in Init and removed in Release, so that UpdateAnimation runs
        /// after each frame's update; UpdateAnimation has an empty body.
        /// </summary>
        public class AnimationPostUpdateable : IPostUpdateable
        {
            private DictionaryFishMain _dictionaryFishMain;
            
            public AnimationPostUpdateable(DictionaryFishMain dictionaryFishMain)
            {
                _dictionaryFishMain = dictionaryFishMain;
            }
            
            public void PostUpdate()
            {
                _dictionaryFishMain.UpdateAnimation();
            }
        }

        private enum StateId
        {
            Null,

            Load,
            Init,
            Update,
            Release,
        }
        
        private enum MenuType
        {
            Root,
            DictionaryFish,
            
            Back,
            
            Max,
        }

        /// <summary>
        /// ローディング周り
        /// </summary>
        private bool _waitFishList;

        /// <summary>
        /// 最後に釣れた時の魚リスト
        /// </summary>
        private FishingListEvent _fishList;

        private UIControllableObserver _uiObserver;
        private AnimationPostUpdateable _animation;
        
        private StateId _state;

        private UICanvas _uiCanvas;
        private FieldMessageResource _message;

        private LegacyUIFishDataList _uiItemList;
        private FieldContext _fieldContext;
        private UIAvatarPreview _uiPreview;

        private MasterDatas _masterDatas;

        private SaveData _saveData;

        private LegacyUICreator _uiCreator;


        public DictionaryFishMain()
            : base()
        {
            DebugGCWatcher.Register(this);
        }

        /// <summary>
        /// The side panel is disabled while the request is outstanding and is re-enabled by
        /// OnRecvFishListEvent, so it stays locked until the reply arrives.
        /// </summary>
        private void SendFishListReq()
        {
            _waitFishList = true;
            _fieldContext.sendBuffer.SendFishList();
            _fieldContext.uiField.uiImproveSidePanel.SetEnableControl(false);
        }
        
        /// <summary>
        /// DictionarySelectMain forwards the event here only while the fish menu is current;
        /// clearing _waitFishList lets StateLoad move on to Init on the next Update.
        /// </summary>
        public void OnRecvFishListEvent(FishingListEvent fishListEvent)
        {
            _fishList = fishListEvent;
            _waitFishList = false;
            _fieldContext.uiField.uiImproveSidePanel.SetEnableControl(true);
        }

        public void Start(FieldContext fieldContext,
                          CharacterManager characterManager,
                          CharacterLoader characterLoader,
                          MasterDatas masterDatas, 
                          SaveData saveData,
                          LegacyUICreator uiCreator)
        {
            _uiCanvas = UICanvasManager.getInstance().getCanvas((int)UICanvasCamera.NormalWorld);
            _message = fieldContext.messageResource;
            _fieldContext = fieldContext;
            _masterDatas = masterDatas;
            _saveData = saveData;
            _uiCreator = uiCreator;

            UICanvas previewCanvas = UICanvasManager.getInstance().getCanvas((int)UICanvasCamera.NormalModel);
            _uiPreview = new UIAvatarPreview(_saveData);
            _uiPreview.Init(_uiCanvas, previewCanvas, _message, characterManager, characterLoader, fieldContext.canvasOrientation, _uiCreator, masterDatas);
            _uiPreview.Start();
            _uiPreview.locateType = UIAvatarPreview.LocateType.Fish;
            // The request goes out during Start, and the Load state then waits for the reply.
            SendFishListReq();
            
            SetState(StateId.Load);
        }

        public void Destroy()
        {
            Release();

            SetState(StateId.Null);
        }
        
        public void Update()
        {
            switch (_state)
            {
            case StateId.Load: StateLoad(); break;
            case StateId.Init: StateInit(); break;
            case StateId.Update: StateUpdate(); break;
            case StateId.Release: StateRelease(); break;
            }
            if (_uiPreview != null)
            {
                // The preview runs its normal update while _previewFlag is set and its ending
                // animation otherwise; this happens in every state, including Release.
                if (_uiPreview._previewFlag)
                {
                    _uiPreview.UpdateNormal();
                }
                else
                {
                    _uiPreview.UpdateEndingAnimation();
                }
            }
        }
        
        public void UpdateAnimation()
        {
        }

        public bool IsFinished()
        {
            return _state == StateId.Null;
        }
        
        /// <summary>
        /// Entering Load calls Load, which has an empty body; the other states have no entry
        /// action.
        /// </summary>
        private void SetState(StateId state)
        {
            _state = state;
            
            switch (_state) {
            case StateId.Load: Load(); break;
            }
        }
        
        private void Load()
        {
        }

        /// <summary>
        /// Builds one list entry per master fish record, in master order, filling caught fish from
        /// the server's sizes and counts and marking the rest as no data. Example: with 50 master
        /// records and 12 received entries whose ids all match, 50 entries are built, 12 of them
        /// caught, and SetCount receives 12 and 50. fishCount counts every received entry, whether
        /// or not its id matches a master record.
        /// </summary>
        private void LoadFishingDataList()
        {
            // データ作る
            List<UIFishData> itemList = new List<UIFishData>();

            Dictionary<int, FishingDiaryParam> fishingParamListDic
                        = new Dictionary<int, FishingDiaryParam>();

            int fishCount = 0;

            if (_fishList != null)
            {
                for (int i = 0; i < _fishList.fishingList.Length; i++)
                {
                    fishCount++;

                    // The received list is keyed by master fish id; Dictionary.Add throws if the
                    // same id appears twice.
                    fishingParamListDic.Add(_fishList.fishingList[i].MstFishID, _fishList.fishingList[i]);
                }

                for(int i = 0; i <  _masterDatas.masterFishData.records.Length; i ++)
                {
                    if(fishingParamListDic.ContainsKey(_masterDatas.masterFishData.records[i].id))
                    {
                        FishData fishingData = _masterDatas.masterFishData.records[i];
                        FishingDiaryParam diaryParam = fishingParamListDic[fishingData.id];

                        UIFishData uiFishData = new UIFishData();

                        uiFishData.tag = diaryParam.MstFishID;
                        uiFishData.maxSize = diaryParam.MaxSize;
                        uiFishData.minSize = diaryParam.MinSize;
                        // allIndex is the 1-based position in the master records, so record 0 is
                        // shown as 1.
                        uiFishData.allIndex = i + 1;
                        uiFishData.bookNo = fishingData.bookNo;
                        uiFishData.previewDesc = fishingData.explanation;
                        uiFishData.baseSize = fishingData.baseSize;
                        uiFishData.fishingCounter = diaryParam.FishingCounter;

                        // The size ranks compare the player's largest and smallest catch against
                        // the master record's size range.
                        uiFishData.sizeRankLarge = FishingUtil.CalcSizeRankLarge(uiFishData.maxSize,
                                                                                 fishingData.minSize,
                                                                                 fishingData.maxSize);

                        uiFishData.sizeRankSmall = FishingUtil.CalcSizeRankSmall(uiFishData.minSize,
                                                                                 fishingData.minSize,
                                                                                 fishingData.maxSize);

                        // The same record is looked up again by id to fill the display fields, and
                        // bookNo is written again from it. buttonFlag, which enables preview taps,
                        // is set only when this lookup succeeds.
                        FishData data = _masterDatas.masterFishData.GetById(uiFishData.tag);

                        if (data != null)
                        {
                            uiFishData.rarity = data.rareRank;

                            uiFishData.title = data.name;
                            uiFishData.desc = data.explanation;
                            uiFishData.buttonFlag = true;
                            uiFishData.buttonText
                                = _message.fishingDictionaryMessage.GetMessage((int)FishingDictionaryMessage.ID.BigFishPreview);
                            uiFishData.avatarId = data.avatarId;
                            uiFishData.bookNo = data.bookNo;
                        }
                        itemList.Add(uiFishData);
                    }
                    else
                    {
                        // Uncaught fish keep only their id, index, book number and the no-data
                        // texts; buttonFlag is not set to true here, so OnPointerUpItemList
                        // ignores taps on these entries.
                        UIFishData uiFishData = new UIFishData();
                        uiFishData.tag = _masterDatas.masterFishData.records[i].id;
                        uiFishData.maxSize = 0;
                        uiFishData.allIndex = i + 1;
                        uiFishData.title     = _message.fishingDictionaryMessage.GetMessage((int)FishingDictionaryMessage.ID.NoData);
                        uiFishData.desc      = _message.fishingDictionaryMessage.GetMessage((int)FishingDictionaryMessage.ID.NoDataExplanation);
                        uiFishData.bookNo    = _masterDatas.masterFishData.records[i].bookNo;
                        itemList.Add(uiFishData);
                    }
                }
            }
            else
            {
                // With no fish list received, the scene goes to Release instead of filling the
                // list.
                SetState(StateId.Release);
                return;
            }

            _uiItemList.UpdateData(itemList);
            _uiItemList.SetCount(fishCount, _masterDatas.masterFishData.records.Length);
        }
        
        /// <summary>
        /// Runs once from StateInit after the fish list has arrived. LoadFishingDataList writes
        /// into _uiItemList, so the list has to be created before it is called and positioned
        /// afterwards.
        /// </summary>
        private void Init()
        {
            _animation = new AnimationPostUpdateable(this);
            GameMain.Instance.AddPostUpdatable(_animation);
            
            _uiObserver = new UIControllableObserver(_uiCanvas, this);
            UIGlobal.uiManager.instantiateAndAdd(_uiObserver);

            _uiItemList = new LegacyUIFishDataList(_uiCanvas, _message, _uiCreator);
            _uiItemList.pointerUpCallBack = new LegacyUIFishDataList.OnPointerUpCallBack(OnPointerUpItemList);

            _uiItemList.SetFilterButtonActive(false);
            _uiItemList.SetSortButtonActive(false);
            // The sort type is taken from save data, while the filter and sort buttons stay
            // hidden.
            _uiItemList.SetSortType(_saveData.itemSortType);
            _uiItemList.StartOpenAnimation();

            LoadFishingDataList();
            LocateObjects();

            SelectMenu(MenuType.DictionaryFish);

            SetState(StateId.Update);
        }

        /// <summary>
        /// Honoured only in Update, where it switches the scene to Release and returns true. In
        /// Load or Init it returns false and changes nothing, and DictionarySelectMain queues the
        /// next scene only on true.
        /// </summary>
        public bool ForceRelease()
        {
            if (_state == StateId.Update)
            {
                SetState(StateId.Release);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Each UI object is destroyed only if it is still set and is then nulled, so a second call
        /// skips them.
        /// </summary>
        private void Release()
        {
            GameMain.Instance.RemovePostUpdatable(_animation);

            if (_uiObserver != null)
            {
                _uiObserver.setDestroyImmediately();
                _uiObserver = null;
            }

            if (_uiItemList != null)
            {
                _uiItemList.Destroy();
                _uiItemList = null;
            }

            if (_uiPreview != null)
            {
                _uiPreview.Release();
                _uiPreview = null;
            }
        }
        
        private void StateLoad()
        {
            if (_waitFishList)
            {
                return;
            }
            
            SetState(StateId.Init);
        }

        private void StateInit()
        {
            Init();
        }

        private void StateUpdate()
        {
            _uiItemList.Update();
        }

        /// <summary>
        /// Holds until the list's close animation, started by BackRootMenu, has finished; a release
        /// with no animation running passes straight through.
        /// </summary>
        private void StateRelease()
        {
            if (_uiItemList.IsAnimation())
            {
                return;
            }
            
            Release();
            
            SetState(StateId.Null);
        }

        /// <summary>
        /// Relocation is skipped while loading, initialising or releasing, when the list may not
        /// exist yet or is closing. The preview is resized in every state as long as it exists.
        /// </summary>
        public void CalledChangedScreenSize()
        {
            switch (_state)
            {
                case StateId.Load:
                case StateId.Init:
                case StateId.Release:
                    break;
                default:
                    LocateObjects();
                    break;
            }
            // ちょっと強引
            if (_uiPreview != null)
            {
                _uiPreview.Resize();
            }
        }

        /// <summary>
        /// SetPosition takes the centre, so this places the list's left edge 144 units right of the
        /// canvas's left edge and its bottom edge 2 units below the canvas bottom. Example: a left
        /// edge of -480, a bottom of -270 and a 600 by 400 list give rightX -336 and a centre of
        /// (-36, -72).
        /// </summary>
        private void LocateObjects()
        {
            float x = _uiCanvas.getCoords().getLeftX();
            float y = _uiCanvas.getCoords().getBottomY();
            
            float rightX = x + 160f - 16f;
            
            _uiItemList.SetPosition(rightX + _uiItemList.GetSize().x * 0.5f, y + _uiItemList.GetSize().y * 0.5f - 2f);
        }

        /// <summary>
        /// Root has no case here; Back leads to BackRootMenu.
        /// </summary>
        private void SelectMenu(MenuType tag)
        {
            switch (tag)
            {
            case MenuType.DictionaryFish:
                _uiItemList.SetFilterButtonActive(false);
                break;
            case MenuType.Back:
                BackRootMenu();
                break;
            }
        }

        /// <summary>
        /// The last selected entry and button are kept so their highlight can be cleared when
        /// another fish is tapped.
        /// </summary>
        private UIFishData lastSelectedData = null;
        private LegacyUIFishButton lastSelectedButton = null;
        /// <summary>
        /// Ignores taps on entries without buttonFlag and taps while the preview is busy. Otherwise
        /// it scales the model so that no fish is shown above a base size of 1100, moves the
        /// selection highlight, and loads the model and description into the preview.
        /// </summary>
        private void OnPointerUpItemList(UIFishData itemData, LegacyUIFishButton button)
        {
            if (!itemData.buttonFlag)
            {
                return;
            }
            if (_uiPreview.IsBusy())
            {
                return;
            }

            float base_size = itemData.baseSize;
            // Example: a baseSize of 2200 is capped to 1100, giving a rate of 0.5; any baseSize up
            // to 1100 gives a rate of 1.
            if(base_size > 1100.0f)
            {
                base_size = 1100.0f;
            }
            float rate = 1.0f;

            // ちょうどいい大きさにする
            rate = base_size/itemData.baseSize;
            _uiPreview.SetModelSizeRate(rate);

            if(lastSelectedData != null)
            {
                lastSelectedData.selected = false;
            }
            if(lastSelectedButton != null)
            {
                lastSelectedButton.SetSelected(false);
            }
            lastSelectedData = itemData;
            lastSelectedButton = button;
            itemData.selected = true;
            button.SetSelected(true);
            // The model is loaded with the second argument true when the preview is not yet
            // showing and false when it already is.
            if(!_uiPreview._previewFlag)
            {
                _uiPreview.UpdateCoordinateModel(itemData.avatarId, true, _masterDatas);
            }
            else
            {
                _uiPreview.UpdateCoordinateModel(itemData.avatarId, false, _masterDatas);
            }

            _uiPreview.SetDescription(itemData.desc);
        }
        
        /// <summary>
        /// Disables input and starts the close animation; StateRelease then waits for that
        /// animation before tearing down.
        /// </summary>
        public void BackRootMenu()
        {
            _uiObserver.setEnableControl(false);
            _uiItemList.StartCloseAnimation();

            SetState(StateId.Release);
        }

        /// <summary>
        /// Observer callback: the enabled state is passed on to the item list.
        /// </summary>
        public void TotalizedEnableStatedChanged(bool enable)
        {
            SetEnabled(enable);
        }
        
        private void SetEnabled(bool enable)
        {
            _uiItemList.SetEnableControl(enable);
        }
    }
}
