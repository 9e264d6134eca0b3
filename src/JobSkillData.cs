/*
 * Loads the skills each job gains at each level. A JobSkillData holds an array of
 * JobSkillLevelData, each pairing a level with its skill ids. The version 1 reader walks two
 * nested int counts: one for the level entries of a record, then one per level for its skill ids.
 * GetById finds a job's record by binary search, so records must be sorted by id.
 */
using System;
using UnityEngine;

namespace Briletro
{
	// 各レベルで取得するスキル
	public class JobSkillLevelData
	{
		public int			level;							// レベル
		/// <summary>
		/// Its length comes from the count read just before the ids; a count of 0 gives an empty
		/// array.
		/// </summary>
		public int[]			skillIds;						// スキルの配列
	}

	// ジョブスキルデータ
	public class JobSkillData : IdData
	{
		public JobSkillLevelData[]	levels;						// 各レベルで取得するスキル
	}

	public class MasterJobSkillData
	{
		public JobSkillData[]	records;

		public bool Load(UnityEngine.Object res) {
			TextAsset textAsset = res as TextAsset;
			if (textAsset == null) {
				Unload();
				return false;
			}
			return LoadBinary(textAsset.bytes);
		}
		
		public bool LoadBinary(byte[] data) {
			ByteArrayInputStream stream = new ByteArrayInputStream(data);
			
			int signature = stream.ReadInt();						// シグネチャ
			int version = stream.ReadInt();							// バージョン
			switch (version) {
			case 1: LoadForVersion1(stream, out records); break;
			default: Unload(); return false;
			}
			return true;
		}
		
		public void Unload() {
			// テーブルのクリアは変数レベルで行う
			records = new JobSkillData[0];
		}
		
		public JobSkillData GetById(int id) {
			return MasterHelper.BinarySearch<JobSkillData>(id, records);
		}
		
		static void LoadForVersion1(ByteArrayInputStream stream, out JobSkillData[] records) {
			int count = stream.ReadInt();							// データ数
			JobSkillData[] _records = new JobSkillData[count];			// 必要なレコード数で再定義する
			for (int i = 0; i < count; i++) {
				JobSkillData record = new JobSkillData();
				
				record.id = stream.ReadInt();						// ID
				int levelsLength = stream.ReadInt();				// 各レベルで取得するスキルの配列数
				record.levels = new JobSkillLevelData[levelsLength];
				// Level entries keep file order; nothing here sorts them by level.
				for (int j = 0; j < levelsLength; j++) {
					JobSkillLevelData _JobSkillLevelData = new JobSkillLevelData();
					_JobSkillLevelData.level = stream.ReadInt();	// レベル
					int skillIdsLenght = stream.ReadInt();		// スキルの数
					_JobSkillLevelData.skillIds = new int[skillIdsLenght];
					for (int k = 0; k < skillIdsLenght; k++) {
						_JobSkillLevelData.skillIds[k] = stream.ReadInt();// スキルID
					}
					record.levels[j] = _JobSkillLevelData;
				}
				_records[i] = record;
			}
			records = _records;
		}
	}
}
