/*
 * Runs a full-screen menu for contributing money or items to the player's bond, as a state machine
 * whose Update is polled each frame and whose server replies arrive through the OnRecv methods.
 * Start records dependencies; then Load and Init build the widgets once, check that the player has
 * an active bond and request bond info, and the info reply fills _currentBondData and the item
 * list before moving to Update. Button callbacks from the status window and item list hand the
 * frame loop to one of two nested sub-machines, one for money and one for items, which share this
 * menu's popups, trade window and selection list. When a sub-machine finishes after a successful
 * server change, the menu requests bond info again and waits in Reload; otherwise it goes straight
 * back to Update. Dismissing a release alert, or calling CloseMenu, starts the close animations
 * and sets the Null state that IsFinished reports.
 */
namespace Briletro
{
	public class BondContributionMenu
	{
		/// <summary>
		/// Top-level states dispatched by Update. Null means closed. WaitBondContributionInfo and
		/// Reload both wait for OnRecvBondContributionInfoEvent, which tells them apart to decide
		/// between opening and refreshing the widgets.
		/// </summary>
		private enum StateId
		{
			Null = 0,
			Load = 1,
			Init = 2,
			WaitBondContributionInfo = 3,
			Reload = 4,
			Update = 5,
			ItemContributionNumberInput = 6,
			BondZellContribution = 7,
			BondItemContribution = 8,
			AlertToRelease = 9
		}

		/// <summary>
		/// Sub-machine for a money contribution: it asks for an amount, confirms it in the trade
		/// window, sends a level-up request and shows the result, then reaches Null so the outer
		/// Update can resume. It reads and writes the outer menu's popups and user data through
		/// _context.
		/// </summary>
		private class StateBondZellContribution
		{
			private enum StateId
			{
				Null = 0,
				ContributionNumberInput = 1,
				ContributionConfirm = 2,
				WaitBondContribution = 3,
				AlertToContributionNumberInput = 4,
				AlertToRelease = 5
			}

			private StateId _state;

			private BondContributionMenu _context;

			private global::Briletro.BondData _bondData;

			/// <summary>
			/// Amount entered in the input popup, kept from the input step to the confirm step so
			/// that YES sends the same figure the trade window showed.
			/// </summary>
			private int _loseZell;

			/// <summary>
			/// Set only on a SUCCESS reply; the outer menu reads it after this machine finishes to
			/// decide whether to re-request bond info.
			/// </summary>
			private bool _updateBond;

			public StateBondZellContribution(BondContributionMenu context)
			{
				_context = context;
				DebugGCWatcher.Register(this);
			}

			/// <summary>
			/// Resets the per-run fields, then either alerts that the bond is at its level cap or
			/// opens the amount input. The input range is 0 up to the smaller of the player's money
			/// and needNextZell; for example, 5000 money and 3000 needed allow 0 to 3000.
			/// </summary>
			public void Start(global::Briletro.BondData bondData)
			{
				_bondData = bondData;
				_loseZell = 0;
				_updateBond = false;
				// At the cap no request is sent, but mission progress is still counted once, as on
				// the ERROR_MAX_BOND_LEVEL reply.
				if (bondData.bondLevel >= bondData.maxBondLevel)
				{
					_context._fieldContext.missionManager.CountProgress(MissionAchievementMissionCategory.BondContribution, 1);
					_context.ShowAlert(_context._message.bondCreateMenuMessage.GetMessage(BondCreateMenuMsgNo.BOND_CREATE_MENU_MSG_ALERT_BOND_LV_LIMIT_TITLE), _context._message.bondCreateMenuMessage.GetMessage(BondCreateMenuMsgNo.BOND_CREATE_MENU_MSG_ALERT_BOND_LV_LIMIT_MSG));
					SetState(StateId.AlertToRelease);
				}
				else
				{
					string title = _context._message.bondCreateMenuMessage.GetMessage(BondCreateMenuMsgNo.BOND_CREATE_MENU_MSG_ALERT_CONTRIBUTION_TITLE);
					string msg = TextUtil.Replace(_context._message.bondCreateMenuMessage.GetMessage(BondCreateMenuMsgNo.BOND_CREATE_MENU_MSG_ALERT_CONTRIBUTION_MSG), bondData.name, TextUtil.GetNumberTextWithComma(_context._userData.inventory.gold.money), TextUtil.GetNumberTextWithComma(bondData.totalContribution), TextUtil.GetNumberTextWithComma(bondData.needNextZell));
					_context.ShowInputNumber(title, msg, 0, UnityEngine.Mathf.Min(_context._userData.inventory.gold.money, bondData.needNextZell));
					SetState(StateId.ContributionNumberInput);
				}
			}

			/// <summary>
			/// Polled by the outer Update each frame while the menu is in BondZellContribution.
			/// Null and WaitBondContribution do nothing here; the latter waits for
			/// OnRecvBondLevelUpEvent.
			/// </summary>
			public void Update()
			{
				switch (_state)
				{
				case StateId.ContributionNumberInput:
					StateContributionNumberInput();
					break;
				case StateId.ContributionConfirm:
					StateContributionConfirm();
					break;
				case StateId.WaitBondContribution:
					StateWaitBondContribution();
					break;
				case StateId.AlertToContributionNumberInput:
					StateAlertToContributionNumberInput();
					break;
				case StateId.AlertToRelease:
					StateAlertToRelease();
					break;
				}
			}

			public bool IsFinished()
			{
				return _state == StateId.Null;
			}

			public bool IsUpdateBond()
			{
				return _updateBond;
			}

