/*
 * Loads the hand armor table from a binary TextAsset into records and finds rows by id. Load
 * unwraps the asset and gives its bytes to LoadBinary, which skips a leading int, reads a format
 * version and picks the matching LoadForVersionN. A non-TextAsset or an unknown version leaves an
 * empty array and returns false. Every version reader fills all AvatarHandData fields and defaults
 * the ones its format lacks, so callers see one shape whatever version was stored.
 */
using UnityEngine;

namespace Briletro
{
public class MasterAvatarHandData
{
	/// <summary>
	/// Null until a load or Unload runs, because the constructor assigns nothing.
	/// </summary>
	public AvatarHandData[] records;

	public MasterAvatarHandData()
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

		// Read only to move past it; the version must be the second int.
		stream.ReadInt();
		int version = stream.ReadInt();

		switch (version)
		{
			case 1:
				// The out argument aliases this field, and each reader assigns it once, after its
				// loop. A read that throws partway therefore leaves the previous array in place.
				MasterAvatarHandData.LoadForVersion1(stream, out this.records);
				break;
			case 2:
				MasterAvatarHandData.LoadForVersion2(stream, out this.records);
				break;
			case 3:
				MasterAvatarHandData.LoadForVersion3(stream, out this.records);
				break;
			case 4:
				MasterAvatarHandData.LoadForVersion4(stream, out this.records);
				break;
			default:
				this.Unload();
				return false;
		}

		return true;
	}

	public void Unload()
	{
		this.records = new AvatarHandData[0];
	}

	public AvatarHandData GetById(int id)
	{
		// Records keep their file order; nothing here sorts them.
		return MasterHelper.BinarySearch(id, this.records);
	}

	/// <summary>
	/// Version 1 record: id, model, texture, physics bone, colorBit byte, armorType byte,
	/// heightOffset float, flags byte.
	/// </summary>
	private static void LoadForVersion1(ByteArrayInputStream stream, out AvatarHandData[] records)
	{
		int numRecords = stream.ReadInt();
		AvatarHandData[] _records = new AvatarHandData[numRecords];

		for (int i = 0; i < numRecords; i++)
		{
			AvatarHandData record = new AvatarHandData();
			{
				record.id = stream.ReadInt();
				record.modelName = stream.ReadCompressedUTF8();
				record.textureName = stream.ReadCompressedUTF8();
				record.utilityTextureName = string.Empty;
				record.physicsBoneName = stream.ReadCompressedUTF8();
				record.colorBit = stream.ReadByte();
				record.armorType = (ArmorType)stream.ReadByte();
				record.heightOffset = stream.ReadFloat();
				record.flags = (AvatarArmorFlag)stream.ReadByte();
				// One zero entry rather than an empty array, so subColorIds[0] exists for this
				// version too.
				record.subColorIds = new int[] {
					0
				};
			}
			_records[i] = record;
		}

		records = _records;
	}

	private static void LoadForVersion2(ByteArrayInputStream stream, out AvatarHandData[] records)
	{
		int numRecords = stream.ReadInt();
		AvatarHandData[] _records = new AvatarHandData[numRecords];

		for (int i = 0; i < numRecords; i++)
		{
			AvatarHandData record = new AvatarHandData();
			{
				record.id = stream.ReadInt();
				record.modelName = stream.ReadCompressedUTF8();
				record.textureName = stream.ReadCompressedUTF8();
				record.utilityTextureName = string.Empty;
				record.physicsBoneName = stream.ReadCompressedUTF8();
				record.colorBit = stream.ReadByte();
				record.armorType = (ArmorType)stream.ReadByte();
				record.heightOffset = stream.ReadFloat();
				record.flags = (AvatarArmorFlag)stream.ReadByte();
				// Version 2 adds one int color id after flags; the fixed length 1 sets how many
				// ints are read.
				record.subColorIds = new int[1];
				for (int n = 0; n < record.subColorIds.Length; n++)
				{
					record.subColorIds[n] = stream.ReadInt();
				}
			}
			_records[i] = record;
		}

		records = _records;
	}
	
	private static void LoadForVersion3(ByteArrayInputStream stream, out AvatarHandData[] records)
	{
		int numRecords = stream.ReadInt();
		AvatarHandData[] _records = new AvatarHandData[numRecords];

		for (int i = 0; i < numRecords; i++)
		{
			AvatarHandData record = new AvatarHandData();
			{
				record.id = stream.ReadInt();
				record.modelName = stream.ReadCompressedUTF8();
				record.textureName = stream.ReadCompressedUTF8();
				record.utilityTextureName = string.Empty;
				record.physicsBoneName = stream.ReadCompressedUTF8();
				record.colorBit = stream.ReadByte();
				record.armorType = (ArmorType)stream.ReadByte();
				record.heightOffset = stream.ReadFloat();
				record.flags = (AvatarArmorFlag)stream.ReadByte();

				// Version 3 stores a count byte before the ids: a count of 0 gives an empty array,
				// and a count of 2 reads two ints.
				record.subColorIds = new int[(stream.ReadByte())];
				for (int n = 0; n < record.subColorIds.Length; n++)
				{
					record.subColorIds[n] = stream.ReadInt();
				}
			}
			_records[i] = record;
		}

		records = _records;
	}
	
	private static void LoadForVersion4(ByteArrayInputStream stream, out AvatarHandData[] records)
	{
		int numRecords = stream.ReadInt();
		AvatarHandData[] _records = new AvatarHandData[numRecords];

		for (int i = 0; i < numRecords; i++)
		{
			AvatarHandData record = new AvatarHandData();
			{
				record.id = stream.ReadInt();
				record.modelName = stream.ReadCompressedUTF8();
				record.textureName = stream.ReadCompressedUTF8();
				// Version 4 adds the utility texture name between texture and physics bone; moving
				// this read would shift every later field.
				record.utilityTextureName = stream.ReadCompressedUTF8();
				record.physicsBoneName = stream.ReadCompressedUTF8();
				record.colorBit = stream.ReadByte();
				record.armorType = (ArmorType)stream.ReadByte();
				record.heightOffset = stream.ReadFloat();
				record.flags = (AvatarArmorFlag)stream.ReadByte();

				record.subColorIds = new int[(stream.ReadByte())];
				for (int n = 0; n < record.subColorIds.Length; n++)
				{
					record.subColorIds[n] = stream.ReadInt();
				}
			}
			_records[i] = record;
		}

		records = _records;
	}
}
}
