/*
 * Loads lottery shop entries from a version 1 binary TextAsset and looks them up by id. Load
 * passes the asset bytes to LoadBinary. LoadBinary skips a leading int, rejects any other version
 * by emptying records and returning false, and otherwise reads every row. Times are kept as
 * strings here, and LotteryShopData parses them when asked.
 */
using System;
using UnityEngine;

namespace Briletro
{
	public class MasterLotteryShopData
	{
		public LotteryShopData[] records;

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
			// Only version 1 is accepted; any other value clears records.
			if (num != 1)
			{
				this.Unload();
				return false;
			}
			MasterLotteryShopData.LoadForVersion1(byteArrayInputStream, out this.records);
			return true;
		}

		public void Unload()
		{
			this.records = new LotteryShopData[0];
		}

		public LotteryShopData GetById(int id)
		{
			return MasterHelper.BinarySearch<LotteryShopData>(id, this.records);
		}


		/// <summary>
		/// Per row: int id, a compressed UTF-16 name, three compressed UTF-8 time strings, a byte
		/// digit pattern, a byte residual number, then int bannerId and int costZell.
		/// </summary>
		private static void LoadForVersion1(ByteArrayInputStream stream, out LotteryShopData[] records)
		{
			int num = stream.ReadInt();
			LotteryShopData[] array = new LotteryShopData[num];
			for (int i = 0; i < num; i++)
			{
				LotteryShopData lotteryShopData = new LotteryShopData();
				lotteryShopData.id = stream.ReadInt();
				// Only the name is UTF-16 while the time strings are UTF-8, so these two read
				// calls cannot be swapped.
				lotteryShopData.name = stream.ReadCompressedUTF16();
				// Stored without parsing; a badly formatted time shows up only when DateTime.Parse
				// runs in LotteryShopData.
				lotteryShopData.startTimeIntervalString = stream.ReadCompressedUTF8();
				lotteryShopData.endTimeIntervalString = stream.ReadCompressedUTF8();
				lotteryShopData.resultAnnounceTimeString = stream.ReadCompressedUTF8();
				lotteryShopData.digitPattern = (LotteryShopDigitPattern)stream.ReadByte();
				lotteryShopData.residualNumber = stream.ReadByte();
				lotteryShopData.bannerId = stream.ReadInt();
				lotteryShopData.costZell = stream.ReadInt();
				array[i] = lotteryShopData;
			}
			records = array;
		}
	}
}