			/// <summary>
			/// Handles the server's reply to SendBondLevelUpReq. It hides the connecting icon and
			/// restores the control that StateContributionConfirm disabled, and every branch ends
			/// in AlertToRelease, so the player dismisses a result alert before the machine
			/// finishes.
			/// </summary>
			public void OnRecvBondLevelUpEvent(global::Briletro.BondContributionEvent packet)
			{
				_context._fieldContext.connectingIcon.Hide();
				_context._uiObserver.setEnableControl(true);
				switch (packet.Result)
				{
				case BondContributionEvent.BondLevelUpResult.SUCCESS:
				{
					_updateBond = true;
					// The amount actually taken comes from the server's before and after totals,
					// not from _loseZell. For example, prev 1000 and next 1500 give 500, which is
					// logged and deducted from the local gold; a zero or negative difference skips
					// both steps.
					int contributedZell = (int)(packet.nextBond.TotalContribution - packet.prevBond.TotalContribution);
					if (contributedZell > 0)
					{
						string logFormat = _context._message.fieldMessage.GetMessage(3016);
						_context._fieldContext.uiLogWindowController.AddSystemLogMessage(global::Briletro.ChatCategory.Money, TextUtil.Replace(logFormat, contributedZell.ToString()));
						_context._userData.inventory.gold.Remove(contributedZell);
					}
					// The money window is refreshed even when nothing was deducted.
					_context._uiMoneyWindow.SetStatus(_context._userData.inventory);
					_context._fieldContext.missionManager.CountProgress(MissionAchievementMissionCategory.BondContribution, 1);
					string resultMessage = TextUtil.Replace(_context._message.bondCreateMenuMessage.GetMessage(BondCreateMenuMsgNo.BOND_CREATE_MENU_MSG_ALERT_LVUP_MSG1), _bondData.name, TextUtil.GetNumberTextWithComma(contributedZell), TextUtil.GetNumberTextWithComma(packet.prevBond.TotalContribution), TextUtil.GetNumberTextWithComma(packet.nextBond.TotalContribution));
					// The level-up paragraph is appended only when the level rose; otherwise the
					// alert reports only the amount and the totals.
					if (packet.prevBond.BondLevel < packet.nextBond.BondLevel)
					{
						string levelUpMessage = TextUtil.Replace(_context._message.bondCreateMenuMessage.GetMessage(BondCreateMenuMsgNo.BOND_CREATE_MENU_MSG_ALERT_LVUP_MSG2), packet.prevBond.BondLevel.ToString(), packet.nextBond.BondLevel.ToString(), packet.prevBond.MemberMax.ToString(), packet.nextBond.MemberMax.ToString());
						resultMessage += levelUpMessage;
					}
					_context.ShowAlert(_context._message.bondCreateMenuMessage.GetMessage(BondCreateMenuMsgNo.BOND_CREATE_MENU_MSG_ALERT_LVUP_TITLE), resultMessage);
					SetState(StateId.AlertToRelease);
					break;
				}
				case BondContributionEvent.BondLevelUpResult.ERROR_MAX_BOND_LEVEL:
					_context._fieldContext.missionManager.CountProgress(MissionAchievementMissionCategory.BondContribution, 1);
					_context.ShowAlert(_context._message.bondCreateMenuMessage.GetMessage(BondCreateMenuMsgNo.BOND_CREATE_MENU_MSG_ALERT_BOND_LV_LIMIT_TITLE), _context._message.bondCreateMenuMessage.GetMessage(BondCreateMenuMsgNo.BOND_CREATE_MENU_MSG_ALERT_BOND_LV_LIMIT_MSG));
					SetState(StateId.AlertToRelease);
					break;
				// Any other result shows a failure message with an empty title; _updateBond stays
				// false, so no info refetch follows.
				default:
					_context.ShowAlert(string.Empty, _context._message.bondCreateMenuMessage.GetMessage(BondCreateMenuMsgNo.BOND_CREATE_MENU_MSG_ALERT_LVUP_FAILED));
					SetState(StateId.AlertToRelease);
					break;
				}
			}

			private void SetState(StateId state)
			{
				_state = state;
			}

			/// <summary>
			/// Polls the input popup: -1 means it is still open, 1 is Enter and 0 is Cancel. The
			/// popup is suspended before acting so it stops taking input while the alert or trade
			/// window is shown.
			/// </summary>
			private void StateContributionNumberInput()
			{
				int inputNumberResult = _context._uiPopupInputNumber.getInputNumberResult();
				if (inputNumberResult == -1)
				{
					return;
				}
				_context._uiPopupInputNumber.setSuspendImmediately();
				switch (inputNumberResult)
				{
				case 1:
				{
					int resultNumber = _context._uiPopupInputNumber.getUIInputNumber().getResultNumber();
					// Zero is rejected with an alert that, once dismissed, resumes the same input
					// popup through AlertToContributionNumberInput.
					if (resultNumber == 0)
					{
						_context.ShowAlert(_context._message.bondCreateMenuMessage.GetMessage(BondCreateMenuMsgNo.BOND_CREATE_MENU_MSG_ALERT_INPUT_CONTRIBUTION_TITLE), _context._message.bondCreateMenuMessage.GetMessage(BondCreateMenuMsgNo.BOND_CREATE_MENU_MSG_ALERT_INPUT_CONTRIBUTION_MSG));
						SetState(StateId.AlertToContributionNumberInput);
						break;
					}
					_loseZell = resultNumber;
					_context.ShowTradeWindow();
					// Only the dispatch side carries data, the gold to give; the receive side
					// stays empty.
					TradeData tradeReceive = new TradeData();
					TradeData tradeDispatch = new TradeData();
					tradeDispatch.gold = resultNumber;
					_context._trade.setTradeData(TradeType.Contribution, tradeReceive, tradeDispatch);
					SetState(StateId.ContributionConfirm);
					break;
				}
				// Cancel finishes the machine without a request, so the outer menu returns to
				// Update.
				case 0:
					BackRootMenu();
					break;
				}
			}

			/// <summary>
			/// Polls the trade window, where NONE means no button yet. YES sends the amount and
			/// disables control until the reply arrives; NO resumes the suspended input popup for
			/// another amount.
			/// </summary>
			private void StateContributionConfirm()
			{
				UIFieldTrade.BUTTON_RESULT result = _context._trade.getResult();
				if (result == UIFieldTrade.BUTTON_RESULT.NONE)
				{
					return;
				}
				_context._trade.setSuspendImmediately();
				if (result == UIFieldTrade.BUTTON_RESULT.YES)
				{
					SendBondLevelUpReq(_loseZell);
					_context._uiObserver.setEnableControl(false);
					SetState(StateId.WaitBondContribution);
				}
				else if (result == UIFieldTrade.BUTTON_RESULT.NO)
				{
					_context._uiPopupInputNumber.resume();
					SetState(StateId.ContributionNumberInput);
				}
			}

			/// <summary>
			/// Empty: this state is left only through OnRecvBondLevelUpEvent.
			/// </summary>
			private void StateWaitBondContribution()
			{
			}

			/// <summary>
			/// Waits for the zero-amount alert to close, then reopens the input popup.
			/// </summary>
			private void StateAlertToContributionNumberInput()
			{
				int result = _context._alert.getResult();
				if (result != -1)
				{
					_context._alert.setSuspendImmediately();
					_context._uiPopupInputNumber.resume();
					SetState(StateId.ContributionNumberInput);
				}
			}

			/// <summary>
			/// Any dismissal of the result alert finishes the machine; the outer Update then reads
			/// IsUpdateBond.
			/// </summary>
			private void StateAlertToRelease()
			{
				int result = _context._alert.getResult();
				if (result != -1)
				{
					_context._alert.setSuspendImmediately();
					BackRootMenu();
				}
			}

			/// <summary>
			/// Sends the request and shows the connecting icon, which the reply handler hides.
			/// </summary>
			private void SendBondLevelUpReq(int zell)
			{
				_context._fieldContext.sendBuffer.SendBondLevelUpReq(zell);
				_context._fieldContext.connectingIcon.Show();
			}

			private void BackRootMenu()
			{
				SetState(StateId.Null);
			}
		}

