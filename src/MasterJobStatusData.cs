/*
 * Loads the job status table from a binary TextAsset into records and looks entries up by id. Load
 * unwraps the asset and passes its bytes to LoadBinary. LoadBinary skips a leading int, checks the
 * format version and, for version 1 only, reads each job with its nested level rows. Every failure
 * path calls Unload, so records becomes an empty array instead of keeping old contents. GetById
 * hands the search to MasterHelper.BinarySearch over records in file order.
 */
using System;
using UnityEngine;

namespace Briletro
{
	public class MasterJobStatusData
	{
		public JobStatusData[] records;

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
			// The first int is read and discarded; only the second int, the format version,
			// decides how the rest is parsed.
			byteArrayInputStream.ReadInt();
			int num = byteArrayInputStream.ReadInt();
			if (num != 1)
			{
				this.Unload();
				return false;
			}
			// The reader assigns its out parameter only after every row is built, so the field
			// changes in a single step at the end.
			MasterJobStatusData.LoadForVersion1(byteArrayInputStream, out this.records);
			return true;
		}

		public void Unload()
		{
			// An empty array rather than null, so code that enumerates records after a failed load
			// sees zero entries.
			this.records = new JobStatusData[0];
		}

		public JobStatusData GetById(int id)
		{
			return MasterHelper.BinarySearch<JobStatusData>(id, this.records);
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out JobStatusData[] records)
		{
			// Layout: a record count, then for each job an id and a level count, followed by that
			// many rows of level, nextExp and the base parameters read by
			// CharacterStatusBaseParameter.Read.
			int num = stream.ReadInt();
			JobStatusData[] array = new JobStatusData[num];
			for (int i = 0; i < num; i++)
			{
				JobStatusData jobStatusData = new JobStatusData();
				jobStatusData.id = stream.ReadInt();
				int num2 = stream.ReadInt();
				jobStatusData.levels = new JobStatusLevelData[num2];
				for (int j = 0; j < num2; j++)
				{
					JobStatusLevelData jobStatusLevelData = new JobStatusLevelData();
					jobStatusLevelData.level = stream.ReadInt();
					jobStatusLevelData.nextExp = stream.ReadInt();
					CharacterStatusBaseParameter.Read(stream, out jobStatusLevelData.baseParameter);
					jobStatusData.levels[j] = jobStatusLevelData;
				}
				array[i] = jobStatusData;
			}
			records = array;
		}
	}
}
