/*
 * Loads bond level-up rows, each an id and a needZell int, from a binary TextAsset whose second
 * int must be format version 1; anything else empties records and returns false.
 */
namespace Briletro
{
public class MasterBondLevelupData
{
	public BondLevelupData[] records;

	public MasterBondLevelupData()
	{
	}

	public bool Load(UnityEngine.Object res)
	{
		// UnityEngine names are fully qualified because this file has no using directive.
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
		        MasterBondLevelupData.LoadForVersion1(stream, out this.records);
			break;
		    default:
		        this.Unload();
				return false;
		}

		return true;
	}

	public void Unload()
	{
		this.records = new BondLevelupData[0];
	}

	public BondLevelupData GetById(int id)
	{
		// Looks up rows in their file order; no sorting happens on load.
		return MasterHelper.BinarySearch(id, this.records);
	}
	
	private static void LoadForVersion1(ByteArrayInputStream stream, out BondLevelupData[] records)
	{
		int numRecords = stream.ReadInt();
		BondLevelupData[] _records = new BondLevelupData[numRecords];

		for (int i = 0; i < numRecords; i++)
		{
			BondLevelupData record = new BondLevelupData();
			{
				record.id = stream.ReadInt();
				record.needZell = stream.ReadInt();
			}
			_records[i] = record;
		}

		records = _records;
	}
}
}