		/// <summary>
		/// Sub-machine for an item contribution: it confirms, shows the selected items in the trade
		/// window, sends a donation request and shows the result, then reaches Null so the outer
		/// Update can resume.
		/// </summary>
		private class StateBondItemContribution
		{
			private enum StateId
			{
				Null = 0,
				ItemContributionConfirm = 1,
				ItemContributionTrade = 2,
				WaitBondDonationPoint = 3,
				AlertToRelease = 4
			}

			private StateId _state;

			private BondContributionMenu _context;

			private global::Briletro.BondData _bondData;

			/// <summary>
			/// The list passed to Start, which is the same object as the outer _useItems, not a
			/// copy; its entries carry the stack chosen for contribution.
			/// </summary>
			private global::System.Collections.Generic.List<global::Briletro.UniqueItemData> _items;

			private bool _updateBond;

			public StateBondItemContribution(BondContributionMenu context)
			{
				_context = context;
				DebugGCWatcher.Register(this);
			}

			/// <summary>
			/// Opens a yes/no confirm popup first; the trade window appears only after the player
			/// agrees.
			/// </summary>
			public void Start(global::Briletro.BondData bondData, global::System.Collections.Generic.List<global::Briletro.UniqueItemData> items)
			{
				_bondData = bondData;
				_items = items;
				_updateBond = false;
				_context.ShowConfirm(_context._message.bondMenuMessage.GetMessage(BondMenuMsgNo.BOND_CONTRIBUTION_MENU_MSG_ITEM_CONTRIBUTION_CONFIRM_TITLE), _context._message.bondMenuMessage.GetMessage(BondMenuMsgNo.BOND_CONTRIBUTION_MENU_MSG_ITEM_CONTRIBUTION_CONFIRM_CONTENT));
				SetState(StateId.ItemContributionConfirm);
			}

			public void Update()
			{
				switch (_state)
				{
				case StateId.ItemContributionConfirm:
					StateItemContributionConfirm();
					break;
				case StateId.ItemContributionTrade:
					StateItemContributionTrade();
					break;
				case StateId.WaitBondDonationPoint:
					StateWaitBondDonationPoint();
					break;
				case StateId.AlertToRelease:
					StateAlertToRelease();
					break;
				}
			}

			public bool IsFinished()
			{
				return _state == StateId.Null;
			}

			public bool IsUpdateBond()
			{
				return _updateBond;
			}

			/// <summary>
			/// Handles the donation reply. Every result restores control and ends in
			/// AlertToRelease, but only SUCCESS sets _updateBond.
			/// </summary>
			public void OnRecvBondDonationPointEvent(global::Briletro.BondDonationPointEvent packet)
			{
				_context._fieldContext.connectingIcon.Hide();
				_context._uiObserver.setEnableControl(true);
				switch (packet.Result)
				{
				case BondDonationPointEvent.BondDonationPointResult.SUCCESS:
				{
					_updateBond = true;
					System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
					int index = 0;
					// Collects the name of each ability effect of every buff the donation started,
					// one name per line; a buff id with no master entry adds nothing. For example,
					// two buffs with two effects and one effect give three lines.
					int buffCount = packet.BuffStarted.Length;
					while (index < buffCount)
					{
						global::Briletro.ActiveBondBuffParameter activeBondBuffParameter = packet.BuffStarted[index];
						global::System.Collections.Generic.List<global::Briletro.AbilityEffectData> list = _context._masterDatas.masterAbilityEffectData.GetById(activeBondBuffParameter.BondBuffId);
						if (list != null)
						{
							int count = list.Count;
							for (int i = 0; i < count; i++)
							{
								global::Briletro.AbilityEffectData abilityEffectData = list[i];
								global::Briletro.FieldBuffIconType iconType = LegacyUIFieldBuff.GetIconType(abilityEffectData.targetParam);
								string buffName = LegacyUIFieldBuff.GetBuffName(iconType, abilityEffectData.mul1, abilityEffectData.add2, _context._message);
								if (stringBuilder.Length > 0)
								{
									stringBuilder.Append('\n');
								}
								stringBuilder.Append(buffName);
							}
						}
						index++;
					}
					// With no buff names, the buff paragraph is an empty string rather than the
					// template filled with an empty list.
					string buffMessage = ((stringBuilder.Length > 0) ? TextUtil.Replace(_context._message.bondMenuMessage.GetMessage(BondMenuMsgNo.BOND_CONTRIBUTION_MENU_MSG_SUCCESS_GET_BUFF), stringBuilder.ToString()) : string.Empty);
					string title = _context._message.bondMenuMessage.GetMessage(BondMenuMsgNo.BOND_CONTRIBUTION_MENU_MSG_SUCCESS_ALERT_TITLE);
					string msg = TextUtil.Replace(_context._message.bondMenuMessage.GetMessage(BondMenuMsgNo.BOND_CONTRIBUTION_MENU_MSG_SUCCESS_ALERT_CONTENT), _bondData.name, TextUtil.GetNumberTextWithComma(packet.prevBondState.TotalPoint), TextUtil.GetNumberTextWithComma(packet.newBondState.TotalPoint), buffMessage);
					_context.ShowAlert(title, msg);
					SetState(StateId.AlertToRelease);
					break;
				}
				case BondDonationPointEvent.BondDonationPointResult.ERROR_MAX_BOND_POINT:
					_context.ShowAlert(_context._message.bondMenuMessage.GetMessage(BondMenuMsgNo.BOND_CONTRIBUTION_MENU_MSG_ERROR_MAX_BOND_POINT_TITLE), _context._message.bondMenuMessage.GetMessage(BondMenuMsgNo.BOND_CONTRIBUTION_MENU_MSG_ERROR_MAX_BOND_POINT_CONTENT));
					SetState(StateId.AlertToRelease);
					break;
				case BondDonationPointEvent.BondDonationPointResult.ERROR_NOT_FOUND:
					_context.ShowAlert(_context._message.bondMenuMessage.GetMessage(BondMenuMsgNo.BOND_CONTRIBUTION_MENU_MSG_ERROR_NOT_FOUND_ALERT_TITLE), _context._message.bondMenuMessage.GetMessage(BondMenuMsgNo.BOND_CONTRIBUTION_MENU_MSG_ERROR_NOT_FOUND_ALERT_CONTENT));
					SetState(StateId.AlertToRelease);
					break;
				default:
					_context.ShowAlert(_context._message.bondMenuMessage.GetMessage(BondMenuMsgNo.BOND_CONTRIBUTION_MENU_MSG_SERVER_BUSY_ALERT_TITLE), _context._message.bondMenuMessage.GetMessage(BondMenuMsgNo.BOND_CONTRIBUTION_MENU_MSG_SERVER_BUSY_ALERT_CONTENT));
					SetState(StateId.AlertToRelease);
					break;
				}
			}

			private void SetState(StateId state)
			{
				_state = state;
			}

