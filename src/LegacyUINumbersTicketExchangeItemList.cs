/*
 * Shows a sliding window that lists Numbers tickets grouped by how many trailing digits match a
 * winning number, each row with an exchange button. SetNumbersList builds header and ticket rows
 * through GetNumbersTicketExchangeData and loads them into a reusable scroll list. The list calls
 * UpdateItem to draw each visible slot. A tap on an exchange button goes through OnPointerUp,
 * which saves the slot index. OnRecvGetRewardEvent later uses that index to mark the row
 * exchanged. StartOpenAnimation and StartCloseAnimation turn input on and off, so taps are ignored
 * while the window closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro
{
	/**
		カジノの「ナンバーズ交換」ウインドウクラス
	*/
	public class LegacyUINumbersTicketExchangeItemList : LegacyUITableViewListener
	{
		/// <summary>
		/// Window size is 552 x 636: eight 72-pixel rows plus 60. The 72 matches the row height
		/// passed to CreateScrollAreaObject.
		/// </summary>
		const int Width	= 512 + 40;
		const int	Height	= 72 * 8 + 60;
		const int ScrollAreaWidth	= 512;
		const int ScrollAreaHeight	= 448;

		/// <summary>
		/// Number of row slots built once and reused while scrolling. OnPointerUp scans exactly
		/// this many slots.
		/// </summary>
		const int ShowItemNum		= 8;

		FieldMessageResource	_message;
		
		LegacyUICreator				_uiCreator;
		UICanvas	_uiCanvas;
		LegacyUIAnimationObjectNew	_animationObject;
		LegacyUIMenuWindow			_window;
		CustomText						_exchangeExplanationText;
		LegacyUIListBase<UINumbersTicketExchangeItemData, LegacyUINumbersTicketExchangeItem>	_scrollArea;
		public delegate void PointerUpCallBack(byte []numbers, NumbersMatchDigitType digitType);
		public PointerUpCallBack onPointerUpCallBack;

		/// <summary>
		/// View slot index, not data index, of the last exchange button pressed.
		/// OnRecvGetRewardEvent reads it.
		/// </summary>
		int _selectItemIndex;

		int _heldTime;

		/// <summary>
		/// When true, UpdateItem hides every row's exchange button after drawing it.
		/// </summary>
		bool _isCheckNumbersMode;

		/// <summary>
		/// Gates OnPointerUp. It is set true on open and false on close.
		/// </summary>
		bool _enableControl = true;
		
		/**
			コンストラクタ
			@param	uiCanvas		親となるCanvas
			@param	uiCreator		uI生成クラス　
			@param	message			テキストデータ
		*/
		public LegacyUINumbersTicketExchangeItemList(UICanvas uiCanvas, LegacyUICreator uiCreator, FieldMessageResource message)
		{
			_uiCanvas		= uiCanvas;
			_uiCreator	= uiCreator;
			_message = message;
			// Every widget below is parented to this object's transform, so moving, animating or
			// destroying it affects the whole window. It starts inactive until the open animation
			// runs.
			_animationObject	= new LegacyUIAnimationObjectNew(_uiCanvas.canvasTransform, "TicketList");
			_animationObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft);
			_animationObject.SetAnchor(RectTransformAnchor.CenterMiddle);
			_animationObject.SetActive(false);
			_animationObject.SetSize(Width, Height);
			
			RectTransform	parent	= _animationObject.GetTransform();
			
			// ウインドウ		
			_window = new LegacyUIMenuWindow(parent, _uiCreator);
			_window.SetSize(Width, Height);
			
			_exchangeExplanationText = uiCreator.CreateText();
			_exchangeExplanationText.transform.SetParent(parent, false);
			_exchangeExplanationText.rectTransform.SetAnchor(RectTransformAnchor.Top);
			_exchangeExplanationText.alignment = TextAnchor.UpperCenter;
			_exchangeExplanationText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_exchangeExplanationText.SetFontSize(22);
			_exchangeExplanationText.SetPosition(0f,-69f);
			_exchangeExplanationText.text		= string.Empty;
			
			_scrollArea		= new LegacyUIListBase<UINumbersTicketExchangeItemData, LegacyUINumbersTicketExchangeItem>(parent, "ScrollArea");
			_scrollArea.CreateScrollAreaObject(LegacyUIScrollbar.ScrollDirection.Vertical, ScrollAreaWidth, 72, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator);
			// The callback and the slots must both exist before InitList, because InitList draws
			// the visible slots through UpdateItem.
			_scrollArea.updateItemCallBack = UpdateItem;
			_scrollArea.SetReuse(true);
			_scrollArea.SetPosition(0, -32);
			CreateMenuItems(ShowItemNum);
			_scrollArea.InitList();
		}
		
		public void Update()
		{
			_scrollArea.Update();
		}
		
		public void Destroy()
		{
			if (_animationObject != null)
			{
				_animationObject.Destroy();
				_animationObject = null;
			}
		}
		
		public void LocateObjects()
		{
			float	left	= _uiCanvas.getCoords().getLeftX();
			float	bottom	= _uiCanvas.getCoords().getBottomY ();
			if (Hardware.IsLandscape())
			{
				// Both orientations use the same offset from the canvas's bottom-left corner.
				_animationObject.SetPosition(left + 430f, bottom + 318f - 2f);	// Landscapeの場合は固定
			}
			else
			{
				_animationObject.SetPosition(left + 430f, bottom + 318f - 2f);	// Portraitの場合は固定
			}
		}
				
		/**
		* メニューアイテムの作成
		* @param num 作成する項目数
		*/
		private void CreateMenuItems(int num)
		{
			_scrollArea.CreateMenuItems(num);
			
			RectTransform parent = _scrollArea.GetContentRectTransform();
			
			for (int i = 0; i < num; ++i)
			{
				LegacyUINumbersTicketExchangeItem item;
				// Only slot 0 is built from scratch. Every later slot is a clone of slot 0's
				// GameObject, re-bound by Duplicate.
				if (i < 1) {
					item = new LegacyUINumbersTicketExchangeItem(parent); 	// 並べて配置する親を渡して自身を生成する
					item.CreateObjects(_uiCreator);
				}
				else {
					GameObject go = UnityEngine.GameObject.Instantiate(_scrollArea.GetItem(0).gameObject);
					item = new LegacyUINumbersTicketExchangeItem();
					item.Duplicate(parent,go);
				}

				_scrollArea.AddScrollItem(item);
			}
		}
		/**
			現在のリスト内のデータ数を取得
		*/
		public int GetNumbersCount()
		{
			return _scrollArea.GetDataCount();
		}

		public int GetHeldTime()
		{
			return _heldTime;
		}
		/**
		ナンバーズチケットのリストをセットし、リスト画面を表示するように指示を出す
		@param	numbersData	リスト
		*/
		public void SetNumbersList(CasinoNumbersParameter[] numbersData, int heldTimes, byte[] number)
		{
			// Rows are appended to the list's data. _heldTime and the title are not touched here;
			// SetHeldTime does that.
			UpdateItemData(numbersData, heldTimes, number);
			
			_scrollArea.InitList();
			
			_scrollArea.ShowEmptyText(_message.casinoMessage.GetMessage(CasinoMsgNo.NUMBERS_EXCHANGE_LIST_EMPTY), _uiCreator);
		}
		/**
		 交換説明のテキストを設定する
		 */
		public void SetExchangeExplanation(DateTime time, byte []numbers)
		{
			// With no winning number, it shows the empty-list text and leaves the explanation text
			// unchanged.
			if (numbers == null) {
				_scrollArea.ShowEmptyText(_message.casinoMessage.GetMessage(CasinoMsgNo.NUMBERS_EXCHANGE_LIST_EMPTY), _uiCreator);
				return ;
			}
			int year		= time.Year;
			int month		= time.Month;
			int day			= time.Day;
			int hour		= time.Hour;
			int minute		= time.Minute;
			string t = TextUtil.Replace(_message.casinoMessage.GetMessage(CasinoMsgNo.NUMBERS_SHOP_INFOMATION_DATE),
			                            TextUtil.GetTimeStringYMD(year, month, day),
			                            TextUtil.GetTimeStringHM(hour, minute));
			// Joins the first four digits with no separator, so {1,2,3,4} becomes "1234". The
			// array needs at least four entries.
			string n = numbers[0].ToString() + numbers[1].ToString() + numbers[2].ToString() + numbers[3].ToString();
			_exchangeExplanationText.text	= TextUtil.Replace(_message.casinoMessage.GetMessage(CasinoMsgNo.NUMBERS_WINNING_NUMBER_EXCHANGE_LIMIT),n, t);
		}

		public void SetHeldTime(int heldTimes)
		{
			// A held count of zero clears both the stored count and the window title.
			if (heldTimes != 0) {
				_heldTime = heldTimes;
				_window.SetTitle(TextUtil.Replace(_message.casinoMessage.GetMessage(CasinoMsgNo.NUMBERS_HELD_TIME_NAME),heldTimes.ToString()));
			} else {
				_heldTime = 0;
				_window.SetTitle(string.Empty);
			}
		}

		private void UpdateItemData(CasinoNumbersParameter[] numbersData, int heldTimes, byte []number)
		{
			List<UINumbersTicketExchangeItemData> list = GetNumbersTicketExchangeData(numbersData, heldTimes, number);
			for (int i = 0; i < list.Count; ++i)
			{
				_scrollArea.AddData(list[i]);
			}
		}
		
		/// <summary>
		/// Builds the display rows, best match first. Each pass takes a digit count from 4 down to
		/// 1 and compares that many trailing digits of every ticket with the winning number.
		/// Example: winning 1234 and ticket 9234. At 4 digits index 0 fails (9 vs 1). At 3 digits
		/// indices 3, 2 and 1 match, so the ticket lands under the 3-digit header. Then its last
		/// digit becomes 10, so the 2-digit pass fails at index 3. Leftover tickets go under one
		/// NotMatch header.
		/// </summary>
		List<UINumbersTicketExchangeItemData> GetNumbersTicketExchangeData(CasinoNumbersParameter[] numbersData, int heldTimes, byte []number)
		{
			List<UINumbersTicketExchangeItemData> list = new List<UINumbersTicketExchangeItemData>();

			// A null winning number gives an empty list, with no headers and no NotMatch group.
			if (number == null) {
				return list;
			}

			// 下位から一致する桁数ごとに分類する
			for (int digit = 4; 1 <= digit; digit--) {
				bool onceFlag = false;
				for (int j = 0; j < numbersData.Length; ++j) {
					bool bSemiFinal = true;
					for (int i = 0; i < digit; i++ ) {
						if (numbersData[j].number[(3 - i)] != number[3 - i]) {
							bSemiFinal = false;
							break;
						}
					}
					if (bSemiFinal) {
						if (!onceFlag) {
							// A header row is added once per digit group, just before its first
							// ticket. It carries all-zero digits and isHeader set.
							UINumbersTicketExchangeItemData prefix = new UINumbersTicketExchangeItemData();
							prefix.digitType = (NumbersMatchDigitType)digit;//桁数セット
							prefix.heldTimes = heldTimes;
							prefix.isHeader = true;
							prefix.number = new byte[4];
							list.Add(prefix);
						}
						UINumbersTicketExchangeItemData item = new UINumbersTicketExchangeItemData(numbersData[j]);
						item.digitType = (NumbersMatchDigitType)digit;	//桁数セット
						item.heldTimes = heldTimes;
						item.isHit = true;
							item.isHeader = false;
						list.Add(item);
						// Writes 10 into the caller's ticket array. This drops the ticket from the
						// lower-digit passes, and the NotMatch loop below looks for this marker.
						numbersData[j].number[3] = 10;// 配布済みの物は使わない
						onceFlag = true;
					}
				}
			}
			// no match
			bool onceFlag2 = false;
			for (int i = 0; i < numbersData.Length; ++i) {
				// Tickets whose last digit is not the marker 10 matched in no pass.
				if (numbersData[i].number[3] != 10) {
					if (!onceFlag2) {
						UINumbersTicketExchangeItemData prefix = new UINumbersTicketExchangeItemData();
						prefix.digitType = NumbersMatchDigitType.NotMatch;//桁数セット
						prefix.heldTimes = heldTimes;
						prefix.isHeader = true;
						prefix.number = new byte[4];
						list.Add(prefix);
						onceFlag2 = true;
					}
					UINumbersTicketExchangeItemData item = new UINumbersTicketExchangeItemData(numbersData[i]);
					item.digitType = NumbersMatchDigitType.NotMatch;//桁数セット
					item.heldTimes = heldTimes;
					item.isHit = false;
					item.isHeader = false;
					list.Add(item);
				}
			}
			return list;
		}
		
		public void UpdateItem(int showIndex, int allIndex)
		{
			// showIndex picks the reused on-screen slot and allIndex picks the data entry it now
			// shows.
			LegacyUINumbersTicketExchangeItem item		= _scrollArea.GetItem(showIndex);
			UINumbersTicketExchangeItemData data		= _scrollArea.GetData(allIndex);
			
			item.SetData(data, _message);
			if(_isCheckNumbersMode)
			{
				item.SetActiveForExchangeButton(false);
			}
		}
		
		public void OnPointerDown(PointerEventData e, int viewIndex)
		{
		}
		
		public void OnPointerUp(PointerEventData e, int viewIndex)
		{
			if (!_enableControl) {
				return;
			}
			      
			// Checks each visible slot for a pressed exchange button. Only the first hit is
			// handled.
			for (int i = 0; i < ShowItemNum; ++i)
			{
				LegacyUINumbersTicketExchangeItem item	= _scrollArea.GetItem(i);
				
				if (item.GetPushedButtonFlag(e))
				{
					// 交換ボタンが押された
					SoundManager.PlaySE(1004); 
					UINumbersTicketExchangeItemData data = item.data;                                     
					OnPointerUpCallBack(data.number, data.digitType);
					// Records the slot, not the data position, for OnRecvGetRewardEvent.
					_selectItemIndex = i;
					break;
				}
			}
		}
		private void OnPointerUpCallBack(byte []numbers, NumbersMatchDigitType digitType)
		{
      		// Nothing is forwarded if no listener is assigned.
      		if (onPointerUpCallBack != null)
      		{
        		onPointerUpCallBack(numbers, digitType); // コールバック
			}			
		}
		          
        public void	SetEnableControl(bool b)
		{
			_enableControl = b;		
			_scrollArea.SetEnableControl(_enableControl);
		}

		public void SetIsCheckNumbersMode(bool b)
		{
			_isCheckNumbersMode = b;
		}
	        
		public void StartOpenAnimation()
		{
			// Enabling control first lets taps through as soon as the window opens. Scroll is
			// reset to the top.
			SetEnableControl(true);
			_animationObject.StartOpenAnimation();
			_scrollArea.SetScrollPosition(0f, 0f);
		}
		
		public void StartCloseAnimation()
		{
			SetEnableControl(false);
			_animationObject.StartCloseAnimation();
		}
		
		public bool IsAnimation()
		{
			return _animationObject.IsAnimation();	
		}

		/**
		 サーバとのデータの通信が終わった
		*/
		public void OnRecvGetRewardEvent(CasinoNumbersEvent packet)
		{
			// On any result other than Success, the row is left as it was.
			if(packet.Result != CasinoNumbersResult.Success)
			{
				return;
			}

			// Marks the data held by the slot saved in OnPointerUp, then redraws that slot so it
			// shows the exchanged state.
			LegacyUINumbersTicketExchangeItem item = _scrollArea.GetItem(_selectItemIndex);
			item.data.isExchange = true;
			item.SetData(item.data, _message);
		}
	}
}
