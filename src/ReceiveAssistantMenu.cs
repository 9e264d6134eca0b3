/*
 * A per-frame state machine for accepting a supporter request. Start enters Init, and Update
 * dispatches on _state until Release sets it to Null, which IsFinished reports. Init shows either
 * an OK alert or a No/Yes confirm. Choosing 1 on the confirm sends the application request and
 * parks in WaitEvent, where only the server callbacks move things on. One confirm and one alert
 * popup are created when first needed, then reused, and destroyed in Release.
 */
using UnityEngine;

namespace Briletro
{
	public class ReceiveAssistantMenu : IScene
	{

		enum StateId : int
		{
			Null = 0,
			Init,
			Receive,
			WaitAlert,
			WaitEvent,
			Release
		}
		
		/// <summary>
		/// Null is the default value and also the finished state.
		/// </summary>
		StateId		_state;

		UIPopupWindow _confirm;
		UIPopupWindow _alert;

		FieldMessageResource _message;

		FieldContext	_fieldContext;
		FieldMain	_field;
		MasterDatas	_masterDatas;
		UserData	_userData;
		public ReceiveAssistantMenu()
		{

		}

		#region 開始・終了
		
		public void Start( FieldContext fieldContext, FieldMain field, MasterDatas masterDatas, UserData userData , int tavernId)
		{
			_fieldContext = fieldContext;
			_message = fieldContext.messageResource;
			_field = field;
			_masterDatas = masterDatas;
			_userData = userData;
			SetState(StateId.Init);
		}
		
		public void Destroy()
		{
			Release();
		}
		#endregion
		
		#region 更新
		
		public void Update()
		{
			switch(_state)
			{
			case StateId.Init:		Init();break;
			case StateId.Receive:	StateReceive();break;
			case StateId.WaitAlert:	StateWaitAlert();break;
			case StateId.WaitEvent:	StateWaitEvent();break;
			case StateId.Release:	Release();break;
			}
		}
		
		
		public bool IsFinished()
		{
			return  _state == StateId.Null;
		}
		#endregion

		public void OnReciveAssistantApplicationEvent(AssistantApplicationEvent packet)
		{
			_fieldContext.connectingIcon.Hide();
			// Every code other than Accepted takes the failure alert. Both paths then wait for the
			// alert.
			switch (packet.ResultCode)
			{
			case AssistanEventCode.Accepted:
				{
					//ミッション進捗
					_fieldContext.missionManager.CountProgress(MissionAchievementMissionCategory.ReceiveAssistant,1);
					CreateAlert(_message.fieldMessage.GetMessage(6111), _message.fieldMessage.GetMessage(6112));
					SetState(StateId.WaitAlert);
					break;
				}
			case AssistanEventCode.Cancel:
			case AssistanEventCode.Failed:
			default:
				{
					CreateAlert(_message.fieldMessage.GetMessage(6113), _message.fieldMessage.GetMessage(6114));
					SetState(StateId.WaitAlert);
					break;
				}
			}
		}

		/// <summary>
		/// Releases from any state, even while a popup is open.
		/// </summary>
		public void OnRecvAssistantMatchingEvent(AssistantMatchingEvent packet)
		{
			SetState(StateId.Release);
		}

		void SetState(StateId state)
		{
			_state = state;
		}



		/// <summary>
		/// 終了
		/// </summary>
		void Release()
		{
			if (_confirm != null)
			{
				_confirm.setDestroyImmediately();
				_confirm = null;
			}
			if (_alert != null)
			{
				_alert.setDestroyImmediately();
				_alert = null;
			}
			SetState(StateId.Null);
		}

		/// <summary>
		/// 最初に表示
		/// </summary>
		void Init()
		{

			// The checks run in order and the first one that applies wins: a request state other
			// than None, then a solo channel, then whether item 1012 is held.
			if (_field.requestAssistantState.GetState() != AssistantRequestState.StateId.None)
			{
				CreateAlert(_message.fieldMessage.GetMessage(6128), _message.fieldMessage.GetMessage(6129));
				SetState(StateId.WaitAlert);
				return;			
			}
			if (_userData.channelType == SoloMode.Solo) {
				CreateAlert (_message.fieldMessage.GetMessage (6130), _message.fieldMessage.GetMessage (6131));
				SetState (StateId.WaitAlert);
			} else {


				UniqueItemData item = _userData.inventory.bag.GetItemDataByMstId (1012);
				if (item != null) {
					ItemData item_mst = item.GetItemData (_masterDatas);
					string msg1 = TextUtil.Replace (_message.fieldMessage.GetMessage (6133), item_mst.name, item.stack.ToString ());
					CreateConfirm (_message.fieldMessage.GetMessage (6132), msg1);
					SetState (StateId.Receive);
				} else {
					ItemData item_mst = _masterDatas.masterItemData.GetById (1012);
					if (item_mst != null) {
						CreateAlert (TextUtil.Replace (_message.fieldMessage.GetMessage (6134), item_mst.name), TextUtil.Replace (_message.fieldMessage.GetMessage (6135), item_mst.name));
						SetState (StateId.WaitAlert);
					} else {
						CreateConfirm (_message.fieldMessage.GetMessage (6101), _message.fieldMessage.GetMessage (6102));
						SetState (StateId.Receive);
					}
				}
			}
		}

		void StateReceive()
		{
			// -1 means nothing is chosen yet. The confirm is suspended, not destroyed, so
			// CreateConfirm can resume it. Result 1 sends the request and 0 releases.
			int result = _confirm.getResult();
			//選択した
			if (result != -1)
			{
				_confirm.setSuspendImmediately();
				if (result == 1)
				{
					SendAssistantApplicationReq ();
					SetState (StateId.WaitEvent);
				}
				if (result == 0)
				{
					SetState (StateId.Release);
				}
			}
		}

		void StateWaitAlert()
		{
			int result = _alert.getResult();
			//選択した
			if (result != -1)
			{
				if (result == 0)
				{
					SetState(StateId.Release);
				}
			}
		}

		/// <summary>
		/// Left empty: only OnReciveAssistantApplicationEvent or OnRecvAssistantMatchingEvent
		/// change the state from here.
		/// </summary>
		void StateWaitEvent()
		{
	
		}

		void SendAssistantApplicationReq()
		{
			// サポーターの呼びかけを行う
			_fieldContext.sendBuffer.SendAssistantApplicationReq(AssistantReqCode.Application);
			_fieldContext.connectingIcon.Show();
		}


		/// <summary>
		/// Title and text are set in both branches, so a resumed popup shows the new message.
		/// </summary>
		void CreateConfirm(string title,string msg)
		{
			if (_confirm == null)
			{
				_confirm = UIPopupWindow.createNewPopupWindowWithNoYes(title, msg, _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_NO), _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_YES));
				UIGlobal.uiManager.instantiateAndAdd(_confirm);
			}
			else
			{
				_confirm.resume();
			}
			_confirm.setTitle(title);
			_confirm.setText(msg);
			_confirm.setDefaultPosition();
		}


		void CreateAlert(string title,string msg)
		{
			if (_alert == null)
			{
				_alert = UIPopupWindow.createNewPopupWindowWithOK(title, msg, _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
				UIGlobal.uiManager.instantiateAndAdd(_alert);
			}
			else
			{
				_alert.resume();
			}
			_alert.setTitle(title);
			_alert.setText(msg);
			_alert.setDefaultPosition();
		}
	}
}
