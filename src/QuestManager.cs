// Stands in for the missing quest manager: the offered quests' state in SaveData.offerQuests and their quest scripts, run through a ScriptEventPlayer as MapScriptPlayer runs the map's
using System.Collections.Generic;

namespace Briletro
{
	/// <summary>
	/// 受注クエストの進行とクエストスクリプト。
	/// 受注クエスト 1 件の保存データ (SaveData.QuestDataSize = 36byte):
	/// メインシーケンス S32, サブカウント S16 x 8, キーアイテム数 S8 x 4, 拡張値 S32 x 3
	/// </summary>
	public class QuestManager
	{
		/// <summary>
		/// Byte offsets inside one quest's data: the sequence int sits at 0, eight shorts start at
		/// 4, four key-item bytes start at 20 and extension ints start at 24. With QuestDataSize
		/// 36, that leaves room for three extension values.
		/// </summary>
		private const int SubCountOffset = 4;
		private const int SubCountMax = 8;
		private const int KeyItemOffset = SubCountOffset + SubCountMax * 2;
		private const int KeyItemMax = 4;
		private const int ExtensionOffset = KeyItemOffset + KeyItemMax;
		private const int ExtensionMax = (SaveData.QuestDataSize - ExtensionOffset) / 4;

		private FieldMain _field;
		private Message _fieldMessage;
		private MasterDatas _masterDatas;
		private SaveData _saveData;
		private ScriptEventPlayer _scriptEventPlayer;
		private Dictionary<int, Message> _messages = new Dictionary<int, Message>();
		/// <summary>
		/// Set by every write to offered-quest data or offer state; HasFlagChanged reads it and
		/// only ClearFlagChanged resets it.
		/// </summary>
		private bool _flagChanged;

		public QuestManager(FieldMain field, Message fieldMessage)
		{
			_field = field;
			_fieldMessage = fieldMessage;
			_masterDatas = field.masterDatas;
			_saveData = field.saveData;
			_scriptEventPlayer = new ScriptEventPlayer(field.uiCommon.uiPopupMessageManager, fieldMessage, field.fieldContext.characterManager, field.fieldContext.mapManager,
			                                           this, field.sceneList, field, field.uiCreator, field.masterDatas, field.saveData, field.userData);
			// クエストのメッセージはフィールド開始時に読み始め、スクリプトが使う時には届いているようにする
			foreach (var quest in _masterDatas.masterQuestData.records) {
				GetMessage(quest.id);
			}
		}

		// クエストスクリプトを 1 フレーム進める。実行中なら true
		public bool ScriptUpdate()
		{
			_scriptEventPlayer.Update();
			return _scriptEventPlayer.IsRun();
		}

		public bool HasFlagChanged()
		{
			return _flagChanged;
		}

		public void ClearFlagChanged()
		{
			_flagChanged = false;
		}

		public bool SetOffer(int questId)
		{
			// When SaveData refuses the offer, nothing is marked as changed.
			if (!_saveData.SetQuestOffer(questId)) {
				return false;
			}
			_flagChanged = true;
			return true;
		}

		// クリアビットを立てて受注枠を空ける
		public void SetComplete(int questId)
		{
			// A quest id without master data still has its offer slot cancelled and the change
			// flagged, but no clear bit is set.
			var data = _masterDatas.masterQuestData.GetById(questId);
			if (data != null) {
				_saveData.SetQuestComplete(data.clearBitNum, true);
			}
			_saveData.SetQuestCancel(questId);
			_flagChanged = true;
		}

		public int GetMainSequence(int questId)
		{
			var quest = _saveData.GetOfferQuest(questId);
			// An id that is not on offer reads as sequence 0, the same as a fresh quest.
			return quest != null ? ByteArrayInputStream.ReadInt(quest.data, 0) : 0;
		}

		public void SetMainSequence(int questId, int sequence)
		{
			WriteInt(questId, 0, sequence);
		}

		public int GetSubCount(int questId, int index)
		{
			var quest = _saveData.GetOfferQuest(questId);
			if (quest == null || index < 0 || index >= SubCountMax) return 0;
			// Each count is a 16-bit value; index 2 reads bytes 8 and 9.
			return ByteArrayInputStream.ReadShort(quest.data, SubCountOffset + index * 2);
		}

