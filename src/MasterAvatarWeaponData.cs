/*
 * Loads the weapon table from a binary TextAsset into records and finds rows by id. LoadBinary
 * skips a leading int, reads a format version and dispatches to one of four readers. A
 * non-TextAsset, or any other version, empties records and returns false. The four layouts differ
 * in whether they carry a utility texture name, a sub-weapon sheathe id and a counted list of
 * color ids. Each reader fills the missing fields with defaults, so the AvatarWeaponData helpers
 * behave the same for every version.
 */
using UnityEngine;

namespace Briletro
{
public class MasterAvatarWeaponData
{
	public AvatarWeaponData[] records;

	public MasterAvatarWeaponData()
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

		// Discarded so the stream reaches the version int.
		stream.ReadInt();
		int version = stream.ReadInt();

		switch (version)
		{
			case 1:
				// Each reader writes this field through out only after its loop, so a read that
				// throws midway keeps the old array.
				MasterAvatarWeaponData.LoadForVersion1(stream, out this.records);
				break;
			case 2:
				MasterAvatarWeaponData.LoadForVersion2(stream, out this.records);
				break;
			case 3:
				MasterAvatarWeaponData.LoadForVersion3(stream, out this.records);
				break;
			case 4:
				MasterAvatarWeaponData.LoadForVersion4(stream, out this.records);
				break;
			default:
				this.Unload();
				return false;
		}

		return true;
	}

	public void Unload()
	{
		this.records = new AvatarWeaponData[0];
	}

	public AvatarWeaponData GetById(int id)
	{
		// Searches records in stored file order; the readers do not sort.
		return MasterHelper.BinarySearch(id, this.records);
	}

	/// <summary>
	/// Version 1 record: id, model, texture, physics bone, colorBit byte, sheatheId, drawId,
	/// motionType byte, motionName, flags byte.
	/// </summary>
	private static void LoadForVersion1(ByteArrayInputStream stream, out AvatarWeaponData[] records)
	{
		int numRecords = stream.ReadInt();
		AvatarWeaponData[] _records = new AvatarWeaponData[numRecords];

		for (int i = 0; i < numRecords; i++)
		{
			AvatarWeaponData record = new AvatarWeaponData();
			{
				record.id = stream.ReadInt();
				record.modelName = stream.ReadCompressedUTF8();
				record.textureName = stream.ReadCompressedUTF8();
				// This format has no utility texture, so HasUtilityTexture returns false for these
				// rows.
				record.utilityTextureName = string.Empty;
				record.physicsBoneName = stream.ReadCompressedUTF8();
				record.colorBit = stream.ReadByte();
				record.sheatheId = stream.ReadInt();
				record.drawId = stream.ReadInt();
				record.motionType = stream.ReadByte();
				record.motionName = stream.ReadCompressedUTF8();
				record.flags = (AvatarWeaponFlag)stream.ReadByte();
				// A lone zero keeps subColorIds[0] valid. subSheatheId is never read here and
				// stays 0, so CanEquipAsSubWeapon is false.
				record.subColorIds = new int[] {
					0
				};
			}
			_records[i] = record;
		}

		records = _records;
	}

	private static void LoadForVersion2(ByteArrayInputStream stream, out AvatarWeaponData[] records)
	{
		int numRecords = stream.ReadInt();
		AvatarWeaponData[] _records = new AvatarWeaponData[numRecords];

		for (int i = 0; i < numRecords; i++)
		{
			AvatarWeaponData record = new AvatarWeaponData();
			{
				record.id = stream.ReadInt();
				record.modelName = stream.ReadCompressedUTF8();
				record.textureName = stream.ReadCompressedUTF8();
				record.utilityTextureName = string.Empty;
				record.physicsBoneName = stream.ReadCompressedUTF8();
				record.colorBit = stream.ReadByte();
				record.sheatheId = stream.ReadInt();
				record.drawId = stream.ReadInt();
				record.motionType = stream.ReadByte();
				record.motionName = stream.ReadCompressedUTF8();
				record.flags = (AvatarWeaponFlag)stream.ReadByte();
				
				// Version 2 adds one int color id after flags and is otherwise the same as version
				// 1.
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
	
	private static void LoadForVersion3(ByteArrayInputStream stream, out AvatarWeaponData[] records)
	{
		int numRecords = stream.ReadInt();
		AvatarWeaponData[] _records = new AvatarWeaponData[numRecords];

		for (int i = 0; i < numRecords; i++)
		{
			AvatarWeaponData record = new AvatarWeaponData();
			{
				record.id = stream.ReadInt();
				record.modelName = stream.ReadCompressedUTF8();
				record.textureName = stream.ReadCompressedUTF8();
				// Version 3 adds the utility texture name between texture and physics bone.
				record.utilityTextureName = stream.ReadCompressedUTF8();
				record.physicsBoneName = stream.ReadCompressedUTF8();
				record.colorBit = stream.ReadByte();
				record.sheatheId = stream.ReadInt();
				record.drawId = stream.ReadInt();
				record.motionType = stream.ReadByte();
				record.motionName = stream.ReadCompressedUTF8();
				record.flags = (AvatarWeaponFlag)stream.ReadByte();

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
	
	private static void LoadForVersion4(ByteArrayInputStream stream, out AvatarWeaponData[] records)
	{
		int numRecords = stream.ReadInt();
		AvatarWeaponData[] _records = new AvatarWeaponData[numRecords];

		for (int i = 0; i < numRecords; i++)
		{
			AvatarWeaponData record = new AvatarWeaponData();
			{
				record.id = stream.ReadInt();
				record.modelName = stream.ReadCompressedUTF8();
				record.textureName = stream.ReadCompressedUTF8();
				record.utilityTextureName = stream.ReadCompressedUTF8();
				record.physicsBoneName = stream.ReadCompressedUTF8();
				record.colorBit = stream.ReadByte();
				record.sheatheId = stream.ReadInt();
				record.drawId = stream.ReadInt();
				// Version 4 adds subSheatheId right after drawId; a nonzero value makes
				// CanEquipAsSubWeapon true.
				record.subSheatheId = stream.ReadInt();
				record.motionType = stream.ReadByte();
				record.motionName = stream.ReadCompressedUTF8();
				record.flags = (AvatarWeaponFlag)stream.ReadByte();

				// Version 4 also puts a count byte before the color ids, so a row may have none.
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
