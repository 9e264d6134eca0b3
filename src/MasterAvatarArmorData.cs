/*
 * Defines the armor record, with helpers that build resource paths and test texture, physics bone,
 * flag and dye settings, plus a loader that decodes a versioned binary armor table. Load turns a
 * Unity TextAsset into bytes for LoadBinary. LoadBinary skips the first header int and dispatches
 * on the version int to one of four readers; for any other version it empties records and returns
 * false. Readers share the order id, strings, color byte, armor type byte, height offset float and
 * flags byte. Versions 1 to 3 leave the utility texture empty and only version 4 reads it, while
 * sub color ids grow from a fixed single slot to a counted list from version 3 on.
 */
using UnityEngine;
using System;

namespace Briletro
{
	public class AvatarArmorData : IdData
	{
		public string modelName;
		public string textureName;
		public string utilityTextureName;
		public string physicsBoneName;
		public int colorBit;
		public ArmorType armorType;
		public float heightOffset;
		public AvatarArmorFlag flags;
		public int[] subColorIds;

		public AvatarArmorData()
		{
		}

		/// <summary>
		/// Both paths share the models/pc/ prefix and take the names as stored, with no extension
		/// added.
		/// </summary>
		public void GetFullPath(GenderType gender, out string modelPath, out string texturePath)
		{
			modelPath = "models/pc/" + modelName;
			texturePath = "models/pc/" + textureName;
		}

		public void GetUtilityTexturePath(out string path)
		{
			path = "models/pc/" + utilityTextureName;
		}

		/// <summary>
		/// Unlike the model path, the physics bone path gets a .bin suffix.
		/// </summary>
		public void GetPhysicsBonePath(GenderType gender, out string path)
		{
			path = "models/pc/" + physicsBoneName + ".bin";
		}

		public bool HasUtilityTexture()
		{
			// Records from version 1 to 3 tables always report false here because their utility
			// texture name is set to an empty string.
			return this.utilityTextureName.Length > 0;
		}

		public bool IsPhysicsBoneEnabled()
		{
			return this.physicsBoneName.Length > 0;
		}

		public bool IsHairHelmFit()
		{
			// True when the HairHelmFit bit is set in the flags byte, whatever other bits it
			// holds.
			return (this.flags & AvatarArmorFlag.HairHelmFit) != 0;
		}

		public bool IsDyeing()
		{
			// Tests the bits of value 2, 4 and 8 together (mask 14); a colorBit of 1 gives false,
			// and a colorBit of 6 gives true.
			return (this.colorBit & (4 + 8 + 2)) != 0;
		}
	}

	public class MasterAvatarArmorData
	{
		/// <summary>
		/// Stays null until the first load attempt; a failed attempt sets it to an empty array.
		/// </summary>
		public AvatarArmorData[] records;

		public MasterAvatarArmorData()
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
			// Skipped header int; only the version below chooses the layout.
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
			this.records = new AvatarArmorData[0];
		}

		public AvatarArmorData GetById(int id)
		{
			return MasterHelper.BinarySearch(id, this.records);
		}

		/// <summary>
		/// Version 1 stores no sub color data, so each record gets a one-element array holding
		/// zero.
		/// </summary>
		private static void LoadForVersion1(ByteArrayInputStream stream, out AvatarArmorData[] records)
		{
			var length = stream.ReadInt();
			var records_tmp = new AvatarArmorData[length];
			for (int i = 0; i < length; ++i)
			{
				var record = new AvatarArmorData();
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
				records_tmp[i] = record;
			}

			records = records_tmp;
		}

		/// <summary>
		/// Version 2 reads exactly one sub color id int after the flags byte.
		/// </summary>
		private static void LoadForVersion2(ByteArrayInputStream stream, out AvatarArmorData[] records)
		{
			var length = stream.ReadInt();
			var records_tmp = new AvatarArmorData[length];
			for (int i = 0; i < length; ++i)
			{
				var record = new AvatarArmorData();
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
		/// From version 3 a count byte precedes the sub color ids, so a record may have none or
		/// several.
		/// </summary>
		private static void LoadForVersion3(ByteArrayInputStream stream, out AvatarArmorData[] records)
		{
			var length = stream.ReadInt();
			var records_tmp = new AvatarArmorData[length];
			for (int i = 0; i < length; ++i)
			{
				var record = new AvatarArmorData();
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
		/// Version 4 inserts the utility texture string between the texture and physics bone names;
		/// it is the only armor layout that fills it.
		/// </summary>
		private static void LoadForVersion4(ByteArrayInputStream stream, out AvatarArmorData[] records)
		{
			var length = stream.ReadInt();
			var records_tmp = new AvatarArmorData[length];
			for (int i = 0; i < length; ++i)
			{
				var record = new AvatarArmorData();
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

			// Set only after the loop completes, so records is replaced in one step.
			records = records_tmp;
		}
	}
}
