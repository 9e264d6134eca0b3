/*
 * Maps job families to the jobs they allow. The id field holds the job family id, so several
 * consecutive records can share one id. GetListByJobFamilyId finds that run with a range binary
 * search, copies it into a list and caches the list per family in recordsDictionary. Every load
 * and unload clears the cache, so lists from an old table are not returned. CheckUsableJob uses
 * that lookup to test whether a family allows a job.
 */
using System;
using System.Collections.Generic;

namespace Briletro
{
	// ジョブファミリーとジョブの関係
	public class JobFamilyRelationData : IdData
	{
		public int				jobId;						// 対象ジョブ
	}

	public class MasterJobFamilyRelationData
	{
		public JobFamilyRelationData[]	records;

		/// <summary>
		/// Per-family lists built on first lookup; only families that have records are stored.
		/// </summary>
		private Dictionary<int, List<JobFamilyRelationData>> recordsDictionary = new Dictionary<int, List<JobFamilyRelationData>>();

		public bool Load(UnityEngine.Object res) {
			UnityEngine.TextAsset textAsset = res as UnityEngine.TextAsset;
			if (textAsset == null) {
				Unload();
				return false;
			}
			return LoadBinary(textAsset.bytes);
		}

		public bool LoadBinary(byte[] data) {
			// Cleared before reading, so cached lists never point at records from a previous
			// table.
			recordsDictionary.Clear();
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
			recordsDictionary.Clear();
			records = new JobFamilyRelationData[0];
		}

		public List<JobFamilyRelationData> GetListByJobFamilyId(int jobFamilyId) {
			List<JobFamilyRelationData> dataList;
			// On a cache miss dataList stays null and the code goes on to search records.
			recordsDictionary.TryGetValue(jobFamilyId, out dataList);
			if (dataList == null) {
				int start, end;
				// Range search over records, which must be sorted by id; every record in [start,
				// end) belongs to this family.
				if (MasterHelper.BinarySearch<JobFamilyRelationData>(jobFamilyId, records, out start, out end)) {
					dataList = new List<JobFamilyRelationData>();
					for (int i = start; i < end; i++) {
						dataList.Add(records[i]);
					}
					recordsDictionary.Add(jobFamilyId, dataList);
				}
			}
			// Null for a family with no records. That result is not cached, so each such call
			// searches again.
			return dataList;
		}

		public bool CheckUsableJob(int jobFamilyId, int jobId) {
			// 未所持のジョブファミリーは全てのジョブに変える
			if (jobFamilyId == 0) {
				return true;
			}

			// A family with no records gives null here, so the method returns false.
			List<JobFamilyRelationData> dataList = GetListByJobFamilyId(jobFamilyId);
			if (dataList != null) {
				// Linear scan of the family's jobs. For example, with records (family 3, job 10)
				// and (family 3, job 12), CheckUsableJob(3, 12) matches the second entry and
				// returns true, while CheckUsableJob(3, 11) returns false.
				for (int i = 0, count = dataList.Count; i < count; i++) {
					if (dataList[i].jobId == jobId) {
						return true;
					}
				}
			}
			return false;
		}

		static void LoadForVersion1(ByteArrayInputStream stream, out JobFamilyRelationData[] records) {
			int count = stream.ReadInt();							// データ数
			JobFamilyRelationData[] _records = new JobFamilyRelationData[count];// 必要なレコード数で再定義する
			for (int i = 0; i < count; i++) {
				JobFamilyRelationData record = new JobFamilyRelationData();

				record.id = stream.ReadInt();						// ID
				record.jobId = stream.ReadInt();					// ジョブID
				
				_records[i] = record;
			}
			records = _records;
		}
	}
}
