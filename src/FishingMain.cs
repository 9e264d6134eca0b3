// Fishing at a field fishing point: bait from the bag, cast, wait for the bite, tap in time, draw the catch from the drop table, report it to the server, show the result.
using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro
{
	public class FishingMain
	{
		/// <summary>
		/// Wait counts toward the bite, Hit is the tap window, Popup waits for the OK button, and
		/// Finish is what IsFinished reports.
		/// </summary>
		private enum StateId
		{
			None,
			Wait,
			Hit,
			Popup,
			Finish,
		}

		// あたりが出てから取れるまでの時間 (秒)
		private const float HittingTime = 1.5f;

		public int enemyId;
		public Vector3 enemyEncountPosition;

		private StateId _state = StateId.None;
		private bool _bootSystemMenu;
		private FieldContext _fieldContext;
		private MasterDatas _masterDatas;
		private int _fishingPointId;
		private Vector3 _encountPosition;
		private UniqueItemData _bait;
		private FishingBaitData _baitData;
		private float _waitTime;
		private float _elapsedTime;
		private float _leftHittingTime;
		private Vector2 _tapPosition;
		private UIPopupWindow _popup;
		private int _result;

		public void Start(bool bootSystemMenu, FieldContext fieldContext, Character leader, Character partner, FieldMain field, int fishingPointId, Vector3 waterPosition, Vector3 encountPosition, FishingWaterEffectType waterEffectType, float dayNightTime, MasterDatas masterDatas, SaveData saveData, UserData userData, GameConfigData gameConfigData, LegacyUICreator uiCreator)
		{
			_bootSystemMenu = bootSystemMenu;
			_fieldContext = fieldContext;
			_masterDatas = masterDatas;
			_fishingPointId = fishingPointId;
			_encountPosition = encountPosition;
			enemyId = 0;
			_result = 0;

			// The first bag item with the fishing bait effect is used, and value1 of its first
			// effect is the bait data id. With no bait, the lack-of-bait popup opens and the state
			// goes straight to Popup without a cast.
			_bait = userData.inventory.bag.GetItemDataByItemEffect(CommandEffectType.FishingBait, masterDatas);
			if (_bait != null)
			{
				_baitData = masterDatas.masterFishingBaitData.GetById(_bait.GetItemData(masterDatas).itemEffects[0].value1);
			}
			if (_baitData == null)
			{
				OpenPopup(GetMessage(FishingMsgNo.FISHING_BAIT), GetMessage(FishingMsgNo.FISH_ALERT_LACK_BAIT));
				return;
			}
			// エサごとのあたりまでの時間
			_waitTime = Random.Range(_baitData.hitTimeMsMin, _baitData.hitTimeMsMax + 1) / 1000f;
			// Elapsed time grows only during Wait, so at Catch it holds the first frame value that
			// reached _waitTime. Catch passes it to the drop lottery in milliseconds, for example
			// 2.3 s becomes 2300.
			_elapsedTime = 0f;
			_state = StateId.Wait;
		}

		public void Update()
		{
			switch (_state)
			{
			case StateId.Wait:
				_elapsedTime += Time.deltaTime;
				if (_elapsedTime >= _waitTime)
				{
					// The tap window restarts at HittingTime on every bite. With a deltaTime of
					// 0.5 s, three Hit frames bring it to 0 and the miss popup opens.
					_leftHittingTime = HittingTime;
					_state = StateId.Hit;
				}
				break;
			case StateId.Hit:
				_leftHittingTime -= Time.deltaTime;
				if (_leftHittingTime <= 0f)
				{
					OpenPopup(GetMessage(FishingMsgNo.FISHING_RESULT), GetMessage(FishingMsgNo.FISH_MISS));
				}
				break;
			case StateId.Popup:
				// -1 means the popup has no answer yet; any answer closes it and ends fishing.
				if (_popup.getResult() != -1)
				{
					ClosePopup();
					_state = StateId.Finish;
				}
				break;
			}
		}

		/// <summary>あたりの間のタップで釣り上げ、早すぎるタップは逃げられる</summary>
		public bool OnPointerClick(PointerEventData e)
		{
			// A tap before the bite ends fishing as a miss. Returning true marks the tap as
			// handled; taps in Popup or Finish return false.
			if (_state == StateId.Wait)
			{
				OpenPopup(GetMessage(FishingMsgNo.FISHING_RESULT), GetMessage(FishingMsgNo.FISH_MISS));
				return true;
			}
			if (_state != StateId.Hit)
			{
				return false;
			}
			_tapPosition = e.position;
			Catch();
			return true;
		}

		public bool IsFinished()
		{
			return _state == StateId.Finish;
		}

		public bool IsBootSystemMenu()
		{
			return _bootSystemMenu;
		}

		/// <summary>釣りをした釣り場の ID (釣り上げなかったら 0)</summary>
		public void GetResult(out int result)
		{
			result = _result;
		}

		public void Destroy()
		{
			ClosePopup();
		}

		private void Catch()
		{
			// The drop is drawn by fishing point, the bait's group and the wait in milliseconds.
			// No drop, or a reward type not handled below, counts as a miss and nothing is sent to
			// the server.
			FishingDropData drop = _masterDatas.masterFishingDropData.Lottery(_fishingPointId, _baitData.groupId, (int)(_elapsedTime * 1000f));
			if (drop == null)
			{
				OpenPopup(GetMessage(FishingMsgNo.FISHING_RESULT), GetMessage(FishingMsgNo.FISH_MISS));
				return;
			}
			var calc = new FishResultCalculator();
			calc._fieldContext = _fieldContext;
			calc.SetRewardId(drop, _masterDatas);
			calc.hittingTime = HittingTime;
			calc.leftHittingTime = _leftHittingTime;
			// 画面の中心 (水面) からタップ位置までのずれ
			calc.gapX = _tapPosition.x - Screen.width / 2f;
			// On a 1920 by 1080 screen, a tap at (1000, 500) gives gapX 40 and gapY -40.
			calc.gapY = _tapPosition.y - Screen.height / 2f;

			// size stays 0 for treasure and enemy rewards and is sent as 0.
			int size = 0;
			string message;
			switch (calc.rewardType)
			{
			case FishResultCalculator.RewardType.Fish:
				size = (int)calc.CalcSize();
				message = calc.fishName + "\n" + GetMessage(FishingMsgNo.FISHING_SIZE) + " " + FishingUtil.Sizemm(size, _fieldContext.messageResource.fishingDictionaryMessage);
				break;
			case FishResultCalculator.RewardType.Treasure:
				message = calc.fishName;
				break;
			// An enemy reward sets enemyId and enemyEncountPosition for the caller to read. The
			// null message makes the code below skip the result popup.
			case FishResultCalculator.RewardType.Enemy:
				enemyId = calc.enemyId;
				enemyEncountPosition = _encountPosition;
				message = null;
				break;
			default:
				OpenPopup(GetMessage(FishingMsgNo.FISHING_RESULT), GetMessage(FishingMsgNo.FISH_MISS));
				return;
			}

			// The catch is reported with the bait's unique id, the reward id and the size before
			// _result is set to the fishing point.
			_fieldContext.sendBuffer.SendTryFishing(_bait.uniqueId, drop.rewardId, size);
			_result = _fishingPointId;
			if (message == null)
			{
				// With no popup to wait for, the enemy case ends fishing at once.
				_state = StateId.Finish;
				return;
			}
			OpenPopup(GetMessage(FishingMsgNo.FISHING_RESULT), message);
		}

		private void OpenPopup(string title, string message)
		{
			// Every popup has only an OK button and sets the state to Popup, so every outcome
			// except an enemy ends through the Popup state.
			_popup = UIPopupWindow.createNewPopupWindowWithOK(title, message, _fieldContext.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
			UIGlobal.uiManager.instantiateAndAdd(_popup);
			_popup.setDefaultPosition();
			_state = StateId.Popup;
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
			return _fieldContext.messageResource.fishingMessage.GetMessage(id);
		}
	}
}
