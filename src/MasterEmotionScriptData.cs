/*
 * Reads the emotion script master table, where each record holds a list of commands, each with a
 * command type and arguments whose types are tagged in the file. Arguments are decoded into boxed
 * objects, and the FromStack helpers cast them back to int, float or string for the code that runs
 * a command. Loading, version dispatch and lookup by id follow the same pattern as the other
 * master tables, and version 1 is the only version accepted.
 */
using UnityEngine;
using Briletro;

namespace Briletro
{
    public class EmotionScriptExecuteData
    {
        public EmotionScriptExecuteType executeType;
        /// <summary>
        /// Each element holds whatever object the reader produced for its tag, so its runtime type
        /// depends on the data and not on executeType.
        /// </summary>
        public object[] args;
    }
  ////////////////////////////////////////////////////////////////////////////////
  /// klass
  /// <summary>
  /// klass data
  /// </summary>
    public class EmotionScriptData : IdData
	{
		public EmotionScriptExecuteData[] executeDatas;

        /// <summary>
        /// An unboxing cast succeeds only when the boxed runtime type is exactly int, so the caller
        /// must pick the overload that matches what the loader stored at that index; a mismatch
        /// throws InvalidCastException, and a null argument throws NullReferenceException.
        /// </summary>
        public static void FromStack( EmotionScriptExecuteData data, out int value, int index )
        {
            value = (int)data.args[index];
        }

        public static void FromStack(EmotionScriptExecuteData data, out float value, int index)
        {
            value = (float)data.args[index];
        }

        /// <summary>
        /// Unlike the int and float overloads, a null argument comes back as null instead of
        /// throwing.
        /// </summary>
        public static void FromStack(EmotionScriptExecuteData data, out string value, int index)
        {
            value = (string)data.args[index];
        }
	}

  ////////////////////////////////////////////////////////////////////////////////
  /// klass
  /// <summary>
  /// klass data
  /// </summary>
    public class MasterEmotionScriptData
	{
		public EmotionScriptData[] records = null;

		public bool Load( UnityEngine.Object res )
		{
			var textAsset = res as TextAsset;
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
			switch(fileVer)
			{
			case 1:
				LoadForVersion1(stream, out records);
				break;

			default:
				Unload();
				return false;
			}

			return true;
		}

		public void Unload()
		{
			records = new EmotionScriptData[]{};
		}

		public EmotionScriptData GetById(int id)
		{
			return MasterHelper.BinarySearch<EmotionScriptData>(id, records);
		}

		private static void LoadForVersion1( ByteArrayInputStream stream, out EmotionScriptData[] records )
		{
			// 項目数
			int count = stream.ReadInt();

			var array = new EmotionScriptData[count];

			for (int i = 0; i < count; i++) {
				var data = new EmotionScriptData();

				// id
				data.id = stream.ReadInt();

				// executeData
				{
					// The command count and each command's argument count are read with ReadByte,
					// while the record count uses ReadInt.
					int arrayLength = stream.ReadByte();
					data.executeDatas = new EmotionScriptExecuteData[arrayLength];
					for(int j = 0; j < arrayLength; j ++)
					{
						EmotionScriptExecuteData executeData = new EmotionScriptExecuteData();
						
						// execute
						executeData.executeType = (EmotionScriptExecuteType)stream.ReadByte();
						// args
						int argsLength = stream.ReadByte();
						executeData.args = new object[argsLength];
						for(int k = 0; k < argsLength; k ++)
						{
							EmotionScriptExecuteArgType argType = (EmotionScriptExecuteArgType)stream.ReadByte();
							object arg = null;
							// Each argument is a type tag followed by its payload; a tag outside
							// these five cases stores null and reads no payload.
							switch(argType)
							{
							case EmotionScriptExecuteArgType.Byte:
								arg = stream.ReadByte();
								break;
							case EmotionScriptExecuteArgType.Short:
								arg = stream.ReadShort();
								break;
							case EmotionScriptExecuteArgType.Int:
								arg = stream.ReadInt();
								break;
							case EmotionScriptExecuteArgType.Float:
								arg = stream.ReadFloat();
								break;
							case EmotionScriptExecuteArgType.String:
								arg = stream.ReadCompressedUTF8();
								break;
							}
							executeData.args[k] = arg;
						}
						data.executeDatas[j] = executeData;
					}
				}

				array[i] = data;
			}

			records = array;
		}
	}
}
