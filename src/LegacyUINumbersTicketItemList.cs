/*
 * Shows a sliding window that lists Numbers tickets, one row per ticket with its digits and held
 * count. A period message sits above the list. The list uses the same reusable-slot scroll area as
 * the exchange window. SetNumbersList or AddNumbersData append data, and InitList redraws the
 * slots through UpdateItem. The window only displays rows: both pointer handlers do nothing. Its
 * title is set once in the constructor.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro
{
	/**
		カジノの「ナンバーズチケット一覧」ウインドウクラス
	*/
	public class LegacyUINumbersTicketItemList : LegacyUITableViewListener
	{
		/// <summary>
		/// Height 636 is eight 72-pixel rows plus 60, the same size as the exchange window.
		/// </summary>
		const int Width = (512 + 40);				// = 552 window size
		const int	Height	= 636;		// window size	
		
		const int ScrollAreaWidth	= 512;	
		const int ScrollAreaHeight	= 448;

		FieldMessageResource		_message;
		LegacyUICreator				_uiCreator;
		UICanvas	_uiCanvas;
		LegacyUIAnimationObjectNew	_animationObject;
		LegacyUIMenuWindow			_window;
		CustomText						_exchangeExplanationText;
		LegacyUIListBase<UINumbersTicketItemData, LegacyUINumbersTicketItem>	_scrollArea;
		/// <summary>
		/// Held count from the last SetNumbersList. AddNumbersData does not change it.
		/// </summary>
		int								_heldTime;
		
		// ------------------------------------------
		// public
		// ------------------------------------------
		/**
			コンストラクタ
			@param	uiCanvas		親となるCanvas
			@param	uiCreator		uI生成クラス
		*/
		public LegacyUINumbersTicketItemList(UICanvas uiCanvas, LegacyUICreator uiCreator, FieldMessageResource message)
		{
			_uiCanvas		= uiCanvas;
			_uiCreator	= uiCreator;
			_message		= message;
			_animationObject	= new LegacyUIAnimationObjectNew(_uiCanvas.canvasTransform, "TicketList");
			_animationObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft);
			_animationObject.SetAnchor(RectTransformAnchor.CenterMiddle);
			_animationObject.SetActive(false);
			_animationObject.SetSize(Width, Height);
			
			RectTransform	parent	= _animationObject.GetTransform();
			
			// ウインドウ		
			_window = new LegacyUIMenuWindow(parent, _uiCreator);
			// The title is fixed here, unlike the exchange window, which sets it per held count.
			_window.SetTitle(_message.casinoMessage.GetMessage(CasinoMsgNo.NUMBERS_TICKET_LIST_WINDOW_NAME));
			_window.SetSize(Width, Height);
			// ウインドウ
						_exchangeExplanationText = uiCreator.CreateText();
			_exchangeExplanationText.transform.SetParent(parent, false);
			_exchangeExplanationText.rectTransform.SetAnchor(RectTransformAnchor.Top);
			_exchangeExplanationText.alignment = TextAnchor.UpperCenter;
			_exchangeExplanationText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_exchangeExplanationText.SetFontSize(22);
			_exchangeExplanationText.SetPosition(0f,-69f);
			_exchangeExplanationText.text		= string.Empty;

			//リストエリア生成	
			_scrollArea		= new LegacyUIListBase<UINumbersTicketItemData, LegacyUINumbersTicketItem>(parent, "ScrollArea");
			
			// Rows are 72 high in a 512 x 448 viewport. The slots are created next and drawn by
			// InitList.
			_scrollArea.CreateScrollAreaObject(LegacyUIScrollbar.ScrollDirection.Vertical, ScrollAreaWidth, 72, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator);
			_scrollArea.updateItemCallBack	= UpdateItem;
			_scrollArea.SetReuse(true);
			_scrollArea.SetPosition(0, -32);

			// Eight reused slots. Scrolling rebinds them to other data through UpdateItem rather
			// than creating more.
			CreateMenuItems(8);
			_scrollArea.InitList();
		}

		/*
		 更新処理
		 */
		public void Update()
		{
			_scrollArea.Update();
		}
		
		/**
			破棄する
		 */
		public void Destroy()
		{
			if (_animationObject != null)
			{
				_animationObject.Destroy();
				_animationObject = null;
			}
		}
		
		/**
		 座標を配置する
		 */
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
				
		// ------------------------------------------
		// Private
		// ------------------------------------------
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
				LegacyUINumbersTicketItem item;
				// Slot 0 is built from scratch. Every later slot clones slot 0's GameObject and
				// re-binds its children.
				if (i < 1) {
					item = new LegacyUINumbersTicketItem(parent); 	// 並べて配置する親を渡して自身を生成する
					item.CreateObjects(_uiCreator);
				}
				else {
					GameObject go = UnityEngine.GameObject.Instantiate(_scrollArea.GetItem(0).gameObject);
					item = new LegacyUINumbersTicketItem();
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
		 交換説明のテキストを設定する
		 */
		public void SetExchangeExplanation(DateTime time)
		{
			int year		= time.Year;
			int month		= time.Month;
			int day			= time.Day;
			int hour		= time.Hour;
			int minute		= time.Minute;
			string t = TextUtil.Replace(_message.casinoMessage.GetMessage(CasinoMsgNo.NUMBERS_SHOP_INFOMATION_DATE),
			                            TextUtil.GetTimeStringYMD(year, month, day),
			                            TextUtil.GetTimeStringHM(hour, minute));
			// Inserts the formatted date and time into the list-period message.
			_exchangeExplanationText.text	= TextUtil.Replace(_message.casinoMessage.GetMessage(CasinoMsgNo.NUMBERS_TICLET_LIST_PERIOD),t);
		}
				/**
		 ナンバーズチケットのリストをセットし、リスト画面を表示するように指示を出す
		 @param	numbersData	リスト
		 */
		public void SetNumbersList(CasinoNumbersParameter[] numbersData, int heldTimes)
		{
			// Stored before appending, so GetHeldTime matches the rows just added.
			_heldTime = heldTimes;
			UpdateItemData(numbersData,heldTimes);
			
			_scrollArea.InitList();
		}
		/**
		 アイテム一件追加する
		 */
		public void AddNumbersData(CasinoNumbersParameter numbersData, int heldTimes)
		{
			// Appends one row with its own held count. InitList then redraws the slots, and the
			// empty text is refreshed.
			UINumbersTicketItemData data = new UINumbersTicketItemData(numbersData);
			data.heldTimes = heldTimes;
			_scrollArea.AddData(data);
			
			_scrollArea.InitList();
			_scrollArea.ShowEmptyText(_message.casinoMessage.GetMessage(CasinoMsgNo.NUMBERS_EXCHANGE_LIST_EMPTY), _uiCreator);
		}

		/*
		 データを更新する
		 */
		
		private void UpdateItemData(CasinoNumbersParameter[] numbersData, int heldTimes)
		{
			// Appends one row per ticket, in array order, with the same held count on each. An
			// empty array appends nothing.
			for (int i = 0; i < numbersData.Length; ++i)
			{
				UINumbersTicketItemData data = new UINumbersTicketItemData(numbersData[i]);
				data.heldTimes = heldTimes;
				_scrollArea.AddData(data);
			}
			_scrollArea.ShowEmptyText(_message.casinoMessage.GetMessage(CasinoMsgNo.NUMBERS_EXCHANGE_LIST_EMPTY), _uiCreator);
		}
		/*
		 UIアイテムを更新する
		 */
		public void UpdateItem(int showIndex, int allIndex)
		{
			// showIndex is the on-screen slot, and allIndex is the data entry scrolled into it.
			LegacyUINumbersTicketItem item		= _scrollArea.GetItem(showIndex);
			UINumbersTicketItemData data		= _scrollArea.GetData(allIndex);
			
			item.SetData(data, _message);
		}
		
		public void OnPointerDown(PointerEventData e, int viewIndex)
		{
		}
		/**
		 ポインタUp系イベント
		 */
		public void OnPointerUp(PointerEventData e, int viewIndex)
		{
		}
		/**
		オープンアニメーションを開始する
		 */
		public void StartOpenAnimation()
		{
			_animationObject.StartOpenAnimation();
			// Each opening scrolls back to the top.
			_scrollArea.SetScrollPosition(0f, 0f);
		}
		
		/*
		 クローズアニメーションを開始する
		 */
		public void StartCloseAnimation()
		{
			_animationObject.StartCloseAnimation();
		}

		/*
		 アニメーション中かどうか
		 */
		public bool IsAnimation()
		{
			return _animationObject.IsAnimation();	
		}

	}
}
