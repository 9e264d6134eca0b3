/*
 * Room editing screen. It builds the layout grid, a tool palette, an information panel, setting
 * and selection windows and a lock menu, then hands them all to a RoomingEditController. User
 * actions run as tool operators kept on a stack. Pushing an operator resets it with the
 * controller. Update calls Operate on the top operator each frame and pops it when it returns
 * true. Pointer and packet events go only to that top operator. While any operator is pending, a
 * click on a room icon goes to the operator instead of changing the focused room. A focus id of 0
 * means no room is focused, and tool icons do nothing in that state.
 */
namespace Briletro
{
    using UnityEngine;


    public class LegacyUIRoomingEditMain : LegacyUIAnimationObject
    {
        /// <summary>
        /// Holds 0, the same value _focusRoomId has when no room is focused.
        /// </summary>
        public static readonly int TmpRoomId = 0;
        
        //////////////////////////////////////////////////////////////

        public struct measure
        {
            public const float room_location_x = 0f;
            public const float room_location_y = 0f;
            public const float room_editor_w = 544f;
            public const float room_editor_h = 576f;

            /// <summary>
            /// The setting and selection windows share the same size and offsets. The offsets are
            /// added to a point 160 units inside the canvas left edge and to the bottom edge.
            /// </summary>
            public const float setting_win_width = 552f;
            public const float setting_win_height = 636f;
            public const float setting_win_pos_x = 260f;
            public const float setting_win_pos_y = 316f;

            public const float select_win_width = 552f;
            public const float select_win_height = 636f;
            public const float select_win_pos_x = 260f;
            public const float select_win_pos_y = 316f;

            public const float pale_editor_w = 480f;
            public const float pale_editor_h = 480f;
            public const float pale_location_x = -240f;//Window *右*端横位置を決めると左端位置決まり逆算できるんで
            public const float pale_location_y = -368f;

            public const float aux_width = 480f;
            public const float aux_height = 480f;
            public const float aux_location_x = -240f;
            public const float aux_location_y = -368f;

            //配置編集グリッドUI
            public const float layout_icon_margin = 16f;
            /// <summary>
            /// Icon size and spacing for the placement grid, in unscaled canvas units.
            /// </summary>
            public const float layout_icon_width = 96f;
            public const float layout_icon_height = 96f;
            public const float layout_icon_space = 4f;
        }

        private enum WindowButtons
        {
            Expand,
            Max
        }
        /// <summary>
        /// Keeps one long-lived operator per settings action. The same instance is reset and pushed
        /// again each time that action is chosen.
        /// </summary>
        private class HousingEventHolder
        {
            public HousingRoomToolSelecSize selectSizeOperator = new HousingRoomToolSelecSize();
            public HousingRoomToolSelecBgm selectBgmOperator = new HousingRoomToolSelecBgm();
            public HousingRoomToolSelecName selectNameOperator = new HousingRoomToolSelecName();
            public HousingRoomToolRoomLock selectRoomLockOperator = new HousingRoomToolRoomLock();
        };


        //////////////////////////////////////////////////////////////
        private readonly UICanvas _uiCanvas;
        private readonly LegacyUIMenuWindow _window;
        private readonly HousingMenuMain _owner;
        private readonly LegacyUIRoomingLayoutPanel _editGrid;
        private readonly LegacyUIRoomingEditPalette _toolPalette;
        private readonly HousingEventHolder _eventHolder;
        private readonly LegacyUIRoomingEditAuxiliary _auxiliary;
        private readonly LegacyUIRoomingEditSetting _editSetting;
        private readonly LegacyUIRoomingEditSelection _editSelection;
        private readonly LegacyUIRoomingLockMenu _lockMenu;

