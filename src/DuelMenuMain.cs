/*
 * Runs the duel-invitation dialogs for either side of a player-versus-player duel as a state
 * machine that Update advances each frame. Start saves the warp return point. It then picks the
 * requester path (Request, RequestWait, ResponseWait) or the invited path (Accept, AcceptWait),
 * and both can end in EnterBattleWait. Network handlers only set flags, which the waiting states
 * poll on later frames, so packets may arrive at any time. Refusals and failures pass through
 * Cancel, which clears the saved PvP flag, before Release; the scene reports finished once the
 * state is back at Null.
 */
using System;
using UnityEngine;

namespace Briletro
{
	public class DuelMenuMain : IScene
	{
		private enum StateId
		{
			Null,
			Request,
			RequestWait,
			ResponseWait,
			Accept,
			AcceptWait,
			EnterBattleWait,
			Cancel,
			Release
		}

		/// <summary>
		/// Opponent's network id, name and level. StateRequest and StateAccept read it on the first
		/// Update after Start, so SetOtherPC has to run before then.
		/// </summary>
		private struct OPCData
		{
			public int id;

			public string name;

			public int level;
		}

		private DuelMenuMain.StateId stateId;

		private FieldContext fieldContext;

		private NetworkControllerForDuel netPvP;

		private FieldMessageResource messageResource;

		private GameConfigData gameConfigData;

		private SaveData saveData;

		private UserData userData;

		private Character playerCharacter;

		private int currentMapId;

		private DuelMenuMain.OPCData opcData = default(DuelMenuMain.OPCData);

		/// <summary>
		/// Set by OnRecvApplyPvPBattleInfoEvent together with duelReqResult and not cleared
		/// anywhere in this class, so once set it stays true for the rest of the scene.
		/// </summary>
		private bool isRecvDuelReqResult;

		/// <summary>
		/// Set by the exit-field event. StateEnterBattleWait finishes the success path only when
		/// this flag and a Success duelReqResult are both present.
		/// </summary>
		private bool isRecvPvPMapChange;

		private ApplyPvPBattleInfoReason duelReqResult;

		private UIPopupWindow uiDuelPopup;

		public void Start(Character player, int mapId, FieldContext inFieldContext, NetworkControllerForDuel inNetPvP, GameConfigData gameconfigData, SaveData saveData, UserData userData, bool isDuelClaimant)
		{
			this.fieldContext = inFieldContext;
			this.netPvP = inNetPvP;
			this.gameConfigData = gameconfigData;
			this.saveData = saveData;
			this.userData = userData;
			this.messageResource = this.fieldContext.messageResource;
			this.playerCharacter = player;
			this.currentMapId = mapId;
			// Warp info is saved before the player chooses anything. Any later move to Cancel
			// resets it through InitWarpInfo, while the success path to Release leaves it saved.
			this.SaveWarpInfo();
			if (isDuelClaimant)
			{
				this.SetState(DuelMenuMain.StateId.Request);
			}
			else
			{
				this.SetState(DuelMenuMain.StateId.Accept);
			}
		}

		public void SetOtherPC(int inOtherPlayerId, string inOtherPlayerName, int inOtherPlayerLevel)
		{
			this.opcData.id = inOtherPlayerId;
			this.opcData.name = inOtherPlayerName;
			this.opcData.level = inOtherPlayerLevel;
		}

		public void Update()
		{
			// While this scene runs, every frame in which the duel controller reports a request
			// sends an AutoCancel apply reply, so other incoming requests get no dialog.
			if (this.netPvP.IsRequested())
			{
				this.fieldContext.sendBuffer.SendApplyPvPBattle(ApplyPvPBattleReason.AutoCancel);
			}
			switch (this.stateId)
			{
			case DuelMenuMain.StateId.Request:
				this.StateRequest();
				break;
			case DuelMenuMain.StateId.RequestWait:
				this.StateRequestWait();
				break;
			case DuelMenuMain.StateId.ResponseWait:
				this.StateResponseWait();
				break;
			case DuelMenuMain.StateId.Accept:
				this.StateAccept();
				break;
			case DuelMenuMain.StateId.AcceptWait:
				this.StateAcceptWait();
				break;
			case DuelMenuMain.StateId.EnterBattleWait:
				this.StateEnterBattleWait();
				break;
			case DuelMenuMain.StateId.Cancel:
				this.StateCancel();
				break;
			case DuelMenuMain.StateId.Release:
				this.StateRelease();
				break;
			}
		}

		public bool IsFinished()
		{
			return this.stateId == DuelMenuMain.StateId.Null;
		}

		public void Destroy()
		{
			this.Release();
		}