			/// <summary>
			/// Polls the confirm popup: -1 is pending, 1 is yes and 0 is no. Yes builds a trade
			/// view whose dispatch side holds a snapshot array of the selected items.
			/// </summary>
			private void StateItemContributionConfirm()
			{
				int result = _context._confirm.getResult();
				if (result == -1)
				{
					return;
				}
				_context._confirm.setSuspendImmediately();
				if (result == 1)
				{
					_context.ShowTradeWindow();
					TradeData tradeReceive = new TradeData();
					TradeData tradeDispatch = new TradeData();
					tradeDispatch.items = _items.ToArray();
					// TradeType.None is used with an explicit title, unlike the money path, which
					// passes TradeType.Contribution and sets no title.
					_context._trade.setTradeData(TradeType.None, tradeReceive, tradeDispatch);
					_context._trade.setTitle(_context._message.bondMenuMessage.GetMessage(BondMenuMsgNo.BOND_CONTRIBUTION_MENU_MSG_ITEM_CONTRIBUTION_CONFIRM_TITLE));
					SetState(StateId.ItemContributionTrade);
				}
				else if (result == 0)
				{
					BackRootMenu();
				}
			}

			/// <summary>
			/// Polls the trade window. YES turns each selected item into its unique id and chosen
			/// stack for the request; NO finishes the machine, and _useItems keeps its contents.
			/// </summary>
			private void StateItemContributionTrade()
			{
				UIFieldTrade.BUTTON_RESULT result = _context._trade.getResult();
				if (result == UIFieldTrade.BUTTON_RESULT.NONE)
				{
					return;
				}
				_context._trade.setSuspendImmediately();
				if (result == UIFieldTrade.BUTTON_RESULT.YES)
				{
					// The array has one entry per selected item, in selection order; an item
					// selected with 3 units out of a stack of 10 sends a stack of 3.
					ItemUniqueIdWithStackParameter[] targetItems = new ItemUniqueIdWithStackParameter[_items.Count];
					int i = 0;
					for (int count = _items.Count; i < count; i++)
					{
						global::Briletro.UniqueItemData uniqueItemData = _items[i];
						ItemUniqueIdWithStackParameter itemUniqueIdWithStackParameter = new ItemUniqueIdWithStackParameter();
						itemUniqueIdWithStackParameter.ItemUniqueId = uniqueItemData.uniqueId;
						itemUniqueIdWithStackParameter.Stack = uniqueItemData.stack;
						targetItems[i] = itemUniqueIdWithStackParameter;
					}
					SendBondDonationPoint(targetItems);
					_context._uiObserver.setEnableControl(false);
					SetState(StateId.WaitBondDonationPoint);
				}
				else if (result == UIFieldTrade.BUTTON_RESULT.NO)
				{
					BackRootMenu();
				}
			}

			/// <summary>
			/// Empty: this state is left only through OnRecvBondDonationPointEvent.
			/// </summary>
			private void StateWaitBondDonationPoint()
			{
			}

			private void StateAlertToRelease()
			{
				int result = _context._alert.getResult();
				if (result != -1)
				{
					_context._alert.setSuspendImmediately();
					BackRootMenu();
				}
			}

			private void SendBondDonationPoint(ItemUniqueIdWithStackParameter[] targetItem)
			{
				_context._fieldContext.sendBuffer.SendBondDonationPoint(targetItem);
				_context._fieldContext.connectingIcon.Show();
			}

			private void BackRootMenu()
			{
				SetState(StateId.Null);
			}
		}

		private StateId _state;

		private global::Briletro.FieldMessageResource _message;

		private global::Briletro.MasterDatas _masterDatas;

		private global::Briletro.SaveData _saveData;

		private global::Briletro.UserData _userData;

		private global::Briletro.GameConfigData _gameConfigData;

		private global::Briletro.LegacyUICreator _uiCreator;

		private global::Briletro.FieldContext _fieldContext;

		/// <summary>
		/// Sent with every bond info request, both at open and after each successful contribution.
		/// </summary>
		private int _bondId;

		private global::Briletro.UIControllableObserver _uiObserver;

		private UICanvas _uiCanvas;

		private global::Briletro.LegacyUIFullScreenMenuBG _bg;

		private UIPopupWindow _alert;

		private UIPopupWindow _confirm;

		private global::Briletro.UIFieldTrade _trade;

		private UIPopupWindow _uiPopupInputNumber;

		private global::Briletro.LegacyUIMoneyWindow _uiMoneyWindow;

		private global::Briletro.LegacyUIBondStatusWindow _uiBondStatusWindow;

		private global::Briletro.LegacyUIBondContributionItemList _uiBondContributionItemList;

		private global::Briletro.LegacyUISortFilterItem _uiBondItemContributionFilterPopup;

		private global::Briletro.LegacyUISortFilterItem _uiBondItemContributionSortPopup;

		/// <summary>
		/// Both sub-machines are built once in Init and reused for every contribution, so each
		/// Start resets their per-run fields.
		/// </summary>
		private StateBondZellContribution _stateBondZellContribution;

		private StateBondItemContribution _stateBondItemContribution;

		/// <summary>
		/// Guards Init so the widgets are created only once.
		/// </summary>
		private bool _init;

		/// <summary>
		/// The stacked item whose count is being asked in ItemContributionNumberInput; it is
		/// cleared on Enter or Cancel.
		/// </summary>
		private global::Briletro.UIItemListData _selectedItem;

		/// <summary>
		/// Items chosen for donation, each a fresh copy carrying the chosen stack. It is cleared
		/// whenever the item list is rebuilt from the bag, and GetRemainBontPoint reads it.
		/// </summary>
		private global::System.Collections.Generic.List<global::Briletro.UniqueItemData> _useItems = new global::System.Collections.Generic.List<global::Briletro.UniqueItemData>();

		/// <summary>
		/// One instance, refilled in place by each info reply and handed to the status window and
		/// both sub-machines.
		/// </summary>
		private global::Briletro.BondData _currentBondData = new global::Briletro.BondData();

		public BondContributionMenu()
		{
			DebugGCWatcher.Register(this);
		}

		/// <summary>
		/// Stores the dependencies and only sets the Load state; the widgets are created and the
		/// first request is sent on later Update calls.
		/// </summary>
		public void Start(int bondId, global::Briletro.FieldContext fieldContext, global::Briletro.MasterDatas masterDatas, global::Briletro.SaveData saveData, global::Briletro.UserData userData, global::Briletro.GameConfigData gameConfigData, UICanvas uiCanvas, global::Briletro.UIControllableObserver observer, global::Briletro.LegacyUICreator uiCreator)
		{
			_bondId = bondId;
			_fieldContext = fieldContext;
			_masterDatas = masterDatas;
			_saveData = saveData;
			_userData = userData;
			_gameConfigData = gameConfigData;
			_message = fieldContext.messageResource;
			_uiCanvas = uiCanvas;
			_uiObserver = observer;
			_uiCreator = uiCreator;
			SetState(StateId.Load);
		}

