/*
 * Builds and maintains a grid of room icons, with numbered row rulers and lettered column rulers,
 * inside a layout panel. It keeps one RoomingEditData per cell in a dictionary keyed by room id.
 * prepareContents must run first, because expandContents and ExpandRoomCapacity later clone the
 * icon and rulers it created. SetRoomsParam copies server room parameters into the matching cells,
 * and SwapRoom and RemoveRoom edit them. Every change is redrawn through applyToUIIcon, and the
 * searches and the count skip the temporary room id entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Briletro {
    public class RoomingRoomLayout {

        private struct configure {
            /// <summary>
            /// This is only the initial capacity of the room dictionary and of the search result
            /// lists; it does not stop more rooms from being added.
            /// </summary>
            public const int ManagerableRoomLimit = 128;
        }

        private struct mesure {
            public const float room_icon_width = 96.0f;
            public const float room_icon_height = 96.0f;
            public const float h_ruler_width = 80.0f;
            public const float h_ruler_height = 32.0f;
            public const float v_ruler_width = 32.0f;
            public const float v_ruler_height = 80.0f;
        }

        /// <summary>
        /// One id shared by every ruler item. Room ids pack the floor into the high 16 bits, so any
        /// cell with floor 1 or above has an id of at least 65537 and never equals this value.
        /// </summary>
        private const int RuleItemId = 1111;

        // ----------------------------------------------

        private readonly LegacyUIMenuWindow _window;
        private readonly LegacyUIRoomingLayoutPanel _panel;
        private readonly LegacyUICreator _uiCreator;
        private readonly FieldMessageResource _message;
        private readonly Dictionary<int, RoomingEditData> _dictRoom;
        /// <summary>
        /// Sum of the expandLevel values passed to ExpandRoomCapacity, starting at 0.
        /// </summary>
        private int _expandCount;

        public RoomingRoomLayout(LegacyUIMenuWindow window, LegacyUIRoomingLayoutPanel layout, FieldMessageResource message, LegacyUICreator uiCreator) {
            _window = window;
            _panel = layout;
            _message = message;
            _dictRoom = new Dictionary<int, RoomingEditData>(configure.ManagerableRoomLimit);
            _uiCreator = uiCreator;
        }

        // ----------------------------------------------

        private static readonly Color colEmpty = Color.white;
        private static readonly Color colFull = new Color32(0xFF, 0xC4, 0x80, 0xFF);

        // ----------------------------------------------

        public Dictionary<int, RoomingEditData> RoomDict {
            get { return _dictRoom; }
        }

        public int ExpandCount {
            get { return _expandCount; }
        }

        // ----------------------------------------------

        private void AddRoomItems(int floor, int number, LegacyUIRoomingViewItem item, LegacyUIRoomingViewItem.OnPointerUpSelectedCallBack pointUpHandler) {
            // Cells are 1-based: floor is the row plus one and number is the column plus one, and
            // the grid slot is (number - 1, floor - 1), column first. Dictionary.Add throws on a
            // repeated RoomId, so each address may be added only once.
            RoomingEditData detail = new RoomingEditData(floor, number);
            _dictRoom.Add(detail.RoomId, detail);

            // The icon carries the room id so the handler and FindFirstItem can map it back to the
            // record. applyToUIIcon must run after AddGridItem because it looks the icon up in the
            // panel.
            item.itemId = detail.RoomId;
            item.pointerUpSelectedCallBack = pointUpHandler;
            _panel.AddGridItem(detail.Number - 1, detail.Floor - 1, item);

            applyToUIIcon(detail);
        }

        public void applyToUIIcon(RoomingEditData detail) {
            // The icon must already be in the panel as a LayoutIcon; otherwise the cast yields
            // null and SetTitle throws.
            LegacyUIRoomingViewItemMisc.LayoutIcon uiItem = _panel.FindFirstItem(detail.RoomId) as LegacyUIRoomingViewItemMisc.LayoutIcon;

            string title = string.Empty;
            // Empty rooms get an empty title. Other rooms show the grade message, offset from 2102
            // by the grade's enum value, with message 3005 on a second line when the room is the
            // entrance.
            if (!detail.IsEmpty) {
                string clsName = _message.housingNpcuiMessage.GetMessage(2102 + (int)detail.Grade);
                string entMsg = detail.Entrance ? "\n" + _message.housingNpcuiMessage.GetMessage(3005) : string.Empty;
                title = clsName + entMsg;
            }

            uiItem.SetTitle(title);
            uiItem.SetBaseColor(detail.IsEmpty ? colEmpty : colFull);
            // 未設定のときの色は、白を使っているみたい。
        }

        public void prepareContents(int numColumn, int numRow, LegacyUIRoomingViewItem.OnPointerUpSelectedCallBack pointUpHandler) {
            LegacyUIRoomingViewItemMisc.LayoutIcon icon = null;
            // Fills row by row, with rows becoming floors and columns becoming room numbers. For
            // example, 3 columns by 2 rows yield six cells: floor 1, numbers 1 to 3, then floor 2,
            // numbers 1 to 3.
            for (int row = 0; row < numRow; ++row) {
                for (int colum = 0; colum < numColumn; ++colum) {
                    LegacyUIRoomingViewItemMisc.LayoutIcon addIcon;
                    // Only the first icon is built from the size constants and anchored top-left;
                    // the rest are constructed from it. Zero rows or columns leave no cell at (0,
                    // 0), which expandContents needs as its prototype.
                    if (icon == null) {
                        icon = addIcon = new LegacyUIRoomingViewItemMisc.LayoutIcon(_window.GetRectTransform(), mesure.room_icon_width, mesure.room_icon_height, _uiCreator);
                        icon.SetAnchor(RectTransformAnchor.TopLeft);
                    } else {
                        addIcon = new LegacyUIRoomingViewItemMisc.LayoutIcon(icon, _window.GetRectTransform());
                    }
                    AddRoomItems(row + 1, colum + 1, addIcon, pointUpHandler);
                }
            }
            
            LegacyUIRoomingViewItemMisc.RulerItem ruleray = null;
            // One vertical ruler per row, titled by message 3001 with the 1-based row number
            // filled in.
            for (int hiter = 0; hiter < numRow; ++hiter) {
                LegacyUIRoomingViewItemMisc.RulerItem add;
                if (ruleray == null) {
                    ruleray = add = new LegacyUIRoomingViewItemMisc.RulerItem(_window.GetRectTransform(), mesure.v_ruler_width, mesure.v_ruler_height, _uiCreator);
                    ruleray.SetAnchor(RectTransformAnchor.TopLeft);
                } else {
                    add = new LegacyUIRoomingViewItemMisc.RulerItem(ruleray, _window.GetRectTransform());
                }
                string numTitl = TextUtil.Replace(_message.housingNpcuiMessage.GetMessage(3001), (1 + hiter).ToString());
                add.SetTitle(numTitl);
                // SetSize runs after the constructor's v_ruler dimensions were given, and each
                // ruler gets the same id.
                add.SetSize(16.0f, 96.0f);
                add.itemId = RuleItemId;
                _panel.AddVRulerItem(hiter, add);
            }
            
            LegacyUIRoomingViewItemMisc.RulerItem rulerax = null;
            // One horizontal ruler per column, titled by message 3002 with a letter from
            // ToAlphabet: column index 0 is A, and index 26 wraps back to A.
            for (int waiter = 0; waiter < numColumn; ++waiter) {
                LegacyUIRoomingViewItemMisc.RulerItem add;
                if (rulerax == null) {
                    rulerax = add = new LegacyUIRoomingViewItemMisc.RulerItem(_window.GetRectTransform(), mesure.h_ruler_width, mesure.h_ruler_height, _uiCreator);
                    rulerax.SetAnchor(RectTransformAnchor.TopLeft);
                } else {
                    add = new LegacyUIRoomingViewItemMisc.RulerItem(rulerax, _window.GetRectTransform());
                }
                string alphTitl = TextUtil.Replace(_message.housingNpcuiMessage.GetMessage(3002), RoomingUtility.ToAlphabet(waiter));
                add.SetTitle(alphTitl);
                add.SetSize(96.0f, 16.0f);
                add.itemId = RuleItemId;
                _panel.AddHRulerItem(waiter, add);
            }
        }

        public void expandContents(int befNumColumn, int befNumRow, int aftNumColumn, int aftNumRow, LegacyUIRoomingViewItem.OnPointerUpSelectedCallBack pointUpHandler) {
            // New cells and rulers are built from the first grid icon and the first item of each
            // ruler view, so prepareContents must have made at least one cell.
            LegacyUIRoomingViewItemMisc.LayoutIcon prototype = _panel.GetGridItem(0, 0) as LegacyUIRoomingViewItemMisc.LayoutIcon;

            // Two passes keep any address from being added twice: first the new rows across the
            // full new width, then the new columns for the old rows only. Growing 3x2 to 4x3 adds
            // row index 2 at columns 0 to 3 (four cells), then column 3 at rows 0 and 1 (two
            // cells), giving twelve cells in all. An after size that is not larger adds nothing
            // and removes nothing.
            for (int row = befNumRow; row < aftNumRow; ++row) {
                for (int colum = 0; colum < aftNumColumn; ++colum) {
                    LegacyUIRoomingViewItemMisc.LayoutIcon iconEx = new LegacyUIRoomingViewItemMisc.LayoutIcon(prototype, _window.GetRectTransform());
                    iconEx.SetFocus(false);
                    AddRoomItems(row + 1, colum + 1, iconEx, pointUpHandler);
                }
            }
            for (int colum = befNumColumn; colum < aftNumColumn; ++colum) {
                for (int row = 0; row < befNumRow; ++row) {
                    LegacyUIRoomingViewItemMisc.LayoutIcon iconEx = new LegacyUIRoomingViewItemMisc.LayoutIcon(prototype, _window.GetRectTransform());
                    iconEx.SetFocus(false);
                    AddRoomItems(row + 1, colum + 1, iconEx, pointUpHandler);
                }
            }

            // Rulers are added only for the new row and column indices, with the same titles and
            // sizes as in prepareContents.
            LegacyUIRoomingViewItemMisc.RulerItem proxyHiter = _panel.RulerVView.GetItems()[0] as LegacyUIRoomingViewItemMisc.RulerItem;
            for (int hiter = befNumRow; hiter < aftNumRow; ++hiter) {
                LegacyUIRoomingViewItemMisc.RulerItem add = new LegacyUIRoomingViewItemMisc.RulerItem(proxyHiter, _window.GetRectTransform());
                string numTitl = TextUtil.Replace(_message.housingNpcuiMessage.GetMessage(3001), (1 + hiter).ToString());
                add.SetTitle(numTitl);
                add.SetSize(16.0f, 96.0f);
                add.itemId = RuleItemId;
                _panel.AddVRulerItem(hiter, add);
            }

            LegacyUIRoomingViewItemMisc.RulerItem proxyWaiter = _panel.RulerHView.GetItems()[0] as LegacyUIRoomingViewItemMisc.RulerItem;
            for (int waiter = befNumColumn; waiter < aftNumColumn; ++waiter) {
                LegacyUIRoomingViewItemMisc.RulerItem add = new LegacyUIRoomingViewItemMisc.RulerItem(proxyWaiter, _window.GetRectTransform());
                string alphTitl = TextUtil.Replace(_message.housingNpcuiMessage.GetMessage(3002), RoomingUtility.ToAlphabet(waiter));
                add.SetTitle(alphTitl);
                add.SetSize(96.0f, 16.0f);
                add.itemId = RuleItemId;
                _panel.AddHRulerItem(waiter, add);
            }
        }

        public void SetGridViewScrollSize(Vector2 size) {
            _panel.SetGridViewScrollSize(size);
        }

        public Vector2 CalcScrollAreaSize(int column, int row) {
            return _panel.CalcScrollAreaSize(column, row);
        }

        public void SetGridViewScrollPosition(Vector2 pos) {
            _panel.GridView.SetScrollPosition(pos);
        }

        public Vector2 GetGridViewScrollPosition() {
            return _panel.GridView.GetScrollPosition();
        }

        // ----------------------------------------------

        public RoomingEditData FindRoomDetail(int roomId) {
            RoomingEditData result;
            // Returns null for an id that has no cell.
            return _dictRoom.TryGetValue(roomId, out result) ? result : null;
        }

        public List<RoomingEditData> FindRoomDetail(RoomingUtility.DetailContitionClbk condi) {
            List<RoomingEditData> list = new List<RoomingEditData>(configure.ManagerableRoomLimit);
            // Result order follows dictionary enumeration, which is not necessarily grid order.
            foreach (KeyValuePair<int, RoomingEditData> pair in _dictRoom) {
                if (pair.Key == LegacyUIRoomingEditMain.TmpRoomId) { // 仮の、お引っ越しようの配置。
                    continue; 
                }

                RoomingEditData detail = pair.Value;
                if (condi(detail)) {
                    list.Add(detail);
                }
            }
            return list;
        }

        /// <summary>
        /// Uses the same filter as the list search, including the skip of the temporary id, but
        /// counts matches instead of collecting them.
        /// </summary>
        public int FindRoomCount(RoomingUtility.DetailContitionClbk condi) {
            int count = 0;
            foreach (KeyValuePair<int, RoomingEditData> pair in _dictRoom) {
                if (pair.Key == LegacyUIRoomingEditMain.TmpRoomId) {
                    continue;
                }

                if (condi(pair.Value)) {
                    ++count;
                }
            }
            return count;
        }

        // ----------------------------------------------

        public LegacyUIRoomingViewItemMisc.LayoutIcon GetUIRoomIcon(int roomId) {
            int floor, number;
            // Decodes the id into floor and number, then reads the grid column first: id 131075 is
            // floor 2, number 3, which is slot (2, 1).
            RoomingUtility.RoomIdToAdr(roomId, out floor, out number);
            return _panel.GetGridItem(number - 1, floor - 1) as LegacyUIRoomingViewItemMisc.LayoutIcon;
        }

        public List<LegacyUIRoomingViewItem> GetUIRoomIcons() {
            return _panel.GridView.GetItems();
        }

        // ----------------------------------------------
        // 部屋の入れ換え

        /// <summary>
        /// 配置情報をスワップする。Entrance、MBr、roomLevelは変更されない。ため、配置は無制限だけど、そこから派生した処理に気をつけて。
        /// </summary>
        public void SwapRoom(RoomingEditData roomA, RoomingEditData roomB) {
            // Swapping the whole RoomParam moves each room's contents. Swapping Floor and Number
            // back then leaves each record at its own grid address, so only the contents change
            // places.
            RoomingUtility.Swap(ref roomA.RoomParam, ref roomB.RoomParam);
            RoomingUtility.Swap(ref roomA.RoomParam.Floor, ref roomB.RoomParam.Floor);
            RoomingUtility.Swap(ref roomA.RoomParam.Number, ref roomB.RoomParam.Number);

            applyToUIIcon(roomA);
            applyToUIIcon(roomB);
        }

        public void RemoveRoom(RoomingEditData room) {
            room.Grade = HousingRoomGrade.None; // サーバ仕様に合わせる。noneのところは、
            room.UniqueRoomId = 0; // おそらく登録されないだけだから、こちらはどうでもいい。

            applyToUIIcon(room);
        }

        public void RemoveRooms() {
            // Every cell is cleared, including any temporary-id entry. Only values change, not the
            // dictionary itself, so enumerating it while doing this is allowed.
            foreach (RoomingEditData room in _dictRoom.Values) {
                RemoveRoom(room);
            }
        }

        /// <summary>
        /// 基礎データ再構築。HousingRoomsDataEventのfloor, numberで配置が一致しないと登録されない
        /// </summary>
        public void OnRecvHousingRoomsDataEvent(HousingRoomsDataEvent packet) {
            SetRoomsParam(packet.roomParameter);
        }

        public void SetRoomsParam(HousingEditRoomParameter[] roomParams) {
            // Server entries are matched to cells by floor and number. Entries are skipped when
            // the floor or number is zero, when no cell matches, or when the cell already has a
            // nonzero UniqueRoomId. So the first entry for a cell wins, and reloading needs
            // RemoveRooms first to reset UniqueRoomId to 0.
            for (int index = 0; index < roomParams.Length; ++index) {
                HousingEditRoomParameter roomParam = roomParams[index];
                if (roomParam.Floor == 0 || roomParam.Number == 0) {
                    continue; 
                }

                int roomId = RoomingUtility.RoomAdrToId(roomParam.Floor, roomParam.Number);

                RoomingEditData roomData;
                if (!_dictRoom.TryGetValue(roomId, out roomData)) {
                    continue;
                }

                if (roomData.UniqueRoomId != 0) {
                    continue; // 確認でfloor, numberが一致しない可能性があるのを警戒する
                }

                // Copies the server fields into the record, rewriting the same Floor and Number it
                // was found by, before the icon is redrawn.
                roomData.UniqueRoomId         = roomParam.RoomId;
                roomData.Name                 = roomParam.RoomName;
                roomData.Floor                = roomParam.Floor;
                roomData.Number               = roomParam.Number;
                roomData.Grade                = roomParam.RoomGrade;
                roomData.BgmId                = roomParam.BgmId;
                roomData.Entrance             = roomParam.EntranceRoom;
                roomData.Score                = roomParam.RoomPoint;
                roomData.EnterFlag            = roomParam.EnterFlag;
                roomData.RoomParam.CeilingTypeId    = roomParam.CeilingTypeId;
                roomData.RoomParam.FloorTypeId      = roomParam.FloorTypeId;
                roomData.RoomParam.WallTypeId       = roomParam.WallTypeId;
                roomData.RoomParam.LandscapeTypeId  = roomParam.LandscapeTypeId;

                applyToUIIcon(roomData);
            }
        }

        // ----------------------------------------------

        public void ExpandRoomCapacity(RoomingUnlockHolder.IExpandSetting now, RoomingUnlockHolder.IExpandSetting aft, int expandLevel, LegacyUIRoomingViewItem.OnPointerUpSelectedCallBack pointUpHandler) {
            // Adds to the level, then saves the scroll position before cells are added. It then
            // resizes the scroll area to the new column and row counts and restores the saved
            // position last, so the position is applied against the new size.
            _expandCount += expandLevel;

            Vector2 befPos = GetGridViewScrollPosition();
            // In now and aft, RoomNum gives the column count and FloorNum the row count.
            expandContents(now.RoomNum, now.FloorNum, aft.RoomNum, aft.FloorNum, pointUpHandler);

            Vector2 size = CalcScrollAreaSize(aft.RoomNum, aft.FloorNum);
            SetGridViewScrollSize(size);
            SetGridViewScrollPosition(befPos);
        }
    }
}
