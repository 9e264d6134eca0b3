/*
 * Asks the player to confirm setting a home point, sends the request, reports the server's answer
 * and, on success, stores the party leader's position as the respawn point. Update runs the
 * handler for the current state. Init shows a yes/no popup and moves to Select, and Select sends
 * the request on yes or goes to Release on no. WaitEvent then waits for the OK popup that
 * OnRecvSetHomePointEvent opens when the reply arrives. Release destroys both popups and reaches
 * Null, which IsFinished reports.
 */
using System;
using UnityEngine;

namespace Briletro
{
	public class SetHomePointMenu : IScene
	{
		private enum StateId // ステートID.
		{
			Null		= 0,					/* ステート無し */
			Init		= 1,					/* 初期化 */
			Select		= 2,					/* 選択 */
			WaitEvent	= 3,					/* 報告待ち */
			Release		= 4,					/* 解放 */
		};

		private StateId _state;                 // 現在のステート.
		private UIPopupWindow _arlertYesNo;     // 選択肢Yes-No
		private UIPopupWindow _arletYes;        // 選択肢Yes
		
		private FieldContext			_fieldContext;
		private MasterDatas				_masterDatas;
		private SaveData				_saveData;
		private CharacterManager		_characterManager;
		
		private FieldMessageResource	_message;
		
		private int _mapId;
		private int _homePointId;
		/// <summary>
		/// Set by OnRecvSetHomePointEvent and read in WaitEvent once the OK popup closes; it
		/// decides whether respawn data is written.
		/// </summary>
		private bool _homePointResult;

		public SetHomePointMenu ()
		{
		}
		
		public void Start(int MapId, int homePointId, FieldContext fieldContext, MasterDatas masterDatas, SaveData saveData, CharacterManager characterManager)
		{
			_message = fieldContext.messageResource;
			
			_mapId = MapId;
			_homePointId = homePointId;
			_fieldContext = fieldContext;
			_masterDatas = masterDatas;
			_saveData = saveData;
			_characterManager = characterManager;
			
			SetState(StateId.Init);
		}
		
		// 更新
		public void Update()
		{
			switch(_state) {
			case StateId.Init:
				Init();
				break;
			case StateId.Select:
				SelectInfo();
				break;
			case StateId.WaitEvent:
				WaitEvent();
				break;
			case StateId.Release:
				Release();
				break;
			}
		}
		
		// 終了通知取得
		public bool IsFinished()
		{
			return _state==StateId.Null;
		}
		
		// 破棄
		public void Destroy()
		{
			// Release also sets the state to Null, so after Destroy IsFinished returns true.
			Release();
		}
		
		/// <summary>
		/// Does not change the state; WaitEvent reacts once the OK popup opened here is closed with
		/// result 0.
		/// </summary>
		public void OnRecvSetHomePointEvent(SetHomePointEvent packet) {
			string message;
			_homePointResult = packet.result;
			if(packet.result)
			{
				message = _message.fieldMessage.GetMessage( 5303 );
			} else {
				message = _message.fieldMessage.GetMessage( 5304 );
			}
			
			ShowOKAlert(message);
		}
		
		// ステート設定
		private void SetState(StateId state)
		{
			// Only stores the state; each state's work is done by the handler Update calls for it.
			_state = state;
		}
		
		// 解放
		private void Release()
		{
			if(_arlertYesNo!=null) {
				_arlertYesNo.setDestroyImmediately();
				_arlertYesNo = null;
			}
			
			if(_arletYes!=null) {
				_arletYes.setDestroyImmediately();
				_arletYes = null;
			}
			
			SetState(StateId.Null);
		}
		
		private void Init()
		{
			ShowYesNoAlert();
			SetState(StateId.Select);
		}
		
		private void ShowYesNoAlert()
		{
			string topMessage = _message.fieldMessage.GetMessage(5301);
			string message = _message.fieldMessage.GetMessage(5302);
			
			// If the map id is not in the master data, the name stays empty and the message is
			// filled with an empty string.
			string mapName = string.Empty;
			MapData mapData = _masterDatas.masterMapData.GetById(_mapId);
			if(mapData != null)
			{
				mapName = TextUtil.GetPlaceName( mapData,_message.placeNameMessage );
			}
			
			// On reuse the popup is resumed, and its title and text are set again below, so a
			// reused popup shows the current map.
			if(_arlertYesNo==null) {
				_arlertYesNo=UIPopupWindow.createNewPopupWindowWithNoYes(topMessage, TextUtil.Replace(message, mapName),_message.commonMessage.GetMessage(103), _message.commonMessage.GetMessage(102));
				UIGlobal.uiManager.instantiateAndAdd(_arlertYesNo);
			}
			else {
				_arlertYesNo.resume();
			}
			
			_arlertYesNo.setTitle(topMessage);
			_arlertYesNo.setText(TextUtil.Replace(message, mapName));
			_arlertYesNo.setDefaultPosition();
			SetState(StateId.Select);
		}
		
		private void ShowOKAlert(string msg)
		{
			string topMessage = _message.fieldMessage.GetMessage(5301);
			
			if(_arletYes==null) {
				_arletYes=UIPopupWindow.createNewPopupWindowWithOK(topMessage, msg, _message.commonMessage.GetMessage(101));
				UIGlobal.uiManager.instantiateAndAdd(_arletYes);
			}
			else {
				_arletYes.resume();
			}
			
			_arletYes.setTitle(topMessage);
			_arletYes.setText(msg);
			_arletYes.setDefaultPosition();
		}
		
		private void SelectInfo()
		{
			// _arlertYesNo is created by Init before this state is entered. The result is read
			// only once the popup is no longer suspended: 1 sends the request, 0 releases, and any
			// other value keeps the state at Select.
			if(!_arlertYesNo.getSuspendFlag()) {
				int type=_arlertYesNo.getResult();
				
				if(type==1) {
					SendSetHomePoint();
					SetState(StateId.WaitEvent);
				}
				else if(type==0) {
					SetState(StateId.Release);
				}
			}
		}
		
		private void WaitEvent()
		{
			// The OK popup exists only after the server reply has been handled, so until then each
			// call does nothing.
			if(_arletYes != null) {
				if(!_arletYes.getSuspendFlag()) {
					int type = _arletYes.getResult();
					
					if(type==0) {
						// The respawn point is the leader's current position and facing, and it is
						// saved only when the server result was success.
						if(_homePointResult) {
							// The character is looked up by the member id in party slot 0, and the
							// map stored is the one passed to Start.
							Character c = _characterManager.GetUserById( _saveData.GetPartyMemberId(0) );
							_saveData.fieldData.respawnMapId = _mapId;
							_saveData.fieldData.respawnPosition = c.GetPosition();
							_saveData.fieldData.respawnRotationY = c.GetRotationY();
						}
						
						SetState(StateId.Release);
					}
				}
			}
		}
		
		private void SendSetHomePoint()
		{
			_fieldContext.sendBuffer.SendSetHomePoint( _homePointId );
		}
	}
}