		private void SetState(DuelMenuMain.StateId inStateId)
		{
			this.stateId = inStateId;
			// Only entering Cancel has a side effect, so Cancel runs once at the transition rather
			// than every frame in StateCancel.
			DuelMenuMain.StateId stateId = this.stateId;
			if (stateId == DuelMenuMain.StateId.Cancel)
			{
				this.Cancel();
			}
		}

		private void StateRequest()
		{
			string message2 = this.messageResource.fieldMessage.GetMessage(6301);
			string titleText2 = this.messageResource.fieldMessage.GetMessage(6300);
			string messageText = TextUtil.Replace(message2, this.opcData.name);
			this.uiDuelPopup = UIPopupWindow.createNewPopupWindowWithNoYes(titleText2, messageText.ToString(), this.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_NO), this.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_YES));
			UIGlobal.uiManager.instantiateAndAdd(this.uiDuelPopup);
			this.SetState(DuelMenuMain.StateId.RequestWait);
		}

		private void StateRequestWait()
		{
			// getResult returns -1 while the popup is still open. Here 1 sends the request and 0
			// cancels.
			int result = this.uiDuelPopup.getResult();
			if (result != -1)
			{
				this.DestroyPopup();
				if (result == 1)
				{
					// The Yes path swaps the question for a waiting popup that has only a Cancel
					// button. It shows the connecting icon, sends the try request with the
					// opponent's id and turns on the duel-enable config flag.
					this.uiDuelPopup = UIPopupWindow.createNewPopupWindowWithCancel(this.messageResource.fieldMessage.GetMessage(6300), this.messageResource.fieldMessage.GetMessage(6303), this.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_CANCEL));
					UIGlobal.uiManager.instantiateAndAdd(this.uiDuelPopup);
					this.fieldContext.connectingIcon.Show();
					this.fieldContext.sendBuffer.SendTryPvPBattle(this.opcData.id);
					GlobalData.saveData.configData.SetDuelEnable(true);
					this.SetState(DuelMenuMain.StateId.ResponseWait);
				}
				else if (result == 0)
				{
					this.SetState(DuelMenuMain.StateId.Cancel);
				}
			}
		}

		private void StateResponseWait()
		{
			// Any result from the waiting popup means its only button, Cancel, was pressed before
			// the server replied. The popup is replaced by an OK notice, and a try request
			// carrying the player's own network id is sent before moving to Cancel.
			int result = this.uiDuelPopup.getResult();
			if (result != -1)
			{
				this.DestroyPopup();
				this.uiDuelPopup = UIPopupWindow.createNewPopupWindowWithOK(this.messageResource.fieldMessage.GetMessage(6300), this.messageResource.fieldMessage.GetMessage(6311), this.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
				UIGlobal.uiManager.instantiateAndAdd(this.uiDuelPopup);
				this.fieldContext.connectingIcon.Hide();
				this.fieldContext.sendBuffer.SendTryPvPBattle(this.playerCharacter.NetworkId);
				this.SetState(DuelMenuMain.StateId.Cancel);
			}
			else if (this.isRecvDuelReqResult)
			{
				// With no button pressed, any server reply moves on to EnterBattleWait, which then
				// checks whether the reason was Success.
				this.DestroyPopup();
				this.SetState(DuelMenuMain.StateId.EnterBattleWait);
			}
		}

		private void StateAccept()
		{
			string message2 = this.messageResource.fieldMessage.GetMessage(6304);
			string titleText2 = this.messageResource.fieldMessage.GetMessage(6300);
			string arg;
			// A level of 0 or below shows the text of message 908 instead of a number; level 12
			// shows "12".
			if (0 < this.opcData.level)
			{
				arg = this.opcData.level.ToString();
			}
			else
			{
				arg = this.messageResource.fieldMessage.GetMessage(908);
			}
			string messageText = TextUtil.Replace(message2, this.opcData.name, arg);
			this.uiDuelPopup = UIPopupWindow.createNewPopupWindowWithNoYes(titleText2, messageText.ToString(), this.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_NO), this.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_YES));
			UIGlobal.uiManager.instantiateAndAdd(this.uiDuelPopup);
			this.SetState(DuelMenuMain.StateId.AcceptWait);
		}

		private void StateAcceptWait()
		{
			int result = this.uiDuelPopup.getResult();
			if (result != -1)
			{
				this.DestroyPopup();
				// Yes shows the connecting icon and replies Success. No shows an OK notice,
				// replies SelectCancel and cancels.
				if (result == 1)
				{
					this.fieldContext.connectingIcon.Show();
					this.fieldContext.sendBuffer.SendApplyPvPBattle(ApplyPvPBattleReason.Success);
					this.SetState(DuelMenuMain.StateId.EnterBattleWait);
				}
				else
				{
					this.uiDuelPopup = UIPopupWindow.createNewPopupWindowWithOK(this.messageResource.fieldMessage.GetMessage(6300), this.messageResource.fieldMessage.GetMessage(6311), this.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
					UIGlobal.uiManager.instantiateAndAdd(this.uiDuelPopup);
					this.fieldContext.sendBuffer.SendApplyPvPBattle(ApplyPvPBattleReason.SelectCancel);
					this.SetState(DuelMenuMain.StateId.Cancel);
				}
			}
			else if (this.isRecvDuelReqResult)
			{
				// A server reply that arrives before this player answers closes the question, and
				// both outcomes go to Cancel. Only a non-Success reason first shows the failure
				// notice from message 6310.
				this.DestroyPopup();
				if (this.duelReqResult != ApplyPvPBattleInfoReason.Success)
				{
					this.uiDuelPopup = UIPopupWindow.createNewPopupWindowWithOK(this.messageResource.fieldMessage.GetMessage(6300), this.messageResource.fieldMessage.GetMessage(6310), this.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
					UIGlobal.uiManager.instantiateAndAdd(this.uiDuelPopup);
					this.fieldContext.connectingIcon.Hide();
					this.SetState(DuelMenuMain.StateId.Cancel);
				}
				else
				{
					this.SetState(DuelMenuMain.StateId.Cancel);
				}
			}
		}

		private void StateEnterBattleWait()
		{
			if (this.isRecvDuelReqResult)
			{
				// A failure reason closes any popup, shows the failure notice and cancels. On
				// success nothing happens until the exit-field event also sets isRecvPvPMapChange.
				if (this.duelReqResult != ApplyPvPBattleInfoReason.Success)
				{
					this.DestroyPopup();
					this.fieldContext.connectingIcon.Hide();
					this.uiDuelPopup = UIPopupWindow.createNewPopupWindowWithOK(this.messageResource.fieldMessage.GetMessage(6300), this.messageResource.fieldMessage.GetMessage(6310), this.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
					UIGlobal.uiManager.instantiateAndAdd(this.uiDuelPopup);
					this.fieldContext.connectingIcon.Hide();
					this.SetState(DuelMenuMain.StateId.Cancel);
				}
				else if (this.isRecvPvPMapChange)
				{
					this.DestroyPopup();
					this.fieldContext.connectingIcon.Hide();
					// The opponent is recorded as a duel contact, stamped with the server time,
					// only when the network version check against 9102 passes and the opponent is
					// not on the block list.
					if (this.gameConfigData.IsNetworkVersionLater(9102) && !this.userData.blockList.IsContains(this.opcData.id))
					{
						this.saveData.contactListData.AddContact(this.opcData.id, this.opcData.name, ContactListDataElement.ContactType.DUEL, this.fieldContext.serverDateTime);
					}
					// This path reaches Release without passing through Cancel, so the warp info
					// saved in Start is kept.
					this.SetState(DuelMenuMain.StateId.Release);
				}
			}
		}

		private void SaveWarpInfo()
		{
			this.fieldContext.pvpManager.SetWarpInfoForDuel(this.currentMapId, this.playerCharacter);
			this.fieldContext.pvpManager.Save();
		}

		private void InitWarpInfo()
		{
			this.fieldContext.pvpManager.InitPvPFlag();
			this.fieldContext.pvpManager.Save();
		}

		private void Cancel()
		{
			this.InitWarpInfo();
		}

		private void StateCancel()
		{
			// With no popup open, the result counts as 0 and Release follows on the next frame.
			// Otherwise this waits until the notice popup is dismissed.
			int num = (this.uiDuelPopup != null) ? this.uiDuelPopup.getResult() : 0;
			if (num != -1)
			{
				this.DestroyPopup();
				this.SetState(DuelMenuMain.StateId.Release);
			}
		}

		/// <summary>
		/// Release closes any popup, and Null makes IsFinished return true.
		/// </summary>
		private void StateRelease()
		{
			this.Release();
			this.SetState(DuelMenuMain.StateId.Null);
		}

		private void Release()
		{
			this.DestroyPopup();
		}

		private void DestroyPopup()
		{
			// Called from several paths, often when no popup is open; the null check makes those
			// calls do nothing.
			if (this.uiDuelPopup != null)
			{
				this.uiDuelPopup.setDestroyImmediately();
				this.uiDuelPopup = null;
			}
		}

		public void OnRecvApplyPvPBattleInfoEvent(ApplyPvPBattleInfoEvent packet)
		{
			this.SetTryPvPBattleResult(packet.PvPReason);
		}

		private void SetTryPvPBattleResult(ApplyPvPBattleInfoReason result)
		{
			// Only stores the reply; ResponseWait, AcceptWait and EnterBattleWait act on it during
			// their next Update.
			this.isRecvDuelReqResult = true;
			this.duelReqResult = result;
		}

		public void OnRecvExitFieldEvent()
		{
			this.SetPvPMapChange();
		}

		private void SetPvPMapChange()
		{
			this.isRecvPvPMapChange = true;
		}
	}
}
