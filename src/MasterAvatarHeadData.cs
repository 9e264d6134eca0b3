/*
 * Loads the head armor table from a binary TextAsset into records and serves lookups by id. Load
 * accepts only a TextAsset and forwards its bytes to LoadBinary, which discards a leading int,
 * reads the format version and dispatches to one of four readers. Any other version, or a
 * non-TextAsset, replaces records with an empty array and returns false. Each reader produces
 * fully populated AvatarHeadData rows and fills fields missing from older formats with defaults.
 */
using UnityEngine;

namespace Briletro
{
public class MasterAvatarHeadData
{
	/// <summary>
	/// Stays null until Load, LoadBinary or Unload assigns it; the constructor leaves it untouched.
	/// </summary>
	public AvatarHeadData[] records;

	public MasterAvatarHeadData()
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

		// Discarded so that the next int read is the version.
		stream.ReadInt();
		int version = stream.ReadInt();

		switch (version)
		{
			case 1:
				// The readers write this field through out only after all records are read, so an
				// exception mid-read keeps the old table.
				MasterAvatarHeadData.LoadForVersion1(stream, out this.records);
				break;
			case 2:
				MasterAvatarHeadData.LoadForVersion2(stream, out this.records);
				break;
			case 3:
				MasterAvatarHeadData.LoadForVersion3(stream, out this.records);
				break;
			case 4:
				MasterAvatarHeadData.LoadForVersion4(stream, out this.records);
				break;
			default:
				this.Unload();
				return false;
		}

		return true;
	}

	public void Unload()
	{
		this.records = new AvatarHeadData[0];
	}

	public AvatarHeadData GetById(int id)
	{
		// The search runs over records in stored order; the readers never sort.
		return MasterHelper.BinarySearch(id, this.records);
	}

	/// <summary>
	/// Version 1 per record: id, model, texture, physics bone, colorBit byte, armorType byte,
	/// heightOffset float, flags byte; no utility texture and no color ids.
	/// </summary>
	private static void LoadForVersion1(ByteArrayInputStream stream, out AvatarHeadData[] records)
	{
		int numRecords = stream.ReadInt();
		AvatarHeadData[] _records = new AvatarHeadData[numRecords];

		for (int i = 0; i < numRecords; i++)
		{
			AvatarHeadData record = new AvatarHeadData();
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
				// A single zero instead of an empty array keeps subColorIds[0] valid for version 1
				// rows.
				record.subColorIds = new int[] {
					0
				};
			}
			_records[i] = record;
		}

		records = _records;
	}

	private static void LoadForVersion2(ByteArrayInputStream stream, out AvatarHeadData[] records)
	{
		int numRecords = stream.ReadInt();
		AvatarHeadData[] _records = new AvatarHeadData[numRecords];

		for (int i = 0; i < numRecords; i++)
		{
			AvatarHeadData record = new AvatarHeadData();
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
				// Version 2 appends exactly one int color id; the array length of 1 drives the
				// loop.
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
	
	private static void LoadForVersion3(ByteArrayInputStream stream, out AvatarHeadData[] records)
	{
		int numRecords = stream.ReadInt();
		AvatarHeadData[] _records = new AvatarHeadData[numRecords];

		for (int i = 0; i < numRecords; i++)
		{
			AvatarHeadData record = new AvatarHeadData();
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

				// From version 3 on, a count byte precedes the color ids: for example, 3 reads
				// three ints, and 0 reads none.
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
	
	private static void LoadForVersion4(ByteArrayInputStream stream, out AvatarHeadData[] records)
	{
		int numRecords = stream.ReadInt();
		AvatarHeadData[] _records = new AvatarHeadData[numRecords];

		for (int i = 0; i < numRecords; i++)
		{
			AvatarHeadData record = new AvatarHeadData();
			{
				record.id = stream.ReadInt();
				record.modelName = stream.ReadCompressedUTF8();
				record.textureName = stream.ReadCompressedUTF8();
				// Only version 4 carries a utility texture name, read between texture and physics
				// bone; older readers use string.Empty.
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
