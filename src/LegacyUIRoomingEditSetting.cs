/*
 * Builds a bottom-anchored settings window whose list holds two content rows, room grade and room
 * name. Each row reports presses to the editor's OnPointerUpContentItemFromSetting, with its
 * SettingId as the item id. ApplyToUI refreshes the rows' value text from a RoomingEditData: the
 * grade name is found by binary search in the grade master, the room name is copied as is, and the
 * BGM row is touched only when _disable_bgm_selection is false. Update polls the single OK button
 * each frame and sends an Ok event to the handler, which createWindowButtons sets to the editor's
 * OnPointerUpFromSetting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletro
{
    /// <summary>
    /// 部屋設定画面きやる
    /// </summary>
    public class LegacyUIRoomingEditSetting : LegacyUIAnimationObject
    {
        // ＵＩ寸法
        public struct measure
        {
            /// <summary>
            /// The row width is the window width minus icon_w_margin on each side; icon_space is
            /// added to that width to give the panel's margin width.
            /// </summary>
            public const float icon_w_margin = 18.0f;
            public const float icon_height = 96.0f;
            public const float icon_space = 2.0f;
        }

        /// <summary>
        /// Values are both item ids and indexes into the list's items, so they must follow the
        /// order in which prepareContents adds rows.
        /// </summary>
        public enum SettingId
        {
            RoomGrade,  // ４段階評価
            RoomName,   // 名前
            RoomBgm,    // ＢＧＭ設定
            Max = 3,
        }

        // 部屋のBGM音楽を popupで強制的に選ばせる、一時表示設定
        // （現状UI表示中にゲームが落ちるため、そのための対応設定用
        public static bool _disable_bgm_selection = true;

        // ＵＩパーツたち
        private readonly LegacyUIMenuWindow _window;
        /// <summary>
        /// Single list panel holding the content rows that prepareContents adds.
        /// </summary>
        private readonly LegacyUIRoomingListPanel _grid;
        private readonly FieldMessageResource _message;

        private readonly LegacyUIRoomingEditMain _editor;
        
        private HousingRoomPointerEvent.OnPointerUpCallBack _onPointerUpHandler;

        public LegacyUIRoomingEditSetting(LegacyUIRoomingEditMain editor, float width, float height,
            UICanvas uiCanvas, FieldMessageResource message, LegacyUICreator uiCreator)
            : base(uiCanvas.canvasTransform, "RoomSetting")
        {
            this.SetAnchor(RectTransformAnchor.BottomCenter);

            this._editor = editor;

            // ウィンドウ
            this._message = message;
            this._window = new LegacyUIMenuWindow(this._rectTransform, uiCreator);
            this._window.SetTitle(this._message.housingNpcuiMessage.GetMessage(2));
            this._window.SetSize(width, height);

            this._onPointerUpHandler = null;

            this.SetSize(width, height);

            // ウィンドウボタン
            this.createWindowButtons();

            // グリッドビューパネル
            float grid_width = width - measure.icon_w_margin * 2;
            // Panel height leaves room for the button row and margins: height - 132.
            this._grid = new LegacyUIRoomingListPanel(this._window.GetRectTransform(), grid_width, measure.icon_height, grid_width + measure.icon_space, height - 100.0f -32.0f, false, uiCreator); // ボタン行、マージン'32=16+16'
            this._grid.SetLayout(0, grid_width, measure.icon_height, 0); // 初期_Layoutが、常時表示用になっているので戻さないとだめ。面倒くさ

            // 含まれるアイテムを用意
            this.prepareContents(grid_width, uiCreator);
        }

        /// <summary>
        /// Invoked from Update while the OK button reports pushed; setting it to null stops the
        /// reports.
        /// </summary>
        public HousingRoomPointerEvent.OnPointerUpCallBack OnPointerUpHandler { get { return this._onPointerUpHandler; } set { this._onPointerUpHandler = value; } }

        // コンテンツ用意
        private void prepareContents(float icon_width, LegacyUICreator uiCreator)
        {
            // Row counter, incremented after each add, so grade goes to row 0 and name to row 1,
            // matching SettingId.
            int vi = 0;

            // 部屋Ｌｖ（６５以降システム廃止への対応）
            LegacyUIRoomingViewItemMisc.ContentItem last = null;
            // The first row gets an explicit size, and the next row is constructed from it through
            // last.
            LegacyUIRoomingViewItemMisc.ContentItem grade = last = new LegacyUIRoomingViewItemMisc.ContentItem(this._window.GetRectTransform(), icon_width, measure.icon_height, uiCreator);
            grade.SetTitle(this._message.housingNpcuiMessage.GetMessage(2100));
            // The value text starts empty; ApplyToUI fills it later.
            grade.SetName(string.Empty);
            // 部屋レベルウィンドウの説明（６５以降システム廃止への対応
            grade.SetExplain(this._message.housingNpcuiMessage.GetMessage(2101));
            // この呼び出し対応
            grade.pointerUpSelectedCallBack = this._editor.OnPointerUpContentItemFromSetting;
            // Sent back with the press so the editor can tell which setting was chosen.
            grade.itemId = (int)SettingId.RoomGrade; // 設定するメニュー項目の領域ID
            this._grid.AddGridItem(0, vi++, grade);

            // 部屋名（副題）設定
            LegacyUIRoomingViewItemMisc.ContentItem name;
            // Constructed from the grade row, which last still refers to.
            name = new LegacyUIRoomingViewItemMisc.ContentItem(last, this._window.GetRectTransform());
            name.SetTitle(this._message.housingNpcuiMessage.GetMessage(2116));
            name.SetName(string.Empty);
            name.SetExplain(this._message.housingNpcuiMessage.GetMessage(2117));
            // この呼び出し対応
            name.pointerUpSelectedCallBack = this._editor.OnPointerUpContentItemFromSetting;
            name.itemId = (int)SettingId.RoomName; // 設定するメニュー項目の領域ID
            this._grid.AddGridItem(0, vi++, name);
        }

        private void createWindowButtons()
        {
            this._window.CreateButtons(1);

            const float button_height = 152.0f;
            this._window.SetButtonSize(0, button_height);
            this._window.SetButtonPosition(0, 128.0f); // MessageBoxPosY = 128.0f、同じにしておくか

            // 一つ目のボタンは、「もどる」ボタン
            this._window.SetButton(0, LegacyUIMenuWindow.ButtonType.Normal, this._message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));

            this._window.SetEnableControl(true); // default

            // Installed after the constructor's null assignment, so this is the handler in effect
            // once construction ends.
            this._onPointerUpHandler = this._editor.OnPointerUpFromSetting;
        }

        public override void Destroy()
        {
            // Destroys the list panel before the base object.
            this._grid.Destroy();

            base.Destroy();
        }

        public void Update()
        {
            this._grid.Update();

            // ハンドラが設定されていれば設定
            if (this._onPointerUpHandler != null)
            {
                // Checked every frame; the handler receives an Ok event with this window as
                // sender.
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

            this._window.SetEnableControl(b);
            this._grid.SetEnableControl(b);
        }

        // UI操作
        public void ApplyToUI(RoomingEditData detail, MasterDatas masterDatas)
        {
            // 表示を更新
            List<LegacyUIRoomingViewItem> items = this._grid.GetItems();

            // 部屋Ｌｖ
            HousingNpcuiChoiceData[] choices = masterDatas.masterHousingNpcuiGradeData.records;
            // Binary search needs the grade records ordered by their key. A miss returns null, and
            // the grade name is then left empty.
            HousingNpcuiChoiceData choice = MasterHelper.BinarySearch<HousingNpcuiChoiceData>((int)detail.Grade, choices);
            string gradeText = choice != null ? choice.itemName : string.Empty;
            // Rows are read by SettingId index, relying on the order used in prepareContents.
            LegacyUIRoomingViewItemMisc.ContentItem itemR = items[(int)SettingId.RoomGrade] as LegacyUIRoomingViewItemMisc.ContentItem;
            itemR.SetName(gradeText);

            // 部屋名
            LegacyUIRoomingViewItemMisc.ContentItem itemN = items[(int)SettingId.RoomName] as LegacyUIRoomingViewItemMisc.ContentItem;
            itemN.SetName(detail.Name);

            // ＢＧＭ、対応していない
            if (!_disable_bgm_selection)
            {
                // BGM text is looked up only when the BGM flag is cleared; a null choice gives
                // empty text.
                choice = RoomingUtility.BgmIdToChoiceData(detail.BgmId, masterDatas);
                string bgmText = choice != null ? choice.itemName : string.Empty;
                LegacyUIRoomingViewItemMisc.ContentItem itemB = items[(int)SettingId.RoomBgm] as LegacyUIRoomingViewItemMisc.ContentItem;
                itemB.SetName(bgmText);
            }
        }
    }
}
