/*
 * Loads weapon set rows from a binary TextAsset. It skips a leading int and accepts only format
 * version 1; other versions, or a non-TextAsset, empty records and return false. GetById looks
 * rows up by id.
 */
using UnityEngine;

namespace Briletro
{
public class MasterAvatarWeaponSetData
{
	public AvatarWeaponSetData[] records;

	public MasterAvatarWeaponSetData()
	{
	}

	public bool Load(UnityEngine.Object res)
	{
		TextAsset binAsset = res as TextAsset;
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

		// Read and dropped, so the version comes from the second int.
		stream.ReadInt();
		int version = stream.ReadInt();

		switch (version)
		{
			case 1:
				MasterAvatarWeaponSetData.LoadForVersion1(stream, out this.records);
				break;
			default:
				this.Unload();
				return false;
		}

		return true;
	}

	public void Unload()
	{
		this.records = new AvatarWeaponSetData[0];
	}

	public AvatarWeaponSetData GetById(int id)
	{
		return MasterHelper.BinarySearch(id, this.records);
	}
	
	private static void LoadForVersion1(ByteArrayInputStream stream, out AvatarWeaponSetData[] records)
	{
		int numRecords = stream.ReadInt();
		AvatarWeaponSetData[] _records = new AvatarWeaponSetData[numRecords];

		for (int i = 0; i < numRecords; i++)
		{
			AvatarWeaponSetData record = new AvatarWeaponSetData();
			{
				record.id = stream.ReadInt();
				// Each record is two ints, id then setWeaponId, with no other fields.
				record.setWeaponId = stream.ReadInt();
			}
			_records[i] = record;
		}

		records = _records;
	}
}
}
