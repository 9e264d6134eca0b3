/*
 * Picks and plays partner reactions. An Action call names a trigger and up to three integer
 * arguments; LotteryAction scans the records for that trigger, CheckCondition filters them and a
 * roll out of 1000 picks the first winner, and ExcecuteAction runs it as a speech, a multi-step
 * talk with choices, or a line chosen from tallied bigdata results. ReserveTalk stores speech in
 * one immediate slot or a queue. Update plays the slot first, then queued talks spaced by an
 * interval or by the popup's close callback. Talk progress, recent navigation picks and bigdata
 * results are kept in fields between calls.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Briletro
{
    public class PartnerAction
    {

        /// <summary>
        /// One pending speech: the speak record, optional choices with the callback invoked with
        /// the picked index, the close callback, and the two strings substituted into the message.
        /// A null data field marks the immediate slot as empty.
        /// </summary>
        public struct PartnerTalkReserveData
        {
            public PartnerSpeakData data;
            public PartnerActionTalkData.ChoiceData[] choiceDatas;
            public UIPopupMessage.TalkCallback callback;
            public UIPopupMessage.CloseCallback closeCallback;
            public string value1;
            public string value2;

        }

        /// <summary>
        /// Capacity of _talkLog; when it is full, ExcecuteAction drops the oldest id before adding
        /// a new one.
        /// </summary>
        const int TalkLogNum = 5;

        /// <summary>
        /// Delay after a reserved talk plays before the next queued one may play, counted down by
        /// Update's deltaTime; OnCloseTalk shortens it once the popup closes.
        /// </summary>
        const float TalkReserveInterval = 5.0f;
        /// <summary>
        /// Single immediate slot filled by ReserveTalk when not queuing. Update plays it on its
        /// next call, ahead of the queue, and a second ReserveTalk before then overwrites it.
        /// </summary>
        PartnerTalkReserveData _talkReserve;



        /// <summary>
        /// Values of PartnerActionData.actionType as read by ExcecuteAction; other values are
        /// ignored.
        /// </summary>
        enum ActionType
        {
            None,
            Speak,
            Talk,
            Bigdata
        }

        /// <summary>
        /// Codes read from PartnerActionData.conditions. Each one is checked against the value at
        /// the same index in data.values, and CheckCondition treats any code it has no case for as
        /// a failure. Ranges packed into one value are split by division, as traced in
        /// CheckCondition.
        /// </summary>
        enum Condition
        {
            None,
            Favorability,       //好感度数値範囲指定 先頭から10000以下が10の位
            UpFavorabilityGt,   // < value
            UpFavorabilityLt,   // > value

            Unanswered,

            BigdataTallied,

            NeglectCount = 11,
            NeglectCountGt,
            NeglectCountLt,

            RealTimeMonth = 21,
            RealTimeDay,
            RealTime,
            RealTimePassGt,
            RealTimeDayOfWeek,  //曜日
            RealTimePlayerBirthDay,
            RealTimePartnerBirthDay,


            MapId = 51,
            EmotionId,

            PlayerLv = 61,
            PlayerJobLv,
            PertnerLv,
            PertnerJobLv,
            RelativeEnemyLv,

            HpGe = 71,   //hpがvalue以上
            HpGePercent,    //hpがvalue以上   %
            HpLe,   //hpがvalue以下
            HpLePercent,    //hpがvalue以下   %

            QuestOffer = 81,      //クエストが公開されている
            QuestProgress,  //クエスト進行状況  進行度
            QuestSubCount,      //クエストの進行度内のリスト番号
            QuestKeyItemCount,      //クエストのキーアイテムの所持数を確認

            Arg1Eq = 91,    //引数1が一致
            Arg1Ge,    //引数1がvalue以上
            Arg1Le,    //引数1がvalue以下
            Arg2Eq,    //引数２が一致
            Arg2Ge,    //引数２がvalue以上
            Arg2Le,    //引数２がvalue以下
            Arg3Eq,    //引数３が一致
            Arg3Ge,    //引数３がvalue以上
            Arg3Le,    //引数３がvalue以下

            ItemMstId = 101,   //アイテムのIDを指定
            ItemBagCountByMstId,   //カバン内にアイテムが指定数存在
            ItemBagCountByMstIdGe, //カバン内にアイテムが指定数以上存在
            ItemBagCountByMstIdLe,     //カバン内にアイテムが指定数以下存在

            TreasureGe = 111,     //宝箱開けた数が指定以上
            TreasureLe,    //宝箱開けた数が指定以下
        }

        /// <summary>
        /// Codes read from msgReplaceType1 and msgReplaceType2 of a speak record, choosing which
        /// string GetTalkReplaceString builds for substitution into the message.
        /// </summary>
        public enum ReplaceType
        {
            None,
            Level,
            JobLevel,
            Hour,
            Minute,
            SkillName,
            Answer,
            Treasure

        }

        /// <summary>
        /// Codes read from a choice's action field; the talk callback in ActionTalk stores the
        /// answer for Result and switches screens for the others.
        /// </summary>
        enum ChoiceActionType
        {
            None,
            Result,
            WorldMap,
            StatusMenu,
            ScreenShot,

        }

        /// <summary>
        /// Per-action talk progress keyed by actionId: value holds the current sequence id, and
        /// questionId and answer hold the last Result choice. ActionTalk creates an entry when the
        /// first choice for an action is made.
        /// </summary>
        public Dictionary<int, PartnerActionUserData> partnerActionData = new Dictionary<int, PartnerActionUserData>();

        QuestManager _questManager;
        FieldMain _field;

        /// <summary>
        /// Scratch lists reused by ActionTalk and ActionBigdata, cleared at the start of each use.
        /// </summary>
        List<int> _lotteryIdList = new List<int>();
        List<PartnerActionBigdataData> _lotteryBigdataList = new List<PartnerActionBigdataData>();
        /// <summary>
        /// Tallied bigdata results by group id, each list in the order AddBigdataResult received
        /// them; RequestBigdataResult empties it.
        /// </summary>
        Dictionary<int, List<PartnerBigdataResult>> _partnerBigdata = new Dictionary<int, List<PartnerBigdataResult>>();
        /// <summary>
        /// Ids of recent NaviTalkMode picks, oldest first, at most TalkLogNum entries; Action
        /// redraws when a pick is already here.
        /// </summary>
        List<int> _talkLog = new List<int>();

        MasterDatas _masterDatas;
        SaveData _saveData;
        UserData _userData;


        List<PartnerTalkReserveData> _talkReserveQueue = new List<PartnerTalkReserveData>();
        /// <summary>
        /// Quest or item id remembered by a QuestOffer or ItemMstId condition for the quest and
        /// bag-count conditions that follow it. Because it is a field, it keeps its value between
        /// records and between calls.
        /// </summary>
        int _prevConditionValue = 0;
        /// <summary>
        /// Countdown before the front of _talkReserveQueue may play. Update only counts while it is
        /// above zero, so at zero the queue stays idle until ReserveTalk or OnCloseTalk sets it
        /// again.
        /// </summary>
        float _talkReserveWait = 0;

        public PartnerAction(QuestManager questManager, FieldMain field, MasterDatas masterDatas, SaveData saveData, UserData userData)
        {
            _questManager = questManager;
            _field = field;
            _masterDatas = masterDatas;
            _saveData = saveData;
            _userData = userData;

        }
        /// <summary>
        /// Plays at most one talk per call. A filled immediate slot wins and restarts the interval;
        /// otherwise the countdown runs, and when it crosses zero the front queue entry plays and
        /// is removed. Example: with 1/60 set by ReserveTalk and deltaTime 0.016, the countdown
        /// drops to about 0.0007 and the entry plays one call later. If the queue is empty when the
        /// countdown crosses zero, nothing plays and the countdown stays at or below zero.
        /// </summary>
        public void Update(float deltaTime)
        {
            if (_talkReserve.data != null)
            {
                PlayTalk(ref _talkReserve);
                // Clearing data marks the slot empty so the same talk is not replayed on the next
                // call.
                _talkReserve.data = null;
                _talkReserveWait = TalkReserveInterval;
            }
            else if (_talkReserveWait > 0.0f)
            {
                _talkReserveWait -= deltaTime;

                if (_talkReserveWait <= 0.0f)
                {
                    if (_talkReserveQueue.Count > 0)
                    {
                        PartnerTalkReserveData reserve = _talkReserveQueue[0];
                        PlayTalk(ref reserve);

                        // The entry is removed even when PlayTalk could not show it because there
                        // is no partner, so it is not retried.
                        _talkReserveQueue.RemoveAt(0);
                        _talkReserveWait = TalkReserveInterval;
                    }
                }
            }
        }
        /// <summary>
        /// Empties the queue and stops the countdown; the immediate slot in _talkReserve is left as
        /// is and still plays on the next Update.
        /// </summary>
        public void ClearTalkReserveQueue()
        {
            _talkReserveQueue.Clear();
            _talkReserveWait = 0.0f;
        }
        /// <summary>
        /// In battle the talk goes to the battle scene with only the speak record and the two
        /// strings, so choices and both callbacks are dropped, OnCloseTalk included. Outside battle
        /// it is shown over the field partner, and with no partner it is dropped without notice.
        /// </summary>
        private void PlayTalk(ref PartnerTalkReserveData talkReserve)
        {

            if (_field.sceneList.IsBattleRun())
            {
                _field.sceneList.battle.PlayPartnerTalk(talkReserve.data, talkReserve.value1, talkReserve.value2);

                return;
            }

            Character partner = _field.fieldContext.characterManager.GetPartner();

            if (partner != null)
            {
                _field.PlayTalk(partner, talkReserve.data, talkReserve.value1, talkReserve.value2, talkReserve.choiceDatas, talkReserve.callback, talkReserve.closeCallback);
            }

        }
        /// <summary>
        /// Attached as the close callback of every reserved talk. When the popup closes, the
        /// countdown is set to one frame at 60 fps, so the next queued talk follows almost at once
        /// instead of after the full interval.
        /// </summary>
        private void OnCloseTalk(UIPopupMessage.CloseEventArgs e)
        {
            _talkReserveWait = 1f / 60f;
        }

        /// <summary>
        /// These overloads fill missing arguments with zero and execChoice with true where it is
        /// not given, and always pass reserveQueue false, so they play through the immediate slot.
        /// </summary>
        public void Action(PartnerActionTrigger trigger, bool execChoice)
        {
            Action(trigger, execChoice, 0, 0, 0, false);
        }
        public void Action(PartnerActionTrigger trigger, bool execChoice, int arg1)
        {
            Action(trigger, execChoice, arg1, 0, 0, false);
        }
        public void Action(PartnerActionTrigger trigger, bool execChoice, int arg1, int arg2)
        {
            Action(trigger, execChoice, arg1, arg2, 0, false);
        }
        public void Action(PartnerActionTrigger trigger)
        {
            Action(trigger, true, 0, 0, 0, false);
        }
        public void Action(PartnerActionTrigger trigger, int arg1)
        {
            Action(trigger, true, arg1, 0, 0, false);
        }
        public void Action(PartnerActionTrigger trigger, int arg1, int arg2)
        {
            Action(trigger, true, arg1, arg2, 0, false);
        }
        public void Action(PartnerActionTrigger trigger, int arg1, int arg2, int arg3)
        {
            Action(trigger, true, arg1, arg2, arg3, false);
        }
        /// <summary>
        /// Draws an action for the trigger and runs it. For NaviTalkMode, up to two draws are made:
        /// a second happens when the first pick's id is already in _talkLog, and if the final pick
        /// is still in the log a NaviTouchPartner action is drawn instead. Other triggers draw
        /// once. A null pick reaches ExcecuteAction, which does nothing.
        /// </summary>
        public void Action(PartnerActionTrigger trigger, bool execChoice, int arg1, int arg2, int arg3, bool reserveQueue)
        {
            PartnerActionData resultData = null;

            int lotteryMax = 2;
            bool isConstantlyTalkLog = false;

            // On pass 0 resultData is null, so the log check is skipped and the first draw is
            // made. On pass 1 the check runs on that draw and either keeps it by breaking out or
            // replaces it.
            for (int i = 0; i < lotteryMax; i++)
            {
                isConstantlyTalkLog = false;
                if (resultData != null)
                {
                    // The scan stops at a zero id; a match anywhere before that marks the pick as
                    // recently used.
                    for (int j = 0; j < _talkLog.Count; j++)
                    {
                        if (_talkLog[j] == 0)
                        {
                            break;
                        }

                        if (_talkLog[j] == resultData.id)
                        {
                            isConstantlyTalkLog = true;
                        }
                    }
                    if (isConstantlyTalkLog == false)
                    {
                        break;
                    }
                }
                resultData = LotteryAction(trigger, arg1, arg2, arg3);

                // Non-navigation triggers leave after the first draw.
                if (trigger != PartnerActionTrigger.NaviTalkMode)
                {
                    break;
                }
            }

            // Final check on the last NaviTalkMode pick; the NaviTouchPartner draw may itself
            // return null, and then nothing runs.
            if (trigger == PartnerActionTrigger.NaviTalkMode)
            {
                isConstantlyTalkLog = false;
                if (resultData != null)
                {
                    for (int j = 0; j < _talkLog.Count; j++)
                    {
                        if (_talkLog[j] == 0)
                        {
                            break;
                        }

                        if (_talkLog[j] == resultData.id)
                        {
                            isConstantlyTalkLog = true;
                        }
                    }
                }
                if (isConstantlyTalkLog == true)
                {
                    resultData = LotteryAction(PartnerActionTrigger.NaviTouchPartner, arg1, arg2, arg3);
                }
            }

            ExcecuteAction(resultData, trigger, execChoice, arg1, arg2, arg3, reserveQueue);
        }

        /// <summary>
        /// Runs the record with this id directly, skipping its conditions and probability. It is
        /// logged like a NaviTalkMode pick and its choices are allowed. An unknown id gives null,
        /// and then nothing runs.
        /// </summary>
        public void ActionById(int id)
        {
            PartnerActionData resultData = _masterDatas.masterPartnerActionData.GetById(id);

            ExcecuteAction(resultData, PartnerActionTrigger.NaviTalkMode, true, 0, 0, 0, false);
        }


        /// <summary>
        /// Dispatches a picked record by its actionType; a null record is ignored. For NaviTalkMode
        /// the id is logged before dispatch, so it counts as used even when the talk itself ends up
        /// not playing.
        /// </summary>
        public void ExcecuteAction(PartnerActionData resData, PartnerActionTrigger trigger, bool execChoice, int arg1, int arg2, int arg3, bool reserveQueue)
        {
            if (resData == null)
            {
                return;
            }

            if (trigger == PartnerActionTrigger.NaviTalkMode)
            {
                // Keeps the log at TalkLogNum entries: with five ids present, the oldest is
                // dropped before the new one is added.
                if (_talkLog.Count == TalkLogNum)
                {
                    _talkLog.RemoveAt(0);
                }

                _talkLog.Add(resData.id);
            }

            // Speak treats actionId as a speak record id, Talk as a talk action id, and Bigdata as
            // a bigdata group id.
            switch ((ActionType)resData.actionType)
            {
                case ActionType.Speak:
                    ActionSpeak(resData.actionId, arg1, arg2, arg3, reserveQueue);
                    break;

                case ActionType.Talk:
                    ActionTalk(resData, execChoice, arg1, arg2, arg3, reserveQueue);
                    break;

                case ActionType.Bigdata:
                    ActionBigdata(resData);
                    break;
            }
        }

        /// <summary>
        /// Walks the records in table order and returns the first one whose trigger matches, whose
        /// conditions pass and whose roll succeeds; later records are only tried when earlier ones
        /// fail. probability is out of 1000: with 250, the roll over 0..999 passes for 0..249, a
        /// 25% chance. Records with probability 0 or less are never returned. Returns null when
        /// nothing wins.
        /// </summary>
        private PartnerActionData LotteryAction(PartnerActionTrigger trigger, int arg1, int arg2, int arg3)
        {
            PartnerActionData action = null;
            for (int i = 0; i < _masterDatas.masterPartnerActionData.records.Length; i++)
            {
                PartnerActionData data = _masterDatas.masterPartnerActionData.records[i];
                if (data.trigger != (int)trigger)
                {
                    continue;
                }

                // Conditions are checked before the roll, so any _prevConditionValue update
                // happens for every record of this trigger that is reached, whether or not it
                // wins.
                bool result = CheckCondition(data, arg1, arg2, arg3);
                if (result == true && data.probability > 0)
                {
                    int lot = UnityEngine.Random.Range(0, 1000);
                    if (lot >= data.probability)
                    {
                        continue;
                    }
                }
                else
                {
                    continue;
                }

                action = data;
                break;
            }
            return action;
        }
        /// <summary>
        /// Looks up the speak record by id, fills up to two replacement strings, reserves the talk
        /// and starts the record's emotion on the field partner. The emotion starts now even though
        /// the talk only plays on a later Update. No user data is passed, so an Answer replacement
        /// yields an empty string here. Unknown ids do nothing.
        /// </summary>
        void ActionSpeak(int id, int arg1, int arg2, int arg3, bool reserveQueue)
        {
            PartnerSpeakData speakData = _masterDatas.masterPartnerSpeakData.GetById(id);
            if (speakData != null)
            {
                string speakValue1 = string.Empty;
                string speakValue2 = string.Empty;

                if (speakData.msgReplaceType1 != (int)ReplaceType.None)
                {
                    speakValue1 = GetTalkReplaceString(null, speakData.msgReplaceType1, arg1, arg2, arg3);
                }
                if (speakData.msgReplaceType2 != (int)ReplaceType.None)
                {
                    speakValue2 = GetTalkReplaceString(null, speakData.msgReplaceType2, arg1, arg2, arg3);
                }

                ReserveTalk(speakData, speakValue1, speakValue2, null, null, reserveQueue);

                if (speakData.emotionId != 0)
                {
                    EmotionData emoData = _masterDatas.masterEmotionData.GetById(speakData.emotionId);

                    if (emoData != null)
                    {
                        Character partner = _field.fieldContext.characterManager.GetPartner();

                        if (partner != null)
                        {
                            _field.emotionController.StartEmotion(partner, emoData, _masterDatas.masterEmotionScriptData);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Stores a talk for Update to play. With reserveQueue it is appended to the queue;
        /// otherwise it overwrites the immediate slot. Either way OnCloseTalk is attached as the
        /// close callback.
        /// </summary>
        public void ReserveTalk(PartnerSpeakData data, string arg1, string arg2, PartnerActionTalkData.ChoiceData[] choiceDatas, UIPopupMessage.TalkCallback callback, bool reserveQueue)
        {

            if (reserveQueue)
            {
                PartnerTalkReserveData reserve = new PartnerTalkReserveData();

                reserve.data = data;
                reserve.choiceDatas = choiceDatas;
                reserve.value1 = arg1;
                reserve.value2 = arg2;
                reserve.callback = callback;
                reserve.closeCallback = OnCloseTalk;

                _talkReserveQueue.Add(reserve);

                // Setting one frame lets the entry play soon if nothing else is pending, and it
                // also cuts short any interval still running from an earlier talk.
                _talkReserveWait = 1f / 60f;
            }
            else
            {
                _talkReserve.data = data;
                _talkReserve.choiceDatas = choiceDatas;
                _talkReserve.value1 = arg1;
                _talkReserve.value2 = arg2;
                _talkReserve.callback = callback;
                _talkReserve.closeCallback = OnCloseTalk;
            }

        }

        /// <summary>
        /// Plays one step of a multi-step talk. The current sequence id comes from
        /// partnerActionData, or is 0 when the action has no entry. One talk record with that
        /// sequence is picked at random and its speak record is shown. The choice callback moves
        /// the sequence to the chosen choice's nextSequenceId, so the next call for this action
        /// draws from that step.
        /// </summary>
        void ActionTalk(PartnerActionData actionData, bool execChoice, int arg1, int arg2, int arg3, bool reserveQueue)
        {
            PartnerActionUserData saveActionData;
            int sequenceId = 0;
            bool existSaveData;

            // saveActionData stays null when there is no entry. It is passed as is to
            // GetTalkReplaceString, where an Answer replacement then gives an empty string.
            existSaveData = partnerActionData.TryGetValue(actionData.actionId, out saveActionData);

            if (existSaveData == true)
            {
                sequenceId = saveActionData.value;
            }

            // Collects ids rather than records; the chosen id is looked up again below.
            _lotteryIdList.Clear();

            List<PartnerActionTalkData> talkDatas = _masterDatas.masterPartnerTalkData.GetListByActionId(actionData.actionId);
            if (talkDatas != null)
            {
                for (int i = 0; i < talkDatas.Count; i++)
                {
                    if (talkDatas[i].sequenceId == sequenceId)
                    {
                        _lotteryIdList.Add(talkDatas[i].id);
                    }
                }
            }

            if (_lotteryIdList.Count == 0)
            {
                return;
            }

            // Uniform pick: with three candidates, Random.Range(0, 3) returns 0, 1 or 2.
            int idIndex = UnityEngine.Random.Range(0, _lotteryIdList.Count);
            int id = _lotteryIdList[idIndex];

            PartnerActionTalkData talkData = _masterDatas.masterPartnerTalkData.GetById(id);
            if (talkData == null)
            {
                return;
            }

            // When choices are not allowed, a talk that has choices is skipped entirely, including
            // its emotion.
            if (execChoice == false && talkData.choices.Length > 0)
            {
                return;
            }

            PartnerSpeakData speakData = _masterDatas.masterPartnerSpeakData.GetById(talkData.speakId);
            if (speakData == null)
            {
                return;
            }

            string speakValue1 = string.Empty;
            string speakValue2 = string.Empty;

            if (speakData.msgReplaceType1 != (int)ReplaceType.None)
            {
                speakValue1 = GetTalkReplaceString(saveActionData, speakData.msgReplaceType1, arg1, arg2, arg3);
            }
            if (speakData.msgReplaceType2 != (int)ReplaceType.None)
            {
                speakValue2 = GetTalkReplaceString(saveActionData, speakData.msgReplaceType2, arg1, arg2, arg3);
            }

            // In battle the line plays at once without choices, so the callback that advances the
            // sequence never runs and progress for this action stays where it was.
            if (_field.sceneList.IsBattleRun() == true)
            {
                _field.sceneList.battle.PlayPartnerTalk(speakData, speakValue1, speakValue2);
            }
            else
            {
                // Runs with the picked choice index once the player answers. The closure captures
                // saveActionData and existSaveData from this call. It first reserves the choice's
                // follow-up speech, then creates the progress entry if none existed and stores the
                // next sequence.
                ReserveTalk(speakData, speakValue1, speakValue2, talkData.choices, (int index) => {

                    PartnerActionTalkData.ChoiceData choice = talkData.choices[index];
                    if (choice.speakId != 0)
                    {
                        ActionSpeak(choice.speakId, arg1, arg2, arg3, reserveQueue);
                    }


                    if (existSaveData == false)
                    {
                        //読み込みでデータがなかった場合
                        saveActionData = new PartnerActionUserData(actionData.actionId);
                        partnerActionData.Add(actionData.actionId, saveActionData);
                    }
                    saveActionData.value = choice.nextSequenceId;

                    // Result only records the answer; the other codes move to another screen, and
                    // None or unknown codes do nothing more.
                    switch ((ChoiceActionType)choice.action)
                    {
                        case ChoiceActionType.Result:
                            saveActionData.questionId = (ushort)talkData.id;
                            // answer is stored 1-based so that 0 can mean unanswered, which
                            // Condition.Unanswered and the Answer replacement rely on; picking
                            // index 1 stores 2.
                            saveActionData.answer = (byte)(index + 1);
                            break;

                        case ChoiceActionType.WorldMap:
                            _field.sceneDirector.TransitionWorldMapMenuMode(false);
                            break;

                        case ChoiceActionType.StatusMenu:
                            _field.sceneDirector.TransitionStatusMenuMode(false);
                            break;

                        case ChoiceActionType.ScreenShot:
                            _field.TransitionScreenshotMode(ScreenshotType.Default);
                            break;
                    }

                    // For records that report IsSave, a fresh copy of the progress is added to
                    // _userData.partnerActionData on every choice.
                    if (actionData.IsSave() == true)
                    {

                        PartnerActionUserData data = new PartnerActionUserData(saveActionData.actionId);
                        data.value = saveActionData.value;
                        data.questionId = saveActionData.questionId;
                        data.answer = saveActionData.answer;

                        _userData.partnerActionData.Add(data);
                    }

                }, reserveQueue);
            }

            // The emotion starts whether the talk was played in battle or reserved.
            if (speakData.emotionId != 0)
            {
                EmotionData emoData = _masterDatas.masterEmotionData.GetById(speakData.emotionId);

                if (emoData != null)
                {
                    Character partner = _field.fieldContext.characterManager.GetPartner();

                    if (partner != null)
                    {
                        _field.emotionController.StartEmotion(partner, emoData, _masterDatas.masterEmotionScriptData);
                    }
                }
            }
        }



        /// <summary>
        /// Speaks one line chosen from the bigdata entries of the action's group. An entry
        /// qualifies when a result with its tallyId sits at a 1-based list position between its lt
        /// and gt, and, if its my is above zero, that result has my set. One qualifying entry is
        /// picked at random and spoken without arguments through the immediate slot.
        /// </summary>
        void ActionBigdata(PartnerActionData actionData)
        {
            List<PartnerActionBigdataData> bigdatas = _masterDatas.masterPartnerActionBigdataData.GetListByGroupId((ushort)actionData.actionId);
            if (bigdatas == null)
            {
                return;
            }

            List<PartnerBigdataResult> saveBigdata;

            // No tallied results for this group means there is nothing to compare against, so the
            // action is skipped.
            if (_partnerBigdata.TryGetValue(actionData.actionId, out saveBigdata) == false)
            {
                return;
            }

            _lotteryBigdataList.Clear();

            for (int i = 0; i < bigdatas.Count; i++)
            {
                PartnerActionBigdataData data = bigdatas[i];

                // For each entry, only the first result with a matching tallyId and an in-range
                // position is considered. Example: lt 1 and gt 3 accept a matching result at list
                // index 0, 1 or 2.
                for (int j = 0; j < saveBigdata.Count; j++)
                {
                    if (data.tallyId == saveBigdata[j].tallyId && data.lt <= j + 1 && j + 1 <= data.gt)
                    {
                        if (data.my > 0)
                        {
                            if (saveBigdata[j].my)
                            {
                                _lotteryBigdataList.Add(data);
                            }
                        }
                        else
                        {
                            _lotteryBigdataList.Add(data);
                        }
                        break;
                    }
                }
            }

            if (_lotteryBigdataList.Count == 0)
            {
                return;
            }

            int idIndex = UnityEngine.Random.Range(0, _lotteryBigdataList.Count);

            PartnerActionBigdataData actionBigdata = _lotteryBigdataList[idIndex];

            ActionSpeak(actionBigdata.speakId, 0, 0, 0, false);
        }

        /// <summary>
        /// Starts a fresh tally: the cache is emptied first, then one request per group id from
        /// GetRandomIds is written to the buffer. Until results are added through AddBigdataResult,
        /// BigdataTallied conditions fail and ActionBigdata does nothing.
        /// </summary>
        public void RequestBigdataResult(NetworkCommandBuffer sendBuffer)
        {
            _partnerBigdata.Clear();

            int[] groupIds = _masterDatas.masterPartnerBigdataData.GetRandomIds();
            for (int i = 0; i < groupIds.Length; i++)
            {
                sendBuffer.SendUpdatePartnerActionBigdataReq(groupIds[i], false);
            }
        }

        /// <summary>
        /// Appends a result under its groupId, creating the list on first use. List order is
        /// arrival order, which gives the positions that ActionBigdata checks.
        /// </summary>
        public void AddBigdataResult(PartnerBigdataResult result)
        {
            List<PartnerBigdataResult> saveBigdata;
            if (_partnerBigdata.TryGetValue(result.groupId, out saveBigdata) == false)
            {
                saveBigdata = new List<PartnerBigdataResult>();
                _partnerBigdata.Add(result.groupId, saveBigdata);
            }

            saveBigdata.Add(result);
        }

        /// <summary>
        /// Builds the text for one replacement code. Codes without a case, and lookups that find
        /// nothing, give an empty string. Hour and Minute use the server time converted to local
        /// time; SkillName reads arg1 as a skill id.
        /// </summary>
        private string GetTalkReplaceString(PartnerActionUserData actionUserData, int type, int arg1, int arg2, int arg3)
        {
            string messageValue = string.Empty;

            switch ((ReplaceType)type)
            {
                case ReplaceType.Level:
                    messageValue = _saveData.GetCharacterStatus(_saveData.GetLeader().id).growth.baseLevel.ToString();
                    break;
                case ReplaceType.JobLevel:
                    messageValue = _saveData.GetCharacterStatus(_saveData.GetLeader().id).growth.baseLevel.ToString();
                    break;
                case ReplaceType.Hour:
                    {
                        DateTime serverTime = ServerTime.ServerTimeToLocalTime(_field.fieldContext.serverDateTime);
                        messageValue = serverTime.Hour.ToString();
                    }
                    break;
                case ReplaceType.Minute:
                    {
                        DateTime serverTime = ServerTime.ServerTimeToLocalTime(_field.fieldContext.serverDateTime);
                        messageValue = serverTime.Minute.ToString();
                    }
                    break;
                case ReplaceType.SkillName:
                    SkillData skillData = _masterDatas.masterSkillData.GetById(arg1);
                    if (skillData != null)
                    {
                        messageValue = skillData.name;
                    }
                    break;

                case ReplaceType.Answer:
                    // The stored answer is 1-based: answer 2 picks choices[1], whose value is the
                    // id of the AnswerData whose message is returned. Answer 0 gives index -1 and
                    // is rejected by the bounds check.
                    if (actionUserData != null && actionUserData.questionId != 0)
                    {
                        PartnerActionTalkData talkData = _masterDatas.masterPartnerTalkData.GetById(actionUserData.questionId);

                        if (talkData != null)
                        {
                            int index = actionUserData.answer - 1;
                            if (talkData.choices.Length > index && index >= 0)
                            {
                                int choiceValue = talkData.choices[index].value;
                                AnswerData answerData = _masterDatas.masterAnswerData.GetById(choiceValue);
                                if (answerData != null)
                                {
                                    messageValue = answerData.message;
                                }
                            }
                        }
                    }
                    break;
                case ReplaceType.Treasure:
                    messageValue = _field.fieldContext.actionPointManager.treasures.GetCount().ToString();
                    break;

            }

            return messageValue;
        }
        /// <summary>
        /// Returns true only when every condition of the record passes; an empty list passes. Most
        /// failures just clear result and keep scanning, so later QuestOffer or ItemMstId entries
        /// still update _prevConditionValue; a few return false at once. Conditions are read in
        /// array order, and the quest and bag-count codes use whatever id the last QuestOffer or
        /// ItemMstId stored.
        /// </summary>
        private bool CheckCondition(PartnerActionData data, int arg1, int arg2, int arg3)
        {
            bool result = true;

            for (int i = 0; i < data.conditions.Length; i++)
            {
                switch ((Condition)data.conditions[i])
                {

                    // Passes when arg1 is at least the value.
                    case Condition.RelativeEnemyLv:
                        if (data.values[i] > arg1)
                        {
                            return false;
                        }
                        break;

                    case Condition.Favorability:
                        {
                            // Example: value 500020 splits into 50 and 20 and passes for partner
                            // favorability 20 through 50; a zero part drops that bound.
                            int checkFavorabilityGt = data.values[i] / 10000;
                            int checkFavorabilityLt = data.values[i] % 10000;

                            CharacterData charaData = _saveData.GetPartner();

                            if (checkFavorabilityLt > 0 && charaData.favorability < checkFavorabilityLt)
                            {
                                result = false;
                            }
                            if (checkFavorabilityGt > 0 && checkFavorabilityGt < charaData.favorability)
                            {
                                result = false;
                            }
                        }
                        break;
                    // Passes when arg1 is at least the value; UpFavorabilityLt below passes when
                    // arg1 is at most the value.
                    case Condition.UpFavorabilityGt:
                        if (data.values[i] > arg1)
                        {
                            result = false;
                        }
                        break;
                    case Condition.UpFavorabilityLt:
                        if (arg1 > data.values[i])
                        {
                            result = false;
                        }
                        break;
                    // Fails only when a progress entry exists with an answer recorded; no entry
                    // counts as unanswered.
                    case Condition.Unanswered:
                        PartnerActionUserData saveActionData;
                        if (partnerActionData.TryGetValue(data.actionId, out saveActionData) == true)
                        {
                            if (saveActionData.answer != 0)
                            {
                                result = false;
                            }
                        }
                        break;
                    // Passes once any result for the action's group id has been added since the
                    // last RequestBigdataResult.
                    case Condition.BigdataTallied:
                        if (_partnerBigdata.ContainsKey(data.actionId) == false)
                        {
                            result = false;
                        }
                        break;
                    case Condition.RealTimeMonth:
                        {
                            DateTime serverTime = ServerTime.ServerTimeToLocalTime(_field.fieldContext.serverDateTime);
                            // Example: value 312 passes in months 3 through 12 of server local
                            // time. RealTimeDay below splits its value the same way for the day of
                            // the month.
                            int gt = data.values[i] / 100;
                            int lt = data.values[i] % 100;
                            int month = serverTime.Month;
                            if (month > lt || gt > month)
                            {
                                result = false;
                            }
                        }
                        break;

                    case Condition.RealTimeDay:
                        {
                            DateTime serverTime = ServerTime.ServerTimeToLocalTime(_field.fieldContext.serverDateTime);

                            int gt = data.values[i] / 100;
                            int lt = data.values[i] % 100;
                            int day = serverTime.Day;
                            if (day > lt || gt > day)
                            {
                                result = false;
                            }
                        }
                        break;

                    case Condition.RealTime:
                        {
                            DateTime serverTime = ServerTime.ServerTimeToLocalTime(_field.fieldContext.serverDateTime);
                            // Both halves are HHMM times. When the end is not before the start,
                            // the window is [start, end): 9001800 passes from 09:00 through 17:59.
                            // Otherwise it wraps past midnight: 22000600 passes from 22:00 through
                            // 05:59.
                            int gt = data.values[i] / 10000;
                            int lt = data.values[i] % 10000;

                            int localTime = serverTime.Hour * 100 + serverTime.Minute;

                            if( lt >= gt)
                            {
                                if( localTime >= lt || gt > localTime)
                                {
                                    result = false;
                                }
                            }else if( localTime >= lt && gt > localTime)
                            {
                                result = false;
                            }
                        }
                        break;

                    case Condition.RealTimeDayOfWeek:
                        {
                            DateTime serverTime = ServerTime.ServerTimeToLocalTime(_field.fieldContext.serverDateTime);
                            // DayOfWeek numbers Sunday as 0 through Saturday as 6, so the value
                            // must use that numbering.
                            int localTime = (int)serverTime.DayOfWeek;

                            if (localTime != data.values[i])
                            {
                                result = false;
                            }
                        }
                        break;

                    case Condition.MapId:
                        if (data.values[i] != _saveData.fieldData.GetDisplayId())
                        {
                            result = false;
                        }
                        break;

                    case Condition.EmotionId:
                        if (data.values[i] != arg1)
                        {
                            result = false;
                        }
                        break;

                    // The level checks pass when the character's base level is at least the value.
                    case Condition.PlayerLv:
                        result &= ConditionLv(_saveData.GetLeader().id, data.values[i]);
                        break;
                    case Condition.PlayerJobLv:
                        result &= ConditionJobLv(_saveData.GetLeader().id, data.values[i]);
                        break;
                    case Condition.PertnerLv:
                        result &= ConditionLv(_saveData.GetFollowingCharacter().id, data.values[i]);
                        break;
                    case Condition.PertnerJobLv:
                        result &= ConditionJobLv(_saveData.GetFollowingCharacter().id, data.values[i]);
                        break;

                    // Passes when arg3 is at least the value.
                    case Condition.HpGe:
                        if (data.values[i] > arg3)
                        {
                            result = false;
                        }
                        break;
                    case Condition.HpGePercent:
                        {
                            // arg3 as a truncated whole percent of arg1: arg1 200 and arg3 50 give
                            // 25.
                            int hpPercent = (int)(((arg3 / (float)arg1) * 100));
                            if (data.values[i] > hpPercent)
                            {
                                result = false;
                            }
                        }
                        break;
                    case Condition.HpLe:
                        // Passes when arg3 is at most the value and arg2 is above it.
                        if (!(data.values[i] < arg2 && arg3 <= data.values[i]))
                        {
                            result = false;
                        }
                        break;
                    case Condition.HpLePercent:
                        {
                            // arg2 and arg3 are both turned into truncated percents of arg1 before
                            // the same test as HpLe.
                            int maxHpPercent = (int)(((arg2 / (float)arg1) * 100));
                            int hpPercent = (int)(((arg3 / (float)arg1) * 100));
                            if (!(data.values[i] < maxHpPercent && hpPercent <= data.values[i]))
                            {
                                result = false;
                            }
                        }
                        break;
                    case Condition.NeglectCount:
                        if (data.values[i] != arg1)
                        {
                            result = false;
                        }
                        break;
                    case Condition.NeglectCountGt:
                        if (data.values[i] > arg1)
                        {
                            result = false;
                        }
                        break;
                    case Condition.NeglectCountLt:
                        if (arg1 > data.values[i])
                        {
                            result = false;
                        }
                        break;
                    // The quest id is remembered even when the quest is not offered, for the quest
                    // codes after it.
                    case Condition.QuestOffer:
                        if (_saveData.IsQuestOffer(data.values[i]) == false)
                        {
                            result = false;
                        }
                        _prevConditionValue = data.values[i];
                        break;
                    case Condition.QuestProgress:
                        {
                            // Example: value 3005 passes when the remembered quest's main sequence
                            // is 3 through 5; if that quest is not offered, the record fails at
                            // once.
                            int checkQuestProgressGt = data.values[i] / 1000;
                            int checkQuestProgressLt = data.values[i] % 1000;

                            int mainSeqId = 0;
                            if (_saveData.IsQuestOffer(_prevConditionValue) == false)
                            {
                                return false;
                            }
                            mainSeqId = _questManager.GetMainSequence(_prevConditionValue);

                            if (mainSeqId < checkQuestProgressGt || mainSeqId > checkQuestProgressLt)
                            {
                                result = false;
                            }
                        }
                        break;
                    case Condition.QuestSubCount:
                        {
                            // Example: value 2003005 gives main sequence 2 and passes when the sub
                            // count for it is 3 through 5. QuestKeyItemCount below splits its
                            // value the same way for the key item count.
                            int checkMainQuestProgressGt = data.values[i] / 1000000;
                            int checkMainQuestProgressLt = (data.values[i] % 1000000) / 1000;
                            int checkSubQuestProgress = data.values[i] % 1000;

                            int questCountRes = 0;
                            if (_saveData.IsQuestOffer(_prevConditionValue) == false)
                            {
                                return false;
                            }
                            questCountRes = _questManager.GetSubCount(_prevConditionValue, checkMainQuestProgressGt);

                            if (questCountRes > checkSubQuestProgress || checkMainQuestProgressLt > questCountRes)
                            {
                                result = false;
                            }
                        }
                        break;
                    case Condition.QuestKeyItemCount:
                        {
                            int checkMainQuestProgressGt = data.values[i] / 1000000;
                            int checkMainQuestProgressLt = (data.values[i] % 1000000) / 1000;
                            int checkKeyItemCount = data.values[i] % 1000;

                            int questCountRes = 0;
                            if (_saveData.IsQuestOffer(_prevConditionValue) == false)
                            {
                                return false;
                            }
                            questCountRes = _questManager.GetKeyItemCount(_prevConditionValue, checkMainQuestProgressGt);

                            if (questCountRes > checkKeyItemCount || checkMainQuestProgressLt > questCountRes)
                            {
                                result = false;
                            }

                            break;
                        }
                    case Condition.Arg1Eq:
                        if (data.values[i] != arg1)
                        {
                            result = false;
                        }
                        break;
                    case Condition.Arg1Ge:
                        if (data.values[i] > arg1)
                        {
                            result = false;
                        }
                        break;
                    case Condition.Arg1Le:
                        if (arg1 > data.values[i])
                        {
                            result = false;
                        }
                        break;
                    case Condition.Arg2Eq:
                        if (data.values[i] != arg2)
                        {
                            result = false;
                        }
                        break;
                    case Condition.Arg2Ge:
                        if (data.values[i] > arg2)
                        {
                            result = false;
                        }
                        break;
                    case Condition.Arg2Le:
                        if (arg2 > data.values[i])
                        {
                            result = false;
                        }
                        break;
                    case Condition.Arg3Eq:
                        if (data.values[i] != arg3)
                        {
                            result = false;
                        }
                        break;
                    case Condition.Arg3Ge:
                        if (data.values[i] > arg3)
                        {
                            result = false;
                        }
                        break;
                    case Condition.Arg3Le:
                        if (arg3 > data.values[i])
                        {
                            result = false;
                        }
                        break;

                    // Only remembers the item id; the bag-count codes after it compare counts for
                    // that id.
                    case Condition.ItemMstId:
                        _prevConditionValue = data.values[i];
                        break;
                    case Condition.ItemBagCountByMstId:
                        // CheckExistCountByMstId is given whichever id the last ItemMstId or
                        // QuestOffer condition stored.
                        if (data.values[i] != _userData.inventory.bag.CheckExistCountByMstId(_prevConditionValue))
                        {
                            result = false;
                        }
                        break;
                    case Condition.ItemBagCountByMstIdGe:
                        if (data.values[i] > _userData.inventory.bag.CheckExistCountByMstId(_prevConditionValue))
                        {
                            result = false;
                        }
                        break;
                    case Condition.ItemBagCountByMstIdLe:
                        if (_userData.inventory.bag.CheckExistCountByMstId(_prevConditionValue) > data.values[i])
                        {
                            result = false;
                        }
                        break;
                    // Compares against treasures.GetCount() from the field's action point manager,
                    // the same count used by the Treasure replacement.
                    case Condition.TreasureGe:
                        if (data.values[i] > _field.fieldContext.actionPointManager.treasures.GetCount())
                        {
                            result = false;
                        }
                        break;
                    case Condition.TreasureLe:
                        if (_field.fieldContext.actionPointManager.treasures.GetCount() > data.values[i])
                        {
                            result = false;
                        }
                        break;

                    case Condition.None:
                        break;
                    // Unknown codes fail the record.
                    default:
                        result = false;
                        break;
                }


            }

            return result;
        }

        /// <summary>
        /// Passes when the character's base level is at least lv; a character without a status
        /// fails. ConditionJobLv below applies the same test to baseLevel.
        /// </summary>
        bool ConditionLv(int id, int lv)
        {
            bool resultFlag = true;

            CharacterStatus status = _saveData.GetCharacterStatus(id);
            if (status != null)
            {
                if (lv > status.growth.baseLevel)
                {
                    resultFlag = false;
                }
            }
            else
            {
                resultFlag = false;
            }

            return resultFlag;
        }

        bool ConditionJobLv(int id, int lv)
        {
            bool resultFlag = true;

            CharacterStatus status = _saveData.GetCharacterStatus(id);
            if (status != null)
            {
                if (lv > status.growth.baseLevel)
                {
                    resultFlag = false;
                }
            }
            else
            {
                resultFlag = false;
            }

            return resultFlag;
        }
    }


}