		public void SetSubCount(int questId, int index, int count)
		{
			var quest = _saveData.GetOfferQuest(questId);
			if (quest == null || index < 0 || index >= SubCountMax) return;
			// The change is made on a clone and handed back whole through Flush, which also raises
			// the changed flag.
			byte[] data = (byte[])quest.data.Clone();
			// The count is cast to short, so values outside -32768 to 32767 wrap.
			ByteArrayOutputStream.WriteShort(data, SubCountOffset + index * 2, (short)count);
			Flush(questId, data);
		}

		public int GetKeyItemCount(int questId, int index)
		{
			var quest = _saveData.GetOfferQuest(questId);
			if (quest == null || index < 0 || index >= KeyItemMax) return 0;
			// Each key item count is a single byte and is returned as 0 to 255.
			return quest.data[KeyItemOffset + index];
		}

		public int GetExtensionValue(int questId, int index)
		{
			var quest = _saveData.GetOfferQuest(questId);
			if (quest == null || index < 0 || index >= ExtensionMax) return 0;
			return ByteArrayInputStream.ReadInt(quest.data, ExtensionOffset + index * 4);
		}

		public void SetExtensionValue(int questId, int index, int value)
		{
			// A bad index is dropped here; a quest that is not on offer is dropped in WriteInt.
			if (index < 0 || index >= ExtensionMax) return;
			WriteInt(questId, ExtensionOffset + index * 4, value);
		}

		// 今のメインシーケンスの達成条件 (未受注ならシーケンス 0 のもの)
		public QuestProgressData GetProgressData(int questId, bool isOffered)
		{
			var list = _masterDatas.masterQuestProgressData.GetListByQuestId(questId);
			if (list == null) return null;
			int sequence = isOffered ? GetMainSequence(questId) : 0;
			QuestProgressData found = null;
			// Picks the entry with the highest sequence not above the current one, and the later
			// entry wins a tie. With entries for 0, 2 and 5 at sequence 3, the entry for 2 is
			// chosen; the result is null when every entry is above.
			for (int i = 0; i < list.Count; i++) {
				if (list[i].sequence <= sequence && (found == null || list[i].sequence >= found.sequence)) {
					found = list[i];
				}
			}
			return found;
		}

		// クエストのメッセージ (messages/<messageName>.msg)。読み込みは非同期で、届いたら中身が入る。一度読んだら使い回す
		public Message GetMessage(int questId)
		{
			Message message;
			// A quest with no master data or no messageName still gets an empty Message cached, so
			// it is never looked up again.
			if (!_messages.TryGetValue(questId, out message)) {
				message = new Message();
				var data = _masterDatas.masterQuestData.GetById(questId);
				if (data != null && !string.IsNullOrEmpty(data.messageName)) {
					// res is declared first so the callback can unload its own resource once the
					// message is read.
					IResource res = null;
					res = ResourceManager.Load(_saveData.GetLanguagePath("messages/", data.messageName + ".msg"), (param, asset, result) => {
						message.Load(asset);
						ResourceManager.UnloadImmidiate(res);
					});
				}
				_messages[questId] = message;
			}
			return message;
		}

		// 受注中クエストのトリガーを、各クエストのトリガー条件で付け直す
		public void CreateOfferTrigger(TriggerManager triggerManager, MasterMapTriggerData masterTriggerData)
		{
			// Every quest trigger is turned off first, so only the triggers named by a current
			// offer end up enabled.
			foreach (MapTriggerData item in masterTriggerData.records) {
				if (item.triggerType == MapTriggerType.Quest) {
					triggerManager.SetEnabled(item.id, false);
				}
			}
			foreach (int questId in OfferQuestIds()) {
				List<int> ret = _scriptEventPlayer.ExecuteQuestEvent(questId, ScriptEventTiming.QuestEnterMapTriggerCondition, 0, 0);
				for (int i = 0; i < ret.Count; i++) {
					// Only positive ids returned by a quest's condition script are enabled; zero
					// or negative entries are ignored.
					if (ret[i] > 0) {
						triggerManager.SetEnabled(ret[i], true);
					}
				}
			}
		}

