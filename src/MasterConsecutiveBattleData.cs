/*
 * Reads consecutive-battle master records from a binary TextAsset and answers lookups by record id
 * or by an enemy party that appears in a record. Load unwraps the asset, LoadBinary checks the
 * version header and passes the stream to the version 1 reader, and Unload replaces records with
 * an empty array when loading fails. Both lookups read the records array that loading fills.
 */
using System;
using UnityEngine;

namespace Briletro
{
	public class MasterConsecutiveBattleData
	{
		public ConsecutiveBattleData[] records;

		public MasterConsecutiveBattleData()
		{
		}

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
			// The first header int is read only to move past it. The second int is the format
			// version, and only 1 is accepted.
			byteArrayInputStream.ReadInt();
			int num = byteArrayInputStream.ReadInt();
			if (num != 1)
			{
				this.Unload();
				return false;
			}
			MasterConsecutiveBattleData.LoadForVersion1(byteArrayInputStream, out this.records);
			return true;
		}

		public void Unload()
		{
			this.records = new ConsecutiveBattleData[0];
		}

		public ConsecutiveBattleData GetById(int id)
		{
			return MasterHelper.BinarySearch<ConsecutiveBattleData>(id, this.records);
		}

		/// <summary>
		/// Scans the records in order and stops at the first record that holds the party. nowWave
		/// is the party's zero-based index and maxWave is the record's party count. With parties
		/// 10, 20, 30 and enemyPartyId 20, nowWave is 1 and maxWave is 3. With no match, both are 0
		/// and the result is null.
		/// </summary>
		public ConsecutiveBattleData GetByEnemyPartyId(int enemyPartyId, out int nowWave, out int maxWave)
		{
			for (int i = 0; i < this.records.Length; i++)
			{
				ConsecutiveBattleData consecutiveBattleData = this.records[i];
				for (int j = 0; j < consecutiveBattleData.enemyPartys.Length; j++)
				{
					if (consecutiveBattleData.enemyPartys[j].enemyPartyId == enemyPartyId)
					{
						nowWave = j;
						maxWave = consecutiveBattleData.enemyPartys.Length;
						return consecutiveBattleData;
					}
				}
			}
			nowWave = 0;
			maxWave = 0;
			return null;
		}

		/// <summary>
		/// Stream layout: the record count, then for each record its id, its party count and that
		/// many party ids.
		/// </summary>
		private static void LoadForVersion1(ByteArrayInputStream stream, out ConsecutiveBattleData[] records)
		{
			int num = stream.ReadInt();
			ConsecutiveBattleData[] array = new ConsecutiveBattleData[num];
			for (int i = 0; i < num; i++)
			{
				ConsecutiveBattleData consecutiveBattleData = new ConsecutiveBattleData();
				consecutiveBattleData.id = stream.ReadInt();
				int num2 = stream.ReadInt();
				consecutiveBattleData.enemyPartys = new ConsecutiveBattleEnemyPartyData[num2];
				for (int j = 0; j < num2; j++)
				{
					ConsecutiveBattleEnemyPartyData consecutiveBattleEnemyPartyData = new ConsecutiveBattleEnemyPartyData();
					consecutiveBattleEnemyPartyData.enemyPartyId = stream.ReadInt();
					consecutiveBattleData.enemyPartys[j] = consecutiveBattleEnemyPartyData;
				}
				array[i] = consecutiveBattleData;
			}
			records = array;
		}
	}
}
