// What the port's sort/filter popups share: a LegacyUISortFilterPopup held, opened, closed and asked for its choice.
namespace Briletro
{
	/// <summary>
	/// Every member except Destroy forwards to the single popup made in the constructor, so Destroy
	/// must be the last call on an instance.
	/// </summary>
	public abstract class LegacyUISortFilterBase
	{
		/// <summary>
		/// Subclasses read their label text from this when they fill the popup; Destroy clears it.
		/// </summary>
		protected FieldMessageResource _message;
		protected LegacyUISortFilterPopup _popup;

		protected LegacyUISortFilterBase(SortFilterTypeCategory type, UICanvas uiCanvas, FieldMessageResource message, LegacyUICreator uiCreator)
		{
			_message = message;
			// This object owns the popup and releases it in Destroy.
			_popup = new LegacyUISortFilterPopup(type, uiCanvas, message, uiCreator);
		}

		public void Destroy()
		{
			// The field is nulled after the first release, so calling Destroy again does not touch
			// the popup.
			if (null != _popup)
			{
				_popup.Destroy();
				_popup = null;
			}
			_message = null;
		}

		public void Update() { _popup.Update(); }
		public LegacyUIPopupWindow.PushedButtonType GetPushedButtonType() { return _popup.GetPushedButtonType(); }
		public bool IsActive() { return _popup.IsActive(); }
		public void SetEnableControl(bool b) { _popup.SetEnabled(b); }
		public void RestoreSelectedIndex() { _popup.RestoreSelectedIndex(); }

		public void Open()
		{
			// The popup's list is refreshed before the open animation starts, so it opens with
			// current entries.
			_popup.UpdateItemList();
			_popup.StartOpenAnimation();
		}

		public void Close()
		{
			_popup.StartCloseAnimation();
		}

		public int GetSelectedType() { return _popup.GetSelectedType(); }
		public void SetSelectedIndexByTag(int tag) { _popup.SetSelectedIndexByTag(tag); }
		/// <summary>
		/// Subclasses' filter checks read this array, such as LegacyUISortFilterItem.IsSkipFilter.
		/// </summary>
		public SortFilterTypeData[] GetFilterData() { return _popup.GetSelectDataArray(); }
		public void SetFilterData(SortFilterTypeData[] list) { _popup.SetSelectList(list); }
	}
}
