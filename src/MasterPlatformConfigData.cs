/*
 * Reads a versioned binary table of id and string pairs and offers typed lookups over it.
 * LoadBinary skips the key hash and accepts only version 1. The TryGet methods find a record with
 * GetById and convert its string; when the id is absent they return false and leave the ref value
 * untouched, so a caller can pass in a default.
 */
using UnityEngine;

namespace Briletro
{
	public class PlatformConfigData : IdData
	{
		public string data;
			
	}

    public class MasterPlatformConfigData
    {
        public PlatformConfigData[] records;

        public bool Load(UnityEngine.Object res)
        {
            var textAsset = res as TextAsset;
            if (textAsset == null) { Unload(); return false; } 
             return LoadBinary(textAsset.bytes);
        }

        public bool LoadBinary(byte[] data)
        {
            var stream = new ByteArrayInputStream(data);
                
            // header
            stream.ReadInt(); // key hash
            var version = stream.ReadInt();

            switch (version)
            {
                case 1: LoadForVersion1(stream, out this.records); break;
                default: Unload(); return false;
            }
            
            return true;
        }
        
        public void Unload()
        {
            this.records = new PlatformConfigData[0];
        }

        public PlatformConfigData GetById(int id)
        {
            return MasterHelper.BinarySearch<PlatformConfigData>(id, this.records);
        }

        public bool TryGetBool(int id, ref bool value)
        {
            var config = GetById(id);
            if (config != null)
            {
                // Only the exact, case-sensitive text TRUE gives true; any other text, including
                // true, gives false while the method still reports success.
                value = config.data == "TRUE";
                return true;
            }
            return false;
        }

        public bool TryGetInt(int id, ref int value)
        {
            var config = GetById(id);
            if (config != null)
            {
                // On text that is not an integer, such as 12a, int.TryParse sets value to 0 and
                // returns false, so the caller's default is replaced in that case.
                return int.TryParse(config.data, out value);
            }
            return false;
        }

        public bool TryGetString(int id, ref string value)
        {
            var config = GetById(id);
            if (config != null)
            {
                value = config.data;
                return true;
            }
            return false;
        }

        static void LoadForVersion1(ByteArrayInputStream stream, out PlatformConfigData[] records)
        {
            // PlatformConfigData
            var num = stream.ReadInt();
            var dst = new PlatformConfigData[num];
            for (var data_idx = 0; data_idx < num; data_idx++)
            {
                var data = new PlatformConfigData();
                data.id = stream.ReadInt();
                data.data = stream.ReadCompressedUTF8();
                dst[data_idx] = data;
            }

            records = dst;
        }
    }
}