		/// <summary>
		/// Releases every widget this menu may have created. The null checks let it run before Init
		/// or more than once, and nulling each field makes the Show methods create fresh popups on
		/// a later call.
		/// </summary>
		public void Destroy()
		{
			if (_alert != null)
			{
				_alert.setDestroyImmediately();
				_alert = null;
			}
			if (_confirm != null)
			{
				_confirm.setDestroyImmediately();
				_confirm = null;
			}
			if (_uiPopupInputNumber != null)
			{
				_uiPopupInputNumber.setDestroyImmediately();
				_uiPopupInputNumber = null;
			}
			if (_trade != null)
			{
				_trade.setDestroyImmediately();
				_trade = null;
			}
			if (_bg != null)
			{
				_bg.Destroy();
				_bg = null;
			}
			if (_uiMoneyWindow != null)
			{
				_uiMoneyWindow.Destroy();
				_uiMoneyWindow = null;
			}
			if (_uiBondStatusWindow != null)
			{
				_uiBondStatusWindow.Destroy();
				_uiBondStatusWindow = null;
			}
			if (_uiBondContributionItemList != null)
			{
				_uiBondContributionItemList.Destroy();
				_uiBondContributionItemList = null;
			}
			if (_uiBondItemContributionFilterPopup != null)
			{
				_uiBondItemContributionFilterPopup.Destroy();
				_uiBondItemContributionFilterPopup = null;
			}
			if (_uiBondItemContributionSortPopup != null)
			{
				_uiBondItemContributionSortPopup.Destroy();
				_uiBondItemContributionSortPopup = null;
			}
		}

		public void Update()
		{
			switch (_state)
			{
			case StateId.Load:
				StateLoad();
				break;
			case StateId.Init:
				StateInit();
				break;
			case StateId.WaitBondContributionInfo:
				StateWaitBondContributionInfo();
				break;
			case StateId.Reload:
				StateReload();
				break;
			case StateId.Update:
				StateUpdate();
				break;
			case StateId.ItemContributionNumberInput:
				StateItemContributionNumberInput();
				break;
			// A sub-machine drives the frame until it reports Null. Then a successful server
			// change triggers a fresh info request and Reload, while any other outcome re-enables
			// control and returns to Update.
			case StateId.BondZellContribution:
				_stateBondZellContribution.Update();
				if (_stateBondZellContribution.IsFinished())
				{
					if (_stateBondZellContribution.IsUpdateBond())
					{
						SendBondContributionReq(_bondId);
						_uiObserver.setEnableControl(false);
						SetState(StateId.Reload);
					}
					else
					{
						_uiObserver.setEnableControl(true);
						SetState(StateId.Update);
					}
				}
				break;
			case StateId.BondItemContribution:
				_stateBondItemContribution.Update();
				if (_stateBondItemContribution.IsFinished())
				{
					if (_stateBondItemContribution.IsUpdateBond())
					{
						SendBondContributionReq(_bondId);
						_uiObserver.setEnableControl(false);
						SetState(StateId.Reload);
					}
					else
					{
						_uiObserver.setEnableControl(true);
						SetState(StateId.Update);
					}
				}
				break;
			case StateId.AlertToRelease:
				StateAlertToRelease();
				break;
			}
		}

		public bool IsFinished()
		{
			return _state == StateId.Null;
		}

		/// <summary>
		/// Forwards the combined enable flag to whichever status, list and popup widgets exist.
		/// </summary>
		public void TotalizedEnableStatedChanged(bool enable)
		{
			if (_uiBondStatusWindow != null)
			{
				_uiBondStatusWindow.TotalizedEnableStatedChanged(enable);
			}
			if (_uiBondContributionItemList != null)
			{
				_uiBondContributionItemList.TotalizedEnableStatedChanged(enable);
			}
			if (_uiBondItemContributionFilterPopup != null)
			{
				_uiBondItemContributionFilterPopup.SetEnableControl(enable);
			}
			if (_uiBondItemContributionSortPopup != null)
			{
				_uiBondItemContributionSortPopup.SetEnableControl(enable);
			}
		}

		/// <summary>
		/// Lays the widgets out again when the screen size changes. Load and Init are skipped
		/// because the widgets that LocateObjects moves are created during Init.
		/// </summary>
		public void CalledChangedScreenSize()
		{
			switch (_state)
			{
			default:
				LocateObjects();
				break;
			case StateId.Load:
			case StateId.Init:
				break;
			}
		}

		/// <summary>
		/// Advances the background and money window animations on each call, so the close
		/// animations started by BackRootMenu keep running after the menu reaches Null.
		/// </summary>
		public void PostUpdate()
		{
			if (_bg != null)
			{
				_bg.UpdateAnimation();
			}
			if (_uiMoneyWindow != null)
			{
				_uiMoneyWindow.UpdateAnimation();
			}
		}

		/// <summary>
		/// Handles every bond info reply, for both the first open and a Reload; _currentBondData is
		/// refilled before Result is checked.
		/// </summary>
		public void OnRecvBondContributionInfoEvent(global::Briletro.BondContributionInfoEvent packet)
		{
			_fieldContext.connectingIcon.Hide();
			_uiObserver.setEnableControl(true);
			_currentBondData.FromPacket(packet);
			if (packet.Result)
			{
				// The state tells a first open from a refresh. WaitBondContributionInfo opens the
				// windows with animations on the Status tab, while Reload keeps the current tab
				// and restores the scroll positions.
				bool isFirstOpen = _state == StateId.WaitBondContributionInfo;
				if (isFirstOpen)
				{
					_bg.StartOpenAnimation();
					_uiMoneyWindow.StartOpenAnimation();
				}
				_uiBondStatusWindow.SetBondData(_currentBondData);
				if (isFirstOpen)
				{
					_uiBondStatusWindow.ChangeTab(LegacyUIBondStatusWindow.TabType.Status);
					_uiBondStatusWindow.StartOpenAnimation();
				}
				else
				{
					_uiBondStatusWindow.UpdateItemList();
					_uiBondStatusWindow.SetPrevScrollPosition();
				}
				// The item list is refreshed only when this check passes. The refresh clears
				// _useItems and disables the contribution button before rebuilding from the bag,
				// so no earlier selection survives a reload.
				if (_gameConfigData.IsNetworkVersionLater(44))
				{
					_useItems.Clear();
					_uiBondContributionItemList.SetContributionButtonEnabled(false);
					_uiBondContributionItemList.UpdateItemList(_userData.inventory.bag, GetRemainBontPoint(), _saveData);
					if (isFirstOpen)
					{
						_uiBondContributionItemList.StartOpenAnimation();
					}
					else
					{
						_uiBondContributionItemList.SetPrevScrollPosition();
					}
				}
				SetState(StateId.Update);
			}
			else
			{
				ShowAlert(string.Empty, _message.bondCreateMenuMessage.GetMessage(BondCreateMenuMsgNo.BOND_CREATE_MENU_MSG_ERROR_CONNECT));
				SetState(StateId.AlertToRelease);
			}
		}

