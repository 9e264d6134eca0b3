/*
 * Runs the popup menu of actions offered for another player's character, as a state machine
 * advanced by Update. Start stores the target and the context and enters Load, which asks the
 * server for the character's mood, bond name and job, or fills in blanks during the tutorial.
 * OnRecvOtherMoodEvent stores the reply and raises the flag that StateLoad waits for. Init then
 * builds the popup, StateUpdate polls it for a choice, and Release destroys it before returning to
 * Null. Callers poll IsFinished and then read the choice through GetResult.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// 選択した他プレイヤーキャラクターに対するメニュー
	/// </summary>
	public class TargetOPCMenuMain : IScene
	{
		/// <summary>
		/// The values double as popup button tags, so a pressed button maps straight back to a
		/// MenuId. Close is produced only by the popup's close button.
		/// </summary>
		public enum MenuId
		{
			Trade, //　取引
			AddFriendList, //　フレンド登録
			InviteGuild, //　ギルド勧誘
			Like, //　いいね
			Duel,			// 決闘
			PartyInvite,//　パーティ勧誘
			Close,
		};

		/// <summary>
		/// Null is the first value, so IsFinished is true both for a fresh instance and for a
		/// finished one.
		/// </summary>
		private enum StateId
		{
			Null,
			Load,
			Init,
			Update,
			Release,
		};

		//-------------

		private StateId _state;

		private FieldMessageResource _message;
		
		private UIPopupWindow _popupWindow;

		private MenuId _selectMenuId;

		private FieldContext _fieldContext;

		private FieldMain _field;

		private MasterDatas _masterDatas;

		private UserData _userData;

		private GameConfigData _gameConfigData;

		private FieldTutorialContext _tutorialContext;

		/// <summary>
		/// Set by OnRecvOtherMoodEvent or by the tutorial branch of Load; StateLoad waits on it.
		/// </summary>
		private bool _recvOPCMood;

		/// <summary>
		/// Lists of character IDs already liked, traded with or dueled. A listed ID gets the
		/// matching button disabled, and choosing one of these actions adds the ID to its list.
		/// </summary>
		private LikeTargetList _likeTargetList;

		private LikeTargetList _tradeTargetList;

		private LikeTargetList _duelTargetList;


		/// <summary>
		/// Filled from Start (id, name, level) and from the mood reply (mood, bond name, job);
		/// GetResult returns its id and name.
		/// </summary>
		private TargetOPCData _selectCharacter = new TargetOPCData();

		public TargetOPCMenuMain()
		{
		}

		public void Start(int charaId, string name, int level, LikeTargetList likeTargetList, LikeTargetList tradeTargetList, LikeTargetList duelTargetList, LikeTargetList followTargetList,  FieldContext fieldContext, FieldMain field, MasterDatas masterDatas, UserData userData, GameConfigData gameConfigData, FieldTutorialContext tutorialContext, LegacyUICreator uiCreator)
		{
			_selectCharacter.id = charaId;
			_selectCharacter.name = name;
			_selectCharacter.level = level;

			_message = fieldContext.messageResource;

			_likeTargetList = likeTargetList;
			_tradeTargetList = tradeTargetList;
			_duelTargetList = duelTargetList;

			_fieldContext = fieldContext;

			_field = field;
			_masterDatas = masterDatas;
			_userData = userData;
			_gameConfigData = gameConfigData;
			_tutorialContext = tutorialContext;

			// Entering Load sends the request immediately, still inside Start.
			SetState(StateId.Load);
		}

		public void Destroy()
		{
			Release();
		}

		/// <summary>
		/// SetState runs an entry action only for Load, so each state does its work on Update
		/// calls. After the reply, one Update moves to Init, the next builds the popup, and polling
		/// starts on the one after that.
		/// </summary>
		public void Update()
		{
			switch(_state)
			{
			case StateId.Load:
				StateLoad();
				break;
			case StateId.Init:
				StateInit();
				break;
			case StateId.Update:
				StateUpdate();
				break;
			case StateId.Release:
				StateRelease();
				break;
			}
		}

		public bool IsFinished()
		{
			return _state == StateId.Null;
		}

		/// <summary>
		/// Valid once IsFinished is true; menuId is Close when the close button ended the menu.
		/// </summary>
		public void GetResult(out MenuId menuId, out int charaId, out string name)
		{
			menuId = _selectMenuId;
			charaId = _selectCharacter.id;
			name = _selectCharacter.name;
		}


		/// <summary>
		/// ダイアログサーバからコールバック
		/// </summary>
		public void OnRecvOtherMoodEvent(OtherMoodEvent packet)
		{
			// Overwrites only the three fields the popup text needs; id, name and level keep the
			// values from Start.
			_selectCharacter.mood     = packet.Mood;
			_selectCharacter.bondName = packet.BondName;
			_selectCharacter.jobId    = packet.JobId;

			_recvOPCMood = true;
		}

		//---------------------------------------------------------

		private void SetState(StateId state)
		{
			_state = state;
			switch(_state)
			{
			case StateId.Load:
				Load();
				break;
			}
		}

		private void Load()
		{
			if (_tutorialContext != null) // チュートリアルの場合
			{
				// The tutorial sends no request: mood and bond are set empty and the flag is
				// raised at once, and jobId keeps whatever TargetOPCData already holds.
				_selectCharacter.mood = string.Empty;
				_selectCharacter.bondName = string.Empty;
				_recvOPCMood = true;
			}
			else
			{
				_fieldContext.sendBuffer.SendOtherMood(_selectCharacter.id);
			}
		}

		private void Init()
		{
			// Same fallback rules as the profile panel: a missing job entry, or a level of 0 or
			// less, shows message 908.
			JobData jobData = _masterDatas.masterJobData.GetById(_selectCharacter.jobId);
			string jobText;
			if (jobData != null)
			{
				jobText = jobData.jobName;
			}
			else
			{
				jobText = _message.fieldMessage.GetMessage(908); // 未設定
			}

			string levelText;
			if (0 < _selectCharacter.level)
			{
				levelText = _selectCharacter.level.ToString();
			}
			else
			{
				levelText = _message.fieldMessage.GetMessage(908); // 未設定
			}
			
			_popupWindow = UIPopupWindow.createNewPopupWindow(UICanvasManager.getInstance().getCanvas(UICanvas.Name._019_MessageAndPopup), UIPopupWindow.POPUPWINDOW_TYPE.ONLINE_MESSAGE_AND_BUTTON);
			_popupWindow.setEnableCloseButton(true);

			// Commands are added in a fixed order, but guild invite, party invite and duel are
			// added only under their conditions. Button indexes therefore vary, so the loops below
			// find buttons by tag.
			_popupWindow.addCommand(_message.fieldMessage.GetMessage(1009), (int)MenuId.Trade);
			_popupWindow.addCommand(_message.fieldMessage.GetMessage(1010), (int)MenuId.AddFriendList);

			// ギルドリーダーでない場合は出さない
			if (_userData.activeBondData.IsLeader() == true)
			{
				_popupWindow.addCommand(_message.fieldMessage.GetMessage(1011), (int)MenuId.InviteGuild);
			}

			_popupWindow.addCommand(_message.fieldMessage.GetMessage(1012), (int)MenuId.Like);

			if (_gameConfigData.IsNetworkVersionLater(35)) // パーティ勧誘メニュー追加対応バージョンでいなかったらメニューを追加しない
			{
				_popupWindow.addCommand(_message.fieldMessage.GetMessage(1016), (int)MenuId.PartyInvite);
			}

			if (_gameConfigData.IsNetworkVersionLater(12)) // バージョンが上だったら実装
			{
				_popupWindow.addCommand(_message.fieldMessage.GetMessage(1014), (int)MenuId.Duel);
			}

			_popupWindow.setTitle(TextUtil.Replace(_message.fieldMessage.GetMessage(919), jobText, levelText, _selectCharacter.name));
			_popupWindow.setText(TextUtil.Replace(_message.fieldMessage.GetMessage(920), _selectCharacter.bondName, _selectCharacter.mood));
			
			UIGlobal.uiManager.instantiateAndAdd(_popupWindow);
			
			// チュートリアルか通常か
			if (_tutorialContext != null)
			{
				// The tutorial hands the popup to its guide and skips the target-list checks, so
				// Like, Trade and Duel stay enabled there.
				_tutorialContext.EnterOPCMenu(_popupWindow);
			}
			else
			{
				// Each search stops at the first matching tag, because each MenuId is added at
				// most once.
				if (_likeTargetList.IsContains(_selectCharacter.id) == true)
				{
					for(int i = 0; i < _popupWindow.getCommandMax(); i++)
					{
						UIMenuButton button = _popupWindow.getButton(i);
						if(button.buttonTag == (int)MenuId.Like)
						{
							button.setEnableControl(false) ;
							break ;
						}
					}
				}

				if (_tradeTargetList.IsContains(_selectCharacter.id) == true)
				{
					for(int i = 0; i < _popupWindow.getCommandMax(); i++)
					{
						UIMenuButton button = _popupWindow.getButton(i);
						if(button.buttonTag == (int)MenuId.Trade)
						{
							button.setEnableControl(false) ;
							break ;
						}
					}
				}

				if (_duelTargetList.IsContains(_selectCharacter.id) == true)
				{
					// If Duel was never added, the loop finds no match and nothing is disabled.
					for(int i = 0, imax = _popupWindow.getCommandMax(); i < imax; i++)
					{
						UIMenuButton button = _popupWindow.getButton(i);
						if(button.buttonTag == (int)MenuId.Duel)
						{
							button.setEnableControl(false) ;
							break ;
						}
					}
				}
			}

			// グループバトル中は制限する
			if (_field.fieldContext.groupBattleInfo.IsActive() == true)
			{
				// During a group battle every action except Like is disabled, whatever the lists
				// decided; a command that was never added is simply not found.
				for(int i = 0; i < _popupWindow.getCommandMax(); i++)
				{
					UIMenuButton button = _popupWindow.getButton(i);
					if(button.buttonTag == (int)MenuId.Trade)
					{
						button.setEnableControl(false);
					}
					else if(button.buttonTag == (int)MenuId.AddFriendList)
					{
						button.setEnableControl(false);
					}
					else if(button.buttonTag == (int)MenuId.PartyInvite)
					{
						button.setEnableControl(false);
					}
					else if(button.buttonTag == (int)MenuId.Duel)
					{
						button.setEnableControl(false);
					}
					else if(button.buttonTag == (int)MenuId.InviteGuild)
					{
						button.setEnableControl(false);
					}
				}
			}
		}

		/// <summary>
		/// Called both by StateRelease and by Destroy; clearing the field makes repeated calls do
		/// nothing.
		/// </summary>
		private void Release()
		{
			if (_popupWindow != null)
			{
				_popupWindow.setDestroyImmediately();
				_popupWindow = null;
			}
		}

		private void StateLoad()
		{
			if (_recvOPCMood == true)
			{
				SetState(StateId.Init);
			}
		}

		private void StateInit()
		{
			Init();
			SetState(StateId.Update);
		}

		private void StateUpdate()
		{
			// getResult returns -1 while nothing is chosen. Otherwise the index is turned back
			// into a MenuId through the button's tag.
			int selectedIndex = _popupWindow.getResult();
			if (selectedIndex != -1)
			{
				_selectMenuId = (MenuId)_popupWindow.getButton(selectedIndex).buttonTag;
				switch(_selectMenuId)
				{
				case MenuId.Like:
					SoundManager.PlaySE(2104);
					// Like is the only choice that sends anything from here. In the tutorial it
					// advances the guide sequence instead of recording the target.
					_field.SendLike(_selectCharacter.id);
					
					if (_tutorialContext != null)
					{
						_tutorialContext.sequence ++;
						_tutorialContext.DetachGuide();
					}
					else
					{
						_likeTargetList.AddTarget(_selectCharacter.id);
					}
					break;
					
				case MenuId.Trade:
					// Trade and Duel only record the target, so their buttons are disabled next
					// time; acting on them is left to whoever reads GetResult.
					_tradeTargetList.AddTarget(_selectCharacter.id);
					break;

				case MenuId.Duel:
					_duelTargetList.AddTarget(_selectCharacter.id);
					break;
				}

				// The popup is suspended now and destroyed on the next Update, in StateRelease.
				_popupWindow.setSuspendImmediately();
				SetState(StateId.Release);
			}
			else if(_popupWindow.getCloseButtonPushedFlag() == true)
			{
				_selectMenuId = MenuId.Close;

				_popupWindow.setSuspendImmediately();
				SoundManager.PlaySE(1001);
				SetState(StateId.Release);
			}

			// The tutorial guide is updated on every polling frame, including the one on which a
			// choice was made.
			if (_tutorialContext != null)
			{
				_tutorialContext.UpdateGuide();
			}
		}

		private void StateRelease()
		{
			Release();
			SetState(StateId.Null);
		}
	}
}
