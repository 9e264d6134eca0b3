/*
 * Wraps one LegacyUISortFilterPopup that serves as the guild battle ranking filter dialog, and
 * also decides which ranking rows a chosen filter hides. Most instance methods pass straight
 * through to the popup. CreateGroupBattleRankingFilterText fills the popup with two tagged
 * entries. The static IsSkipFilter then checks rows against the entries returned by GetFilterData.
 */
namespace Briletro
{
    public class LegacyUISortFilterGroupBattleRanking
    {
        // メンバ変数 ======================================
        FieldMessageResource _message;
        LegacyUISortFilterPopup _popup;
        /// <summary>
        /// Records which item set has been built into the popup. It starts as None, so the first
        /// call to CreateGroupBattleRankingFilterText builds the items.
        /// </summary>
        SortFilterType _sortFilterType = SortFilterType.None;
        // メソッド定義 ==========================================
        #region LegacyUISortFilterGroupBattleRanking
        public LegacyUISortFilterGroupBattleRanking(SortFilterTypeCategory type, UICanvas uiCanvas, FieldMessageResource message, LegacyUICreator uiCreator)
        {
            _message = message;

            _popup = new LegacyUISortFilterPopup(type, uiCanvas, message, uiCreator);
        }

        /// <summary>
        /// After this runs, _popup is null, and Update, Open and the other wrappers dereference it
        /// without a check, so they must not be called again.
        /// </summary>
        public void Destroy()
        {
            if (_popup != null)
            {
                _popup.Destroy();
                _popup = null;
            }

            _message = null;
        }

        public void Update()
        {
            _popup.Update();
        }

        // ポップアップウインドウが押されたのか判定
        public LegacyUIPopupWindow.PushedButtonType GetPushedButtonType()
        {
            return _popup.GetPushedButtonType();
        }

        public void Open()
        {
            _popup.UpdateItemList();
            _popup.StartOpenAnimation();
        }

        public void Close()
        {
            _popup.StartCloseAnimation();
        }

        public bool IsActive()
        {
            return _popup.IsActive();
        }

        public void SetEnableControl(bool b)
        {
            _popup.SetEnabled(b);
        }

        // アニメーションの状態に関わらず前回選択したソートやフィルターの状態に戻す
        public void RestoreSelectedIndex()
        {
            _popup.RestoreSelectedIndex();
        }

        public SortFilterTypeData[] GetFilterData()
        {
            return _popup.GetSelectDataArray();
        }

        public void SetFilterData(SortFilterTypeData[] list)
        {
            _popup.SetSelectList(list);
        }

        // ギルド対戦ランキングの絞り込み項目を作成
        public void CreateGroupBattleRankingFilterText()
        {
            // Repeat calls return here, so the title and entries are added to the popup only once.
            if (_sortFilterType == SortFilterType.GroupFilter) return;

            _sortFilterType = SortFilterType.GroupFilter;

            _popup.InitSortFilter(_message.fieldMessage.GetMessage(603));

            // The entries added after the select-all and deselect-all controls carry tags 0 and 1,
            // the same values IsSkipFilter compares with each selected entry's type.
            _popup.AddAllSelectAndAllDeselect();

            // ギルド
            _popup.AddSortFilter(0, _message.groupBattleMessage.GetMessage(205), true);

            // プレイヤー
            _popup.AddSortFilter(1, _message.groupBattleMessage.GetMessage(206));
        }

        // スキップするか
        public static bool IsSkipFilter(GroupBattleRankingData data, SortFilterTypeData[] filterList)
        {
            // 全チェック時はスキップ
            if (filterList.Length == 2)
            {
                // Any two-entry list counts as both options selected and keeps every row, without
                // checking which types it holds.
                return false;
            }

            bool skip = false;

            // The first matching entry decides the result. With a list holding only type 0, a row
            // with IsPlayerGroup false is skipped and a row with IsPlayerGroup true is kept.
            foreach (var sortFilter in filterList)
            {
                // ギルドを表示しない場合
                if (sortFilter.type == 0)
                {
                    if (!data.IsPlayerGroup)
                    {
                        skip = true;
                        break;
                    }
                }
                // プレイヤーを表示しない場合
                else if (sortFilter.type == 1)
                {
                    // A type 1 entry works the other way round and skips rows whose IsPlayerGroup
                    // is true.
                    if (data.IsPlayerGroup)
                    {
                        skip = true;
                        break;
                    }
                }
            }

            // An empty list, or entries with types other than 0 and 1, leave skip false, so the
            // row is kept.
            return skip;
        }

        private enum SortFilterType
        {
            None = 0,
            GroupFilter,
        }
        #endregion
    }
}
