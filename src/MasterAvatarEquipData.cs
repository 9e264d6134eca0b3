/*
 * Holds records that attach something to a bone, with a separate offset, rotation and scale for
 * each of two genders, and a loader that decodes their versioned binary table. LoadBinary skips
 * the first header int and accepts versions 1 and 2; any other version empties records and returns
 * false. Version 2 differs only by reading each slot's scale instead of setting it to one.
 */
using UnityEngine;
using System;

namespace Briletro
{
	public class AvatarEquipData : IdData
	{
		public EquipmentBoneType equipmentBoneType;
		public string boneName;
		public Vector3[] offsets;
		public Vector3[] rotations;
		public Vector3[] scales;

		public AvatarEquipData()
		{
		}

		/// <summary>
		/// Male reads slot 0 and every other gender value reads slot 1, so offsets must hold at
		/// least two entries.
		/// </summary>
		public Vector3 GetOffset(GenderType gender)
		{
			if (gender == GenderType.Male)
				return this.offsets[0];
			return this.offsets[1];
		}

		/// <summary>
		/// Same slot choice as GetOffset.
		/// </summary>
		public Vector3 GetRotation(GenderType gender)
		{
			if (gender == GenderType.Male)
				return this.rotations[0];
			return this.rotations[1];
		}

		/// <summary>
		/// Same slot choice; for version 1 tables both slots are Vector3.one.
		/// </summary>
		public Vector3 GetScale(GenderType gender)
		{
			if (gender == GenderType.Male)
				return this.scales[0];
			return this.scales[1];
		}
	}

	public class MasterAvatarEquipData
	{
		public AvatarEquipData[] records;

		public MasterAvatarEquipData()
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

			return LoadBinary(asset.bytes);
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
			default:
				this.Unload();
				return false;
			}
			return true;
		}

		public void Unload()
		{
			this.records = new AvatarEquipData[0];
		}

		public AvatarEquipData GetById(int id)
		{
			return MasterHelper.BinarySearch(id, this.records);
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out AvatarEquipData[] records)
		{
			var length = stream.ReadInt();
			var records_tmp = new AvatarEquipData[length];
			for (int i = 0; i < length; ++i)
			{
				var record = new AvatarEquipData();
				record.id = stream.ReadInt();
				// The bone type byte comes before the bone name here, unlike the accessory layout,
				// where it follows the strings.
				record.equipmentBoneType = (EquipmentBoneType)stream.ReadByte();
				record.boneName = stream.ReadCompressedUTF8();
				record.offsets = new Vector3[2];
				record.rotations = new Vector3[2];
				record.scales = new Vector3[2];
				// Two slots, matching the two indices the getters use; each slot is an offset
				// vector followed by three rotation shorts.
				for (int j = 0; j < record.offsets.Length; ++j)
				{
					stream.ReadVector3(out record.offsets[j]);
					// Shorts become floats without scaling.
					record.rotations[j].x = stream.ReadShort();
					record.rotations[j].y = stream.ReadShort();
					record.rotations[j].z = stream.ReadShort();
					record.scales[j] = Vector3.one;
				}
				records_tmp[i] = record;
			}

			records = records_tmp;
		}

		private static void LoadForVersion2(ByteArrayInputStream stream, out AvatarEquipData[] records)
		{
			var length = stream.ReadInt();
			var records_tmp = new AvatarEquipData[length];
			for (int i = 0; i < length; ++i)
			{
				var record = new AvatarEquipData();
				record.id = stream.ReadInt();
				record.equipmentBoneType = (EquipmentBoneType)stream.ReadByte();
				record.boneName = stream.ReadCompressedUTF8();
				record.offsets = new Vector3[2];
				record.rotations = new Vector3[2];
				record.scales = new Vector3[2];
				for (int j = 0; j < record.offsets.Length; ++j)
				{
					stream.ReadVector3(out record.offsets[j]);
					record.rotations[j].x = stream.ReadShort();
					record.rotations[j].y = stream.ReadShort();
					record.rotations[j].z = stream.ReadShort();
					// Version 2 reads a scale vector after the rotation shorts of each slot.
					stream.ReadVector3(out record.scales[j]);
				}
				records_tmp[i] = record;
			}

			records = records_tmp;
		}
	}
}
