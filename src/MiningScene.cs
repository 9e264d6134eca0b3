// Mining at a field mining point: confirm, use a mining tool from the bag (the server draws nothing, the client's drop lottery names the reward), spark effect, back to the field.
namespace Briletro
{
	public class MiningScene
	{
		/// <summary>
		/// Flow: Confirm, then either Response and Effect or Popup, ending at Finish; None holds
		/// only before Start.
		/// </summary>
		private enum StateId
		{
			None,
			Confirm,
			Response,
			Effect,
			Popup,
			Finish,
		}

		// 演出の長さ (秒)
		private const float EffectTime = 1.5f;

		private StateId _state = StateId.None;
		private FieldContext _fieldContext;
		private MasterDatas _masterDatas;
		private UIManager _uiManager;
		private Inventory _inventory;
		private MiningData _miningData;
		private MiningNetworkController _network;
		private MiningEffectController _effect;
		private UIPopupWindow _popup;
		private MiningDropData _drop;
		private float _timer;
		private int _resultMiningId;

		/// <summary>
		/// Resets the result to 0 so a cancelled or failed run reports no mining.
		/// </summary>
		public void Start(FieldMain field, UIManager uiManager, LegacyUICreator uiCreator, FieldContext fieldContext, MasterDatas masterDatas, SaveData saveData, GameConfigData gameConfigData, CharacterInput leaderInput, Character leader, Character partner, MiningData miningData, Inventory inventory)
		{
			_fieldContext = fieldContext;
			_masterDatas = masterDatas;
			_uiManager = uiManager;
			_inventory = inventory;
			_miningData = miningData;
			_resultMiningId = 0;
			// The controllers are created on the first Start only and reused by later runs until
			// Destroy clears them.
			if (_network == null)
			{
				_network = new MiningNetworkController(fieldContext, uiManager);
				_effect = new MiningEffectController();
				_effect.Load();
			}

			// Without a tool in the bag, an OK popup is shown and the scene ends once it is
			// closed, with no request sent.
			if (FindTool() == null)
			{
				OpenPopup(UIPopupWindow.createNewPopupWindowWithOK(GetMessage(MiningMenuMsgNo.MINING_NOT_HAVE_TITLE), GetMessage(MiningMenuMsgNo.MINING_NOT_HAVE_MSG), fieldContext.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK)));
				_state = StateId.Popup;
				return;
			}
			OpenPopup(UIPopupWindow.createNewPopupWindowWithNoYes(GetMessage(MiningMenuMsgNo.MINING_CONFIRM_TITLE), GetMessage(MiningMenuMsgNo.MINING_CONFIRM_MSG), fieldContext.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_NO), fieldContext.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_YES)));
			_state = StateId.Confirm;
		}

		public void Update()
		{
			// The network controller is updated every frame whatever the state; Response just
			// waits here for OnResponseUseTool.
			_network.Update();
			switch (_state)
			{
			case StateId.Confirm:
				{
					int select = _popup.getResult();
					if (select == -1)
					{
						break;
					}
					ClosePopup();
					// getResult of -1 means no choice yet; any result other than 1 ends the scene
					// without digging.
					if (select != 1)
					{
						_state = StateId.Finish;
						break;
					}
					UseTool();
				}
				break;
			case StateId.Effect:
				// Counts down by frame time; at 60 fps the 1.5 second effect lasts about 90
				// frames.
				_timer -= UnityEngine.Time.deltaTime;
				if (_timer <= 0f)
				{
					_state = StateId.Finish;
				}
				break;
			case StateId.Popup:
				if (_popup.getResult() != -1)
				{
					ClosePopup();
					_state = StateId.Finish;
				}
				break;
			}
		}

		public bool IsFinished()
		{
			return _state == StateId.Finish;
		}

		public bool IsNextWebShop()
		{
			return _network.IsNextWebShop();
		}

		/// <summary>掘った採掘ポイントの ID (掘らなかったら 0)</summary>
		public void GetResult(out int miningId)
		{
			miningId = _resultMiningId;
		}

		/// <summary>
		/// Inventory updates are forwarded only while a tool request is pending; at other times
		/// they are ignored.
		/// </summary>
		public void OnRecvInventoryUpdateEvent(InventoryUpdateEvent packet)
		{
			if (_state == StateId.Response)
			{
				_network.ResUseMiningTool(packet);
			}
		}

		/// <summary>
		/// Each part is null-checked and nulled, so a second call does nothing more.
		/// </summary>
		public void Destroy()
		{
			ClosePopup();
			if (_network != null)
			{
				_network.Destroy();
				_network = null;
			}
			if (_effect != null)
			{
				_effect.Destroy();
				_effect = null;
			}
		}

		// 袋にある最初の採掘道具
		private UniqueItemData FindTool()
		{
			// Tools are checked in master order, and the first one found in the bag is used; a
			// null table gives null.
			MiningToolData[] tools = _masterDatas.masterMiningToolData.records;
			for (int i = 0; tools != null && i < tools.Length; i++)
			{
				UniqueItemData item = _inventory.bag.GetItemDataByMstId(tools[i].toolItemId);
				if (item != null)
				{
					return item;
				}
			}
			return null;
		}

		private void UseTool()
		{
			// The reward is drawn on the client before any request; a null draw shows the failure
			// popup and sends nothing.
			_drop = _masterDatas.masterMiningDropData.Lottery(_miningData.miningId);
			if (_drop == null)
			{
				OpenPopup(UIPopupWindow.createNewPopupWindowWithOK(string.Empty, GetMessage(MiningMenuMsgNo.MINING_FAILED_MSG), _fieldContext.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK)));
				_state = StateId.Popup;
				return;
			}
			_network.SetResponseEvent(OnResponseUseTool);
			_network.VisibleConnectingIcon(true);
			// FindTool runs again to get the unique id of the tool to spend, and the drawn reward
			// id goes with it.
			_network.ReqUseMiningTool(FindTool().uniqueId, _drop.rewardId);
			_state = StateId.Response;
		}

		/// <summary>
		/// On failure the scene finishes with the result still 0; on success it records the mining
		/// id and plays the spark effect.
		/// </summary>
		private void OnResponseUseTool(bool success, EventPacketBase packet)
		{
			_network.VisibleConnectingIcon(false);
			if (!success)
			{
				_state = StateId.Finish;
				return;
			}
			_resultMiningId = _miningData.miningId;
			// GreatSuccess plays SPARK_2 and every other drop category plays SPARK_1, at the
			// mining point's position.
			_effect.PlayEffect(_drop.dropCategory == MiningDropCategory.GreatSuccess ? MiningEffectController.EffectType.SPARK_2 : MiningEffectController.EffectType.SPARK_1, _miningData.miningPos);
			_timer = EffectTime;
			_state = StateId.Effect;
		}

		private void OpenPopup(UIPopupWindow popup)
		{
			_popup = popup;
			_uiManager.instantiateAndAdd(_popup);
			_popup.setDefaultPosition();
		}

		private void ClosePopup()
		{
			if (_popup != null)
			{
				_popup.setDestroyImmediately();
				_popup = null;
			}
		}

		private string GetMessage(int id)
		{
			return _fieldContext.messageResource.MiningMenuMessage.GetMessage(id);
		}
	}
}