		public void OnRecvBondLevelUpEvent(global::Briletro.BondContributionEvent packet)
		{
			// The money sub-machine exists only after Init has run.
			_stateBondZellContribution.OnRecvBondLevelUpEvent(packet);
		}

		public void OnRecvBondDonationPointEvent(global::Briletro.BondDonationPointEvent packet)
		{
			// The item sub-machine exists only after Init has run.
			_stateBondItemContribution.OnRecvBondDonationPointEvent(packet);
		}

		/// <summary>
		/// Closes from outside the state machine through the same path as dismissing a release
		/// alert.
		/// </summary>
		public void CloseMenu()
		{
			BackRootMenu();
		}

		private void SetState(StateId state)
		{
			_state = state;
		}

		private void Load()
		{
		}

		/// <summary>
		/// Builds every persistent widget hidden, wires the status window and item list callbacks
		/// to this menu's handlers, creates both sub-machines and lays everything out.
		/// </summary>
		private void Init()
		{
			_bg = new global::Briletro.LegacyUIFullScreenMenuBG(_uiCanvas, _uiCreator);
			_bg.SetActive(false);
			_uiMoneyWindow = new global::Briletro.LegacyUIMoneyWindow(UICanvasManager.getInstance().getCanvas(16), MoneyWindowType.Status, _uiCreator, _userData.inventory);
			_uiMoneyWindow.SetActive(false);
			_uiBondStatusWindow = new global::Briletro.LegacyUIBondStatusWindow(_uiCanvas.canvasTransform, _message, _masterDatas, _gameConfigData, _uiCreator);
			_uiBondStatusWindow.pointerUpZellContributionCallBack = OnPointerUpBondZellContributionButton;
			_uiBondStatusWindow.SetActive(false);
			_uiBondContributionItemList = new global::Briletro.LegacyUIBondContributionItemList(_uiCanvas.canvasTransform, _message, _masterDatas, _uiCreator);
			_uiBondContributionItemList.pointerUpCallBack = OnPointerUpBondItemContributionItem;
			_uiBondContributionItemList.pointerUpFilterButtonCallBack = OnPointerUpBondItemContributionFilterButton;
			_uiBondContributionItemList.pointerUpSortButtonCallBack = OnPointerUpBondItemContributionSortButton;
			_uiBondContributionItemList.pointerUpContributionCallBack = OnPointerUpBondItemContributionButton;
			_uiBondContributionItemList.SetActive(false);
			_stateBondZellContribution = new StateBondZellContribution(this);
			_stateBondItemContribution = new StateBondItemContribution(this);
			LocateObjects();
		}

		private void StateLoad()
		{
			SetState(StateId.Init);
		}

		/// <summary>
		/// Runs Init once, then requires an active bond. Without one it alerts and heads to
		/// release; with one it requests bond info and disables control until the reply arrives.
		/// </summary>
		private void StateInit()
		{
			if (!_init)
			{
				Init();
				_init = true;
			}
			if (!_userData.activeBondData.IsActiveBond())
			{
				ShowAlert(_message.bondCreateMenuMessage.GetMessage(BondCreateMenuMsgNo.BOND_CREATE_MENU_MSG_ERROR_NO_AFFILIATE), _message.bondCreateMenuMessage.GetMessage(BondCreateMenuMsgNo.BOND_CREATE_MENU_MSG_ERROR_NO_AFFILIATE_MSG));
				SetState(StateId.AlertToRelease);
				return;
			}
			SendBondContributionReq(_bondId);
			_uiObserver.setEnableControl(false);
			SetState(StateId.WaitBondContributionInfo);
		}

		/// <summary>
		/// Empty: OnRecvBondContributionInfoEvent moves the menu out of this state.
		/// </summary>
		private void StateWaitBondContributionInfo()
		{
		}

		/// <summary>
		/// Reload waits in the same way after a successful contribution; the reply then refreshes
		/// the widgets rather than reopening them.
		/// </summary>
		private void StateReload()
		{
		}

		/// <summary>
		/// Normal browsing state. At most one sort or filter popup is handled per frame, filter
		/// first; the status window and item list then update on every frame.
		/// </summary>
		private void StateUpdate()
		{
			if (_uiBondItemContributionFilterPopup != null && _uiBondItemContributionFilterPopup.IsActive())
			{
				LegacyUIPopupWindow.PushedButtonType filterPushedButton = _uiBondItemContributionFilterPopup.GetPushedButtonType();
				if (filterPushedButton != LegacyUIPopupWindow.PushedButtonType.None)
				{
					// Applying a filter rebuilds the list from the bag and drops the current
					// selection, while Cancel restores the popup's previous choice. Either way,
					// the control that was disabled when the popup opened is re-enabled.
					if (filterPushedButton == LegacyUIPopupWindow.PushedButtonType.Decision)
					{
						global::Briletro.SortFilterTypeData[] filterData = _uiBondItemContributionFilterPopup.GetFilterData();
						_uiBondContributionItemList.SetFilterList(filterData);
						_useItems.Clear();
						_uiBondContributionItemList.SetContributionButtonEnabled(false);
						_uiBondContributionItemList.UpdateItemList(_userData.inventory.bag, GetRemainBontPoint(), _saveData);
					}
					else
					{
						_uiBondItemContributionFilterPopup.RestoreSelectedIndex();
					}
					_uiObserver.setEnableControl(true);
					_uiBondItemContributionFilterPopup.Close();
				}
				_uiBondItemContributionFilterPopup.Update();
			}
			else if (_uiBondItemContributionSortPopup != null && _uiBondItemContributionSortPopup.IsActive())
			{
				LegacyUIPopupWindow.PushedButtonType sortPushedButton = _uiBondItemContributionSortPopup.GetPushedButtonType();
				if (sortPushedButton != LegacyUIPopupWindow.PushedButtonType.None)
				{
					// Sorting keeps the selection: after the rebuild, each chosen item is
					// reselected with its chosen stack, and entries are re-enabled or disabled
					// against the remaining points.
					if (sortPushedButton == LegacyUIPopupWindow.PushedButtonType.Decision)
					{
						global::Briletro.ItemSortType sortType = (global::Briletro.ItemSortType)_uiBondItemContributionSortPopup.GetSelectedType();
						_uiBondContributionItemList.SetSortType(sortType);
						_uiBondContributionItemList.UpdateItemList(_userData.inventory.bag, GetRemainBontPoint(), _saveData);
						int i = 0;
						for (int count = _useItems.Count; i < count; i++)
						{
							global::Briletro.UniqueItemData uniqueItemData = _useItems[i];
							_uiBondContributionItemList.SetSelectedByUniqueItem(true, uniqueItemData, uniqueItemData.stack);
						}
						_uiBondContributionItemList.UpdateItemEnabledByBondPoint(GetRemainBontPoint());
					}
					else
					{
						_uiBondItemContributionSortPopup.RestoreSelectedIndex();
					}
					_uiObserver.setEnableControl(true);
					_uiBondItemContributionSortPopup.Close();
				}
				_uiBondItemContributionSortPopup.Update();
			}
			_uiBondStatusWindow.Update();
			_uiBondContributionItemList.Update();
		}

