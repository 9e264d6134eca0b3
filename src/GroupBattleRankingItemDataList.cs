/*
 * Builds a ranked list from a group battle event packet. It copies the three point totals, turns
 * each ranking entry into a record, sorts the records by point in descending order, then assigns
 * ranks where equal points share a rank and the next different point skips ahead. A null ranking
 * array leaves the list empty, but the totals are still set.
 */
using System.Collections.Generic;
using UnityEngine;
using Briletro;

namespace Briletro
{
	public class GroupBattleRankingItemDataList
    {
        public int playerTotalPoint;
        public int enemyTotalPoint;
        public int ownTotalPoint;
        public List<GroupBattleRankingData> records = new List<GroupBattleRankingData>();

        public GroupBattleRankingItemDataList(GroupBattleEvent packet)
        {
            records.Clear();

            this.playerTotalPoint = packet.PlayerTotalPoint;
            this.enemyTotalPoint = packet.EnemyTotalPoint;
            this.ownTotalPoint = packet.OwnTotalPoint;

            if (packet.Ranking == null)
            {
                return;
            }

            for (int i = 0; i < packet.Ranking.Length; i++)
            {
                GroupBattleRankingData itemData = new GroupBattleRankingData();
                itemData.PlayerId = packet.Ranking[i].PlayerId;
                itemData.Point = packet.Ranking[i].TotalPoint;
                itemData.PlayerName = packet.Ranking[i].PlayerName;
                // -1 marks the record as not yet ranked; the ranking pass after the sort
                // overwrites it for every record.
                itemData.Rank = -1;
                itemData.IsPlayerGroup = packet.Ranking[i].IsPlayerGroup;

                this.records.Add(itemData);
            }

            records.Sort(SortByPointDesc);

            int max = records.Count;
            for (int i = 0; i < max; i++)
            {
                if (1 <= i)
                {
                    // Tied points reuse the previous rank, and a new point takes its position i +
                    // 1. For example, points 50, 50, 40 get ranks 1, 1, 3.
                    if (records[i].Point == records[i - 1].Point)
                    {
                        records[i].Rank = records[i - 1].Rank;
                    }
                    else
                    {
                        records[i].Rank = i + 1;
                    }
                }
                else
                {
                    records[i].Rank = i + 1;
                }
            }
        }

        public void Clear()
        {
            records.Clear();
        }

        /// <summary>
        /// Returns a positive value when rhs has more points, so List.Sort puts higher points
        /// first. List.Sort is unstable, so records with equal points may come out in any order.
        /// </summary>
        public static int SortByPointDesc(GroupBattleRankingData lhs, GroupBattleRankingData rhs)
        {
            return rhs.Point - lhs.Point;
        }
    }
}
