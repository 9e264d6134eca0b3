/*
 * Lists the extra settings a housing object offers, adjust and fall, in a window that uses the
 * Zoom animation and has a single close button. CreateList builds at most two data entries from
 * the object's option flags and hands them to a recycled list of ten setting rows, and UpdateItem
 * binds each row to an entry. A pointer-up on the list is reported through the pointerUpSelected
 * callback, and SetFallOffFlag lets the caller push a changed fall flag back into the data and the
 * visible row.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;

namespace Briletro
{
		/// <summary>
		/// One entry of the settings list; fallOffFlag is taken from the caller for Fall entries
		/// and stays false for Adjust.
		/// </summary>
		public class UIHousingBlockSettingData
		{
				public enum SettingType
				{
						None,
                Adjust,
						Fall,
				};

				public int allIndex;
				public SettingType settingType;
				public string title;
				public string explanation;
				public bool fallOffFlag;
		}

		public class LegacyUIHousingBlockSettingMenu : LegacyUIAnimationObject,LegacyUITableViewListener
		{
				/// <summary>
				/// Applied through SetSize at the end of the constructor, which also sizes the
				/// inner window.
				/// </summary>
				private const int WindowWidth = 552;
				private const int WindowHeight = 636;

				const int ScrollAreaWidth = 512;
				private const int ScrollAreaHeight = 500;
				private const float ScrollContentWidth = 500;
				private const float ScrollContentHeight = 1000;
				const int WindowButtonMax = 1;
				const int WindowButtonClose = 0;

				/// <summary>
				/// Receives the setting type that a list row reports on pointer-up.
				/// </summary>
				public  delegate void OnPointerUpSelectedCallBack (UIHousingBlockSettingData.SettingType settingType);

				private LegacyUIMenuWindow _window;
				private HousingGeneralParameter _housingContext;
				private LegacyUIListBase<UIHousingBlockSettingData, LegacyUIHousingSettingItem> _scrollArea;

				public OnPointerUpSelectedCallBack pointerUpSelected;

		private Message _message;


		public LegacyUIHousingBlockSettingMenu (UICanvas uiCanvas, HousingGeneralParameter context, LegacyUICreator uiCreator, FieldMessageResource message) : base (uiCanvas.canvasTransform, "BlockSettingMenu")
				{
			// Every title and label in this menu is looked up from this message set by id.
			_message = message.housingNpcuiMessage;
				_housingContext = context;
				SetAnimationType (AnimationType.Zoom);

				_window = new LegacyUIMenuWindow (_rectTransform, uiCreator);
		_window.SetTitle (_message.GetMessage (10043));

				_scrollArea = new LegacyUIListBase<UIHousingBlockSettingData, LegacyUIHousingSettingItem> (_window.GetRectTransform (), "ScrollArea");
				_scrollArea.CreateScrollAreaObject (ScrollAreaWidth, 136, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator);
				_scrollArea.updateItemCallBack = UpdateItem;

				CreateItems (10, uiCreator);

				CreateWidnowButtons ();

				SetSize (WindowWidth, WindowHeight);

				LocateObjects ();
		}

		private void CreateWidnowButtons ()
		{
		_window.CreateButtons (WindowButtonMax);//windowの下のボタン
		_window.SetButton (WindowButtonClose, LegacyUIMenuWindow.ButtonType.Cancel, _message.GetMessage (10045));
				_window.SetButtonSize (WindowButtonClose, 152);
				_window.SetButtonPosition (WindowButtonClose, -170);
		}

		private void CreateItems (int num, LegacyUICreator uiCreator)
		{
				_scrollArea.CreateMenuItems (num);
				RectTransform parent = _scrollArea.GetContentRectTransform ();
				for (int i = 0; i < num; ++i) {
						LegacyUIHousingSettingItem item;
						// The first row builds its objects; the rest clone its GameObject and
						// rebind through Duplicate.
						if (i < 1) {
								item = new LegacyUIHousingSettingItem (parent, _housingContext.fieldContext.messageResource);
								item.CreateObjects (uiCreator);
						} else {
								GameObject res = UnityEngine.Object.Instantiate(_scrollArea.GetItem(0).gameObject);
								item = new LegacyUIHousingSettingItem (_housingContext.fieldContext.messageResource);
								item.Duplicate (parent, res);
						}
						_scrollArea.AddScrollItem (item);
				}
		}

		public override void Destroy ()
		{
				base.Destroy ();
		}

	public void Update ()
	{
				_scrollArea.Update ();
	}

		private void LocateObjects ()
		{
		}

		public override void SetSize (float width, float height)
		{
				base.SetSize (width, height);
				_window.SetSize (width, height);
		}

    /// <summary>
    /// Clears the previous entries, then adds Adjust before Fall. allIndex counts only the entries
    /// actually added, so an object with only FallEnabled gets its Fall entry at index 0. The
    /// empty-list text is passed on every call, whatever the count.
    /// </summary>
    public void CreateList(HousingObjectData master, bool fall_off_flag, LegacyUICreator uiCreator)
    {
        _scrollArea.ClearData();

        int currentIndex = 0;
			if (master.HasOptionFlag (HousingObjectFlag.AdjustEnabled)) 
      {
            UIHousingBlockSettingData addAdjust = new UIHousingBlockSettingData ();
            addAdjust.allIndex = currentIndex++;
					addAdjust.settingType = UIHousingBlockSettingData.SettingType.Adjust;
		addAdjust.title = _message.GetMessage (10046);
		addAdjust.explanation = _message.GetMessage (10047);
            addAdjust.fallOffFlag = false;
            _scrollArea.AddData (addAdjust);
        }

			if (master.HasOptionFlag (HousingObjectFlag.FallEnabled)) 
      {
            UIHousingBlockSettingData addFall = new UIHousingBlockSettingData ();
            addFall.allIndex = currentIndex++;
					addFall.settingType = UIHousingBlockSettingData.SettingType.Fall;
		addFall.title = _message.GetMessage (10054);
		addFall.explanation = _message.GetMessage (10055);
            addFall.fallOffFlag = fall_off_flag;
            _scrollArea.AddData (addFall);
        }

        _scrollArea.InitList ();

		_scrollArea.ShowEmptyText (_message.GetMessage (10044), uiCreator);
    }

		public bool GetPushedClose ()
		{
				return _window.GetButton (WindowButtonClose).GetPushedFlag ();
		}

		/// <summary>
		/// startIndex selects the row view and allIndex the entry it shows.
		/// </summary>
		public void UpdateItem (int startIndex, int allIndex)
		{
				LegacyUIHousingSettingItem item = _scrollArea.GetItem (startIndex);
				UIHousingBlockSettingData data = _scrollArea.GetData (allIndex);
				item.SetData (data);
		}

		public void OnPointerDown (PointerEventData e, int viewIndex)
		{

		}

		/// <summary>
		/// The viewIndex argument is unused; every active row is asked for its pushed type, and
		/// each result is passed to pointerUpSelected when a callback is set.
		/// </summary>
		public void OnPointerUp (PointerEventData e, int viewIndex)
		{
				for (int i = 0; i < _scrollArea.GetItemCount(); i++) { 
						LegacyUIHousingSettingItem item = _scrollArea.GetItem (i);
						if (!item.IsActive ()) {          
								continue;
						}
						UIHousingBlockSettingData.SettingType settingType = item.GetPushedButtonType (e);	
						if (pointerUpSelected != null) {
								pointerUpSelected (settingType);
						}
				}
		}

		/// <summary>
		/// Updates the first Fall entry in the data, then refreshes each visible row whose entry is
		/// Fall, so the change shows without rebuilding the list.
		/// </summary>
		public void SetFallOffFlag (bool b)
		{
				for (int i = 0; i < _scrollArea.GetDataCount (); i++) { 
						UIHousingBlockSettingData data = _scrollArea.GetData (i);
						if (data.settingType == UIHousingBlockSettingData.SettingType.Fall) {
								data.fallOffFlag = b;
								break;
						}
				}

		for (int viewIndex = 0; viewIndex < _scrollArea.GetItemCount(); ++viewIndex)
        {
       		LegacyUIHousingSettingItem item = _scrollArea.GetItem(viewIndex);
					if (!item.IsActive())
          {
            	continue;
        	}

					// Each row's startIndex is used as the data index to find the entry it shows.
					UIHousingBlockSettingData data = _scrollArea.GetData(item.startIndex);
					if (data.settingType != UIHousingBlockSettingData.SettingType.Fall)
          {
						continue;
          }

					item.SetData(data);
		   }
		}
	}
}
