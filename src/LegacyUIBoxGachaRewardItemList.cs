/*
 * Window that lists box gacha rewards in a scrolling table and offers a reset button. The
 * constructor builds the frame, explanation text, scroll area, eight reusable rows and the button,
 * then places the scroll arrows and scrollbar. UpdateItemList flattens the three reward sections
 * into one data list, putting a synthetic header entry before each non-empty section, and rebuilds
 * the view. UpdateItem then binds a row object to an entry by index. Update polls the reset button
 * every frame and raises pointerUpResetCallBack. The requested enable state is kept separately so
 * an outer enable signal cannot override it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro {
	public class LegacyUIBoxGachaRewardItemList : LegacyUIListBase <UIBoxGachaRewardItemData, LegacyUIBoxGachaRewardItem>
	, LegacyUITableViewListener {
		private const int Width = 552;
		private const int Height = 636;
		private const int ScrollAreaWidth = LegacyUIBoxGachaRewardItem.Width;
		/// <summary>
		/// Visible scroll height is 56 * 8 = 448.
		/// </summary>
		private const int ScrollAreaHeight = 56 * 8;

		private const int ButtonIndexReset = 0;
		/// <summary>
		/// Used as the button count, so the window gets exactly the one reset button.
		/// </summary>
		private const int ButtonIndexMax = 1;

		public delegate void OnPointerUpResetCallBack ();
		/// <summary>
		/// Null by default; Update checks before calling.
		/// </summary>
		public OnPointerUpResetCallBack pointerUpResetCallBack = null;

		private FieldMessageResource _message;

		private LegacyUICreator _uiCreator;
		private LegacyUIMenuWindow _window;
		private CustomText _boxGachaRewardExplanationText;

		/// <summary>
		/// Last state requested through SetEnableControl; TotalizedEnableStatedChanged can only
		/// enable up to this.
		/// </summary>
		private bool _enableControl = true;

		public LegacyUIBoxGachaRewardItemList (UICanvas uiCanvas, FieldMessageResource message, LegacyUICreator uiCreator)
		: base (uiCanvas.canvasTransform, string.Empty) {
			_message = message;
			_uiCreator = uiCreator;

			this.SetAnchor (RectTransformAnchor.Zero);

			this._window = new LegacyUIMenuWindow (_rectTransform, uiCreator);

			this._boxGachaRewardExplanationText = uiCreator.CreateText ();
			this._boxGachaRewardExplanationText.transform.SetParent (_rectTransform, false);
			this._boxGachaRewardExplanationText.rectTransform.SetAnchor (RectTransformAnchor.Top);
			this._boxGachaRewardExplanationText.alignment = TextAnchor.UpperCenter;
			this._boxGachaRewardExplanationText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			this._boxGachaRewardExplanationText.SetFontSize (22);
			this._boxGachaRewardExplanationText.SetPosition (0, -69);

			// Each entry is ScrollAreaWidth × row Height (512 × 72), and the view is 512 × 448.
			CreateScrollAreaObject
				(ScrollAreaWidth,
					LegacyUIBoxGachaRewardItem.Height,
					ScrollAreaWidth,
					ScrollAreaHeight,
					this,
					uiCreator);
			_scrollArea.SetPosition (0, -32);

			// Eight row objects are built and reused for all entries, however long the data list
			// is.
			CreateMenuItems (8);
			CreateButtons ();

			// Sized before LocateObjects, which reads the scrollbar's size to place it.
			_scrollbar.SetSize (8, ScrollAreaHeight);

			SetSize (Width, Height);

			SetAnimationType (AnimationType.Left);

			// Runs last because it reads the scroll area's final position and size.
			LocateObjects ();
		}

		public override void Update () {
			base.Update ();
			// Each frame that the button reports pushed invokes the callback, if one is set.
			if (_window.GetButton (ButtonIndexReset).GetPushedFlag () != false) {
				if (pointerUpResetCallBack != null) {
					pointerUpResetCallBack ();
				}
			}
		}

		/// <summary>
		/// Section order is always Complete, Reset, Normal, and empty sections get no header. For
		/// example, 2 complete, 0 reset and 3 normal records give 7 entries: header, 2 records,
		/// header, 3 records.
		/// </summary>
		public void UpdateItemList (UIBoxGachaRewardItemDataList list) {
			_dataList.Clear ();

			if (list.completeRecords.Count > 0) {
				var headerData = new UIBoxGachaRewardItemData ();
				headerData.buyLimit = list.completeBuyLimit;
				headerData.buyLimitRemain = list.completeBuyLimitRemain;
				headerData.rewardType = UIBoxGachaRewardItemData.RewardType.Complete;
				headerData.rewardItemType = UIBoxGachaRewardItemData.RewardItemType.None;
				_dataList.Add(headerData);
				for (int i = 0, count = list.completeRecords.Count; i < count; ++i) {
					_dataList.Add(list.completeRecords[i]);
				}
			}
			if (list.resetRecords.Count > 0) {
				var headerData = new UIBoxGachaRewardItemData ();
				headerData.buyLimit = list.resetBuyLimit;
				headerData.buyLimitRemain = list.resetBuyLimitRemain;
				headerData.rewardType = UIBoxGachaRewardItemData.RewardType.Reset;
				headerData.rewardItemType = UIBoxGachaRewardItemData.RewardItemType.None;
				_dataList.Add(headerData);
				for (int i = 0, count = list.resetRecords.Count; i < count; ++i) {
					_dataList.Add(list.resetRecords[i]);
				}
			}
			if (list.normalRecords.Count > 0) {
				var headerData = new UIBoxGachaRewardItemData ();
				headerData.buyLimit = list.normalBuyLimit;
				headerData.buyLimitRemain = list.normalBuyLimitRemain;
				headerData.rewardType = UIBoxGachaRewardItemData.RewardType.Normal;
				headerData.rewardItemType = UIBoxGachaRewardItemData.RewardItemType.None;
				_dataList.Add(headerData);
				for (int i = 0, count = list.normalRecords.Count; i < count; ++i) {
					_dataList.Add(list.normalRecords[i]);
				}
			}

			CreateList ();
			{
				// The count shown in the window excludes header entries; in that example it is 5.
				var count = list.completeRecords.Count + list.resetRecords.Count + list.normalRecords.Count;
				_window.SetCount (count.ToString ());
			}
		}

		public void SetActiveResetButton (bool b) {
			_window.GetButton (ButtonIndexReset).SetActive (b);
		}

		/// <summary>
		/// Besides reserving the enable state, the button's look switches between Selected and
		/// Invalid.
		/// </summary>
		public void SetResetButtonEnabled (bool b) {
			_window.GetButton (ButtonIndexReset).SetEnableControlReserve (b);
			if (b == true) {
				_window.SetButtonType (ButtonIndexReset, LegacyUIMenuWindow.ButtonType.Selected);
			}
			else {
				_window.SetButtonType (ButtonIndexReset, LegacyUIMenuWindow.ButtonType.Invalid);
			}
		}

		public void SetTitle (string title) {
			_window.SetTitle (title);
		}

		public void SetExplanation (string explanation) {
			_boxGachaRewardExplanationText.text = explanation;
		}

		public override void SetSize (float width, float height) {
			_rectTransform.sizeDelta = new Vector2 (width, height);
			_window.SetSize (width, height);
		}

		public override void SetEnableControl (bool b) {
			_enableControl = b;
			base.SetEnableControl (b);
			_window.SetEnableControl (b);
		}

		/// <summary>
		/// A false signal always disables. A true signal enables only if SetEnableControl last
		/// asked for true, so SetEnableControl(false) followed by true here stays disabled;
		/// _enableControl itself is not changed.
		/// </summary>
		public void TotalizedEnableStatedChanged (bool enable) {
			if (enable == true) {
				enable = _enableControl;
			}
			base.SetEnableControl (enable);
			_window.SetEnableControl (enable);
		}

		/// <summary>
		/// startIndex picks the reused row object and allIndex picks the entry in the flattened
		/// data list.
		/// </summary>
		public override void UpdateItem (int startIndex, int allIndex) {
			var item = _itemList [startIndex];
			var data = _dataList [allIndex];

			item.SetData (data, _message);
		}

		/// <summary>
		/// Listener members with empty bodies; pointer presses on rows do nothing.
		/// </summary>
		public void OnPointerDown (PointerEventData e, int viewIndex) {
		}

		public void OnPointerUp (PointerEventData e, int viewIndex) {
		}

		/// <summary>
		/// The first row is built from nothing and the rest are clones of its game object, adopted
		/// through Duplicate, which finds their children by index.
		/// </summary>
		public override void CreateMenuItems (int num) {
			base.CreateMenuItems (num);

			var contentParent = _scrollArea.GetContentRectTransform ();
			for (int i = 0; i < num; ++i) {
				LegacyUIBoxGachaRewardItem rewardItem;
				if (i <= 0) {
					rewardItem = new LegacyUIBoxGachaRewardItem (contentParent);
					rewardItem.CreateObjects (_uiCreator);
				}
				else {
					var res = GameObject.Instantiate (_itemList [0].gameObject);
					rewardItem = new LegacyUIBoxGachaRewardItem ();
					rewardItem.Duplicate (contentParent, res);
				}
				_scrollArea.AddItem (rewardItem);
				_itemList.Add (rewardItem);
			}
		}

		/// <summary>
		/// Arrows sit just above and below the scroll area at y ± (area height / 2 + arrow height /
		/// 2). The scrollbar sits to its right by the two half widths plus 8 / 4 = 2 (integer
		/// division).
		/// </summary>
		protected override void LocateObjects () {
			_scrollArrow [0].SetPosition (_scrollArea.GetPosition ().x, _scrollArea.GetPosition ().y + _scrollArea.GetSize ().y / 2 + _scrollArrow [0].GetSize ().y / 2);
			_scrollArrow [1].SetPosition (_scrollArea.GetPosition ().x, _scrollArea.GetPosition ().y - (_scrollArea.GetSize ().y / 2 + _scrollArrow [1].GetSize ().y / 2));

			_scrollbar.SetPosition (_scrollArea.GetPosition ().x + (_scrollArea.GetSize ().x / 2 + _scrollbar.GetSize ().x / 2 + 8 / 4), _scrollArea.GetPosition ().y);
		}

		/// <summary>
		/// Creates the single reset button and sets its label, size 152 and position 160.
		/// </summary>
		private void CreateButtons () {
			_window.CreateButtons (ButtonIndexMax);
			_window.SetButton (ButtonIndexReset, LegacyUIMenuWindow.ButtonType.Normal, _message.boxGachaMenuMessage.GetMessage(BoxGachaMenuMsgNo.BOX_GACHA_MENU_MSG_LINEUP_RESET));
			_window.SetButtonSize (ButtonIndexReset, 152);
			_window.SetButtonPosition (ButtonIndexReset, 160);
		}

		/// <summary>
		/// Reinitialises the list from _dataList, with the empty-lineup message available when no
		/// entries exist.
		/// </summary>
		private void CreateList () {
			InitList ();
			this.ShowEmptyText (_message.boxGachaMenuMessage.GetMessage(BoxGachaMenuMsgNo.BOX_GACHA_MENU_MSG_LINEUP_CURRENT_LINEUP_EMPTY), _uiCreator);
		}
	}
}
