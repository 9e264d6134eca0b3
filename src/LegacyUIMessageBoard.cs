/*
 * Keeps a capped, scrolling chat log. UIMessageBoardItemData holds one entry, and
 * LegacyUIMessageBoard owns a recycling list of 15 item views that show those entries. Init must
 * run first, because it creates the list that every other member uses. AddMessage resolves a
 * stamp, adds the sender id to the title, hard-wraps the text, appends the entry, and drops the
 * oldest entry once the cap is passed. CalculateList then stacks the entries vertically and sizes
 * the scroll content, and the list calls back into UpdateItem to bind a data entry to whichever
 * pooled view is showing it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Text;

namespace Briletro
{
	public class UIMessageBoardItemData
	{
		public enum SenderType
		{
			My,
			Other,
			System
		}

		public int allIndex;
		public long id;																		//紐付きで必要な識別番号
		public string message = "";															//メッセージ
		public float posX;																	//X座標
		public float posY;																	//Y座標
		public SenderType senderType;														//送付者種別
		public int senderId;																//送付者を指すID(親のところで使用できるものでなければいけない)
		public int stampId;
		public string stampName = string.Empty;
		/// <summary>
		/// Width of the widest wrapped line, in the units returned by CharCode.GetLengthByte;
		/// AddMessage sets it.
		/// </summary>
		public int messageCount;
		/// <summary>
		/// Number of lines after AddMessage wraps the text; CalculateList derives the row height
		/// from it.
		/// </summary>
		public int messageLineCount;
		public System.DateTime msgDate;														//会話日付
		public string title = "";															//タイトル
		/// <summary>
		/// Width of the title in CharCode units. A value above zero makes CalculateList reserve
		/// extra height and lets AddMessage append the sender id.
		/// </summary>
		public int titleCount;
		public int titleLineCount;
		/// <summary>
		/// メッセージ・掲示板とかその表示データコンストラクタ
		/// </summary>
		public UIMessageBoardItemData(long id, string message, System.DateTime msgDate, SenderType senderType)
		{
			this.id = id;
			this.message = message;
			this.msgDate = msgDate;
			this.senderType = senderType;
		}

		/// <summary>
		/// システム用の会話データコンストラクタ
		/// </summary>
		public UIMessageBoardItemData(int id,string text)
		{
			// senderId stays 0 here, so AddMessage never appends an id to this entry's title.
			this.id = id;
			this.message = text;
			this.senderType = UIMessageBoardItemData.SenderType.System;
		}

		/// <summary>
		/// マップやクエストの会話データコンストラクタ
		/// </summary>
		public UIMessageBoardItemData(string name,string text, System.DateTime msgDate,int senderId, SenderType senderType)
		{
			// id is left at 0, so CompareByIdAsc treats all entries built this way as equal.
			this.title = name;
			this.message = text;
			this.msgDate = msgDate;
			this.senderId = senderId;
			this.senderType = senderType;
		}

		public bool IsMy()
		{
			return senderType == SenderType.My;
		}
	}


	public class LegacyUIMessageBoard : LegacyUIObjectBase, LegacyUITableViewListener
	{
		
		private LegacyUICreator _uiCreator = null;
		private UIResourceManager _uiResourceManager = new UIResourceManager(20);
		
		private LegacyUIListBase<UIMessageBoardItemData, LegacyUIMessageBoardItem> _messageList;

		private const int Width = 448;
		private const int Height = 636;
		/// <summary>
		/// Cap that applies until Init replaces it with the caller's value.
		/// </summary>
		private const int ItemMaxDefault = 50;

		public const int ScrollAreaWidth = 448;
		public const int ScrollAreaHeight = 512;
		
		private bool _visibleName;
		private bool _visibleSystem;
		private bool _visibleTalkDate;
		private int _itemMax;
		
		public LegacyUIMessageBoard(RectTransform parent, LegacyUICreator uiCreator) : base(parent, "MessageBoard")
		{
			_uiCreator = uiCreator;

			_itemMax = ItemMaxDefault;
		}

		public void Init(bool visibleName, bool visibleSystem, bool visibleTalkDate, int itemMax)
		{
			// The flags are stored before CreateMenuItems runs, so each pooled view is configured
			// with them. _messageList is null until this method runs, so every other list call
			// depends on Init having run first.
			_visibleName = visibleName;
			_visibleSystem = visibleSystem;
			_visibleTalkDate = visibleTalkDate;
			_itemMax = itemMax;

			_messageList = new LegacyUIListBase<UIMessageBoardItemData, LegacyUIMessageBoardItem>(_rectTransform, "MessageTable");
			_messageList.CreateScrollAreaObject(360,40,Width, ScrollAreaHeight, this, _uiCreator);
			_messageList.updateItemCallBack = this.UpdateItem;
			_messageList.SetReuse(true);
			_messageList.SetReverseInitPosition(true);
			CreateMenuItems(15);
		}
		
		public override void Destroy()
		{
			base.Destroy();

			_messageList.Destroy();
			_uiResourceManager.deleteAll();
			_uiCreator = null;
		}
		
		public void Update()
		{
			_messageList.Update();
		}
		
		public int GetDataCount()
		{
			return _messageList.GetDataCount();
		}
		
		public UIMessageBoardItemData GetData(int index)
		{
			return _messageList.GetData(index);
		}
		
		public void ClearData()
		{
			_messageList.ClearData();
		}
		
		public void AddMessage(UIMessageBoardItemData data,MasterDatas masterDatas,SaveData saveData,UserData userData)
		{
			//スタンプのチェック
			StampData stampData = TextUtil.TextCommandAnalysisForStamp(data.message,masterDatas.masterStampData);
			
			int stampId = 0;
			string stampName = string.Empty;

			// A player's own message gets a stamp only if the user has unlocked that stamp;
			// messages from any other sender get it unconditionally. A stampId of 0 means no
			// stamp.
			if(stampData != null) {
				if(data.senderType == UIMessageBoardItemData.SenderType.My) {
					if(userData.usableStampData.IsStampUnlock(stampData)) {
						stampId = stampData.id;
						stampName = saveData.GetLanguagePath(stampData.fileName);
					}
				}
				else {
					stampId = stampData.id;
					stampName = saveData.GetLanguagePath(stampData.fileName);
				}
			}
			
			data.stampId = stampId;
			data.stampName = stampName;
			
			//タイトルの文字数を取得
			if(data.senderType == UIMessageBoardItemData.SenderType.Other) {
				data.titleCount = CharCode.GetStringLengthByte(data.title);
			}
			data.titleLineCount = 1;
			
			//送付者IDをタイトルに付加する
			if((data.senderId != 0) && (data.titleCount > 0)) {
				StringBuilder stb = new StringBuilder(data.title);
				string senderIdString = data.senderId.ToString();
				stb.Append(" : ");
				stb.Append(senderIdString);
				data.title = stb.ToString();
				data.titleCount = CharCode.GetStringLengthByte(data.title);
			}

			//会話の1行の最大文字数、超えたら改行する
			data.messageLineCount = 1;
			// A newline is inserted before any character that would push the current line past 30
			// units. If every character measured 2, a 40-character message splits into 15 + 15 +
			// 10 characters, giving messageLineCount 3 and messageCount 30.
			int maxMessageLength = 30;
			
			
			
			StringBuilder stb1 = new StringBuilder(data.message.Length);
			
			int total = 0;
			for(int i = 0; i < data.message.Length; i++) {
				char c = data.message[i];
				
				int size = CharCode.GetLengthByte(c);
				
				if((total + size) > maxMessageLength) {
					stb1.Append('\n');
					data.messageLineCount++;
					total = 0;
				}
				
				stb1.Append(c);
				total += size;
				if(data.messageCount < total) {
					data.messageCount = total;
				}
				
			}
			data.message = stb1.ToString();
			
			// Removes the oldest entry (index 0) when the new one pushes the count past _itemMax;
			// at most one entry is removed per call.
			_messageList.AddData(data);
			
			if(_messageList.GetDataCount() > _itemMax) {
				_messageList.RemoveData(0);
			}
		}
		
		public void CalculateList()
		{
			// Call this after adding or clearing data so that positions and content height match
			// the data. posY is the running bottom edge of the rows laid out so far.
			float posY = 0.0f;
			for(int i = 0;i < _messageList.GetDataCount();i++) {
				UIMessageBoardItemData data = _messageList.GetData(i);
				
				// halfH is half a row's height plus margins. A stamp row uses 75. A two-line text
				// row uses (2*22+18)/2 = 31. Both then add 8, and 12 more if there is a title. So
				// a titled two-line row gets halfH 51: its centre sits 51 below the previous
				// bottom, and the bottom advances by 102.
				float halfH = 0.0f;
				if(data.stampId != 0) {
					halfH = 50 + 25;
				}
				else {
					halfH = (data.messageLineCount * 22 + 18) * 0.5f;
				}
				
				halfH += (8.0f);
				
				if(data.titleCount > 0) {
					halfH += 12.0f;
				}
				
				data.posY = posY + halfH;
				
				if(data.posY + halfH > posY) {
					posY = data.posY + halfH;
				}
			}
			
			// The final bottom edge becomes the content height; the list is then rebuilt and
			// scrolled back to the origin.
			_messageList.SetContentSize(ScrollAreaWidth, posY);
			_messageList.InitListSpecify();
			_messageList.SetPosition(0.0f, 0.0f);
		}
		
		public void UpdateItem(int startIndex,int allIndex)
		{
			// startIndex picks a pooled view and allIndex picks the data entry. The list invokes
			// this method through the updateItemCallBack set in Init.
			LegacyUIMessageBoardItem item = _messageList.GetItem(startIndex);
			UIMessageBoardItemData itemData = _messageList.GetData(allIndex);
			item.SetItemData(itemData);
		}
		
		/// <summary>
		/// LegacyUITableViewListenerデリゲートメソッド: ダウン操作
		/// </summary>
		public void OnPointerDown(PointerEventData e, int viewIndex)
		{
		}

		/// <summary>
		/// LegacyUITableViewListenerデリゲートメソッド: アップ操作
		/// </summary>
		public void OnPointerUp(PointerEventData e, int viewIndex)
		{
		}

		/// <summary>
		/// 比較用関数
		/// </summary>
		public static int CompareByIdAsc(UIMessageBoardItemData lhs, UIMessageBoardItemData rhs)
		{
			// Orders entries by id, ascending. The signature matches
			// Comparison<UIMessageBoardItemData>, so it can be passed straight to a sort.
			if (lhs.id < rhs.id) {
				return -1;
			}
			else if (lhs.id > rhs.id) {
				return 1;
			}
			else {
				return 0;
			}
		}

		public void UpdateLoopAnimation(float t)
		{
			_messageList.UpdateLoopAnimation(t);
		}
		
		private void CreateMenuItems(int num)
		{
			_messageList.CreateMenuItems(num);
			
			//生成したアイテムはクローンで増やしていくと、早くなる
			
			RectTransform contentTransform = _messageList.GetContentRectTransform();
			// Only the first view is built from scratch with CreateObjects. Each later view clones
			// the first view's GameObject and wraps the clone via Duplicate, so index 0 must be
			// created before the loop reaches index 1.
			for(int i = 0; i < num; i++) {
				
				
				if(i < 1) {
					LegacyUIMessageBoardItem item = new LegacyUIMessageBoardItem(contentTransform, _uiResourceManager);
					item.SetVisibleName(_visibleName);
					item.SetVisibleDate(_visibleSystem);
					item.SetVisibleTalkDate(_visibleTalkDate);
					item.CreateObjects(_uiCreator);
					_messageList.AddScrollItem(item);
				}
				else {
					GameObject obj = GameObject.Instantiate(_messageList.GetItem(0).gameObject);
					LegacyUIMessageBoardItem item = new LegacyUIMessageBoardItem(_uiResourceManager);
					item.SetVisibleName(_visibleName);
					item.SetVisibleDate(_visibleSystem);
					item.SetVisibleTalkDate(_visibleTalkDate);
					item.Duplicate(contentTransform,obj);
					_messageList.AddScrollItem(item);
				}
			}
		}
	}
}