		/// <summary>
		/// Polls the count popup opened for a stacked item. Enter selects that many units and
		/// Cancel selects nothing; both return to Update.
		/// </summary>
		private void StateItemContributionNumberInput()
		{
			int inputNumberResult = _uiPopupInputNumber.getInputNumberResult();
			if (inputNumberResult == -1)
			{
				return;
			}
			_uiPopupInputNumber.setSuspendImmediately();
			if (inputNumberResult == 1)
			{
				int inputedNumber = _uiPopupInputNumber.getInputedNumber();
				SelectItemContributionItem(_selectedItem, inputedNumber);
				_selectedItem = null;
				SetState(StateId.Update);
			}
			else if (inputNumberResult == 0)
			{
				_selectedItem = null;
				SetState(StateId.Update);
			}
		}

		/// <summary>
		/// Any dismissal of the alert closes the whole menu.
		/// </summary>
		private void StateAlertToRelease()
		{
			int result = _alert.getResult();
			if (result != -1)
			{
				_alert.setSuspendImmediately();
				BackRootMenu();
			}
		}

		private void SendBondContributionReq(int bondId)
		{
			_fieldContext.sendBuffer.SendBondContributionReq(bondId);
			_fieldContext.connectingIcon.Show();
		}

		/// <summary>
		/// Starts the close animations on the four persistent windows and sets Null; the widgets
		/// are not destroyed here.
		/// </summary>
		private void BackRootMenu()
		{
			_bg.StartCloseAnimation();
			_uiMoneyWindow.StartCloseAnimation();
			_uiBondStatusWindow.StartCloseAnimation();
			_uiBondContributionItemList.StartCloseAnimation();
			SetState(StateId.Null);
		}

		/// <summary>
		/// Lays out the widgets from the canvas edges, with the right and top edges negated before
		/// use. The item list's left edge sits 144 units right of the canvas left (160 minus 16),
		/// so leftX -640 gives -496; SetPosition takes a center, hence the half-size offsets.
		/// </summary>
		private void LocateObjects()
		{
			float leftX = _uiCanvas.getCoords().getLeftX();
			float rightX = 0f - _uiCanvas.getCoords().getRightX();
			float topY = 0f - _uiCanvas.getCoords().getTopY();
			float bottomY = _uiCanvas.getCoords().getBottomY();
			float itemListLeftX = leftX + 160f - 16f;
			_bg.LocateObjects();
			_uiMoneyWindow.LocateObject();
			// In landscape, the status window's height is 600 minus topY plus bottomY, and it is
			// anchored near the bottom. In portrait, it is a fixed 512 by 540 hung 100 below the
			// top. In both cases its right edge stays 18 units in from rightX.
			if (Hardware.IsLandscape())
			{
				float height = _uiCanvas.getCoords().getHeight();
				_uiBondStatusWindow.SetSize(512f, 600f - (topY + bottomY));
				_uiBondStatusWindow.SetPosition(rightX - _uiBondStatusWindow.GetSize().x * 0.5f - 18f, bottomY + _uiBondStatusWindow.GetSize().y * 0.5f + 10f - height);
			}
			else
			{
				_uiBondStatusWindow.SetSize(512f, 540f);
				_uiBondStatusWindow.SetPosition(rightX - _uiBondStatusWindow.GetSize().x * 0.5f - 18f, topY - _uiBondStatusWindow.GetSize().y * 0.5f - 100f);
			}
			_uiBondContributionItemList.SetPosition(itemListLeftX + _uiBondContributionItemList.GetSize().x * 0.5f, bottomY + _uiBondContributionItemList.GetSize().y * 0.5f - 2f);
		}

		/// <summary>
		/// Creates the OK popup on first use and resumes the existing one after that. The title,
		/// text and position are set on every call because the same popup carries different
		/// messages.
		/// </summary>
		private void ShowAlert(string title, string msg)
		{
			if (_alert == null)
			{
				_alert = UIPopupWindow.createNewPopupWindowWithOK(title, msg, _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
				_alert.setEnableAlertBack(true);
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

		/// <summary>
		/// Same reuse pattern as ShowAlert, for the No/Yes popup that the item sub-machine reads as
		/// 1 for yes and 0 for no.
		/// </summary>
		private void ShowConfirm(string title, string msg)
		{
			if (_confirm == null)
			{
				_confirm = UIPopupWindow.createNewPopupWindowWithNoYes(title, msg, _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_NO), _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_YES));
				_confirm.setEnableAlertBack(true);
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

		/// <summary>
		/// Creates or resumes the shared trade window and relabels its buttons: index 1 gets
		/// noTitle and index 0 gets yesTitle.
		/// </summary>
		private void ShowTradeWindow(string noTitle, string yesTitle)
		{
			if (_trade == null)
			{
				_trade = new global::Briletro.UIFieldTrade(UICanvasManager.getInstance().getCanvas(19), _message, _masterDatas);
				_trade.setEnableAlertBack(true);
				UIGlobal.uiManager.instantiateAndAdd(_trade);
			}
			else
			{
				_trade.resume();
			}
			_trade.getButton(1).setText(noTitle);
			_trade.getButton(0).setText(yesTitle);
		}

		private void ShowTradeWindow()
		{
			ShowTradeWindow(_message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_CANCEL), _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_ENTER));
		}

		/// <summary>
		/// Creates or resumes the shared number popup and resets its title, text, range and
		/// starting value on every call. The value starts at min, so the money path opens at 0 and
		/// an item count opens at 1.
		/// </summary>
		private void ShowInputNumber(string title, string msg, int min, int max)
		{
			if (_uiPopupInputNumber == null)
			{
				_uiPopupInputNumber = UIPopupWindow.createNewPopupWindowForInputNumber(UICanvasManager.getInstance().getCanvas(UICanvas.Name._019_MessageAndPopup), title, msg, _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_CANCEL), _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_ENTER));
				_uiPopupInputNumber.setEnableAlertBack(true);
				UIGlobal.uiManager.instantiateAndAdd(_uiPopupInputNumber);
			}
			else
			{
				_uiPopupInputNumber.resume();
			}
			_uiPopupInputNumber.setTitle(title);
			_uiPopupInputNumber.setText(msg);
			_uiPopupInputNumber.setInputedNumberLimit(min, max);
			_uiPopupInputNumber.getUIInputNumber().setTexts(string.Empty, string.Empty);
			_uiPopupInputNumber.getUIInputNumber().hideInputNumberButtons();
			_uiPopupInputNumber.setInputedNumber(min);
		}