        private readonly HousingManager _housing;
        private readonly FieldMessageResource _message;
        private readonly LegacyUIRoomingPopup _popup;
        private readonly RoomingRoomLayout _layout;
        private readonly RoomingUnlockHolder _unlock;
        /// <summary>
        /// Tool operators waiting to finish. Only the top one receives Operate calls, pointer
        /// events and packets.
        /// </summary>
        private readonly RoomingUtility.Stack<HousingRoomToolOperator> _toolOpes;

        public readonly RoomingEditController Controller;

        public LegacyUIRawImageButton roomlockButton;
        /// <summary>
        /// 0 when no room is focused. It is set only by SetFocusUIRoom and ClearFocusUIRoom.
        /// </summary>
        private int _focusRoomId;
        public int FocusRoomId { get { return _focusRoomId; } }

        //////////////////////////////////////////////////////////////

        private void pushToolOpe(HousingRoomToolOperator toolOpe)
        {
            // Reset runs before the push, so a reused operator from _eventHolder starts fresh.
            // Reset takes Controller, which is assigned near the end of the constructor.
            toolOpe.Reset(Controller);
            _toolOpes.Push(toolOpe);
        }

        public void AppendNextToolOpe(HousingRoomToolOperator toolOpe)
        {
            toolOpe.Reset(Controller);
            // Resets the operator like pushToolOpe, but places it at index 1 through the stack's
            // Insert instead of Push, so it does not replace the current top.
            _toolOpes.Insert(1, toolOpe);
        }

        //////////////////////////////////////////////////////////////

        public void LocateObjects()
        {
            // Positions are computed from the canvas edges as they are at the time of the call.
            float rightEdge = _uiCanvas.getCoords().getRightX();
            float topEdge = _uiCanvas.getCoords().getTopY();
            float leftEdge = _uiCanvas.getCoords().getLeftX();
            float bottomEdge = _uiCanvas.getCoords().getBottomY();

            // Reference x for the setting and selection windows, 160 units inside the left edge.
            float dispose_win_left = leftEdge + 160f;

            // Palette and information panel are placed from the right and top edges. With a right
            // edge of 640 and a top edge of 360, both go to (-880, -728).
            _toolPalette.SetPosition(measure.pale_location_x - rightEdge, measure.pale_location_y - topEdge);
            _auxiliary.SetPosition(measure.aux_location_x - rightEdge, measure.aux_location_y - topEdge);

            _editSetting.SetPosition(dispose_win_left + measure.setting_win_pos_x, bottomEdge + measure.setting_win_pos_y);
            // The selection window gets exactly the same position as the setting window, so the
            // two overlap.
            _editSelection.SetPosition(dispose_win_left + measure.setting_win_pos_x, bottomEdge + measure.setting_win_pos_y);
            _lockMenu.SetPosition(0f, 0f);
        }

