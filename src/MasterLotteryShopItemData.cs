/*
 * Loads lottery reward lineups from a version 1 binary TextAsset, where each lineup id owns a
 * nested array of reward rows. LoadBinary skips a leading int, accepts only version 1, and
 * otherwise empties records and returns false. GetById returns a whole lineup, whose items array
 * holds the individual rewards.
 */
using System;
using UnityEngine;

namespace Briletro
{
	public class MasterLotteryShopItemData
	{
		public LotteryShopItemLineupData[] records;

		public bool Load(UnityEngine.Object res)
		{
			TextAsset textAsset = res as TextAsset;
			if (textAsset == null)
			{
				this.Unload();
				return false;
			}
			return this.LoadBinary(textAsset.bytes);
		}

		public bool LoadBinary(byte[] data)
		{
			ByteArrayInputStream byteArrayInputStream = new ByteArrayInputStream(data);
			byteArrayInputStream.ReadInt();
			int num = byteArrayInputStream.ReadInt();
			if (num != 1)
			{
				this.Unload();
				return false;
			}
			MasterLotteryShopItemData.LoadForVersion1(byteArrayInputStream, out this.records);
			return true;
		}

		public void Unload()
		{
			this.records = new LotteryShopItemLineupData[0];
		}

		public LotteryShopItemLineupData GetById(int id)
		{
			return MasterHelper.BinarySearch<LotteryShopItemLineupData>(id, this.records);
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out LotteryShopItemLineupData[] records)
		{
			// The top-level count is an int; 0 gives an empty array and a successful load.
			int num = stream.ReadInt();
			LotteryShopItemLineupData[] array = new LotteryShopItemLineupData[num];
			for (int i = 0; i < num; i++)
			{
				LotteryShopItemLineupData lotteryShopItemLineupData = new LotteryShopItemLineupData();
				lotteryShopItemLineupData.id = stream.ReadInt();
				// The per-lineup row count is a single byte here, unlike the int count at the top.
				int num2 = stream.ReadByte();
				lotteryShopItemLineupData.items = new LotteryShopItemData[num2];
				// Per reward row: int uniqueId, a byte rank type, a byte digit-match type, then
				// six ints in the order gem, KariGold, Zell, item id, buildUp and itemNum.
				for (int j = 0; j < num2; j++)
				{
					LotteryShopItemData lotteryShopItemData = new LotteryShopItemData();
					lotteryShopItemData.uniqueId = stream.ReadInt();
					lotteryShopItemData.rankType = (AlstLotteryRankType)stream.ReadByte();
					lotteryShopItemData.matchDigitType = (AlstLotteryMatchDigitType)stream.ReadByte();
					lotteryShopItemData.rewardGem = stream.ReadInt();
					lotteryShopItemData.rewardKariGold = stream.ReadInt();
					lotteryShopItemData.rewardZell = stream.ReadInt();
					lotteryShopItemData.rewardItemId = stream.ReadInt();
					lotteryShopItemData.buildUp = stream.ReadInt();
					lotteryShopItemData.itemNum = stream.ReadInt();
					lotteryShopItemLineupData.items[j] = lotteryShopItemData;
				}
				array[i] = lotteryShopItemLineupData;
			}
			records = array;
		}
	}
}
