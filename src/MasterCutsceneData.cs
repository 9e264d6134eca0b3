/*
 * Loads cutscene master records from a binary asset in one of three formats and looks them up by
 * id. LoadBinary skips a header int, reads the version and picks the matching reader. An unknown
 * version, or a resource that is not a TextAsset passed to Load, leaves records as an empty array
 * and returns false. Each newer format inserts one more field into the same record layout, and
 * fields that an older format lacks stay at their defaults.
 */
using System;
using UnityEngine;

namespace Briletro
{
	public class CutsceneData : IdData
	{
		public CutsceneCategory category;

		public int categoryID;

		/// <summary>
		/// Stays 0 for records read in the version 1 format.
		/// </summary>
		public int globalFlag;

		/// <summary>
		/// Only version 3 records set this field. Otherwise it keeps the enum's zero value.
		/// </summary>
		public CutsceneFlag flags;

		public string scriptName;

		public string titleName;

		public string description;

		public CutsceneData()
		{
		}
	}

	public class MasterCutsceneData
	{
		public CutsceneData[] records;

		public MasterCutsceneData()
		{
		}

		public bool Load(UnityEngine.Object res)
		{
			TextAsset textAsset = res as TextAsset;
			if (textAsset == null)
			{
				this.Unload();
				return false;
			}
			return this.LoadBinary(textAsset.bytes);
		}

		public bool LoadBinary(byte[] data)
		{
			ByteArrayInputStream byteArrayInputStream = new ByteArrayInputStream(data);
			byteArrayInputStream.ReadInt();
			int num = byteArrayInputStream.ReadInt();
			int num2 = num;
			if (num2 != 1)
			{
				if (num2 != 2)
				{
					if (num2 != 3)
					{
						this.Unload();
						return false;
					}
					MasterCutsceneData.LoadForVersion3(byteArrayInputStream, out this.records);
				}
				else
				{
					MasterCutsceneData.LoadForVersion2(byteArrayInputStream, out this.records);
				}
			}
			else
			{
				MasterCutsceneData.LoadForVersion1(byteArrayInputStream, out this.records);
			}
			return true;
		}

		public void Unload()
		{
			this.records = new CutsceneData[0];
		}

		public CutsceneData GetById(int id)
		{
			return MasterHelper.BinarySearch<CutsceneData>(id, this.records);
		}

		/// <summary>
		/// Version 1 layout for each record: the id, a category byte, the category id, the script
		/// name in compressed UTF-8, then the title and description in compressed UTF-16.
		/// </summary>
		private static void LoadForVersion1(ByteArrayInputStream stream, out CutsceneData[] records)
		{
			int num = stream.ReadInt();
			CutsceneData[] array = new CutsceneData[num];
			for (int i = 0; i < num; i++)
			{
				CutsceneData cutsceneData = new CutsceneData();
				cutsceneData.id = stream.ReadInt();
				cutsceneData.category = (CutsceneCategory)stream.ReadByte();
				cutsceneData.categoryID = stream.ReadInt();
				cutsceneData.scriptName = stream.ReadCompressedUTF8();
				cutsceneData.titleName = stream.ReadCompressedUTF16();
				cutsceneData.description = stream.ReadCompressedUTF16();
				array[i] = cutsceneData;
			}
			records = array;
		}

		/// <summary>
		/// Same as version 1, with a 16-bit global flag inserted after the category id. The flag is
		/// stored in the int field.
		/// </summary>
		private static void LoadForVersion2(ByteArrayInputStream stream, out CutsceneData[] records)
		{
			int num = stream.ReadInt();
			CutsceneData[] array = new CutsceneData[num];
			for (int i = 0; i < num; i++)
			{
				CutsceneData cutsceneData = new CutsceneData();
				cutsceneData.id = stream.ReadInt();
				cutsceneData.category = (CutsceneCategory)stream.ReadByte();
				cutsceneData.categoryID = stream.ReadInt();
				cutsceneData.globalFlag = stream.ReadShort();
				cutsceneData.scriptName = stream.ReadCompressedUTF8();
				cutsceneData.titleName = stream.ReadCompressedUTF16();
				cutsceneData.description = stream.ReadCompressedUTF16();
				array[i] = cutsceneData;
			}
			records = array;
		}

		/// <summary>
		/// Same as version 2, with a flag byte inserted after the global flag. Reading it at any
		/// other point would shift the script name and every later field.
		/// </summary>
		private static void LoadForVersion3(ByteArrayInputStream stream, out CutsceneData[] records)
		{
			int num = stream.ReadInt();
			CutsceneData[] array = new CutsceneData[num];
			for (int i = 0; i < num; i++)
			{
				CutsceneData cutsceneData = new CutsceneData();
				cutsceneData.id = stream.ReadInt();
				cutsceneData.category = (CutsceneCategory)stream.ReadByte();
				cutsceneData.categoryID = stream.ReadInt();
				cutsceneData.globalFlag = stream.ReadShort();
				cutsceneData.flags = (CutsceneFlag)stream.ReadByte();
				cutsceneData.scriptName = stream.ReadCompressedUTF8();
				cutsceneData.titleName = stream.ReadCompressedUTF16();
				cutsceneData.description = stream.ReadCompressedUTF16();
				array[i] = cutsceneData;
			}
			records = array;
		}
	}
}
