/*
 * Builds a bottom-anchored menu window that holds one vertical choice list per ListId and shows
 * one list at a time. The grade list is filled from master data: entry 4 of the housing-room
 * unlock records supplies grade ids, and each id is resolved to a grade choice. The BGM list is
 * built from an empty array. Every choice item stores an id that packs its list and row, and
 * SetFocus uses that id with FindFirstItem to move the highlight. The usual order is
 * SwitchSelection to show a list and set its title, then ApplyToUI to focus the edited room's
 * value, then FetchFromUI to write the focused row back. Update polls the window's single button
 * each frame.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro
{
    /// <summary>
    /// リストパネルのWindow
    /// ツールパネルで部屋設定ツールを選択したら、アクセス可能な選択肢リストウィンドウ
    /// </summary>
    public class LegacyUIRoomingEditSelection : LegacyUIAnimationObject
    {
        // 寸法 設定値
        private struct measure
        {
            /// <summary>
            /// The list item width is the window width minus icon_w_margin on each side; icon_space
            /// is added to that item width to give the panel's margin width.
            /// </summary>
            public const float icon_w_margin = 18.0f;
            public const float icon_height = 64.0f;
            public const float icon_space = 2.0f;
        }

        /// <summary>
        /// Values index _selections and _selectionChoiceTable. None equals Max (2), which lies
        /// outside both arrays; SwitchSelection's bounds checks skip it.
        /// </summary>
        public enum ListId
        {
            RoomGrade,  // ４段階評価
            RoomBgm,    // ＢＧＭ設定
            
            None,
            Max = None,
        }

        // リストの選択肢テーブル
        private readonly HousingNpcuiChoiceData[][] _selectionChoiceTable;

        /// <summary>
        /// One list panel per ListId below Max, in enum order, each filled by createChoicePanel.
        /// </summary>
        private readonly LegacyUIRoomingListPanel[] _selections;
        private readonly LegacyUIMenuWindow _window;
        private readonly FieldMessageResource _message;

        /// <summary>
        /// Source of the callbacks: item presses go to OnPointerUpContentItemFromSelection and the
        /// button goes to OnPointerUpFromSelection.
        /// </summary>
        private readonly LegacyUIRoomingEditMain _editor;
        private readonly MasterDatas _masterDatas;

        /// <summary>
        /// None until the first SwitchSelection call. After that it is the list last passed to
        /// SwitchSelection, or the list last focused through SetFocus.
        /// </summary>
        private ListId _focusListId;
        /// <summary>
        /// Highlighted row within the focused list, or -1 when no row is highlighted.
        /// </summary>
        private int _focusItemNo;
        
        /// <summary>
        /// Called from Update while the window button reports pushed. createWindowButtons sets it
        /// to the editor's OnPointerUpFromSelection, and callers can replace it or set it to null.
        /// </summary>
        private HousingRoomPointerEvent.OnPointerUpCallBack _onPointerUpHandler;

        public LegacyUIRoomingEditSelection(LegacyUIRoomingEditMain editor, float width, float height,
            UICanvas uiCanvas, FieldMessageResource message, LegacyUICreator uiCreator, MasterDatas masterDatas)
            : base(uiCanvas.canvasTransform, "RoomSelection")
        {
            this.SetAnchor(RectTransformAnchor.BottomCenter);

            this._editor = editor;
            this._message = message;
            this._masterDatas = masterDatas;

            // ５段階評価を令和シャッフル専用にカスタムする
            {
                // 令和シャッフル時のId表情
                var unlockResv = masterDatas.masterHousingRoomUnlockData.recordLists[4];

                // A null record list gives an empty grade array, so the loop below runs zero times
                // and the grade panel has no items. Each record's unlockDataValue is used as a
                // grade id in the grade master, and the choice array keeps the record order.
                var gradeData = new HousingNpcuiChoiceData[unlockResv != null ? unlockResv.Count : 0];
                for (int i = 0; i < gradeData.Length; i++)
                {
                    var unlockElem = unlockResv[i];
                    int gradeId = unlockElem.unlockDataValue;
                    var choiceElem = masterDatas.masterHousingNpcuiGradeData.GetById(gradeId);
                    gradeData[i] = choiceElem;
                }
                var sampleChoice = new HousingNpcuiChoiceData[0];

                // Rows follow ListId order: index 0 holds the grade choices and index 1 the BGM
                // choices.
                this._selectionChoiceTable = new HousingNpcuiChoiceData[][]
                {
                    gradeData,      // 評価
                    sampleChoice,   // ＢＧＭ
                };
            }

            // ウィンドウ
            this._window = new LegacyUIMenuWindow(this._rectTransform, uiCreator);
            // The title stays empty until SwitchSelection sets one for the chosen list.
            this._window.SetTitle(string.Empty);
            this._window.SetSize(width, height);

            // This null assignment must come before createWindowButtons, which installs the
            // editor's handler; moving it after that call would discard the handler.
            this._onPointerUpHandler = null;

            this.SetSize(width, height);

            // ウィンドウボタン
            this.createWindowButtons();

            // 各リストパネル
            float grid_width = width - measure.icon_w_margin * 2;
            // Has one slot per list, filled by the two createChoicePanel calls below.
            this._selections = new LegacyUIRoomingListPanel[(int)ListId.Max];
            // Must follow the _selectionChoiceTable setup, because createChoicePanel reads its
            // choices from that table.
            this.createChoicePanel(ListId.RoomGrade, grid_width, height, uiCreator);
            this.createChoicePanel(ListId.RoomBgm, grid_width, height, uiCreator);

            // フォーカス
            this._focusListId = ListId.None;
            this._focusItemNo = -1;
        }

        /// <summary>
        /// Indexing with None (2) falls outside the array.
        /// </summary>
        public LegacyUIRoomingListPanel this[ListId listId] { get { return this._selections[(int)listId]; } }

        public ListId FocusListId { get { return this._focusListId; } }
        public int FocusItemNo { get { return this._focusItemNo; } }

        public HousingRoomPointerEvent.OnPointerUpCallBack OnPointerUpHandler { get { return this._onPointerUpHandler; } set { this._onPointerUpHandler = value; } }

        // リスト選択のインデックス値、選択肢テーブルは
        // ユーザー選択が確定できた際に、この情報を元にUI操作を停止してデータを書き換えるといい
        public HousingNpcuiChoiceData[][] SelectionChoiceTable { get { return this._selectionChoiceTable; } }

        // 選択肢のアイテムIDからList/Item番号を導出する
        public static void ItemId_to_ListItem(int itemId, out ListId listId, out int itemNo)
        {
            // Reverses ListItem_to_ItemId: the upper bits give the list and the low 16 bits give
            // the row. Example: 65539 gives list 1 (RoomBgm) and row 3.
            listId = (ListId)(itemId >> 16);
            itemNo = itemId & 0xFFFF;
        }

        // 選択肢リスト、アイテム番号から、アイテムIDを導出する
        public static int ListItem_to_ItemId(ListId listId, int itemNo)
        {
            // Puts the list in bits 16 and up and the row in the low 16 bits, so RoomBgm row 3
            // gives (1 << 16) + 3 = 65539. Rows must stay within 0..65535 or they spill into the
            // list bits.
            return ((int)listId << 16) + itemNo;
        }

        // 選択肢アイテムを用意する
        private void prepareChoiceItems(LegacyUIRoomingListPanel panel, ListId listId, HousingNpcuiChoiceData[] choices, float icon_width, LegacyUICreator uiCreator)
        {
            // lastItem is set only when i is 0, so every later item is constructed from that first
            // item, which alone gets an explicit size.
            LegacyUIRoomingViewItemMisc.ChoiceItem lastItem = null;
            for (int i = 0; i < choices.Length; i++)
            {
                var choice = choices[i];

                LegacyUIRoomingViewItemMisc.ChoiceItem item;
                if (i == 0)
                {
                    lastItem = item = new LegacyUIRoomingViewItemMisc.ChoiceItem(this._window.GetRectTransform(), icon_width, measure.icon_height, uiCreator, this._message);
                }
                else
                {
                    item = new LegacyUIRoomingViewItemMisc.ChoiceItem(lastItem, this._window.GetRectTransform(), this._message);
                }

                // 表示設定
                item.SetTitle(choice.itemName);
                
                // 解錠条件（グレード達成度（部屋評価５★）で出現する機能に適用。ドア来客演出、）
                var unlock = this._masterDatas.masterHousingRoomUnlockData.GetById(choice.unlockId);
                // Each choice's unlockId is looked up in the unlock master to show its cost. The
                // item is then marked unlocked whatever that cost is.
                item.SetUnlockCost(unlock.unlockCost);
                item.SetLock(false); // 解禁済み

                // 本アイテムのコールバックハンドラ
                item.pointerUpSelectedCallBack = this._editor.OnPointerUpContentItemFromSelection;

                // タグ設定
                item.itemId = ListItem_to_ItemId(listId, i);

                // アイテム登録
                panel.AddGridItem(0, i, item);
            }

            // レイアウトを戻す、表示位置を、さく。
            panel.SetLayout(0, icon_width, measure.icon_height, 0);
            // After the items are added, the layout is reset again and the panel is hidden, so the
            // list stays invisible until SwitchSelection activates it.
            panel.SetActive(false);
        }

        // アイテムＸパネル
        private void createChoicePanel(ListId listId, float icon_width, float height, LegacyUICreator uiCreator)
        {
            // Height left for choices below the button row and margins. For a 600-high window this
            // is 600 - 100 - 32 = 468.
            float choice_height = height - 100.0f - 32.0f; // ボタン行、マージン'32=16+16'
            HousingNpcuiChoiceData[] choices = this._selectionChoiceTable[(int)listId];
            // Margin width is one item width plus icon_space.
            float margin_width = icon_width + measure.icon_space;

            // パネル作成
            LegacyUIRoomingListPanel panel = new LegacyUIRoomingListPanel(this._window.GetRectTransform(),
                icon_width, measure.icon_height, margin_width, choice_height, false, uiCreator);

            // 初期_Layoutが、常時表示用になっているので戻さないとだめ。面倒くさ
            panel.SetLayout(0, icon_width, measure.icon_height, 0);
            // The panel is hidden from the start and stays hidden until SwitchSelection shows it.
            panel.SetActive(false);

            // Items receive ids packed with this listId, which SetFocus later looks up.
            this.prepareChoiceItems(panel, listId, choices, icon_width, uiCreator);

            // 登録
            this._selections[(int)listId] = panel;
        }

        /// <summary>
        /// Creates the single OK button that Update polls and installs the editor's default button
        /// handler.
        /// </summary>
        private void createWindowButtons()
        {
            this._window.CreateButtons(1);

            const float button_height = 152.0f;
            this._window.SetButtonSize(0, button_height);
            this._window.SetButtonPosition(0, 128.0f); // MessageBoxPosY = 128.0f、同じにしておくか

            // 一つ目のボタンは、「もどる」ボタン
            this._window.SetButton(0, LegacyUIMenuWindow.ButtonType.Normal, this._message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));

            this._window.SetEnableControl(true); // default

            this._onPointerUpHandler = this._editor.OnPointerUpFromSelection;
        }

        public override void Destroy()
        {
            // Destroys every list panel before the base object.
            for (int i = 0; i < this._selections.Length; i++)
            {
                this._selections[i].Destroy();
            }

            base.Destroy();
        }

        public void Update()
        {
            for (int i = 0; i < this._selections.Length; i++)
            {
                this._selections[i].Update();
            }

            // ハンドラが設定されていれば設定
            if (this._onPointerUpHandler != null)
            {
                // Checked every frame. While the button reports pushed, the handler receives an Ok
                // event with this window as sender.
                if (this._window.GetButton(0).GetPushedFlag())
                {
                    this._onPointerUpHandler(this, new HousingRoomPointerEvent.EventArgs(HousingRoomPointerEvent.WindowButtonId.Ok));
                }
            }
        }

        public override void SetSize(float width, float height)
        {
            base.SetSize(width, height);
            this._window.SetSize(width, height);
        }

        /// <summary>
        /// Does nothing.
        /// </summary>
        public void Clear()
        {

        }

        public override void SetEnableControl(bool b)
        {
            base.SetEnableControl(b);

            // Toggles the window and every list, including the hidden ones.
            this._window.SetEnableControl(b);

            for (int i = 0; i < this._selections.Length; i++)
            {
                this._selections[i].SetEnableControl(b);
            }
        }

        // SelectionIdで指定した、どれを表示するか切り替え
        public void SwitchSelection(ListId selId)
        {
            // hide old
            int oi = (int)this._focusListId;
            // The bounds check skips None (2). On the first switch only the new list is shown;
            // passing None hides the old list and shows nothing.
            if (oi < this._selections.Length)
            {
                this._selections[oi].SetActive(false);
            }

            // show new
            int ni = (int)selId;
            if (ni < this._selections.Length)
            {
                this._selections[ni].SetActive(true);
            }
            // Recorded even when None is passed.
            this._focusListId = selId;

            // set title
            const int ListIdToMessageId_None = 0;
            // Title message number for each list. None yields 0, so the current title is kept.
            int messageId = (selId == ListId.RoomGrade) ? 2100
                            : (selId == ListId.RoomBgm) ? 2106
                            : ListIdToMessageId_None;
            if (messageId > 0)
            {
                this._window.SetTitle(this._message.housingNpcuiMessage.GetMessage(messageId));
            }
        }

        // リスト、選択肢アイテムをフォーカスする
        public void SetFocus(ListId listId, int itemNo)
        {
            // 表示中の列番
            if (this._focusListId != ListId.None && this._focusItemNo >= 0)
            {
                // フォーカスを外す
                int oldItemId = ListItem_to_ItemId(this._focusListId, this._focusItemNo);
                // The old highlight is removed in the list where it was set, found by its packed
                // id.
                LegacyUIRoomingViewItemMisc.ChoiceItem choiceItem = this._selections[(int)this._focusListId].FindFirstItem(oldItemId) as LegacyUIRoomingViewItemMisc.ChoiceItem;
                if (choiceItem != null)
                {
                    choiceItem.SetFocus(false);
                }
            }

            // 対象の列番にフォーカスを当てる
            int currentItemId = ListItem_to_ItemId(listId, itemNo);
            // listId must be a real list, because None would index past _selections. The focus
            // fields change only if the item is found.
            LegacyUIRoomingViewItemMisc.ChoiceItem crChoiceItem = this._selections[(int)listId].FindFirstItem(currentItemId) as LegacyUIRoomingViewItemMisc.ChoiceItem;
            if (crChoiceItem != null)
            {
                crChoiceItem.SetFocus(true);

                this._focusListId = listId;
                this._focusItemNo = itemNo;
            }
        }

        // 各リストアイテムの選択を解除する
        public void ClearFocus()
        {
            // Unhighlights items in every list, not only the shown one. _focusListId is kept, so
            // the shown list stays recorded.
            for (int li = 0; li < this._selections.Length; li++)
            {
                var list = this._selections[li].GetItems();
                for (int ii = 0; ii < list.Count; ii++)
                {
                    var choiceItem = list[ii] as LegacyUIRoomingViewItemMisc.ChoiceItem;
                    if (choiceItem != null)
                    {
                        choiceItem.SetFocus(false);
                    }
                }
            }

            // Only the row is reset, to -1.
            this._focusItemNo = -1;
        }

        // UIアクセス ///////////
        public void ApplyToUI(RoomingEditData detail, MasterDatas masterDatas)
        {
            // Acts only on the shown list, so SwitchSelection must come first. The room's grade or
            // BGM id is mapped to its choice entry, and that entry's localId is the row to focus.
            if (this._focusListId == ListId.RoomGrade)
            {
                var useChoice = RoomingUtility.GradeNoToChoiceData((int)detail.Grade, masterDatas);
                this.SetFocus(ListId.RoomGrade, useChoice.localId);
            }
            else if (this._focusListId == ListId.RoomBgm)
            {
                var useChoice = RoomingUtility.BgmIdToChoiceData(detail.BgmId, masterDatas);
                this.SetFocus(ListId.RoomBgm, useChoice.localId);
            }
        }

        // UIから取得する
        public void FetchFromUI(RoomingEditData detail, MasterDatas masterDatas)
        {
            // Writes back the row in _focusItemNo. With no focused row this is -1, which is passed
            // to the RoomingUtility conversion unchanged.
            if (this._focusListId == ListId.RoomGrade)
            {
                detail.Grade = RoomingUtility.GradeNoToId(this._focusItemNo, masterDatas);
            }
            else if (this._focusListId == ListId.RoomBgm)
            {
                // BgmNo stores the row, and BgmId is derived from that row.
                detail.BgmNo = this._focusItemNo;
                detail.BgmId = RoomingUtility.BgmNoToId(detail.BgmNo, masterDatas);
            }
        }
    }
}
