/*
 * Row model for the friend list. It is filled from a FriendListDataElement by SetData, which
 * converts the in/out time to local time and maps the server index to a login status; the other
 * fields are copied directly.
 */
using System;

namespace Briletro {
    // フレンドリストに表示するフレンドデータ
    public class UICommunityFriendListData {
        public enum LoginStatus {
            Login,
            Logout,
            Unkowon
        }
        // 絞り込みのタブ(値が絞り込みの種別)
        public enum TabType { Friend, Follow, Follower }
        // 0はログイン前の状態
        // 1以上が各ログインサーバーのインデックス
        private const int LOGIN_SERVER_INDEX = 1;
        // フレンドのID
        public int FriendID;
        // 生存状態
        public FriendState friendState;
        // 結婚相手のID
        public int PartnerID;
        // フレンドの名前
        public string Name;
        // 最終ログアウト時刻
        public DateTime LastPlayDate;
        // 最新メッセージの受信日時(最終ログアウト時刻に反映されるため不要)
        public long LastMsgDate;
        // 未読メッセージの数
        public int UnReadMsgNum;
        // ムードメッセージの内容
        public string MoodMsg;
        // ログイン状態
        public LoginStatus LoginState;
        public UICommunityFriendListData() { }
        /// <summary>
        /// Delegates to SetData, so both construction paths fill the fields the same way.
        /// </summary>
        public UICommunityFriendListData(
                FriendListDataElement _data,
                long diff) {
            SetData(_data, diff);
        }
        // データセット
        public void SetData(FriendListDataElement _data, long diff) {
            FriendID = _data.Param.BaseParam.FriendId;
            friendState = _data.Param.BaseParam.State;
            PartnerID = _data.Param.BaseParam.PartnerId;
            Name = _data.Param.BaseParam.Name;
            // The UTC tick count and diff are passed unchanged to TimeUtil.UtcTime2LocalTime.
            LastPlayDate
                = TimeUtil.UtcTime2LocalTime(
                        _data.Param.InOutTime.ticksOfUniversalTime,
                        diff);
            // Every row gets the same DateTime.MinValue tick count, so comparisons on LastMsgDate
            // tie for all rows filled here.
            LastMsgDate = DateTime.MinValue.Ticks;
            UnReadMsgNum = _data.UnReadNum;
            MoodMsg = _data.Param.Mood;
            // Index 3 gives Login, 0 gives Logout, and any negative index, such as -1, gives
            // Unkowon.
            if (_data.Param.ServerIndex >= LOGIN_SERVER_INDEX) {
                LoginState = LoginStatus.Login;
            }
            else if (_data.Param.ServerIndex == 0) {
                LoginState = LoginStatus.Logout;
            }
            else {
                LoginState = LoginStatus.Unkowon;
            }
        }
    }
}
