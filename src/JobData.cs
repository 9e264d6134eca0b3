/*
 * Defines a job record and loads the job table from a binary asset in one of four layouts picked
 * by the header version. Later layouts add fields, and the readers for earlier ones fill the gaps.
 * Version 1 has no description text, versions 1 and 2 reuse the description for the quest screen,
 * and only version 4 sets the weapon limit. GetLevelMax links a job to its status record through
 * the shared id.
 */
using System;

namespace Briletro
{
	public class JobData : IdData
	{
		public string	jobName;						// ジョブ名
		public string	jobExplanation;					// ジョブの説明
		public string	jobQuestExplanation;			// ジョブの説明(クエスト画面で出す用)
		public int		levelFreeRevive;				// レベルキープ対象のジョブの復活料金
		public int		rank;							// ランク
		/// <summary>
		/// Versions 1 to 3 never read this field, so it stays 0, which the listed values treat as
		/// no restriction.
		/// </summary>
		public int		weaponLimit;					// 装備武器制限 (0:無制限 1:剣系 2:斧系 3:杖系 4:弓系 5:グローブ)

		// 最大のレベルを取得する
		public int GetLevelMax(MasterJobStatusData masterJobStatusData) {
			// Looks up the status record with the same id as this job and takes the level of its
			// last entry as the maximum. That entry must exist and must be the highest level.
			JobStatusData data = masterJobStatusData.GetById(id);
			int result;
			if (data != null) {
				result = data.levels[data.levels.Length - 1].level;
			} else {
				// A job with no status record reports a maximum level of 1.
				result = 1;
			}
			return result;
		}
	}

	public class MasterJobData
	{
		public JobData[] records;

		public bool Load(UnityEngine.Object res) {
			UnityEngine.TextAsset textAsset = res as UnityEngine.TextAsset;
			if (textAsset == null) {
				Unload();
				return false;
			}
			return LoadBinary(textAsset.bytes);
		}

		public bool LoadBinary(byte[] data) {
			ByteArrayInputStream stream = new ByteArrayInputStream(data);

			int signature = stream.ReadInt();				// シグネチャ
			int version = stream.ReadInt();					// バージョン
			switch (version) {
			case 1:	LoadForVersion1(stream, out records); break;
			case 2:	LoadForVersion2(stream, out records); break;
			case 3:	LoadForVersion3(stream, out records); break;
			case 4:	LoadForVersion4(stream, out records); break;
			default: Unload(); return false;
			}
			return true;
		}

		public void Unload() {
			// テーブルのクリアは変数レベルで行う
			records = new JobData[0];
		}

		/// <summary>
		/// Binary search, so records must be sorted by id in the file.
		/// </summary>
		public JobData GetById(int id) {
			return MasterHelper.BinarySearch<JobData>(id, records);
		}

		static void LoadForVersion1(ByteArrayInputStream stream, out JobData[] records) {
			int count = stream.ReadInt();							// データ数
			JobData[] _records = new JobData[count];				// 必要なレコード数で再定義する
			for (int i = 0; i < count; i++) {
				JobData record = new JobData();

				record.id = stream.ReadInt();						// ID
				record.jobName = stream.ReadCompressedUTF16();		// ジョブ名
				// Version 1 carries no description, so both description fields get the empty
				// string.
				record.jobExplanation = string.Empty;				// ジョブの説明
				record.jobQuestExplanation = record.jobExplanation;	// ジョブの説明 (クエスト画面で出す用)
				// The job type byte here and the UTF-8 string below are read only to keep the
				// stream aligned with the file.
				stream.ReadByte();									// ジョブタイプ
				record.levelFreeRevive = stream.ReadInt();			// レベルキープ対象のジョブの復活料金
				record.rank = stream.ReadByte();				// ランク
				stream.ReadCompressedUTF8();						// キャラクター1

				_records[i] = record;
			}
			records = _records;
		}

		static void LoadForVersion2(ByteArrayInputStream stream, out JobData[] records) {
			int count = stream.ReadInt();							// データ数
			JobData[] _records = new JobData[count];				// 必要なレコード数で再定義する
			for (int i = 0; i < count; i++) {
				JobData record = new JobData();
				
				record.id = stream.ReadInt();						// ID
				record.jobName = stream.ReadCompressedUTF16();		// ジョブ名
				record.jobExplanation = stream.ReadCompressedUTF16();// ジョブの説明
				// Version 2 has no separate quest-screen text, so the quest screen shows the same
				// description.
				record.jobQuestExplanation = record.jobExplanation;	// ジョブの説明 (クエスト画面で出す用)
				record.levelFreeRevive = stream.ReadInt();			// レベルキープ対象のジョブの復活料金
				record.rank = stream.ReadByte();				// ランク
				
				_records[i] = record;
			}
			records = _records;
		}

		static void LoadForVersion3(ByteArrayInputStream stream, out JobData[] records) {
			int count = stream.ReadInt();							// データ数
			JobData[] _records = new JobData[count];				// 必要なレコード数で再定義する
			for (int i = 0; i < count; i++) {
				JobData record = new JobData();
				
				record.id = stream.ReadInt();						// ID
				record.jobName = stream.ReadCompressedUTF16();		// ジョブ名
				record.jobExplanation = stream.ReadCompressedUTF16();// ジョブの説明
				record.jobQuestExplanation = stream.ReadCompressedUTF16();// ジョブの説明 (クエスト画面で出す用)
				record.levelFreeRevive = stream.ReadInt();			// レベルキープ対象のジョブの復活料金
				record.rank = stream.ReadByte();				// ランク
				
				_records[i] = record;
			}
			records = _records;
		}

		static void LoadForVersion4(ByteArrayInputStream stream, out JobData[] records) {
			int count = stream.ReadInt();							// データ数
			JobData[] _records = new JobData[count];				// 必要なレコード数で再定義する
			for (int i = 0; i < count; i++) {
				JobData record = new JobData();

				record.id = stream.ReadInt();						// ID
				record.jobName = stream.ReadCompressedUTF16();		// ジョブ名
				record.jobExplanation = stream.ReadCompressedUTF16();// ジョブの説明
				record.jobQuestExplanation = stream.ReadCompressedUTF16();// ジョブの説明 (クエスト画面で出す用)
				record.levelFreeRevive = stream.ReadInt();			// レベルキープ対象のジョブの復活料金
				record.rank = stream.ReadByte();				// ランク
				// Only the version 4 layout has this byte.
				record.weaponLimit = stream.ReadByte();		// 装備武器制限
				
				_records[i] = record;
			}
			records = _records;
		}
	}
}
