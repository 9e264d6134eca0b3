/*
 * Decodes the armor effect table, where each record lists effect elements attached to equipment
 * bones with a position, rotation and scale. LoadBinary accepts only version 1 and otherwise
 * empties records and returns false. GetAvatarEffectPaths and GetBoneName turn loaded elements
 * into effect resource paths and bone names.
 */
using UnityEngine;
using System;

namespace Briletro
{
	public class AvatarArmorEffectData : IdData
	{
		public AvatarArmorEffectElemData[] elems;

		public AvatarArmorEffectData()
		{
		}

		/// <summary>
		/// Writes one path per element into the caller's array from offset onward and leaves the
		/// other slots untouched; with offset 3 and two elements it fills paths[3] and paths[4], so
		/// paths must be at least offset plus elems.Length long.
		/// </summary>
		public void GetAvatarEffectPaths(string[] paths, int offset)
		{
			for (int i = 0; i < this.elems.Length; ++i)
			{
				paths[i + offset] = "effects/" + this.elems[i].effectName;
			}
		}
	}

	public class AvatarArmorEffectElemData
	{
		public string effectName;
		public EquipmentBoneType boneType;
		public Vector3 position;
		public Vector3 rotation;
		public Vector3 scale;

		public AvatarArmorEffectElemData()
		{
		}

		public string GetBoneName()
		{
			// Uses the bone type's enum value as an index into the shared bone name table.
			return GameConstant.EquipmentAreaBoneNames[(int)this.boneType];
		}
	}

	public class MasterAvatarArmorEffectData
	{
		public AvatarArmorEffectData[] records;

		public MasterAvatarArmorEffectData()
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

		public bool LoadBinary(byte[] bin)
		{
			var stream = new ByteArrayInputStream(bin);
			var magic = stream.ReadInt();
			var version = stream.ReadInt();
			switch (version)
			{
			case 1:
				LoadForVersion1(stream, out this.records);
				break;
			default:
				this.Unload();
				return false;
			}
			return true;
		}

		public void Unload()
		{
			this.records = new AvatarArmorEffectData[0];
		}

		public AvatarArmorEffectData GetById(int id)
		{
			return MasterHelper.BinarySearch(id, this.records);
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out AvatarArmorEffectData[] records)
		{
			var length = stream.ReadInt();
			var records_tmp = new AvatarArmorEffectData[length];
			for (int i = 0; i < records_tmp.Length; ++i)
			{
				var record = new AvatarArmorEffectData();
				record.id = stream.ReadInt();
				// The element count is one byte per record, read before any element.
				var elems_len = stream.ReadByte();
				var elems_tmp = new AvatarArmorEffectElemData[elems_len];
				for (int j = 0; j < elems_tmp.Length; ++j)
				{
					var elem = new AvatarArmorEffectElemData();
					elem.effectName = stream.ReadCompressedUTF8();
					elem.boneType = (EquipmentBoneType)stream.ReadByte();
					stream.ReadVector3(out elem.position);
					// Rotation is three shorts stored as float without scaling, while position and
					// scale are full vectors.
					elem.rotation.x = stream.ReadShort();
					elem.rotation.y = stream.ReadShort();
					elem.rotation.z = stream.ReadShort();
					stream.ReadVector3(out elem.scale);
					elems_tmp[j] = elem;
				}
				record.elems = elems_tmp;
				records_tmp[i] = record;
			}

			records = records_tmp;
		}

	}
}
