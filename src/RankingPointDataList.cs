/*
 * Plain data for one ranking reply: totals, period and update-time strings, the player's own
 * entry, and the rows.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
    public class RankingPointData
    {
        public string PlayerId;
        public int Point;
        public int Rank;
        public string PlayerName;
        public int DifferenceRank;
        public bool IsBeginner;
        /// <summary>
        /// Position in the full ranking. The own-ranking page starts loading ten lines above the
        /// player's position.
        /// </summary>
        public int LineNumber;
        public RankingPointData()
        {
        }
    }
    public class RankingPointDataList
    {
        /// <summary>
        /// 0 means there is nothing to show; the own-ranking page then shows a message.
        /// </summary>
        public int TotalRankingDataAmount;
        /// <summary>
        /// Parsed with DateTime.Parse to check the server time against the calculation period.
        /// </summary>
        public string PeriodForCalculatingStart;
        public string PeriodForCalculatingEnd;
        public string PeriodForViewingStart;
        public string PeriodForViewingEnd;
        public string LatestUpdateTime;
        public int UpdateIntervalCategory;
        public string UpdateIntervalValue;
        public RankingPointData MyRanking;
        public List<RankingPointData> RankingList;
    }
}
