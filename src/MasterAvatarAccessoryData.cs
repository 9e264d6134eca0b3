/*
 * Decodes a versioned binary table of accessory records into an array and looks records up by id.
 * Load takes a Unity TextAsset and hands its bytes to LoadBinary. LoadBinary reads a two-int
 * header and sends the stream to one of four per-version readers. An unknown version or a non-text
 * asset leaves records as an empty array and returns false. The four readers share one per-record
 * layout and differ only in whether scales are read or set to one, and in how many sub color ids
 * follow the flags byte. GetById depends on records staying in file order, since no reader sorts
 * them.
 */
using UnityEngine;
using System;

namespace Briletro
{
	public class MasterAvatarAccessoryData
	{
		/// <summary>
		/// Holds null until the first Load, LoadBinary or Unload call; after that it is either a
		/// fully decoded table or an empty array.
		/// </summary>
		public AvatarAccessoryData[] records;

		public MasterAvatarAccessoryData()
		{
		}

		public bool Load(UnityEngine.Object res)
		{
			// A null resource and a resource of another type both fail the cast and take the same
			// unload path.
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
			// Read only to advance the stream to the version int; its value is not compared.
			var magic = stream.ReadInt();
			var version = stream.ReadInt();
			// Each case replaces records wholesale; any version outside 1 to 4, such as 0 or 5,
			// falls to the default and empties the table.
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
			// An empty array rather than null lets code that reads records.Length or loops over
			// records keep working after a failed load.
			this.records = new AvatarAccessoryData[0];
		}

		public AvatarAccessoryData GetById(int id)
		{
			// Binary search over the loaded order; the readers never sort, so the file's record
			// order must already be the order the search expects.
			return MasterHelper.BinarySearch(id, this.records);
		}

		/// <summary>
		/// Version 1 layout per record: id int, then model, texture, utility texture and physics
		/// bone strings, color byte, bone type byte, two transform slots and a flags byte; no sub
		/// color data follows.
		/// </summary>
		private static void LoadForVersion1(ByteArrayInputStream stream, out AvatarAccessoryData[] records)
		{
			var length = stream.ReadInt();
			var records_tmp = new AvatarAccessoryData[length];
			for (int i = 0; i < length; ++i)
			{
				var record = new AvatarAccessoryData();
				record.id = stream.ReadInt();
				record.modelName = stream.ReadCompressedUTF8();
				record.textureName = stream.ReadCompressedUTF8();
				record.utilityTextureName = stream.ReadCompressedUTF8();
				record.physicsBoneName = stream.ReadCompressedUTF8();
				record.colorBit = stream.ReadByte();
				record.equipmentBoneType = (EquipmentBoneType)stream.ReadByte();
				// Two slots each; the loop bound comes from offsets, so resizing only offsets
				// would change how many slots are read from the stream.
				record.offsets = new Vector3[2];
				record.rotations = new Vector3[2];
				record.scales = new Vector3[2];
				for (int j = 0; j < record.offsets.Length; ++j)
				{
					stream.ReadVector3(out record.offsets[j]);
					// Each rotation component is a short stored as float without scaling, so a
					// stored 90 becomes 90f.
					record.rotations[j].x = stream.ReadShort();
					record.rotations[j].y = stream.ReadShort();
					record.rotations[j].z = stream.ReadShort();
					// Version 1 carries no scale data, so both slots default to unit scale.
					record.scales[j] = Vector3.one;
				}
				record.flags = (AvatarAccessoryFlag)stream.ReadByte();
				// Allocated with one zero entry so these records have the same array length as
				// version 2 and 3 records, although nothing is read into it.
				record.subColorIds = new int[1];
				records_tmp[i] = record;
			}

			// Assigned only after every record is built, so the out field never holds a
			// half-filled array.
			records = records_tmp;
		}

