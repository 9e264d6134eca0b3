/*
 * Shows a slide-in window with a scrollable 4 by 4 grid of room icons, one cell per floor and room
 * number, with the top floor first. SetRoomsData turns the room list into 16 grid entries and
 * initialises the scroll list. As the list's table-view listener, this class then supplies each
 * icon's title in UpdateItem. It is not a MonoBehaviour, so its owner must call Update to drive
 * scrolling; the animation object calls UpdateLoopAnimation because the constructor registers this
 * class as the loop object.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro {

	/// <summary>
	/// この部屋重ねUIの"Rooming"(ぜんぶ ルームビュー)の呼称については、
	/// LegacyHousingRoomingHelperファイルの先頭に記載。様々な呼称が混在していますが
	/// 同義です
	/// </summary>
	public class LegacyUIHousingRoomArrangementMenu : IUIAnimationLoop, LegacyUITableViewListener
	{
		private const float  Width  = 544f;
		private const float  Height = 576f;

		/// <summary>
		/// The viewport shows exactly four 90-unit cells on each axis.
		/// </summary>
		private const int ScrollAreaWidth  = 4 * 90;
		private const int ScrollAreaHeight = 4 * 90;
		private const int RowViewCount     = 4;
		private const int ColumnViewCount  = 4;


		private const int  ItemWidth  = 90;
		private const int  ItemHeight = 90;
		/// <summary>
		/// Icons are created 96 units square, while the list is given 90-unit cells.
		/// </summary>
		private const int  ItemViewWidth  = 96;
		private const int  ItemViewHeight = 96;

		private LegacyUIAnimationObjectNew animationObject;
		private LegacyUIMenuWindow window;

		private LegacyUIFreeScrollListBase<RoomingEditData, LegacyUIRoomingViewItemMisc.LayoutIcon> scrollArea;
		private FieldMessageResource messageResource;


		public LegacyUIHousingRoomArrangementMenu(UICanvas uiCanvas, FieldMessageResource inMessageResource, LegacyUICreator uiCreator)
		{
			this.messageResource = inMessageResource;

			animationObject = new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform, "RoomArrangement");
			animationObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft);
			animationObject.SetAnchor(RectTransformAnchor.MiddleLeft);
			animationObject.SetActive(false);
			animationObject.SetLoopObject(this);

			RectTransform transform = animationObject.GetTransform();

			window = new LegacyUIMenuWindow(transform, uiCreator);
			window.SetTitle(messageResource.housingNpcuiMessage.GetMessage(2));

			scrollArea = new LegacyUIFreeScrollListBase<RoomingEditData, LegacyUIRoomingViewItemMisc.LayoutIcon>(transform, "ScrollArea");
			scrollArea.CreateScrollAreaObject(ItemWidth, ItemHeight, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator);

			// Creates 25 icons, although SetRoomsData builds a 16-cell grid.
			CreateMenuItems(5*5, uiCreator);
			SetSize(Width, Height);
		}

		public void Destroy()
		{
			if (animationObject != null) {
				animationObject.Destroy();
				animationObject = null;
			}
		}
		

		// ボタンのデータを作成する
		private void CreateMenuItems(int itemNum, LegacyUICreator uiCreator)
		{
			scrollArea.CreateMenuItems(itemNum);

			RectTransform content = scrollArea.GetContentRectTransform();

			LegacyUIRoomingViewItemMisc.LayoutIcon first = null;
			for (int i = 0; i < itemNum; ++i) {
				LegacyUIRoomingViewItemMisc.LayoutIcon item;
				if (first == null) {
					first = item = new LegacyUIRoomingViewItemMisc.LayoutIcon(content, ItemViewWidth, ItemViewHeight, uiCreator);
				} else {
					item = new LegacyUIRoomingViewItemMisc.LayoutIcon(first, content);	// firstからRectTransformをコピーする
				}
				scrollArea.AddScrollItem(item);
			}
		}
				
		/// <summary>初期データセット。Mypageから受け取ったルームデータを並び変えて、RoomusDataに格納する</summary>
		public void SetRoomsData(HousingEditRoomParameter[] editRooms)
		{
			// mypageからの部屋データを、ルームビュー表示用に並び変える
			SortHelper.Sort(editRooms, 0, editRooms.Length, CompareHousingEditRoomParameterDescFloor);	// 階の昇順にソートし、末尾（最上階）から参照する
			scrollArea.ClearData();
			int columnTotal = 4;	// 4 × 4
			int rowTotal    = 4;
			int editRoomsIndex = editRooms.Length - 1;
			// One shared dummy, with floor and number 0, fills every slot that has no room;
			// UpdateItem shows an empty title for it.
			RoomingEditData dummy = new RoomingEditData(0, 0);
			for (int floor = rowTotal; floor >= 1; floor--)	// 最上階から下階へ
			{
				for (int number = 1; number <= columnTotal; number++)
				{
					// The cursor advances only when the next sorted room matches the current slot.
					// An empty room list therefore fills all 16 slots with the dummy, and an entry
					// that matches no slot leaves every later slot as the dummy.
					if (editRoomsIndex < 0)
					{
						scrollArea.AddData(dummy);
					}
					else
					{
						HousingEditRoomParameter editRoom = editRooms[editRoomsIndex];
						if ((editRoom.Floor != floor) || (editRoom.Number != number))
						{
							scrollArea.AddData(dummy);
						}
						else
						{
							RoomingEditData room = new RoomingEditData(floor, number);
							room.UniqueRoomId = editRoom.RoomId;
							room.Name = editRoom.RoomName;
							room.Grade = editRoom.RoomGrade;
							room.Entrance = editRoom.EntranceRoom;
							room.BgmId = editRoom.BgmId;
							room.Score = editRoom.RoomPoint;
							room.EnterFlag = editRoom.EnterFlag;
							room.RoomParam.WallTypeId =		editRoom.WallTypeId;
							room.RoomParam.FloorTypeId =	editRoom.FloorTypeId;
							room.RoomParam.CeilingTypeId =	editRoom.CeilingTypeId;
							room.RoomParam.LandscapeTypeId =editRoom.LandscapeTypeId;
							scrollArea.AddData(room);
							editRoomsIndex--;
						}
					}
				}
			}

			// 4F-1Fのみ表示する
			scrollArea.InitList(columnTotal, rowTotal, scrollArea.GetDataCount());

			// With 4 rows and 4 visible rows this is 90 × 0 = 0, the top of the list.
			float posY = ItemHeight * (rowTotal - RowViewCount);
			scrollArea.SetScrollPosition(0, posY);

		}

		/// <summary>
		/// Packs the floor into the high 16 bits and the inverted number into the low bits, so
		/// floors compare first and higher numbers sort earlier within a floor. Example: floor 2
		/// room 1 gives 0x2FFFE and floor 2 room 3 gives 0x2FFFC, so room 3 precedes room 1.
		/// </summary>
		private static int CompareHousingEditRoomParameterDescFloor(HousingEditRoomParameter l, HousingEditRoomParameter r)
		{
			int lFloorNumber = (l.Floor << 16) | (0xffff - l.Number);
			int rFloorNumber = (r.Floor << 16) | (0xffff - r.Number);

			return lFloorNumber - rFloorNumber;
		}

		public void SetSize(float width, float height)
		{
			animationObject.SetSize(width, height);
			window.SetSize(width, height);

			scrollArea.SetScrollAreaAndScrollbarSize(ScrollAreaWidth, ScrollAreaHeight);
		}
		
		public void SetPosition(float x, float y)
		{
			animationObject.SetPosition(x, y);
		}

		// タッチ入力がノードを切り替えた後に行われるので、ここで切り替えられるようにする
		public void Update()
		{
			scrollArea.Update();
		}

		public void SetActive(bool b)
		{
			animationObject.SetActive(b);
		}
		
		public bool IsActive()
		{
			return animationObject.IsActive();
		}

		public void SetEnableControl(bool b)
		{
			// The window, the table-view hit area and the ScrollRect are switched together; the
			// open and close animations call this with true and false.
			window.SetEnableControl(b);
			scrollArea.SetEnableControlTableView(b);
			scrollArea.SetScrollAreaEnabled(b);
		}
		
		// --------------------------------------------------------------------------------
		// LegacyUITableViewListener

		public void OnPointerDown(PointerEventData e, int viewIndex)
		{
		}
		
		public void OnPointerUp(PointerEventData e, int viewIndex)
		{
			for (int i = 0, end = scrollArea.GetItemCount(); i < end; ++i)	
			{
				LegacyUIRoomingViewItemMisc.LayoutIcon thumnailData = scrollArea.GetItem(i);
				if (!thumnailData.IsActive()) {
					continue;
				}
				if (thumnailData.GetPushedFlag(e)) {
				}
			}
		}


		// dataIndexを元にUITableViewItemを更新する
		public void UpdateItem(int itemIndex, int dataIndex)
		{
			LegacyUIRoomingViewItemMisc.LayoutIcon thumnailData = scrollArea.GetItem(itemIndex);
			RoomingEditData data = scrollArea.GetData(dataIndex);

			string text = string.Empty;
			// Dummy slots (floor or number 0) keep the empty title, which also replaces any text
			// left on a recycled icon. Real rooms get a message chosen by grade, plus a second
			// line when the room is the entrance.
			if (data.Floor > 0 && data.Number > 0)
			{
				text = messageResource.housingNpcuiMessage.GetMessage(2102 + (int)data.Grade);
				if (data.Entrance)
				{
					text += "\n" + messageResource.housingNpcuiMessage.GetMessage(3005);
				}
			}

			thumnailData.SetTitle(text);

		}

		// アニメーション
		public void StartOpenAnimation()
		{
			animationObject.StartOpenAnimation();
			SetEnableControl(true);
		}
		
		public void StartCloseAnimation()
		{
			animationObject.StartCloseAnimation();
			SetEnableControl(false);

		}

		public void UpdateLoopAnimation(float t)
		{
			// Called back by the animation object registered in the constructor; forwards the time
			// value to the scroll list.
			scrollArea.UpdateLoopAnimation(t);
		}

	}
}
