/*
 * Loads the torso armor table from a binary TextAsset into records and returns rows by id.
 * LoadBinary skips the first int, takes the second as the format version and hands the stream to
 * the matching LoadForVersionN. For an unknown version, or when Load gets something other than a
 * TextAsset, it empties records and returns false. All four readers yield AvatarTopData rows of
 * the same shape; they fill in defaults where an older format omits a field.
 */
using UnityEngine;

namespace Briletro
{
public class MasterAvatarTopData
{
	/// <summary>
	/// Null before the first load or Unload, since nothing initializes it.
	/// </summary>
	public AvatarTopData[] records;

	public MasterAvatarTopData()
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

		// Skipped; the version is always the second int.
		stream.ReadInt();
		int version = stream.ReadInt();

		switch (version)
		{
			case 1:
				// Because the field is passed by out and written once at the end of the reader, a
				// failed read midway leaves the earlier table intact.
				MasterAvatarTopData.LoadForVersion1(stream, out this.records);
				break;
			case 2:
				MasterAvatarTopData.LoadForVersion2(stream, out this.records);
				break;
			case 3:
				MasterAvatarTopData.LoadForVersion3(stream, out this.records);
				break;
			case 4:
				MasterAvatarTopData.LoadForVersion4(stream, out this.records);
				break;
			default:
				this.Unload();
				return false;
		}

		return true;
	}

	public void Unload()
	{
		this.records = new AvatarTopData[0];
	}

	public AvatarTopData GetById(int id)
	{
		// Rows are searched in the order the file stored them.
		return MasterHelper.BinarySearch(id, this.records);
	}

	/// <summary>
	/// Version 1 layout: id, model, texture, physics bone, colorBit byte, armorType byte,
	/// heightOffset float, flags byte.
	/// </summary>
	private static void LoadForVersion1(ByteArrayInputStream stream, out AvatarTopData[] records)
	{
		int numRecords = stream.ReadInt();
		AvatarTopData[] _records = new AvatarTopData[numRecords];

		for (int i = 0; i < numRecords; i++)
		{
			AvatarTopData record = new AvatarTopData();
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
				// Gives every version 1 row one zero color id, so code reading subColorIds[0]
				// finds an element.
				record.subColorIds = new int[] {
					0
				};
			}
			_records[i] = record;
		}

		records = _records;
	}

	private static void LoadForVersion2(ByteArrayInputStream stream, out AvatarTopData[] records)
	{
		int numRecords = stream.ReadInt();
		AvatarTopData[] _records = new AvatarTopData[numRecords];

		for (int i = 0; i < numRecords; i++)
		{
			AvatarTopData record = new AvatarTopData();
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
				// Version 2 reads one int color id after flags, because of the fixed length 1.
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
	
	private static void LoadForVersion3(ByteArrayInputStream stream, out AvatarTopData[] records)
	{
		int numRecords = stream.ReadInt();
		AvatarTopData[] _records = new AvatarTopData[numRecords];

		for (int i = 0; i < numRecords; i++)
		{
			AvatarTopData record = new AvatarTopData();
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

				// Version 3 reads a count byte first, then that many int ids; a count of 0 leaves
				// the array empty.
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
	
	private static void LoadForVersion4(ByteArrayInputStream stream, out AvatarTopData[] records)
	{
		int numRecords = stream.ReadInt();
		AvatarTopData[] _records = new AvatarTopData[numRecords];

		for (int i = 0; i < numRecords; i++)
		{
			AvatarTopData record = new AvatarTopData();
			{
				record.id = stream.ReadInt();
				record.modelName = stream.ReadCompressedUTF8();
				record.textureName = stream.ReadCompressedUTF8();
				// Version 4 inserts the utility texture name before the physics bone; the read
				// order must match the byte layout.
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
