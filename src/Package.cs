/*
 * Holds a packed archive in memory and hands out streams to named entries. LoadBinary checks a
 * signature int and a short version and keeps the buffer only if both match; GetData then walks
 * the entry table linearly on each call and returns a fresh stream positioned at the matching
 * entry's data, or null.
 */
#define UNITY

namespace Briletro
{

    public class Package
    {
        public const int Signature = 0x206b6370; // ' kcp' little endian
        public const int Version = 0x00000100;
        byte[] _buffer;

        public Package()
        {
        }

        public bool Load(UnityEngine.Object res)
        {
            var textAsset = res as UnityEngine.TextAsset;
            if (textAsset == null)
            {
                return false;
            }
            return LoadBinary(textAsset.bytes);
        }

        public bool LoadBinary(byte[] data)
        {
            var stream = new ByteArrayInputStream(data);

            var signature = stream.ReadInt();
            if (signature != Package.Signature)
            {
                return false;
            }

            var version = stream.ReadShort();
            if (version != Package.Version)
            {
                return false;
            }

            // The buffer is stored only after both checks pass, so a failed load leaves any
            // earlier archive in place.
            this._buffer = data;

            return true;
        }

        public ByteArrayInputStream GetData(string filename)
        {
            var stream = new ByteArrayInputStream(this._buffer);
            stream.Skip(8);
            var fileCount = stream.ReadInt();
            for (var i = 0; i < fileCount; i++)
            {
                var start = stream.ReadInt();
                var next = stream.ReadInt();
                var total = stream.ReadInt();

                // The name takes bytes start through next - 2, leaving one byte before the data at
                // next; e.g. start 40 and next 46 give len 5, bytes 40 to 44.
                var len = next - start - 1;

                bool match = true;
                if (len != filename.Length)
                {
                    match = false;
                }
                else
                {
                    for (var j = 0; j < len; j++)
                    {
                        // Each char is compared with one byte, so a name matches only when every
                        // character's code equals its stored byte.
                        if (filename[j] != this._buffer[start + j])
                        {
                            match = false;
                            break;
                        }
                    }
                }

                if (match)
                {
                    stream.Seek(next, ByteArrayStreamSeek.Begin);
                    return stream;
                }
            }
            return null;
        }
    }

}