        public LegacyUIRoomingEditMain(HousingMenuMain owner, UICanvas uiCanvas,
            HousingManager housingManage, FieldMessageResource message, LegacyUICreator uiCreator, MasterDatas masterDatas, UserData userData)
            : base(uiCanvas.canvasTransform, "RoomEditor")
        {
            // The same 544 by 576 size is used for the window, through SetSize, and for the grid
            // below.
            const float layout_width = 544f;// とりあえずピクセルあわせのためにスケーリング前の大きさを入力
            const float layout_height = 576f;// とりあえずピクセルあわせのためにスケーリング前の大きさを入力

            SetAnchor(RectTransformAnchor.TopLeftstretch);
            
            _uiCanvas = uiCanvas;
            _owner = owner;
            _housing = housingManage;
            _message = message;
            _window = new LegacyUIMenuWindow(_rectTransform, uiCreator);
            _window.SetTitle(_message.housingNpcuiMessage.GetMessage(2));
            // Must come after _window is created, because the overridden SetSize also resizes
            // _window.
            SetSize(layout_width, layout_height);

            _toolOpes = new RoomingUtility.Stack<HousingRoomToolOperator>(8);

            // The grid is parented inside the window and is 544 wide and 444 high (576 minus 100
            // minus 32).
            _editGrid = new LegacyUIRoomingLayoutPanel(_window.GetRectTransform(), 88f, 88f, layout_width, layout_height - 100f - 32f, uiCreator);
            _layout = new RoomingRoomLayout(_window, _editGrid, _message, uiCreator);

            //ボタンを作る
            Object commonTexture = UIResource.getResource(UIPreset.GetCommonTexture());
            roomlockButton = new LegacyUIRawImageButton(uiCreator);
            roomlockButton.SetParent(_rectTransform);
            roomlockButton.SetAnchor(RectTransformAnchor.Center);
            roomlockButton.baseImage.SetImage(commonTexture);
            roomlockButton.baseImage.SetUVPixel(512, 88, 56, 56);
            roomlockButton.baseImage.SetNinePatchBorder(24, 24, 24, 24);
            roomlockButton.SetSizeAndColliderSize(240, 50);
            roomlockButton.SetTextColor(UIPreset.GetNormalTextColor());
            roomlockButton.SetTextAlignment(TextAnchor.MiddleCenter);
            roomlockButton.SetPosition(118, -255);

            _eventHolder = new HousingEventHolder();

            _toolPalette = new LegacyUIRoomingEditPalette(uiCanvas, message, measure.pale_editor_w, measure.pale_editor_h, uiCreator);
            _toolPalette.SetAnimationType(LegacyUIAnimationObject.AnimationType.SlideInFromRight);
            _toolPalette.SetActive(false);
            // Every icon in both palettes gets the same pointer-up handler, which reads the tool
            // id from the icon's itemId.
            var paletA = _toolPalette.GetPalettes(LegacyUIRoomingEditPalette.PaletteId.PaletteA);
            for (int i = 0; i < paletA.Count; i++)
            {
                paletA[i].pointerUpSelectedCallBack = onPointerUpToolIcon;
            }
            var paletB = _toolPalette.GetPalettes(LegacyUIRoomingEditPalette.PaletteId.PaletteB);
            for (int i = 0; i < paletB.Count; i++)
            {
                paletB[i].pointerUpSelectedCallBack = onPointerUpToolIcon;
            }

            _auxiliary = new LegacyUIRoomingEditAuxiliary(uiCanvas, measure.aux_width, measure.aux_height, uiCreator);
            _auxiliary.SetAnimationType(LegacyUIAnimationObject.AnimationType.SlideInFromRight);
            _auxiliary.SetActive(false);

            _editSetting = new LegacyUIRoomingEditSetting(this, measure.setting_win_width, measure.setting_win_height, uiCanvas, message, uiCreator);
            _editSetting.SetAnimationType(LegacyUIAnimationObject.AnimationType.SlideInFromLeft);
            _editSetting.SetActive(false);

            _editSelection = new LegacyUIRoomingEditSelection(this, measure.select_win_width, measure.select_win_height, uiCanvas, message, uiCreator, masterDatas);
            _editSelection.SetAnimationType(LegacyUIAnimationObject.AnimationType.SlideInFromLeft);
            _editSelection.SetActive(false);

            // The lock menu is parented to the message-and-popup canvas taken from
            // UICanvasManager, not to this editor.
            UICanvas popupCanvas = UICanvasManager.getInstance().getCanvas(UICanvas.Name._019_MessageAndPopup);
            _lockMenu = new LegacyUIRoomingLockMenu(popupCanvas.canvasTransform, uiCreator, message);
            _lockMenu.SetActive(false);

            // Runs only after the palette, panel, setting, selection and lock menu exist, because
            // it positions each of them.
            LocateObjects();

            _unlock = new RoomingUnlockHolder();
            // The unlock holder reports lock changes through these handlers, which set or clear
            // the lock mark on a choice item.
            _unlock.Choices.OnLockItem = OnLockItemFromSelection;
            _unlock.Choices.OnUnlockItem = OnUnlockItemFromSelection;
            _unlock.Construct(_housing.GetUnlockedList(), _editSelection, masterDatas);

            _popup = new LegacyUIRoomingPopup(message, masterDatas);

            // The first entry of the room-expansion table gives the starting room and floor
            // counts. The grid contents and scroll area are sized from it, and the view is
            // scrolled back to the origin.
            RoomingUnlockHolder.IExpandSetting firstExpand = _unlock.RoomExpands.Table[0];

            _layout.prepareContents(firstExpand.RoomNum, firstExpand.FloorNum, onPointerUpRoomIcon);
            Vector2 siz = _layout.CalcScrollAreaSize(firstExpand.RoomNum, firstExpand.FloorNum);
            _layout.SetGridViewScrollSize(siz);
            _layout.SetGridViewScrollPosition(Vector2.zero);

            // Must exist before SwitchShowToolPalette below and before any operator is pushed,
            // since Reset takes it.
            Controller = new RoomingEditController(_owner, _housing, this, _toolPalette, _auxiliary, _editSetting, _editSelection, _layout, _unlock, _lockMenu, _popup, masterDatas, userData);

            // The room at address (1, 1) is focused first and its data is loaded into the palette,
            // so the editor opens with a room selected.
            int roomId = RoomingUtility.RoomAdrToId(1, 1);
            SetFocusUIRoom(roomId);
            Controller.SwitchShowToolPalette(roomId);
            RoomingEditData rd = _layout.FindRoomDetail(roomId);
            _toolPalette.ApplyToUIRoomProperty(rd);
        }

