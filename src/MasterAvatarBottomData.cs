/*
 * Defines the bottom record as a subtype of the armor record, and a loader that decodes its
 * versioned binary table the same way the armor loader does but into an array of the subtype. Load
 * passes a TextAsset's bytes to LoadBinary. LoadBinary skips the first header int and dispatches
 * on the version to one of four readers; for any other version it empties records and returns
 * false. GetById searches records in file order.
 */
using UnityEngine;
using System;

namespace Briletro
{
	public class AvatarBottomData : AvatarArmorData
	{
		public AvatarBottomData()
		{

		}
	}

	public class MasterAvatarBottomData
	{
		/// <summary>
		/// Null before any load; a failed load leaves an empty array.
		/// </summary>
		public AvatarBottomData[] records;

		public MasterAvatarBottomData()
		{

		}

		public bool Load(UnityEngine.Object res)
		{
			var asset = res as TextAsset;
			if (asset == null)
			{
				this.Unload();
				return false;
			}

			return this.LoadBinary(asset.bytes);
		}

		public bool LoadBinary(byte[] data)
		{
			var stream = new ByteArrayInputStream(data);
			var magic = stream.ReadInt();
			var version = stream.ReadInt();
			switch (version)
			{
			case 1:
				LoadForVersion1(stream, out this.records);
				break;

			case 2:
				LoadForVersion2(stream, out this.records);
				break;

			case 3:
				LoadForVersion3(stream, out this.records);
				break;

			case 4:
				LoadForVersion4(stream, out this.records);
				break;
			default:
				this.Unload();
				return false;
			}
			return true;
		}

		public void Unload()
		{
			this.records = new AvatarBottomData[0];
		}

		public AvatarBottomData GetById(int id)
		{
			// The binary search relies on the table being written in the order the search expects;
			// the readers keep file order.
			return MasterHelper.BinarySearch(id, this.records);
		}

		/// <summary>
		/// Version 1 stores no utility texture and no sub color ids, so the utility name is set to
		/// empty and one zero sub color id is created.
		/// </summary>
		private static void LoadForVersion1(ByteArrayInputStream stream, out AvatarBottomData[] records)
		{
			var length = stream.ReadInt();
			var records_tmp = new AvatarBottomData[length];
			for (int i = 0; i < length; ++i)
			{
				var record = new AvatarBottomData();
				record.id = stream.ReadInt();
				record.modelName = stream.ReadCompressedUTF8();
				record.textureName = stream.ReadCompressedUTF8();
				record.utilityTextureName = string.Empty;
				record.physicsBoneName = stream.ReadCompressedUTF8();
				record.colorBit = stream.ReadByte();
				record.armorType = (ArmorType)stream.ReadByte();
				// Height offset is a float read between the armor type byte and the flags byte;
				// moving any read shifts every later field.
				record.heightOffset = stream.ReadFloat();
				record.flags = (AvatarArmorFlag)stream.ReadByte();
				record.subColorIds = new int[1];
				records_tmp[i] = record;
			}

			records = records_tmp;
		}

		/// <summary>
		/// Same as version 1, plus exactly one sub color id int after the flags.
		/// </summary>
		private static void LoadForVersion2(ByteArrayInputStream stream, out AvatarBottomData[] records)
		{
			var length = stream.ReadInt();
			var records_tmp = new AvatarBottomData[length];
			for (int i = 0; i < length; ++i)
			{
				var record = new AvatarBottomData();
				record.id = stream.ReadInt();
				record.modelName = stream.ReadCompressedUTF8();
				record.textureName = stream.ReadCompressedUTF8();
				record.utilityTextureName = string.Empty;
				record.physicsBoneName = stream.ReadCompressedUTF8();
				record.colorBit = stream.ReadByte();
				record.armorType = (ArmorType)stream.ReadByte();
				record.heightOffset = stream.ReadFloat();
				record.flags = (AvatarArmorFlag)stream.ReadByte();
				record.subColorIds = new int[1];
				for (int j = 0; j < record.subColorIds.Length; ++j)
				{
					record.subColorIds[j] = stream.ReadInt();
				}
				records_tmp[i] = record;
			}

			records = records_tmp;
		}

		/// <summary>
		/// Replaces the single sub color id with a count byte followed by that many ints; a count
		/// of 0 leaves an empty array.
		/// </summary>
		private static void LoadForVersion3(ByteArrayInputStream stream, out AvatarBottomData[] records)
		{
			var length = stream.ReadInt();
			var records_tmp = new AvatarBottomData[length];
			for (int i = 0; i < length; ++i)
			{
				var record = new AvatarBottomData();
				record.id = stream.ReadInt();
				record.modelName = stream.ReadCompressedUTF8();
				record.textureName = stream.ReadCompressedUTF8();
				record.utilityTextureName = string.Empty;
				record.physicsBoneName = stream.ReadCompressedUTF8();
				record.colorBit = stream.ReadByte();
				record.armorType = (ArmorType)stream.ReadByte();
				record.heightOffset = stream.ReadFloat();
				record.flags = (AvatarArmorFlag)stream.ReadByte();
				var length2 = stream.ReadByte();
				record.subColorIds = new int[length2];
				for (int j = 0; j < record.subColorIds.Length; ++j)
				{
					record.subColorIds[j] = stream.ReadInt();
				}
				records_tmp[i] = record;
			}

			records = records_tmp;
		}

		/// <summary>
		/// Only this version reads the utility texture name, placed between the texture and physics
		/// bone names.
		/// </summary>
		private static void LoadForVersion4(ByteArrayInputStream stream, out AvatarBottomData[] records)
		{
			var length = stream.ReadInt();
			var records_tmp = new AvatarBottomData[length];
			for (int i = 0; i < length; ++i)
			{
				var record = new AvatarBottomData();
				record.id = stream.ReadInt();
				record.modelName = stream.ReadCompressedUTF8();
				record.textureName = stream.ReadCompressedUTF8();
				record.utilityTextureName = stream.ReadCompressedUTF8();
				record.physicsBoneName = stream.ReadCompressedUTF8();
				record.colorBit = stream.ReadByte();
				record.armorType = (ArmorType)stream.ReadByte();
				record.heightOffset = stream.ReadFloat();
				record.flags = (AvatarArmorFlag)stream.ReadByte();
				var length2 = stream.ReadByte();
				record.subColorIds = new int[length2];
				for (int j = 0; j < record.subColorIds.Length; ++j)
				{
					record.subColorIds[j] = stream.ReadInt();
				}
				records_tmp[i] = record;
			}

			// Assigned after the loop, so records never holds a partly filled array.
			records = records_tmp;
		}
	}
}
