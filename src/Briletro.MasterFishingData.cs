/*
 * Loads fishing spot records and returns them grouped by a map id. Each record holds a position, a
 * rotation, a fishing point id, water and encounter positions, a water effect and flags.
 * LoadBinary clears the group cache, then parses version 1. GetListByMapId searches with
 * MasterHelper.BinarySearch on first request and caches the resulting list in recordsDictionary.
 */
using System.Collections.Generic;

namespace Briletro
{
	public class FishingData : IdData
	{
		public int fishingId;
		public UnityEngine.Vector3 position;
		public float rotationY;
		public int fishingPointId;
		public UnityEngine.Vector3 waterPosition;
		public UnityEngine.Vector3 encountPosition;
		public FishingWaterEffectType waterEffectType;
		public FishingFlag flags;

		/// <summary>
		/// True when the IconVisible bit is set in flags, whatever other bits are also set.
		/// </summary>
		public bool IsIconVisible()
		{
			return ((this.flags & FishingFlag.IconVisible) != 0);
		}
	}

	public class MasterFishingData
	{
		public FishingData[] records;
		private Dictionary<int, List<FishingData>> recordsDictionary = new Dictionary<int, List<FishingData>>();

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
			records = new FishingData[0];
		}

		/// <summary>
		/// The map id is only the key passed to the search, and the field it is compared against is
		/// decided inside MasterHelper.BinarySearch. Ids with no match return null and are not
		/// cached.
		/// </summary>
		public List<FishingData> GetListByMapId(int mapId)
		{
			List<FishingData> list;
			if (!recordsDictionary.TryGetValue(mapId, out list))
			{
				int index, count;
				if (MasterHelper.BinarySearch<FishingData>(mapId, records, out index, out count))
				{
					list = new List<FishingData>();
					for (int i = index; i < count; ++i)
					{
						list.Add(records[i]);
					}

					recordsDictionary.Add(mapId, list);
				}
			}
			return list;
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out FishingData[] records)
		{
			int recordCount = stream.ReadInt();
			FishingData[] temp = new FishingData[recordCount];
			for (int recordIndex = 0; recordIndex < recordCount; recordIndex++)
			{
				FishingData record = new FishingData();
				record.id = stream.ReadInt();
				record.fishingId = stream.ReadInt();
				stream.ReadVector3(out record.position);
				// rotationY is read as an integer with ReadShort and stored as a float, so it only
				// ever holds whole-number values.
				record.rotationY = stream.ReadShort();
				record.fishingPointId = stream.ReadInt();
				stream.ReadVector3(out record.waterPosition);
				stream.ReadVector3(out record.encountPosition);
				record.waterEffectType = (FishingWaterEffectType)stream.ReadByte();
				// flags comes from a single ReadByte cast to FishingFlag, so IsIconVisible can
				// only see bits held in that byte.
				record.flags = (FishingFlag)stream.ReadByte();
				temp[recordIndex] = record;
			}
			records = temp;
		}
	}
}
