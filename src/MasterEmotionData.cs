/*
 * Reads the emotion master table from a binary asset into an array of EmotionData and serves
 * lookups by id. Load unwraps a TextAsset and hands its bytes to LoadBinary, which skips a file
 * identifier, reads a version number and picks the matching record reader. Versions 1 and 2 differ
 * only in the trailing emotionScriptId field.
 */
using UnityEngine;
using Briletro;

namespace Briletro
{
  ////////////////////////////////////////////////////////////////////////////////
  /// klass
  /// <summary>
  /// klass data
  /// </summary>
    public class EmotionData : IdData
	{
		public string emotionName;

		public string iconFileName;

        public int animGroupId;

        public string command;

        public bool lockFlag;

        /// <summary>
        /// Filled from ReadShort in both versions and widened to int.
        /// </summary>
        public int bitNum;

        /// <summary>
        /// Only version 2 files carry this value; records read from a version 1 file keep the
        /// default 0.
        /// </summary>
        public int emotionScriptId;
	}

  ////////////////////////////////////////////////////////////////////////////////
  /// klass
  /// <summary>
  /// klass data
  /// </summary>
    public class MasterEmotionData
	{
		public EmotionData[] records = null;

		public bool Load( UnityEngine.Object res )
		{
			var textAsset = res as TextAsset;
			// A null asset, or one that is not a TextAsset, empties the table instead of keeping
			// earlier records.
			if(textAsset == null)
			{
				Unload();
				return false;
			}
			
			return LoadBinary(textAsset.bytes);
		}

		public bool LoadBinary( byte[] data )
		{
			var stream = new ByteArrayInputStream(data);

			// ファイル識別子
			stream.ReadInt();

			// ファイルバージョン
			int fileVer = stream.ReadInt();
			// The identifier read above is discarded without a check, and any version other than 1
			// or 2 replaces records with an empty array and returns false.
			switch(fileVer)
			{
			case 1:
				// records is passed as out, so the field changes only at the reader's final
				// assignment; if an exception is thrown partway, the previous array stays in
				// place.
				LoadForVersion1(stream, out records);
				break;
            case 2:
				LoadForVersion2(stream, out records);
				break;

			default:
				Unload();
				return false;
			}

			return true;
		}

		public void Unload()
		{
			records = new EmotionData[]{};
		}

		public EmotionData GetById(int id)
		{
			// Returns the result of MasterHelper.BinarySearch for id over records in file order;
			// records is null until Load, LoadBinary or Unload has run.
			return MasterHelper.BinarySearch<EmotionData>(id, records);
		}

		private static void LoadForVersion1( ByteArrayInputStream stream, out EmotionData[] records )
		{
			// 項目数
			int count = stream.ReadInt();

			var array = new EmotionData[count];

			for (int i = 0; i < count; i++) {
				var data = new EmotionData();

				// id
				data.id = stream.ReadInt();

				// emotionName
				data.emotionName = stream.ReadCompressedUTF16();

				// iconFileName
				data.iconFileName = stream.ReadCompressedUTF8();

				// animGroupId
				data.animGroupId = stream.ReadInt();

				// command
				data.command = stream.ReadCompressedUTF8();

				// lockFlag
				data.lockFlag = stream.ReadBool();

				// bitNum
				data.bitNum = stream.ReadShort();

				array[i] = data;
			}

			records = array;
		}
		/// <summary>
		/// Same field order as version 1 with emotionScriptId appended, so each record takes one
		/// more ReadInt.
		/// </summary>
		private static void LoadForVersion2( ByteArrayInputStream stream, out EmotionData[] records )
        {
            // 項目数
            int count = stream.ReadInt();

            var array = new EmotionData[count];

            for (int i = 0; i < count; i++)
            {
                var data = new EmotionData();

                // id
                data.id = stream.ReadInt();

                // emotionName
                data.emotionName = stream.ReadCompressedUTF16();

                // iconFileName
                data.iconFileName = stream.ReadCompressedUTF8();

                // animGroupId
                data.animGroupId = stream.ReadInt();

                // command
                data.command = stream.ReadCompressedUTF8();

                // lockFlag
                data.lockFlag = stream.ReadBool();

                // bitNum
                data.bitNum = stream.ReadShort();

                // emotionScriptId
                data.emotionScriptId = stream.ReadInt();

                array[i] = data;
            }

            records = array;
        }
	}
}