		// マップに入った時のイベント: 条件を満たした最初の受注クエストのスクリプトを始める
		public void CreateMapInEvent()
		{
			foreach (int questId in OfferQuestIds()) {
				// The first quest in slot order whose result starts with a non-zero value wins,
				// and that value is passed to the script start.
				List<int> ret = _scriptEventPlayer.ExecuteQuestEvent(questId, ScriptEventTiming.QuestEnterMapEventCondition, _field.fieldContext.mapManager.mapId, 0);
				if (ret.Count > 0 && ret[0] != 0) {
					_scriptEventPlayer.StartScript(ScriptEventType.Quest, questId, ScriptEventTiming.EnterMapEvent, _field.fieldContext.mapManager.mapId, ret[0]);
					return;
				}
			}
		}

		public void BalloonTalkInField(int questId, int characterId, int messageId, float delay)
		{
			var c = _field.fieldContext.characterManager.GetActorById(characterId);
			// An unknown character id shows nothing.
			if (c == null) return;
			// Field message 921 is filled with the speaker's display name and the quest text.
			var talkText = TextUtil.Replace(_fieldMessage.GetMessage(921), c.GetDisplayName(), GetMessage(questId).GetMessage(messageId));
			_field.uiCommon.uiPopupMessageManager.setReservedMapMessage(c, talkText, delay);
		}

		public void BalloonTalkInFieldOutSideScreen(int questId, int characterId, int messageId, float delay)
		{
			var c = _field.fieldContext.characterManager.GetActorById(characterId);
			if (c == null) return;
			var talkText = TextUtil.Replace(_fieldMessage.GetMessage(921), c.GetDisplayName(), GetMessage(questId).GetMessage(messageId));
			// Builds the same text but reserves it as an off-screen message, which takes only the
			// text.
			_field.uiCommon.uiPopupMessageManager.setReservedOutSideScreenMessage(talkText);
		}

		public void CallDropChestAfterResultRequest()
		{
			// Each result hook runs the matching timing script for every offered quest, passing
			// the object's id, or 0 for chests.
			ExecuteAll(ScriptEventTiming.DropChestAfterResultRequest, 0);
		}

		public void CallHarvestAfterResultRequest(int harvestId)
		{
			ExecuteAll(ScriptEventTiming.HarvestAfterResultRequest, harvestId);
		}

		public void CallTreasureAfterResultRequest(int treasureId)
		{
			ExecuteAll(ScriptEventTiming.TreasureAfterResultRequest, treasureId);
		}

		public void CallFishingAfterResultRequest(int fishingPointId)
		{
			ExecuteAll(ScriptEventTiming.FishingAfterResultRequest, fishingPointId);
		}

		public void CallMiningAfterResultRequest(int miningId)
		{
			ExecuteAll(ScriptEventTiming.MiningAfterResultRequest, miningId);
		}

		// 受注中の全クエストで同じタイミングのスクリプトを実行する
		private void ExecuteAll(ScriptEventTiming timing, int arg1)
		{
			foreach (int questId in OfferQuestIds()) {
				// Return values are ignored here, unlike in the trigger and map-entry calls.
				_scriptEventPlayer.ExecuteQuestEvent(questId, timing, arg1, 0);
			}
		}

		private List<int> OfferQuestIds()
		{
			var ids = new List<int>();
			foreach (var quest in _saveData.offerQuests) {
				// Slots with quest id 0 are empty and skipped; the list keeps the slot order.
				if (quest.questId != 0) ids.Add(quest.questId);
			}
			return ids;
		}

		private void WriteInt(int questId, int offset, int value)
		{
			var quest = _saveData.GetOfferQuest(questId);
			// A quest that is not on offer is ignored, and the changed flag is not set.
			if (quest == null) return;
			byte[] data = (byte[])quest.data.Clone();
			ByteArrayOutputStream.WriteInt(data, offset, value);
			Flush(questId, data);
		}

		private void Flush(int questId, byte[] data)
		{
			_saveData.FlushQuestData(questId, data);
			_flagChanged = true;
		}
	}
}