        public override void Destroy()
        {
            // Sub-windows, including the lock menu that lives on another canvas, are destroyed
            // before the base object.
            _lockMenu.Destroy();
            _editGrid.Destroy();
            _toolPalette.Destroy();
            _auxiliary.Destroy();
            _editSetting.Destroy();
            _editSelection.Destroy();
            _popup.Destroy();
            base.Destroy();
        }

        public void Update()
        {
            //ToolOpe処理
            if (_toolOpes.Count > 0)
            {
                // Only one operator advances per frame. After the top one is popped, the next one
                // down starts running on the following frame.
                HousingRoomToolOperator ope = _toolOpes.Peek();
                if (ope.Operate(Controller))
                {
                    _toolOpes.Pop();
                }
            }

            //ボタン処理
            if (roomlockButton.GetPushedFlag())
            {
                // The lock operator pushed here first runs on the next frame, because operator
                // processing has already happened this frame.
                SoundManager.PlaySE(SoundDefine.CK_OK);
                StartLockMenu();
            }

            // Child windows are updated after operator and button handling every frame.
            _editGrid.Update();

            _toolPalette.Update();
            _editSetting.Update();
            _editSelection.Update();
            _auxiliary.Update();
        }

        public void SetRoomLockButtonMode(HousingEnterFlag flag)
        {
            // Only LOCK selects the first label; every other flag value selects the second.
            string message = string.Empty;
            if (flag == HousingEnterFlag.LOCK)
            {
                message = _message.housingNpcuiMessage.GetMessage(5002);
            }
            else
            {
                message = _message.housingNpcuiMessage.GetMessage(5001);
            }
            roomlockButton.SetText(message);
        }
        
        public void StartOpenAnimationWithPalette()
        {
            //親を先に開いておく
            StartOpenAnimation();

            //複数枚あるときは同時に
            _toolPalette.StartOpenAnimation();
        }

        public void StartCloseAnimationWithPalette()
        {
            //複数枚あるときは同時に
            _toolPalette.StartCloseAnimation();

            //親を先に閉じておく
            StartCloseAnimation();
        }

        /// <summary>
        /// Keeps the menu window the same size as this object, so _window must already exist before
        /// the first call.
        /// </summary>
        public override void SetSize(float width, float height)
        {
            base.SetSize(width, height);
            _window.SetSize(width, height);
        }

