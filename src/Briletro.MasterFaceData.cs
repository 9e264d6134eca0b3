/*
 * Loads face records and returns them grouped by the faceId key. Each record holds a gender, a
 * face id, icon and sort ids, a lock flag and a bit number. LoadBinary clears the group cache and
 * parses version 1. GetListByFaceId builds each group once with MasterHelper.BinarySearch and
 * keeps it in recordsDictionary until the next load or unload.
 */
using System.Collections.Generic;

namespace Briletro
{
	public class FaceData : IdData
	{
		public GenderType gender;
		public int faceId;
		public int faceIconId;
		public int faceSortId;
		public bool lockFlag;
		public int bitNum;
	}

	public class MasterFaceData
	{
		public FaceData[] records;
		private Dictionary<int, List<FaceData>> recordsDictionary = new Dictionary<int, List<FaceData>>();

		public bool Load(UnityEngine.Object res)
		{
			UnityEngine.TextAsset ta = res as UnityEngine.TextAsset;
			if (ta == null)
			{
				Unload();
				return false;
			}
			return LoadBinary(ta.bytes);
		}

		public bool LoadBinary(byte[] data)
		{
			recordsDictionary.Clear();
			ByteArrayInputStream stream = new ByteArrayInputStream(data);
			int magicCode = stream.ReadInt();
			int version = stream.ReadInt();
			switch (version)
			{
			case 1:
				LoadForVersion1(stream, out records);
				break;
			default:
				Unload();
				return false;
			}
			return true;
		}

		public void Unload()
		{
			recordsDictionary.Clear();
			records = new FaceData[0];
		}

		/// <summary>
		/// The argument is only the key handed to MasterHelper.BinarySearch. A failed search
		/// returns null and is not cached.
		/// </summary>
		public List<FaceData> GetListByFaceId(int faceId)
		{
			List<FaceData> list;
			if (!recordsDictionary.TryGetValue(faceId, out list))
			{
				int index, count;
				if (MasterHelper.BinarySearch<FaceData>(faceId, records, out index, out count))
				{
					list = new List<FaceData>();
					for (int i = index; i < count; ++i)
					{
						list.Add(records[i]);
					}

					recordsDictionary.Add(faceId, list);
				}
			}
			return list;
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out FaceData[] records)
		{
			int recordCount = stream.ReadInt();
			FaceData[] temp = new FaceData[recordCount];
			for (int recordIndex = 0; recordIndex < recordCount; recordIndex++)
			{
				FaceData record = new FaceData();
				record.id = stream.ReadInt();
				record.gender = (GenderType)stream.ReadByte();
				record.faceId = stream.ReadInt();
				// faceIconId, faceSortId and bitNum are read with ReadShort and stored in int
				// fields. gender is a ReadByte value cast to GenderType.
				record.faceIconId = stream.ReadShort();
				record.faceSortId = stream.ReadShort();
				record.lockFlag = stream.ReadBool();
				record.bitNum = stream.ReadShort();
				temp[recordIndex] = record;
			}
			records = temp;
		}
	}
}
