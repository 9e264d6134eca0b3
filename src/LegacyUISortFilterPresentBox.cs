namespace Briletro
{
	/// <summary>
	/// Sort popup for the present box: by time received, id or rarity, either way.
	/// </summary>
	public class LegacyUISortFilterPresentBox
	{
		private FieldMessageResource _message;
		private LegacyUISortFilterPopup _popup;
		private int _createdText;

		public LegacyUISortFilterPresentBox(SortFilterTypeCategory type, UICanvas uiCanvas, FieldMessageResource message, LegacyUICreator uiCreator)
		{
			_message = message;
			_popup = new LegacyUISortFilterPopup(type, uiCanvas, message, uiCreator);
		}

		public void Destroy()
		{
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
			_popup.UpdateItemList();
			_popup.StartOpenAnimation();
		}

		public void Close()
		{
			_popup.StartCloseAnimation();
		}

		public int GetSelectedType() { return _popup.GetSelectedType(); }
		public void SetSelectedIndexByTag(int tag) { _popup.SetSelectedIndexByTag(tag); }

		public void CreatePresentBoxSortText()
		{
			if (_createdText != 0) return;
			_createdText = 1;
			_popup.InitSortFilter(_message.fieldMessage.GetMessage(601));
			Message msg = _message.fieldMessage;
			// 新しい順 / 古い順
			_popup.AddSortFilter((int)PresentBoxSortType.ObtainedTimeDesc, msg.GetMessage(5801));
			_popup.AddSortFilter((int)PresentBoxSortType.ObtainedTimeAsc, msg.GetMessage(5802));
			_popup.AddSortFilter((int)PresentBoxSortType.IdAsc, msg.GetMessage(5811));
			_popup.AddSortFilter((int)PresentBoxSortType.IdDesc, msg.GetMessage(5812));
			_popup.AddSortFilter((int)PresentBoxSortType.RareRankAsc, msg.GetMessage(5813));
			_popup.AddSortFilter((int)PresentBoxSortType.RareRankDesc, msg.GetMessage(5814));
		}
	}
}
