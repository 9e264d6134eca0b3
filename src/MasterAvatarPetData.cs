/*
 * Loads pet rows from a binary TextAsset. It skips a leading int and accepts only format version
 * 1; anything else leaves an empty records array and returns false. GetById searches records in
 * file order.
 */
using UnityEngine;

namespace Briletro
{
public class MasterAvatarPetData
{
	public AvatarPetData[] records;

	public MasterAvatarPetData()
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

		stream.ReadInt();
		int version = stream.ReadInt();

		switch (version)
		{
			case 1:
				MasterAvatarPetData.LoadForVersion1(stream, out this.records);
				break;
			default:
				this.Unload();
				return false;
		}

		return true;
	}

	public void Unload()
	{
		this.records = new AvatarPetData[0];
	}

	public AvatarPetData GetById(int id)
	{
		return MasterHelper.BinarySearch(id, this.records);
	}

	private static void LoadForVersion1(ByteArrayInputStream stream, out AvatarPetData[] records)
	{
		int numRecords = stream.ReadInt();
		// A count of 0 yields an empty array, and nothing more is read.
		AvatarPetData[] _records = new AvatarPetData[numRecords];

		for (int i = 0; i < numRecords; i++)
		{
			AvatarPetData record = new AvatarPetData();
			{
				record.id = stream.ReadInt();
				// Order per record: id, then the model, texture, utility texture and motion path
				// strings, then rideCoordId as an int.
				record.modelPath = stream.ReadCompressedUTF8();
				record.texturePath = stream.ReadCompressedUTF8();
				record.utilityTexturePath  = stream.ReadCompressedUTF8();
				record.motionPath  = stream.ReadCompressedUTF8();
				record.rideCoordId  = stream.ReadInt();
			}
			_records[i] = record;
		}

		records = _records;
	}
}
}
