/*
 * Holds the ride menu's screen parts and creates them in two stages. Init makes the two lists and
 * the information window, then lays them out. The OK popup, the No/Yes popup and the trade window
 * are made on first request and reused on later requests. Destroy tears down whatever exists and
 * nulls each field, so calling it more than once does nothing extra. Enable changes reach only the
 * three panels made by Init.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// ライドメニューの画面部品をまとめて持つ (ライド一覧、スキン一覧、情報ウィンドウ、確認ポップアップ、支払い確認)
	/// </summary>
	public class UIRideMenu
	{
		/// <summary>
		/// The data lists are created with the object, while the panels wait for Init.
		/// </summary>
		public UIRideDataList rideDataList = new UIRideDataList();
		public UIRideSkinDataList rideSkinDataList = new UIRideSkinDataList();
		public UIRideListMenu uiRideList;
		public UIRideSkinListMenu uiRideSkinList;
		public UIRideInformation uiRideInfo;
		public UIPopupWindow uiPopupOk;
		public UIPopupWindow uiPopupNoYes;
		public UIFieldTrade uiTrade;

		private UICanvas _uiCanvas;
		private RideMenuContext _context;
		private LegacyUICreator _uiCreator;

		public UIRideMenu(UICanvas uiCanvas, RideMenuContext context, LegacyUICreator uiCreator)
		{
			_uiCanvas = uiCanvas;
			_context = context;
			_uiCreator = uiCreator;
		}

		public void Init()
		{
			uiRideList = new UIRideListMenu(_uiCanvas, _context, _uiCreator);
			uiRideSkinList = new UIRideSkinListMenu(_uiCanvas, _context, _uiCreator);
			// 情報ウィンドウの経験値バーなどは中段のキャンバスに置く
			uiRideInfo = new UIRideInformation(_uiCanvas, UICanvasManager.getInstance().getCanvas(15), _context, _uiCreator);
			// LocateObjects reads all three panels, so it has to run after they exist, as it does
			// here.
			LocateObjects();
		}

		public void Destroy()
		{
			if (uiRideList != null) { uiRideList.Destroy(); uiRideList = null; }
			if (uiRideSkinList != null) { uiRideSkinList.Destroy(); uiRideSkinList = null; }
			if (uiRideInfo != null) { uiRideInfo.Destroy(); uiRideInfo = null; }
			if (uiPopupOk != null) { uiPopupOk.setDestroyImmediately(); uiPopupOk = null; }
			if (uiPopupNoYes != null) { uiPopupNoYes.setDestroyImmediately(); uiPopupNoYes = null; }
			if (uiTrade != null) { uiTrade.setDestroyImmediately(); uiTrade = null; }
		}

		public void CreatePopupOk(string title, string message)
		{
			// On later calls the same window is reused: its title and text are replaced, its
			// position is reset, and resume shows it again.
			if (uiPopupOk == null)
			{
				uiPopupOk = UIPopupWindow.createNewPopupWindowWithOK(UICanvasManager.getInstance().getCanvas(UICanvas.Name._019_MessageAndPopup), title, message, _context.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
				uiPopupOk.setEnableAlertBack(true);
				UIGlobal.uiManager.instantiateAndAdd(uiPopupOk);
			}
			else
			{
				uiPopupOk.setTitle(title);
				uiPopupOk.setText(message);
				uiPopupOk.setDefaultPosition();
				uiPopupOk.resume();
			}
		}

		public void CreatePopupNoYes(string title, string message)
		{
			if (uiPopupNoYes == null)
			{
				uiPopupNoYes = UIPopupWindow.createNewPopupWindowWithNoYes(UICanvasManager.getInstance().getCanvas(UICanvas.Name._019_MessageAndPopup), title, message, _context.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_CANCEL), _context.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_ENTER));
				uiPopupNoYes.setEnableAlertBack(true);
				UIGlobal.uiManager.instantiateAndAdd(uiPopupNoYes);
			}
			else
			{
				uiPopupNoYes.setTitle(title);
				uiPopupNoYes.setText(message);
				uiPopupNoYes.setDefaultPosition();
				uiPopupNoYes.resume();
			}
		}

		/// <summary>支払い確認のウィンドウ。中身は呼び出し側が setTradeData で入れる</summary>
		public void CreateTrade()
		{
			if (uiTrade == null)
			{
				uiTrade = new UIFieldTrade(UICanvasManager.getInstance().getCanvas((int)UICanvasManager.CANVAS.FIELD_TRADE), _context.messageResource, _context.masterDatas);
				uiTrade.setEnableAlertBack(true);
				UIGlobal.uiManager.instantiateAndAdd(uiTrade);
			}
			else
			{
				// The trade window is reused as it is, without resetting its position.
				uiTrade.resume();
			}
		}

		/// <summary>サイドパネルのボタンの操作可否 (押せないボタンは表示も変わる)</summary>
		public void SetEnableControlSidePanelWithColor(bool b)
		{
			_context.fieldContext.uiField.uiImproveSidePanel.SetEnableControl(b);
		}

		public void TotalizedEnableStatedChanged(bool b)
		{
			// The popups and the trade window are not included.
			if (uiRideList != null) uiRideList.TotalizedEnableStatedChanged(b);
			if (uiRideSkinList != null) uiRideSkinList.TotalizedEnableStatedChanged(b);
			if (uiRideInfo != null) uiRideInfo.TotalizedEnableStatedChanged(b);
		}

		/// <summary>一覧は左、情報ウィンドウは右に、画面の下端に合わせて置く</summary>
		public void LocateObjects()
		{
			float left = _uiCanvas.getCoords().getLeftX();
			float right = _uiCanvas.getCoords().getRightX();
			float bottom = _uiCanvas.getCoords().getBottomY();
			const float listWidth = 552f;
			const float listHeight = 636f;
			// Both lists share one spot, with its centre 160 + 276 to the right of the canvas's
			// left edge. If left is -640, listX is -204; listY is bottom + 318 - 2.
			float listX = left + 160f + listWidth * 0.5f;
			float listY = bottom + listHeight * 0.5f - 2f;
			uiRideList.SetPosition(listX, listY);
			uiRideSkinList.SetPosition(listX, listY);
			Vector2 infoSize = uiRideInfo.GetSize();
			// Half the window's size is subtracted, so its right edge meets the canvas's right
			// edge and its bottom edge sits 80 above the canvas's bottom.
			uiRideInfo.SetPosition(right - infoSize.x * 0.5f, bottom + infoSize.y * 0.5f + 80f);
		}
	}
}
