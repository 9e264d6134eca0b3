/*
 * Loads a word list from a binary asset laid out as a signature, a version, a word count, and then
 * that many compressed UTF-8 strings. A non-text asset or a failed signature or version check
 * empties the list and returns false.
 */
#define UNITY

namespace Briletro
{

    public class OkWordList
    {
        public const int Signature = 27503; // 'o', 'k'
        public const int Version = 1;

        public string[] wordList;

        public OkWordList()
        {
        }

        public bool Load(UnityEngine.Object res)
        {
            var textAsset = res as UnityEngine.TextAsset;
            if (textAsset == null)
            {
                Unload();
                return false;
            }
            return LoadBinary(textAsset.bytes);
        }

        public bool LoadBinary(byte[] data)
        {

            var stream = new ByteArrayInputStream(data);

            var headerLength = stream.ReadInt();
            if (headerLength != Signature)
            {
                Unload();
                return false;
            }

            var version = stream.ReadInt();
            if (version != Version)
            {
                Unload();
                return false;
            }

            var wordCount = stream.ReadInt();


            wordList = new string[wordCount];
            for (var i = 0; i < wordList.Length; i++) {
                wordList[i] = stream.ReadCompressedUTF8();
            }

            return true;
        }

        public void Unload()
        {
            // An empty array rather than null, so wordList.Length is 0 after a failed load; before
            // the first load the field is still null.
            wordList = new string[0];
        }

    }

}
