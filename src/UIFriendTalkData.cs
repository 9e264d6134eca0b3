/*
 * Converts one FriendTalkParam into a chat-log entry, shifting its UTC talk time to local time
 * with diff, and marks it as the player's own line only when readState is IsSpeaker.
 */
using System;
namespace Briletro
{
    /// <summary>
    /// Windowで会話リスト表示に使うレイアウトパラメータ
    /// </summary>
    public class UIFriendTalkData
    {
        public long TalkID;
        public string Msg;
        public bool IsPlayer;
        public DateTime MsgDate;

        public UIFriendTalkData(FriendTalkParam _param, long diff)
        {
            this.TalkID = _param.TalkId;
            this.Msg = _param.Message;
            this.IsPlayer = IsPlayerSpeech(_param.readState);
            this.MsgDate = TimeUtil.UtcTime2LocalTime(_param.TalkTime.ticksOfUniversalTime, diff);
        }
        /// <summary>
        /// 発言者の判定
        /// </summary>
        /// <param name="_readState">リードステータス</param>
        private bool IsPlayerSpeech(FriendTalkParam.ReadState _readState)
        {
            return _readState == FriendTalkParam.ReadState.IsSpeaker ? true : false;
        }
    }
}