        public void Clear()
        {
        }

        /// <summary>
        /// Reaches the window, lock button and grid, but not the palette, information panel,
        /// setting or selection windows.
        /// </summary>
        public override void SetEnableControl(bool b)
        {
            base.SetEnableControl(b);
            _window.SetEnableControl(b);
            roomlockButton.SetEnableControl(b);
            _editGrid.SetEnableControl(b);
        }

        public void onPointerUpRoomIcon(object sender, LegacyUIRoomingViewItem button)
        {
            // While an operator is pending, the click is wrapped as an event for it and the
            // focused room stays unchanged.
            if (_toolOpes.Count > 0)
            {
                sendToolEvent(this, new HousingRoomPointerEvent.EventArgs(button));
                return;
            }

            int id = button.itemId;
            RoomingEditData dt;
            // Icons whose id is not in the room table are ignored.
            if (!_layout.RoomDict.TryGetValue(id, out dt))
            {
                return;
            }

            // Loads the room's data into the palette before showing it, then moves the focus
            // highlight.
            _toolPalette.ApplyToUIRoomProperty(dt);
            Controller.SwitchShowToolPalette(id);
            SetFocusUIRoom(id);
        }
        
        private void onPointerUpToolIcon(object sender, LegacyUIRoomingViewItem button)
        {
            // The icon's itemId is cast to a tool id. With no room focused (id 0) the click does
            // nothing and no tool is highlighted.
            var id = (LegacyUIRoomingEditPalette.ToolId)button.itemId;
            HousingRoomToolOperator ope = _toolPalette.GetToolOperator(id).Operator;

            if (_focusRoomId == 0)
            {
                return;
            }

            pushToolOpe(ope);
            _toolPalette.SetFocusTool(id);
        }

        public void OnPointerUpContentItemFromSetting(object sender, LegacyUIRoomingViewItem button)
        {
            // Room grade, BGM and name map to the shared operators in _eventHolder. Any other
            // setting id returns without pushing anything.
            var id = (LegacyUIRoomingEditSetting.SettingId)button.itemId;
            HousingRoomToolOperator ope = null;


            switch (id)
            {
                case LegacyUIRoomingEditSetting.SettingId.RoomGrade:
                    ope = _eventHolder.selectSizeOperator;
                    break;
                case LegacyUIRoomingEditSetting.SettingId.RoomBgm:
                    ope = _eventHolder.selectBgmOperator;
                    break;
                case LegacyUIRoomingEditSetting.SettingId.RoomName:
                    ope = _eventHolder.selectNameOperator;
                    break;
                default:
                    return;
            }

            pushToolOpe(ope);
        }

        public void StartLockMenu()
        {
            // Reuses the single lock operator from _eventHolder, so opening the lock menu twice
            // resets the same instance.
            pushToolOpe(_eventHolder.selectRoomLockOperator);
        }

        public void OnPointerUpFromSelection(object sender, HousingRoomPointerEvent.EventArgs param)
        {
            // Only window-button releases go on. Button 0 plays the OK sound and any other button
            // plays cancel, then the top operator receives the event.
            if (param.EventType == HousingRoomPointerEvent.EventArgs.Type.PointerUpWinButton)
            {
                SoundManager.PlaySE(param.Button == 0 ? SoundDefine.CK_OK : SoundDefine.CK_CANCEL);
                sendToolEvent(sender, param);
            }
        }

        public void OnPointerUpFromSetting(object sender, HousingRoomPointerEvent.EventArgs param)
        {
            // Handles the settings window the same way as OnPointerUpFromSelection, forwarding
            // with the original sender.
            if (param.EventType == HousingRoomPointerEvent.EventArgs.Type.PointerUpWinButton)
            {
                SoundManager.PlaySE(param.Button == 0 ? SoundDefine.CK_OK : SoundDefine.CK_CANCEL);
                sendToolEvent(sender, param);
            }
        }

