/*
 * Builds one ranking web request for a range of rows, parses its JSON reply into a
 * RankingPointDataList and hands that list to OnResultRequest. Each constructor works out the
 * range, builds the query URL and installs the connection's success and failure handlers. The
 * caller then sets the callback fields and calls Send. A connection error, or a reply that does
 * not decode to a JSON object, goes to OnFailedRequest instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
    public class RankingListRequest
    {
        public delegate void ResultRequest(RankingPointDataList t);
        public delegate void FailedRequest();
        public delegate void FailedRequestWithData(UrlConnection connection);

        // 順位要求リストが最大50位を超える時，一件分の要求API数
        public const int ApiLimitedCount = 20;
        // 所持可能のリスト要素最大数
        public const int MaximumPossessingList = 100;
        // プレイヤー名最大文字数
        private const int maximumPlayerNameLength = 16;
        // 自分の順位のページのセルの数
        public const int NumberOfCellsForMyRankingPage = 6;
        // 上位ランキングのページのセルの数
        public const int NumberOfCellsForTopRankingPage = 5;

        public UrlConnection WebApiConnection;
        /// <summary>
        /// The handlers are attached in the constructor but read these fields only when the reply
        /// arrives, so the fields can be set at any time before Send.
        /// </summary>
        public ResultRequest OnResultRequest; // URL接続が成功した時のイベントハンドラーが呼ぶ処理メソッドを預かる。
        public FailedRequest OnFailedRequest; // URL接続が失敗した時のイベントハンドラーが呼ぶ処理メソッドを預かる。
        public FailedRequestWithData OnFailedRequestWithData; // URL接続が失敗した時のイベントハンドラーが呼ぶ処理メソッドを預かる。

        private bool isConnecting = false; // 通信中フラグ.
        private RankingPointDataList rankingPointDataList; // ランク追加情報

        // コンストラクタ.
        public RankingListRequest(int start, int tailOfRowCount, int type, SaveData saveData, GameConfigData gameConfigData)
        {
            // Asks for rows from start up to 20 past tailOfRowCount; for example, start 1 and
            // tailOfRowCount 30 request rows 1 to 50.
            int end = tailOfRowCount + ApiLimitedCount;
            int playerId = saveData.GetPlayer().id;
            WebApiConnection = new UrlConnection(
                    UrlConnectionType.PostAndHeader,
                    gameConfigData.GetRankingServerUrl() + string.Format("/ranking/getranking.php?uid={0}&start={1}&end={2}&type={3}", playerId, start, end, type)
                    );
            ConnectingApi(contentDic => { parseContent(contentDic); });
        }

        // コンストラクタ.
        public RankingListRequest(int headOfRowCount, int type, SaveData saveData, GameConfigData gameConfigData)
        {
            // Asks for the up to 20 rows just before headOfRowCount. With headOfRowCount 50, start
            // = 30 and end = 49. With 10, the value 10 - 20 = -10 is raised to 1 by the clamp, and
            // end = 20 is then cut to 9.
            int firstOfAfterTop = headOfRowCount - ApiLimitedCount;
            int start = Mathf.Clamp(firstOfAfterTop, 1, firstOfAfterTop);
            int end = start - 1 + ApiLimitedCount;
            int playerId = saveData.GetPlayer().id;
            if (end > headOfRowCount)// 要求数が総数を超えた分は修正する.
            {
                end = headOfRowCount - 1;
            }

            WebApiConnection = new UrlConnection(UrlConnectionType.PostAndHeader,
                    gameConfigData.GetRankingServerUrl() + string.Format("/ranking/getranking.php?uid={0}&start={1}&end={2}&type={3}", playerId, start, end, type)
                    );
            ConnectingApi(contentDic => { parseContent(contentDic); });
        }

        public void Send()
        {
            // Only ResetConnectingApi clears this flag; neither a reply nor a failure resets it.
            isConnecting = true;
            WebApiConnection.Start();
        }

        public bool IsConnecting { get { return isConnecting; } }

        public void ResetConnectingApi()
        {
            isConnecting = false;
        }

        private void ConnectingApi(System.Action<System.Collections.Generic.Dictionary<string, object>> onAction)
        {
            // Errors go to OnFailedRequest, and the connection object is not passed on.
            WebApiConnection.didFailWithError = (connection) =>
            {
                if (OnFailedRequest != null)
                    OnFailedRequest();
            };
            WebApiConnection.connectionDidFinishLoading = (connection) =>
            {
                // The cast gives null when the text decodes to anything other than a JSON object,
                // and parseContent reports that as a failure.
                Dictionary<string, object> contentDic = JsonDecoder.Decode(connection.GetText()) as Dictionary<string, object>;

                if (onAction != null) { onAction(contentDic); }
            };
        }

        private void ConnectingApiDataList(System.Action<System.Collections.Generic.List<object>> onAction)
        {
            WebApiConnection.didFailWithError = (connection) =>
            {
                if (OnFailedRequestWithData != null)
                    OnFailedRequestWithData(connection);
            };
            WebApiConnection.connectionDidFinishLoading = (connection) =>
            {
                List<object> contentList = JsonDecoder.Decode(connection.GetText()) as List<object>;

                if (onAction != null) { onAction(contentList); }
            };
        }

        private void parseContent(Dictionary<string, object> contentDic)
        {
            if (contentDic == null)
            {
                if (OnFailedRequest != null)
                    OnFailedRequest();
                return;
            }

            // API情報格納を生成.
            rankingPointDataList = new RankingPointDataList();

            // The info object supplies metadata for the whole list, myrank the player's own row
            // and rank the listed rows, each read with the same short keys.
            Dictionary<string, object> infoDic = contentDic.GetObject("info");
            rankingPointDataList.TotalRankingDataAmount = infoDic.GetInt("t"); // ランキング総数（リスト情報）.
            rankingPointDataList.PeriodForCalculatingStart = infoDic.GetString("s"); // 集計期間（開始日）.
            rankingPointDataList.PeriodForCalculatingEnd = infoDic.GetString("e"); // 集計期間（終了日）.
            rankingPointDataList.LatestUpdateTime = infoDic.GetString("l"); // 最終更新日時.
            rankingPointDataList.UpdateIntervalCategory = infoDic.GetInt("c"); // 更新間隔カテゴリー.番号0：分，番号1：時間，番号2：日
            rankingPointDataList.UpdateIntervalValue = infoDic.GetString("v"); // 更新間隔値（フォーマット：カテゴリーのアルファベット + 値）例：m1，h2，d3

            Dictionary<string, object> myRankingDic = contentDic.GetObject("myrank");
            RankingPointData myRanking = new RankingPointData();
            myRanking.PlayerId = myRankingDic.GetString("u"); // ユーザID.
            myRanking.Point = myRankingDic.GetInt("p"); // ポイント.
            myRanking.Rank = myRankingDic.GetInt("r"); // 順位.
            string playerNameString = myRankingDic.GetString("n"); // ユーザ名.
            // Names are trimmed by editPlayerNameLength in the same way for the player's own row
            // and for each listed row.
            myRanking.PlayerName = editPlayerNameLength(playerNameString); // ユーザ名の文字数の編集
            myRanking.DifferenceRank = myRankingDic.GetInt("d"); // 順位差分.
            myRanking.IsBeginner = (myRankingDic.GetInt("f") == 1); // 初心者フラグ　0が通常　1が初心者.
            myRanking.LineNumber = myRankingDic.GetInt("l"); // 何行目のデータか.
            rankingPointDataList.MyRanking = myRanking;

            List<object> rankingArray = contentDic.GetArray("rank");
            List<RankingPointData> rankDataList = new List<RankingPointData>();
            for (int i = 0; i < rankingArray.Count; i++)
            {
                Dictionary<string, object> rankingDic = rankingArray.GetObject(i);
                RankingPointData data = new RankingPointData();
                data.PlayerId = rankingDic.GetString("u"); // ユーザID.
                data.Point = rankingDic.GetInt("p"); // ポイント.
                data.Rank = rankingDic.GetInt("r"); // 順位.
                string playerName = rankingDic.GetString("n"); // ユーザ名.
                data.PlayerName = editPlayerNameLength(playerName); // ユーザ名の文字数の編集
                data.DifferenceRank = rankingDic.GetInt("d"); // 順位差分.
                data.IsBeginner = (rankingDic.GetInt("f") == 1); // 初心者フラグ　0が通常　1が初心者.
                data.LineNumber = rankingDic.GetInt("l"); // 何行目のデータか.
                rankDataList.Add(data);
            }
            rankingPointDataList.RankingList = rankDataList;

            if (OnResultRequest != null)
                OnResultRequest(rankingPointDataList);
        }

        /// <summary>
        /// Returns an empty string for null and cuts any name of 16 or more characters to its first
        /// 15. A 16-character name therefore loses its last character, while a 15-character name
        /// passes through unchanged.
        /// </summary>
        private string editPlayerNameLength(string playerName)
        {
            if (playerName == null) { return string.Empty; }
            if (playerName.Length >= maximumPlayerNameLength) { return playerName.Substring(0, 15); }
            return playerName;
        }
    }
}