		/// <summary>
		/// Same as version 1 except that exactly one sub color id int follows the flags byte.
		/// </summary>
		private static void LoadForVersion2(ByteArrayInputStream stream, out AvatarAccessoryData[] records)
		{
			var length = stream.ReadInt();
			var records_tmp = new AvatarAccessoryData[length];
			for (int i = 0; i < length; ++i)
			{
				var record = new AvatarAccessoryData();
				record.id = stream.ReadInt();
				record.modelName = stream.ReadCompressedUTF8();
				record.textureName = stream.ReadCompressedUTF8();
				record.utilityTextureName = stream.ReadCompressedUTF8();
				record.physicsBoneName = stream.ReadCompressedUTF8();
				record.colorBit = stream.ReadByte();
				record.equipmentBoneType = (EquipmentBoneType)stream.ReadByte();
				record.offsets = new Vector3[2];
				record.rotations = new Vector3[2];
				record.scales = new Vector3[2];
				for (int j = 0; j < record.offsets.Length; ++j)
				{
					stream.ReadVector3(out record.offsets[j]);
					record.rotations[j].x = stream.ReadShort();
					record.rotations[j].y = stream.ReadShort();
					record.rotations[j].z = stream.ReadShort();
					record.scales[j] = Vector3.one;
				}
				record.flags = (AvatarAccessoryFlag)stream.ReadByte();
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
		/// Adds a per-slot scale vector after the three rotation shorts, replacing the fixed unit
		/// scale.
		/// </summary>
		private static void LoadForVersion3(ByteArrayInputStream stream, out AvatarAccessoryData[] records)
		{
			var length = stream.ReadInt();
			var records_tmp = new AvatarAccessoryData[length];
			for (int i = 0; i < length; ++i)
			{
				var record = new AvatarAccessoryData();
				record.id = stream.ReadInt();
				record.modelName = stream.ReadCompressedUTF8();
				record.textureName = stream.ReadCompressedUTF8();
				record.utilityTextureName = stream.ReadCompressedUTF8();
				record.physicsBoneName = stream.ReadCompressedUTF8();
				record.colorBit = stream.ReadByte();
				record.equipmentBoneType = (EquipmentBoneType)stream.ReadByte();
				record.offsets = new Vector3[2];
				record.rotations = new Vector3[2];
				record.scales = new Vector3[2];
				for (int j = 0; j < record.offsets.Length; ++j)
				{
					stream.ReadVector3(out record.offsets[j]);
					record.rotations[j].x = stream.ReadShort();
					record.rotations[j].y = stream.ReadShort();
					record.rotations[j].z = stream.ReadShort();
					stream.ReadVector3(out record.scales[j]);
				}
				record.flags = (AvatarAccessoryFlag)stream.ReadByte();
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
		/// Sub color ids become variable length: a count byte follows the flags, then that many
		/// ints, so a count of 0 yields an empty array and a count of 3 reads three ints.
		/// </summary>
		private static void LoadForVersion4(ByteArrayInputStream stream, out AvatarAccessoryData[] records)
		{
			var length = stream.ReadInt();
			var records_tmp = new AvatarAccessoryData[length];
			for (int i = 0; i < length; ++i)
			{
				var record = new AvatarAccessoryData();
				record.id = stream.ReadInt();
				record.modelName = stream.ReadCompressedUTF8();
				record.textureName = stream.ReadCompressedUTF8();
				record.utilityTextureName = stream.ReadCompressedUTF8();
				record.physicsBoneName = stream.ReadCompressedUTF8();
				record.colorBit = stream.ReadByte();
				record.equipmentBoneType = (EquipmentBoneType)stream.ReadByte();
				record.offsets = new Vector3[2];
				record.rotations = new Vector3[2];
				record.scales = new Vector3[2];
				for (int j = 0; j < record.offsets.Length; ++j)
				{
					stream.ReadVector3(out record.offsets[j]);
					record.rotations[j].x = stream.ReadShort();
					record.rotations[j].y = stream.ReadShort();
					record.rotations[j].z = stream.ReadShort();
					stream.ReadVector3(out record.scales[j]);
				}
				record.flags = (AvatarAccessoryFlag)stream.ReadByte();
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
	}
}
