/*
 * Wraps one LegacyUISortFilterPopup as a single-choice sort menu for the guild finder list. Tags
 * are read and set through GetSelectedType and SetSelectedIndexByTag. CreateSortText builds the
 * two entries once, and the other methods pass through to the popup.
 */
namespace Briletro
{
    internal class LegacyUISortFilterGroupFinder
    {
        private FieldMessageResource messageResource;

        private LegacyUISortFilterPopup uiPopup;

        /// <summary>
        /// Stays None until CreateSortText first runs, then stays GroupFinderList so the entries
        /// are never added twice.
        /// </summary>
        private LegacyUISortFilterGroupFinder.SortFilterType sortFilterType = LegacyUISortFilterGroupFinder.SortFilterType.None;

        public LegacyUISortFilterGroupFinder(SortFilterTypeCategory type, UICanvas uiCanvas, FieldMessageResource inMessageResource, LegacyUICreator uiCreator)
        {
            this.messageResource = inMessageResource;
            this.uiPopup = new LegacyUISortFilterPopup(type, uiCanvas, inMessageResource, uiCreator);
        }

        /// <summary>
        /// After this, uiPopup is null, and every other wrapper dereferences it without a check.
        /// </summary>
        public void Destroy()
        {
            if (this.uiPopup != null)
            {
                this.uiPopup.Destroy();
                this.uiPopup = null;
            }
            this.messageResource = null;
        }

        public void Update()
        {
            this.uiPopup.Update();
        }

        public LegacyUIPopupWindow.PushedButtonType GetPushedButtonType()
        {
            return this.uiPopup.GetPushedButtonType();
        }

        public void Open()
        {
            // The item list is refreshed before the open animation starts.
            this.uiPopup.UpdateItemList();
            this.uiPopup.StartOpenAnimation();
        }

        public void Close()
        {
            this.uiPopup.StartCloseAnimation();
        }

        public bool IsActive()
        {
            return this.uiPopup.IsActive();
        }

        public void SetEnableControl(bool b)
        {
            this.uiPopup.SetEnabled(b);
        }

        // 前回の状態に戻す
        public void RestoreSelectedIndex()
        {
            this.uiPopup.RestoreSelectedIndex();
        }

        // Tagを取得する
        public int GetSelectedType()
        {
            // Returns the tag given to AddSortFilter (0 or 1 from CreateSortText), not the entry's
            // position.
            return this.uiPopup.GetSelectedType();
        }

        // TagのIndexを指定して状態を変更する
        public void SetSelectedIndexByTag(int tag)
        {
            this.uiPopup.SetSelectedIndexByTag(tag);
        }

        public void CreateSortText()
        {
            if (this.sortFilterType == LegacyUISortFilterGroupFinder.SortFilterType.GroupFinderList)
            {
                return;
            }
            this.sortFilterType = LegacyUISortFilterGroupFinder.SortFilterType.GroupFinderList;
            this.uiPopup.InitSortFilter(this.messageResource.fieldMessage.GetMessage(601));
            // Tag 0 uses groupFinderMenuMessage 602 and tag 1 uses 601. The popup title comes from
            // fieldMessage 601, a different resource.
            this.uiPopup.AddSortFilter(0, this.messageResource.groupFinderMenuMessage.GetMessage(602));
            this.uiPopup.AddSortFilter(1, this.messageResource.groupFinderMenuMessage.GetMessage(601));
        }

        private enum SortFilterType
        {
            None,
            GroupFinderList
        }
    }
}
