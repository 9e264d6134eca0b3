/*
 * Holds one friend-list row, filled by SetData from a FriendListDataElement; the last play time is
 * shifted from UTC to local time using diff.
 */
using System;

namespace Briletro
{
    public class UIFriendListData
    {
        /// <summary>
        /// 固定サーバインデックス ログイン
        /// </summary>
        private const int LOGIN_SERVER_INDEX = 1;

        public int FriendID;
        public int PartnerID;
        public string Name;
        public DateTime LastPlayDate;
        public long LastMsgDate;
        public int UnReadMsgNum;
        public string MoodMsg;
        public LoginStatus LoginState;

        public UIFriendListData()
        {

        }
        public UIFriendListData(FriendListDataElement _data, long diff)
        {
            SetData(_data, diff);
        }

        public enum LoginStatus
        {
            Login,
            Logout,
            Unkowon,
        }

        public void SetData(FriendListDataElement _data, long diff)
        {
            FriendID = _data.Param.BaseParam.FriendId;
            PartnerID = _data.Param.BaseParam.PartnerId;
            Name = _data.Param.BaseParam.Name;
            LastPlayDate = TimeUtil.UtcTime2LocalTime(_data.Param.InOutTime.ticksOfUniversalTime, diff);
            // Always reset to DateTime.MinValue ticks here, so in a descending message-date sort
            // this entry falls to the end until another value is assigned.
            LastMsgDate = DateTime.MinValue.Ticks;
            UnReadMsgNum = _data.UnReadNum;
            MoodMsg = _data.Param.Mood;

            // A ServerIndex of 1 or more means Login, exactly 0 means Logout, and a negative value
            // gives Unkowon.
            if(LOGIN_SERVER_INDEX <= _data.Param.ServerIndex)
            {
                LoginState = LoginStatus.Login;
            }
            else if(_data.Param.ServerIndex == 0)
            {
                LoginState = LoginStatus.Logout;
            }
            else
            {
                LoginState = LoginStatus.Unkowon;
            }
        }
    }
}
