/*
 * Loads login bonus card layouts from a binary TextAsset and looks them up by id. LoadBinary skips
 * a leading int, reads the format version and calls the version 1 or version 2 reader; any other
 * version empties records and returns false. Version 2 rows extend the version 1 layout with five
 * trailing shorts. A version 1 load therefore leaves columns, max, nextCard, prevCard and yobi at
 * the initial values set in LoginBonusCardData.
 */
using System;
using UnityEngine;

namespace Briletro
{
	public class MasterLoginBonusCardData
	{
		public LoginBonusCardData[] records;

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
			// Example: if the second int is 2, LoadForVersion2 runs; if it is 3, the default
			// branch leaves records empty and returns false.
			switch (num)
			{
			case 1:
				MasterLoginBonusCardData.LoadForVersion1(byteArrayInputStream, out this.records);
				break;
			case 2:
				MasterLoginBonusCardData.LoadForVersion2(byteArrayInputStream, out this.records);
				break;
			default:
				this.Unload();
				return false;
			}
			return true;
		}

		public void Unload()
		{
			// An empty array rather than null, so later enumeration or lookups work on zero
			// records.
			this.records = new LoginBonusCardData[0];
		}

		public LoginBonusCardData GetById(int id)
		{
			// Returns whatever MasterHelper.BinarySearch gives for this id over records in file
			// order.
			return MasterHelper.BinarySearch<LoginBonusCardData>(id, this.records);
		}

		/// <summary>
		/// Per row: int id, a compressed UTF-8 file name, then thirteen shorts. The first eight
		/// match version 1, and the last five are the card settings.
		/// </summary>
		private static void LoadForVersion2(ByteArrayInputStream stream, out LoginBonusCardData[] records)
		{
			// An int record count; a count of 0 gives an empty array and a successful load.
			int num = stream.ReadInt();
			LoginBonusCardData[] array = new LoginBonusCardData[num];
			for (int i = 0; i < num; i++)
			{
				LoginBonusCardData loginBonusCardData = new LoginBonusCardData();
				loginBonusCardData.id = stream.ReadInt();
				loginBonusCardData.FileName = stream.ReadCompressedUTF8();
				loginBonusCardData.image_baseX = stream.ReadShort();
				loginBonusCardData.image_baseY = stream.ReadShort();
				loginBonusCardData.iamge_Width = stream.ReadShort();
				loginBonusCardData.image_Height = stream.ReadShort();
				loginBonusCardData.screen_baseX = stream.ReadShort();
				loginBonusCardData.screen_baseY = stream.ReadShort();
				loginBonusCardData.screen_moveX = stream.ReadShort();
				loginBonusCardData.screen_moveY = stream.ReadShort();
				// These reads replace the initial values, so a stored 0 overwrites the default
				// columns value of 5.
				loginBonusCardData.columns = stream.ReadShort();
				loginBonusCardData.max = stream.ReadShort();
				loginBonusCardData.nextCard = stream.ReadShort();
				loginBonusCardData.prevCard = stream.ReadShort();
				loginBonusCardData.yobi = stream.ReadShort();
				array[i] = loginBonusCardData;
			}
			records = array;
		}

		/// <summary>
		/// Same row layout as version 2 minus the final five shorts; reading them here would shift
		/// every later row.
		/// </summary>
		private static void LoadForVersion1(ByteArrayInputStream stream, out LoginBonusCardData[] records)
		{
			int num = stream.ReadInt();
			LoginBonusCardData[] array = new LoginBonusCardData[num];
			for (int i = 0; i < num; i++)
			{
				LoginBonusCardData loginBonusCardData = new LoginBonusCardData();
				loginBonusCardData.id = stream.ReadInt();
				loginBonusCardData.FileName = stream.ReadCompressedUTF8();
				loginBonusCardData.image_baseX = stream.ReadShort();
				loginBonusCardData.image_baseY = stream.ReadShort();
				loginBonusCardData.iamge_Width = stream.ReadShort();
				loginBonusCardData.image_Height = stream.ReadShort();
				loginBonusCardData.screen_baseX = stream.ReadShort();
				loginBonusCardData.screen_baseY = stream.ReadShort();
				loginBonusCardData.screen_moveX = stream.ReadShort();
				loginBonusCardData.screen_moveY = stream.ReadShort();
				array[i] = loginBonusCardData;
			}
			records = array;
		}
	}
}
