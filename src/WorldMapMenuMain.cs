// Stands in for the missing world map scene. Warp: lists this map's warp destinations with their fares and returns the one picked (refused when the gold is short). Default: shows the places visited (asked of the server) and, with a goal map, offers navigation to it
using System.Collections.Generic;

namespace Briletro
{
	public class WorldMapMenuMain : IScene
	{
		/// <summary>
		/// Negative tags cannot clash with the warp commands, whose tags are _warpList indexes from
		/// 0 up.
		/// </summary>
		private const int TagClose = -2;
		private const int TagNavigation = -3;

		private bool _bootSystemMenu;
		private WorldMapType _type;
		private FieldContext _fieldContext;
		private MapManager _mapManager;
		private int _goalMapId;
		private MasterDatas _masterDatas;
		private UserData _userData;
		private FieldMessageResource _message;

		private UIPopupWindow _popup;
		private UIPopupWindow _alert;
		private List<WarpData> _warpList = new List<WarpData>();
		private WarpData _result;
		private bool _navigation;
		private bool _finished;

		public void Start(bool bootSystemMenu, WorldMapType type, FieldMain field, FieldContext fieldContext, MapManager mapManager, int goalMapId, MasterDatas masterDatas, SaveData saveData, UserData userData, LegacyUICreator uiCreator)
		{
			_bootSystemMenu = bootSystemMenu;
			_type = type;
			_fieldContext = fieldContext;
			_mapManager = mapManager;
			_goalMapId = goalMapId;
			_masterDatas = masterDatas;
			_userData = userData;
			_message = fieldContext.messageResource;

			if (_type == WorldMapType.Warp) {
				// 現在のマップ以外へのワープ先
				List<WarpData> list = masterDatas.masterWarpData.GetListByWarpId(mapManager.mapId);
				if (list != null) {
					for (int i = 0; i < list.Count; i++) {
						// Warps whose MapPosData is missing, or which lead to the current map, are
						// left out, so CreateList can use pos without a check.
						MapPosData pos = masterDatas.masterMapPosData.GetById(list[i].warpMapPosId);
						if (pos != null && pos.warpMapId != mapManager.mapId) _warpList.Add(list[i]);
					}
				}
			}
			else {
				// 訪れたマップの一覧は届いたら本文に出す
				fieldContext.sendBuffer.SendTraveledWorldMapListReq();
			}
			// The popup is built at once for both types. In Default mode its body starts empty and
			// is filled when the visited-map list arrives.
			CreateList();
		}

		public void OnRecvTraveledWorldMapListEvent(TraveledWorldMapListEvent packet)
		{
			// A list that arrives after the popup is gone, or that has no ids, is ignored.
			if (_popup == null || packet.TraveledMapIds == null) {
				return;
			}
			string text = string.Empty;
			for (int i = 0; i < packet.TraveledMapIds.Length; i++) {
				// One place name per line, including a trailing line break after the last.
				text += TextUtil.GetPlaceName(_masterDatas.masterMapData.GetById(packet.TraveledMapIds[i]), _message.placeNameMessage) + "\n";
			}
			_popup.setText(text);
		}

		private void CreateList()
		{
			_popup = UIPopupWindow.createNewPopupWindow(UIPopupWindow.POPUPWINDOW_TYPE.ONLINE_MESSAGE_AND_BUTTON);
			_popup.setColumnMax(1);
			_popup.setTitle(TextUtil.GetPlaceName(_mapManager.mapData, _message.placeNameMessage));
			_popup.setText(string.Empty);
			for (int i = 0; i < _warpList.Count; i++) {
				MapPosData pos = _masterDatas.masterMapPosData.GetById(_warpList[i].warpMapPosId);
				string name = TextUtil.GetPlaceName(_masterDatas.masterMapData.GetById(pos.warpMapId), _message.placeNameMessage);
				// The tag is the index in _warpList, which Update uses to find the warp again; a
				// fare of 300 shows as "name  300G".
				_popup.addCommand(name + "  " + _warpList[i].fare + "G", i);
			}
			// Navigation is offered only in Default mode with a goal, and a goal id of -1 means
			// there is none.
			if (_type == WorldMapType.Default && _goalMapId != -1) {
				MapData goal = _masterDatas.masterMapData.GetById(_goalMapId);
				_popup.addCommand(TextUtil.GetPlaceName(goal, _message.placeNameMessage), UIGlobal.BUTTON_YES_COLOR, TagNavigation);
			}
			_popup.addCommandWithSE(_message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_CLOSE), UIGlobal.BUTTON_NO_COLOR, TagClose, (int)SoundManager.SEIndex.SYSTEM_CANCEL);
			// The back key presses the last button, which is Close.
			_popup.setBackKeyLastButton();
			UIGlobal.uiManager.instantiateAndAdd(_popup);
		}

		public void Update()
		{
			// While the alert is up the popup is not read, and any answer closes only the alert,
			// leaving the popup open.
			if (_alert != null) {
				if (_alert.getResult() != UIPopupWindow.NONE) {
					_alert.setDestroyImmediately();
					_alert = null;
				}
				return;
			}
			if (_popup == null) {
				return;
			}
			int index = _popup.getResult();
			if (index == UIPopupWindow.NONE) {
				return;
			}
			int tag = _popup.getButton(index).buttonTag;
			if (tag == TagNavigation) {
				_navigation = true;
			}
			else if (tag >= 0) {
				WarpData warp = _warpList[tag];
				// 所持金が運賃に足りなければワープしない
				if (!_userData.inventory.gold.Check(warp.fare)) {
					// Shows a field message with the fare replaced in; the gold is only checked
					// here, never spent.
					_alert = UIPopupWindow.createNewPopupWindowWithOK(string.Empty, TextUtil.Replace(_message.fieldMessage.GetMessage(4801), warp.fare.ToString()), _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
					UIGlobal.uiManager.instantiateAndAdd(_alert);
					return;
				}
				_result = warp;
			}
			// Navigation, an affordable warp and Close all end the scene here.
			Destroy();
		}

		public bool IsFinished()
		{
			return _finished;
		}

		public void Destroy()
		{
			if (_alert != null) { _alert.setDestroyImmediately(); _alert = null; }
			if (_popup != null) { _popup.setDestroyImmediately(); _popup = null; }
			// サイドパネルから開いたときは押したときに止めたパネルを戻す
			_fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(true);
			// From here IsFinished is true, and the caller reads GetResult and
			// GetResultMapNavigation.
			_finished = true;
		}

		public bool IsBootSystemMenu()
		{
			return _bootSystemMenu;
		}

		// ワープ先 (選ばずに閉じたら null)
		public void GetResult(out WarpData result)
		{
			result = _result;
		}

		// 目的地へのナビ (自動走行) が選ばれたか
		public void GetResultMapNavigation(out bool pushedAutoRun)
		{
			pushedAutoRun = _navigation;
		}
	}
}
