/*
 * Defines the face record, with helpers for model, texture, utility texture and facial data paths
 * and for eye blink, and a loader for its versioned binary table. LoadBinary skips the first
 * header int and dispatches versions 1 to 3; any other version empties records and returns false.
 * Version 2 adds a flags byte and version 3 adds the utility texture name. Older layouts fall back
 * to an empty name and zero flags.
 */
using UnityEngine;
using System;

namespace Briletro
{
	public class AvatarFaceData : IdData
	{
		public string modelName;
		public string textureName;
		public string utilityTextureName;
		public string facialName;
		public AvatarFaceFlag flags;

		public AvatarFaceData()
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

		/// <summary>
		/// The facial data path gets a .bin suffix after the models/pc/ prefix.
		/// </summary>
		public void GetFacialPath(GenderType gender, out string path)
		{
			path = "models/pc/" + this.facialName + ".bin";
		}

		public bool HasUtilityTexture()
		{
			return this.utilityTextureName.Length > 0;
		}

		public bool IsFacialEnabled()
		{
			// False for an empty facial name.
			return this.facialName.Length > 0;
		}

		public bool IsEyeBlinkEnabled()
		{
			// Blinking is on unless the EyeBlinkDisabled bit is set, so version 1 records, whose
			// flags stay at zero, always blink.
			return (this.flags & AvatarFaceFlag.EyeBlinkDisabled) == 0;
		}
	}

	public class MasterAvatarFaceData
	{
		public AvatarFaceData[] records;

		public MasterAvatarFaceData()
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

			default:
				this.Unload();
				return false;
			}
			return true;
		}

		public void Unload()
		{
			this.records = new AvatarFaceData[0];
		}

		public AvatarFaceData GetById(int id)
		{
			return MasterHelper.BinarySearch(id, this.records);
		}

		/// <summary>
		/// Version 1 reads no flags byte, leaving flags at its default of zero.
		/// </summary>
		private static void LoadForVersion1(ByteArrayInputStream stream, out AvatarFaceData[] records)
		{
			var length = stream.ReadInt();
			var records_tmp = new AvatarFaceData[length];
			for (int i = 0; i < length; ++i)
			{
				var record = new AvatarFaceData();
				record.id = stream.ReadInt();
				record.modelName = stream.ReadCompressedUTF8();
				record.textureName = stream.ReadCompressedUTF8();
				// The empty name makes HasUtilityTexture return false.
				record.utilityTextureName = string.Empty;
				record.facialName = stream.ReadCompressedUTF8();
				records_tmp[i] = record;
			}

			records = records_tmp;
		}

		private static void LoadForVersion2(ByteArrayInputStream stream, out AvatarFaceData[] records)
		{
			var length = stream.ReadInt();
			var records_tmp = new AvatarFaceData[length];
			for (int i = 0; i < length; ++i)
			{
				var record = new AvatarFaceData();
				record.id = stream.ReadInt();
				record.modelName = stream.ReadCompressedUTF8();
				record.textureName = stream.ReadCompressedUTF8();
				record.utilityTextureName = string.Empty;
				record.facialName = stream.ReadCompressedUTF8();
				// The flags byte is the last field of each version 2 record.
				record.flags = (AvatarFaceFlag)stream.ReadByte();
				records_tmp[i] = record;
			}

			records = records_tmp;
		}

		private static void LoadForVersion3(ByteArrayInputStream stream, out AvatarFaceData[] records)
		{
			var length = stream.ReadInt();
			var records_tmp = new AvatarFaceData[length];
			for (int i = 0; i < length; ++i)
			{
				var record = new AvatarFaceData();
				record.id = stream.ReadInt();
				record.modelName = stream.ReadCompressedUTF8();
				record.textureName = stream.ReadCompressedUTF8();
				// Version 3 reads the utility texture name between the texture and facial names.
				record.utilityTextureName = stream.ReadCompressedUTF8();
				record.facialName = stream.ReadCompressedUTF8();
				record.flags = (AvatarFaceFlag)stream.ReadByte();
				records_tmp[i] = record;
			}

			records = records_tmp;
		}
	}
}
