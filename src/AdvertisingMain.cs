using System.Collections.Generic;

namespace Briletro
{
	/// <summary>
	/// The topic shown on entering the field: the first of the web's topic list (TopicList) in a popup, its title, text and
	/// buttons. The topic's button leaves in result the page the field opens next (its category), 不再显示 declines it
	/// (SaveData, and TopicHide so the web's next lists leave it out), 关闭 stays (NONE). Nothing listed: ends with NONE.
	/// </summary>
	public class AdvertisingMain : IScene
	{
		private enum StateId { Null, Load, Update }

		private StateId _state = StateId.Null;
		public AdvertisingResult result = AdvertisingResult.NONE;

		private FieldContext _fieldContext;
		private Authenticate _authenticate;
		private GameConfigData _gameConfigData;
		private SaveData _saveData;
		// 復帰キャンペーンのトピック ID (-1: 広告) と離れていた日数 (本文の <x0>)
		protected int _topicId = -1;
		protected int _elapsedDays;
		private Dictionary<string, object> _topic;
		private UIPopupWindow _popup;

		public AdvertisingMain()
		{
			DebugGCWatcher.Register(this);
		}

		public void Start(FieldContext fieldContext, Authenticate authenticate, GameConfigData gameConfigData, SaveData saveData, LegacyUICreator uiCreator)
		{
			_fieldContext = fieldContext;
			_authenticate = authenticate;
			_gameConfigData = gameConfigData;
			_saveData = saveData;
			_state = StateId.Load;
			UrlConnection connection = UrlConnectionFactory.Create(_topicId < 0 ? eWebAPIName.TopicList : eWebAPIName.TopicListComeback, authenticate, gameConfigData);
			if (_topicId >= 0)
			{
				connection.GetHttpBody().AddField("topic_id", _topicId);
			}
			connection.didFailWithError = (c) => { _state = StateId.Null; };
			connection.connectionDidFinishLoading = (c) => {
				List<object> topics = JsonDecoder.Decode(c.GetText()) as List<object>;
				if (topics == null || topics.Count == 0)
				{
					_state = StateId.Null;
					return;
				}
				_topic = topics.GetObject(0);
				Open();
			};
			connection.Start();
		}

		private void Open()
		{
			Message commonMessage = _fieldContext.messageResource.commonMessage;
			_popup = UIPopupWindow.createNewPopupWindow(UIPopupWindow.POPUPWINDOW_TYPE.SCROLLABLE_MESSAGE_AND_BUTTON);
			_popup.setTitle(_topic.GetString("title"));
			_popup.setText(TextUtil.Replace(_topic.GetString("text"), _elapsedDays));
			_popup.addCommandWithSE(_topic.GetString("button"), UIGlobal.BUTTON_YES_COLOR, UIGlobal.SE_BUTTON_WINDOW_CLOSE);
			_popup.addCommand(_fieldContext.messageResource.shopMessage.GetMessage(30));
			_popup.addCommandWithSE(commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_CLOSE), UIGlobal.BUTTON_NO_COLOR, UIGlobal.SE_BUTTON_CANCEL);
			_popup.setBackKeyLastButton();
			UIGlobal.uiManager.instantiateAndAdd(_popup);
			_state = StateId.Update;
		}

		public void Update()
		{
			if (_state != StateId.Update)
			{
				return;
			}
			int pushed = _popup.getResult();
			if (pushed == 0)
			{
				result = (AdvertisingResult)_topic.GetInt("category");
			}
			else if (pushed == 1)
			{
				if (_topicId < 0)
				{
					_saveData.declineAdvertising = true;
				}
				else
				{
					_saveData.declineComeback = true;
				}
				UrlConnection hide = UrlConnectionFactory.Create(eWebAPIName.TopicHide, _authenticate, _gameConfigData);
				hide.GetHttpBody().AddField("topic_id", _topic.GetInt("topic_id"));
				hide.Start();
			}
			if (pushed != UIPopupWindow.NONE)
			{
				Destroy();
				_state = StateId.Null;
			}
		}

		public void Destroy()
		{
			if (_popup != null)
			{
				_popup.setDestroyImmediately();
				_popup = null;
			}
		}

		public bool IsFinished()
		{
			return _state == StateId.Null;
		}
	}
}
