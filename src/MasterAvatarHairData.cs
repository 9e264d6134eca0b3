/*
 * Defines the hair record, with path and feature helpers, and a loader for its versioned binary
 * table of hair records. LoadBinary skips the first header int and reads version 1 or 2; for any
 * other version it empties records and returns false. Version 2 only adds the utility texture name
 * between the texture and physics bone names.
 */
using UnityEngine;
using System;

namespace Briletro
{
	public class AvatarHairData : IdData
	{
		public string modelName;
		public string textureName;
		public string utilityTextureName;
		public string physicsBoneName;
		public int colorBit;

		public AvatarHairData()
		{
		}

		public void GetFullPath(GenderType gender, out string modelPath, out string texturePath)
		{
			modelPath = "models/pc/" + this.modelName;
			texturePath = "models/pc/" + this.textureName;
		}

		public void GetUtilityTexturePath(out string path)
		{
			path = "models/pc/" + this.utilityTextureName;
		}

		public void GetPhysicsBonePath(GenderType gender, out string path)
		{
			// Physics bone data gets a .bin suffix; model and texture names are used as stored.
			path = "models/pc/" + this.physicsBoneName + ".bin";
		}

		public bool HasUtilityTexture()
		{
			// Version 1 records always give false because their utility name is set to empty.
			return this.utilityTextureName.Length > 0;
		}

		public bool IsPhysicsBoneEnabled()
		{
			return this.physicsBoneName.Length > 0;
		}
	}

	public class MasterAvatarHairData
	{
		/// <summary>
		/// Null until the first load attempt; a failed attempt leaves an empty array.
		/// </summary>
		public AvatarHairData[] records;

		public MasterAvatarHairData()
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
			this.records = new AvatarHairData[0];
		}

		public AvatarHairData GetById(int id)
		{
			// Binary search over file order; the readers never sort.
			return MasterHelper.BinarySearch(id, this.records);
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out AvatarHairData[] records)
		{
			var length = stream.ReadInt();
			var records_tmp = new AvatarHairData[length];
			for (int i = 0; i < length; ++i)
			{
				var record = new AvatarHairData();
				record.id = stream.ReadInt();
				record.modelName = stream.ReadCompressedUTF8();
				record.textureName = stream.ReadCompressedUTF8();
				record.utilityTextureName = string.Empty;
				record.physicsBoneName = stream.ReadCompressedUTF8();
				// The color byte is the last field; hair records have no flags or sub color ids.
				record.colorBit = stream.ReadByte();
				records_tmp[i] = record;
			}

			records = records_tmp;
		}

		private static void LoadForVersion2(ByteArrayInputStream stream, out AvatarHairData[] records)
		{
			var length = stream.ReadInt();
			var records_tmp = new AvatarHairData[length];
			for (int i = 0; i < length; ++i)
			{
				var record = new AvatarHairData();
				record.id = stream.ReadInt();
				record.modelName = stream.ReadCompressedUTF8();
				record.textureName = stream.ReadCompressedUTF8();
				record.utilityTextureName = stream.ReadCompressedUTF8();
				record.physicsBoneName = stream.ReadCompressedUTF8();
				record.colorBit = stream.ReadByte();
				records_tmp[i] = record;
			}

			records = records_tmp;
		}
	}
}
