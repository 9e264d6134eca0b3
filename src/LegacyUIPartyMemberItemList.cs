/*
 * Shows the party members in a window holding a scrolling list of pooled rows. The constructor
 * builds the window and scroll area and creates five rows: the first is built with CreateObjects
 * and the rest are cloned from it with Instantiate and Duplicate. UpdateItemList turns a
 * PartyListEvent into UIPartyMemberItemData entries and rebuilds the list, and the base class then
 * calls UpdateItem to bind a data entry to a pooled row. Update forwards each frame to the active
 * rows so their icons load. OnPointerUp reports the member whose row button was released on
 * through pointerUpCallBack.
 */
namespace Briletro {
    using System;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class LegacyUIPartyMemberItemList : LegacyUIListBase<UIPartyMemberItemData, LegacyUIPartyMemberItem>, LegacyUITableViewListener {
        /// <summary>
        /// The window is the 512-pixel row width plus 40 of margin. The scroll area shows 512 by
        /// 512 of content.
        /// </summary>
        private const int Width = 512 + 40;
        private const int Height = 636;
        private const int ScrollAreaWidth = 512;
        private const int ScrollAreaHeight = 512;

        public delegate void OnPointerUpCallBack(UIPartyMemberItemData data);

        /// <summary>
        /// May be null, in which case a button press is ignored. It receives the data of the row
        /// whose button was hit.
        /// </summary>
        public OnPointerUpCallBack pointerUpCallBack;

        private FieldMessageResource _message;

        private LegacyUICreator _uiCreator;

        private LegacyUIMenuWindow _window;

        /// <summary>
        /// The value last given to SetEnableControl. TotalizedEnableStatedChanged can only turn
        /// control off relative to it, never on.
        /// </summary>
        private bool _enableControl = true;

        /// <summary>
        /// One manager shared by every row, so all job icon loads go through it. It is emptied in
        /// Destroy.
        /// </summary>
        private UIResourceManager _uiResourceManager = new UIResourceManager(10);

        public LegacyUIPartyMemberItemList(UICanvas uiCanvas, FieldMessageResource message, LegacyUICreator uiCreator) : base(uiCanvas.canvasTransform, string.Empty) {
            _message = message;
            _uiCreator = uiCreator;

            SetAnchor(RectTransformAnchor.Middle);

            _window = new LegacyUIMenuWindow(_rectTransform, uiCreator);

            CreateScrollAreaObject(ScrollAreaWidth, LegacyUIPartyMemberItem.Height, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator);

            // The view is 512 high and rows are 136, so a scrolled view can overlap five rows at
            // once: scrolled 100 pixels in, it covers 100 to 612, touching rows 0 (0 to 136)
            // through 4 (544 to 680).
            CreateMenuItems(4 + 1);

            _scrollbar.SetSize(8f, ScrollAreaHeight);
            SetSize(Width, Height);

            // Run after the scroll area, scrollbar and window sizes are set, since it lays them
            // out.
            LocateObjects();
        }

        public override void Destroy() {
            base.Destroy();
            // The loaded icon resources are deleted after the base has torn down the rows that
            // display them.
            _uiResourceManager.deleteAll();
        }

        public override void Update() {
            base.Update();

            // Inactive pooled rows are skipped, so a row that is not showing data does not poll
            // its icon load.
            for (int i = 0; i < _itemList.Count; i++) {
                var item = _itemList[i];
                if (item.IsActive()) {
                    item.Update();
                }
            }
        }

        public void UpdateItemList(PartyListEvent packet, MasterDatas masterDatas, SaveData saveData) {
            // The data list is rebuilt from scratch on each packet, so members who left the party
            // disappear.
            _dataList.Clear();

            int playerId = saveData.GetPlayer().id;
            for (int i = 0; i < packet.PartyMembers.Length; i++) {
                PartyMemberParameter cur = packet.PartyMembers[i];

                UIPartyMemberItemData data = new UIPartyMemberItemData();

                data.characterId = cur.CharacterId;
                data.characterName = cur.CharacterName;
                data.jobData = masterDatas.masterJobData.GetById(cur.JobId);
                data.jobLevel = cur.JobLevel;
                // Only the low 16 bits of MapId are used as the map key. For example, 0x00030005
                // looks up map 5.
                data.mapData = masterDatas.masterMapData.GetById(cur.MapId & 0xffff);
                data.logOutMinute = cur.LogOutMinute;
                // The player's own row gets the leave button and everyone else the remove button.
                // Every entry built here is enabled, so the grayed-out branch of SetData is not
                // reached from this method.
                data.leave = data.characterId == playerId;
                data.enabled = true;

                _dataList.Add(data);
            }

            CreateList();

            // メニューウィンドウに表示するパーティ情報
            _window.SetTitle(_message.partyMenuMessage.GetMessage((int)PartyMenuMessage.Id.PartyWindow_Title));
            // Shows the member count against the party's maximum, for example 3 members of 4.
            _window.SetCount(TextUtil.CommonFraction(_dataList.Count, packet.MemberMaxNum));
        }

        public override void SetSize(float width, float height) {
            // Overridden so the window frame is resized along with the list's own RectTransform.
            _rectTransform.sizeDelta = new Vector2(width, height);

            _window.SetSize(width, height);
        }

        public override void SetEnableControl(bool b) {
            _enableControl = b;
            base.SetEnableControl(b);
            _window.SetEnableControl(b);
        }

        /// <summary>
        /// レイアウトのスタートやウィンドウが新規で立ち上がった時の設定
        /// </summary>
        public void TotalizedEnableStatedChanged(bool enable) {
            if (enable) {
                enable = _enableControl;
            }
            base.SetEnableControl(enable);
            _window.SetEnableControl(enable);
        }

        public override void UpdateItem(int startIndex, int allIndex) {
            // startIndex selects the pooled row and allIndex the entry in the full data list.
            LegacyUIPartyMemberItem item = _itemList[startIndex];
            UIPartyMemberItemData data = _dataList[allIndex];

            item.SetData(data, _message);
        }

        /// <summary>
        /// Left empty: only the release of a press acts.
        /// </summary>
        public void OnPointerDown(PointerEventData e, int viewIndex) {
        }

        // 項目ごと
        public void OnPointerUp(PointerEventData e, int viewIndex) {
            // viewIndex is not used. Each active row's button is tested against the pointer and
            // the first hit wins, so releasing on a row outside its button does nothing.
            for (int i = 0; i < _itemList.Count; i++) {
                var item = _itemList[i];

                if (!item.IsActive()) {
                    continue;
                }

                if (item.GetPushedButtonFlag(e)) {
                    if (pointerUpCallBack != null) {
                        pointerUpCallBack(item.data);
                    }
                    break;
                }
            }
        }

        public override void CreateMenuItems(int num) {
            base.CreateMenuItems(num);

            RectTransform contentTransform = _scrollArea.GetContentRectTransform();

            for (int i = 0; i < num; i++) {
                LegacyUIPartyMemberItem item;
                // Only index 0 is built from scratch, so it must exist before any clone is made
                // from _itemList[0].
                if (i < 1) {
                    item = new LegacyUIPartyMemberItem(contentTransform, _uiResourceManager);

                    item.CreateObjects(_uiCreator);
                } else {
                    // Instantiate copies the whole hierarchy with its children in the same order,
                    // which is what Duplicate's index lookups depend on.
                    GameObject go = UnityEngine.Object.Instantiate(_itemList[0].gameObject);

                    item = new LegacyUIPartyMemberItem(_uiResourceManager);
                    item.Duplicate(contentTransform, go);
                }

                _scrollArea.AddItem(item);
                _itemList.Add(item);
            }
        }

        private void CreateList() {
            // The list is rebuilt from _dataList. ShowEmptyText is given the message for a party
            // with no members.
            InitList();
            ShowEmptyText(_message.partyMenuMessage.GetMessage((int)PartyMenuMessage.Id.NotJoinedPartyAnyone), _uiCreator);
        }
    }
}
