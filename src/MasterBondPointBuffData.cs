/*
 * Loads bond point buff rows from a binary TextAsset with format version 1. Each row has an id and
 * a byte-counted list of levels, and each level pairs a bond level with a passive buff id. Other
 * versions, or a non-TextAsset, empty records and return false.
 */
namespace Briletro
{
public class MasterBondPointBuffData
{
	public BondPointBuffData[] records;

	public MasterBondPointBuffData()
	{
	}

	public bool Load(UnityEngine.Object res)
	{
		UnityEngine.TextAsset binAsset = res as UnityEngine.TextAsset;
		if (binAsset == null)
		{
			this.Unload();
			return false;
		}

		return this.LoadBinary(binAsset.bytes);
	}

	public bool LoadBinary(byte[] data)
	{
		ByteArrayInputStream stream = new ByteArrayInputStream(data);

		stream.ReadInt();
		int version = stream.ReadInt();
		switch (version)
		{
		    case 1:
		        MasterBondPointBuffData.LoadForVersion1(stream, out this.records);
			break;
		    default:
		        this.Unload();
				return false;
		}

		return true;
	}

	public void Unload()
	{
		this.records = new BondPointBuffData[0];
	}

	public BondPointBuffData GetById(int id)
	{
		return MasterHelper.BinarySearch(id, this.records);
	}
	
	private static void LoadForVersion1(ByteArrayInputStream stream, out BondPointBuffData[] records)
	{
		int numRecords = stream.ReadInt();
		BondPointBuffData[] _records = new BondPointBuffData[numRecords];

		for (int i = 0; i < numRecords; i++)
		{
			BondPointBuffData record = new BondPointBuffData();
			{
				record.id = stream.ReadInt();
				
				// A count of 0 gives an empty levels array, and the next record follows at once.
				int numLevels = stream.ReadByte();
				record.levels = new BondPointBuffLevelData[numLevels];
				
				for (int j = 0; j < numLevels; j++)
				{
					BondPointBuffLevelData level = new BondPointBuffLevelData();
					{
						level.bondLevel = stream.ReadInt();
						level.passiveBuffId = stream.ReadInt();
					}
					// Levels keep stream order; nothing checks that bondLevel is ascending or
					// unique.
					record.levels[j] = level; 
				}
			}
			_records[i] = record;
		}

		records = _records;
	}
}
}
