/*
 * Reads a binary pose table that maps ids to animation pose names. The data is an int signature, a
 * short version, two padding bytes and an int count, then an unsigned short id and a compressed
 * UTF-8 name for each entry. A wrong signature or version leaves an empty table, so lookups return
 * null.
 */
using System;
using UnityEngine;

namespace Briletro
{
	public class LVEPoseData
	{
		public int id;
		public string poseName;
	}

	public class LVEPoseList
	{
		public const int Signature = 1885697644;
		public const int Version = 0x0100;

		public LVEPoseData[] poseDatas;

		public LVEPoseList()
		{
		}

		public bool Load(UnityEngine.Object res)
		{
			TextAsset asset = res as TextAsset;
			if (asset == null)
			{
				Unload();
				return false;
			}
			return LoadBinary(asset.bytes);
		}

		public bool LoadBinary(byte[] data)
		{
			ByteArrayInputStream stream = new ByteArrayInputStream(data);

			int signature = stream.ReadInt();
			if (signature != LVEPoseList.Signature)
			{
				Unload();
				return false;
			}

			int version = stream.ReadShort();
			if (version != LVEPoseList.Version)
			{
				Unload();
				return false;
			}

			stream.Skip(2);		// アラインメント

			int allSize = stream.ReadInt();

			// The count read from the data sets the array size directly.
			poseDatas = new LVEPoseData[allSize];
			for (int i = 0; i < poseDatas.Length; ++i)
			{
				LVEPoseData poseData = new LVEPoseData();
				poseData.id = stream.ReadUShort();
				poseData.poseName = stream.ReadCompressedUTF8();
				poseDatas[i] = poseData;
			}
			return true;
		}

		public void Unload()
		{
			poseDatas = new LVEPoseData[0];
		}

		/// <summary>
		/// Linear search; with duplicate ids the first entry wins.
		/// </summary>
		public LVEPoseData GetData(int id)
		{
			foreach (LVEPoseData poseData in poseDatas)
			{
				if (poseData.id == id)
				{
					return poseData;
				}
			}
			return null;
		}
	}
}