        public void OnPointerUpContentItemFromSelection(object sender, LegacyUIRoomingViewItem button)
        {
            // itemId is split into a list id and an offset, which move the selection focus. The
            // event is then sent with _editSelection as the sender.
            var id = button.itemId;
            LegacyUIRoomingEditSelection.ListId lid;
            int offset;
            LegacyUIRoomingEditSelection.ItemId_to_ListItem(id, out lid, out offset);

            _editSelection.SetFocus(lid, offset);
            sendToolEvent(_editSelection, new HousingRoomPointerEvent.EventArgs(button));
        }

        public void OnLockItemFromSelection(LegacyUIRoomingViewItem viewItem)
        {
            // Called through the unlock holder's choices; marks the choice item as locked.
            LegacyUIRoomingViewItemMisc.ChoiceItem selectedItem = viewItem as LegacyUIRoomingViewItemMisc.ChoiceItem;
            selectedItem.SetLock(true);
        }

        public void OnUnlockItemFromSelection(LegacyUIRoomingViewItem viewItem)
        {
            // Counterpart of OnLockItemFromSelection; clears the lock mark.
            LegacyUIRoomingViewItemMisc.ChoiceItem selectedItem = viewItem as LegacyUIRoomingViewItemMisc.ChoiceItem;
            selectedItem.SetLock(false);
        }

        public void SetFocusUIRoom(int roomId)
        {
            // The previous icon is found by the old id and unfocused before the new one is
            // highlighted. An id with no icon, such as 0, is skipped, but _focusRoomId is stored
            // either way.
            LegacyUIRoomingViewItemMisc.LayoutIcon prevIcon = _editGrid.FindFirstItem(_focusRoomId) as LegacyUIRoomingViewItemMisc.LayoutIcon;
            if (prevIcon != null)
            {
                prevIcon.SetFocus(false);
            }

            LegacyUIRoomingViewItemMisc.LayoutIcon currentIcon = _editGrid.FindFirstItem(roomId) as LegacyUIRoomingViewItemMisc.LayoutIcon;
            if (currentIcon != null)
            {
                currentIcon.SetFocus(true);
            }

            _focusRoomId = roomId;
        }

        public void ClearFocusUIRoom()
        {
            // Unfocuses every grid item rather than only the focused one, then sets 0 so tool
            // icons are ignored until a room is picked.
            var items = _editGrid.GridView.GetItems();
            for (int i = 0; i < items.Count; i++)
            {
                var icon = items[i] as LegacyUIRoomingViewItemMisc.LayoutIcon;
                icon.SetFocus(false);
            }
            _focusRoomId = 0;
        }

        private void sendToolEvent(object sender, HousingRoomPointerEvent.EventArgs param)
        {
            // Events that arrive with no pending operator are dropped.
            if (_toolOpes.Count == 0)
            {
                return;
            }
            HousingRoomToolOperator ope = _toolOpes.Peek();
            ope.OnPointerUp(sender, param);
        }

        public void DeliverPacket(object sender, HousingRoomPacketEvent.EventArgs param)
        {
            // Packets are dropped the same way when no operator is pending; otherwise only the top
            // operator receives them.
            if (_toolOpes.Count == 0)
            {
                return;
            }
            HousingRoomToolOperator ope = _toolOpes.Peek();
            ope.OnPacketReceive(sender, param);
        }

        //初めてEditUI会に行ったとして、じゃあスタイルとかは決めなくていいの？のフローを作る
        public void SetStartEditingOperation()
        {
            // A new instance is created on each call, unlike the reused operators in _eventHolder.
            pushToolOpe(new RoomingOpeStartEditing());
        }

        public void OnRecvHousingRoomsDataEvent(HousingRoomsDataEvent packet)
        {
            // Room data from the server is handed straight to the layout, which owns the room
            // table.
            _layout.OnRecvHousingRoomsDataEvent(packet);
        }
    }
}