		/// <summary>
		/// Hands the frame loop to the money sub-machine with the current bond data.
		/// </summary>
		private void OnPointerUpBondZellContributionButton()
		{
			SoundManager.PlaySE(1004);
			SetState(StateId.BondZellContribution);
			_stateBondZellContribution.Start(_currentBondData);
		}

		/// <summary>
		/// Toggles an item in the contribution selection. A selected item is deselected, and the
		/// first entry with its unique id, searching from the end of _useItems, is removed; an
		/// unselected stack of more than one asks for a count, and otherwise one unit is taken.
		/// </summary>
		private void OnPointerUpBondItemContributionItem(global::Briletro.UIItemListData data)
		{
			if (data.selected)
			{
				SoundManager.PlaySE(1001);
				_uiBondContributionItemList.SetSelectedByUniqueItem(false, data.uniqueData, 0);
				for (int index = _useItems.Count - 1; index >= 0; index--)
				{
					if (_useItems[index].uniqueId == data.uniqueData.uniqueId)
					{
						_useItems.RemoveAt(index);
						break;
					}
				}
				// With nothing left selected, the contribution button is disabled; the remaining
				// points are then recomputed so entries reflect the points just freed.
				if (_useItems.Count < 1)
				{
					_uiBondContributionItemList.SetContributionButtonEnabled(false);
				}
				_uiBondContributionItemList.UpdateItemEnabledByBondPoint(GetRemainBontPoint());
				return;
			}
			SoundManager.PlaySE(1004);
			if (data.itemStack > 1)
			{
				_selectedItem = data;
				// The count cap treats the first effect's value1 as points per unit. A stack of
				// 10, 140 points left and 20 points per unit give min(10, 7) = 7, since integer
				// division rounds down.
				global::Briletro.ItemEffectInfo itemEffectInfo = data.masterData.itemEffects[0];
				int max = UnityEngine.Mathf.Min(data.itemStack, GetRemainBontPoint() / itemEffectInfo.value1);
				ShowInputNumber(_message.bondMenuMessage.GetMessage(BondMenuMsgNo.BOND_CONTRIBUTION_MENU_MSG_ITEM_CONTRIBUTION_INPUT_TITLE), _message.bondMenuMessage.GetMessage(BondMenuMsgNo.BOND_CONTRIBUTION_MENU_MSG_ITEM_CONTRIBUTION_INPUT_CONTENT), 1, max);
				SetState(StateId.ItemContributionNumberInput);
			}
			else
			{
				SelectItemContributionItem(data, 1);
			}
		}

		/// <summary>
		/// Passes the live _useItems list, not a copy, to the item sub-machine.
		/// </summary>
		private void OnPointerUpBondItemContributionButton()
		{
			SoundManager.PlaySE(1004);
			SetState(StateId.BondItemContribution);
			_stateBondItemContribution.Start(_currentBondData, _useItems);
		}

		/// <summary>
		/// Disables other control while the popup is open. The popup is built on first use and
		/// seeded with the list's current filter; later openings reuse that popup with its own
		/// state.
		/// </summary>
		private void OnPointerUpBondItemContributionFilterButton()
		{
			_uiObserver.setEnableControl(false);
			if (_uiBondItemContributionFilterPopup == null)
			{
				_uiBondItemContributionFilterPopup = new global::Briletro.LegacyUISortFilterItem(SortFilterTypeCategory.Filter, UICanvasManager.getInstance().getCanvas(26), _message, _uiCreator);
				_uiBondItemContributionFilterPopup.CreateItemFilterText();
				_uiBondItemContributionFilterPopup.SetFilterData(_uiBondContributionItemList.GetFilterList());
			}
			_uiBondItemContributionFilterPopup.Open();
		}

		/// <summary>
		/// Same on-demand creation as the filter popup, seeded with the list's current sort type.
		/// </summary>
		private void OnPointerUpBondItemContributionSortButton()
		{
			_uiObserver.setEnableControl(false);
			if (_uiBondItemContributionSortPopup == null)
			{
				_uiBondItemContributionSortPopup = new global::Briletro.LegacyUISortFilterItem(SortFilterTypeCategory.Sort, UICanvasManager.getInstance().getCanvas(26), _message, _uiCreator);
				_uiBondItemContributionSortPopup.CreateItemSortText();
				_uiBondItemContributionSortPopup.SetSelectedIndexByTag((int)_uiBondContributionItemList.GetSortType());
			}
			_uiBondItemContributionSortPopup.Open();
		}

		/// <summary>
		/// Marks the item selected and records a new UniqueItemData that holds the chosen stack
		/// instead of the bag's stack. The stack sent and the points counted are therefore the
		/// chosen amount, such as 3 out of a stack of 10.
		/// </summary>
		private void SelectItemContributionItem(global::Briletro.UIItemListData data, int stack)
		{
			global::Briletro.UniqueItemData uniqueData = data.uniqueData;
			_uiBondContributionItemList.SetSelectedByUniqueItem(true, uniqueData, stack);
			global::Briletro.UniqueItemData uniqueItemData = new global::Briletro.UniqueItemData();
			uniqueItemData.itemId = uniqueData.itemId;
			uniqueItemData.stack = stack;
			uniqueItemData.uniqueId = uniqueData.uniqueId;
			uniqueItemData.overLimit = uniqueData.overLimit;
			uniqueItemData.buildup = uniqueData.buildup;
			_useItems.Add(uniqueItemData);
			_uiBondContributionItemList.SetContributionButtonEnabled(true);
			_uiBondContributionItemList.UpdateItemEnabledByBondPoint(GetRemainBontPoint());
		}

		private int GetRemainBontPoint()
		{
			// Points used so far: each selected item's first-effect value1 times its chosen stack;
			// for example, 20 points per unit and 3 units add 60.
			int usedPoint = 0;
			int i = 0;
			for (int count = _useItems.Count; i < count; i++)
			{
				global::Briletro.UniqueItemData uniqueItemData = _useItems[i];
				global::Briletro.ItemData itemData = uniqueItemData.GetItemData(_masterDatas);
				global::Briletro.ItemEffectInfo itemEffectInfo = itemData.itemEffects[0];
				usedPoint += itemEffectInfo.value1 * uniqueItemData.stack;
			}
			// The bond's maximum is the sum of every point threshold (the status list's last
			// value); the result is that minus the bond's totalPoint minus the points of every
			// selected item. For example, thresholds 50, 100 and 150, totalPoint 100 and 60 points
			// selected give 140. Every selection change calls this again, so it has to be
			// recomputed rather than cached.
			int maxPoint = 0;
			foreach (global::Briletro.BondPointData bondPointData in _masterDatas.masterBondPointData.records)
			{
				maxPoint += bondPointData.needPoint;
			}
			return maxPoint - (int)_currentBondData.totalPoint - usedPoint;
		}
	}
}
