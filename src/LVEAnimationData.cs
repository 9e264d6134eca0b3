/*
 * Parses a binary animation table from a Unity TextAsset into animation records, each with an id,
 * a loop start index and an ordered key list. Load takes the asset's bytes and hands them to
 * LoadBinary. LoadBinary checks a signature and a version, then reads a count-prefixed list of
 * records, each with its own count-prefixed keys. A failed check calls Unload, which leaves an
 * empty array. GetData then looks up a loaded record by id.
 */
using System.Linq;
using UnityEngine;

namespace Briletro
{
    public class LVEAnimationKey
    {
        public float duration;  //経過時間
        public float waitTime;	// 待機時間
        public int poseId;

        public LVEAnimationKey()
        {
        }
    }

    public class LVEAnimationData
    {
        public int id;
        /// <summary>
        /// Index into keys as read from the file; nothing here checks it against the key count.
        /// </summary>
        public int loopStartKey;
        public LVEAnimationKey[] keys;

        public LVEAnimationData()
        {
        }
    }

    public class LVEAnimationList
    {
        public const int Signature = 0x6165766C;
        public const int Version = 0x100;

        public LVEAnimationData[] animationDatas;

        public LVEAnimationList()
        {
        }

        public bool Load(Object res)
        {
            TextAsset text = res as TextAsset;

            // A missing or non-text asset clears any earlier data and reports failure instead of
            // throwing.
            if (text == null)
            {
                Unload();
                return false;
            }

            return this.LoadBinary(text.bytes);
        }

        public bool LoadBinary(byte[] data)
        {
            ByteArrayInputStream stream = new ByteArrayInputStream(data);

            // Header
            int signature = stream.ReadInt();
            if (signature != Signature)
            {
                Unload();
                return false;
            }

            int version = stream.ReadShort();
            if (version != Version)
            {
                Unload();
                return false;
            }

            stream.Skip(2); // padding

            // Count
            int count = stream.ReadInt();
            this.animationDatas = new LVEAnimationData[count];

            // Datas
            for (int i = 0; i < this.animationDatas.Length; ++i)
            {
                // Record layout in read order is id, loop start, key count, then for each key two
                // floats and a pose id; reordering these reads would misalign every later record.
                LVEAnimationData animationData = new LVEAnimationData();

                // id
                animationData.id = stream.ReadUShort();

                // loopStartKey
                animationData.loopStartKey = stream.ReadByte();

                // count
                int n = stream.ReadByte();

                animationData.keys = new LVEAnimationKey[n];

                // keys
                for (int j = 0; j < animationData.keys.Length; ++j)
                {
                    LVEAnimationKey key = new LVEAnimationKey();

                    // duration
                    key.duration = stream.ReadFloat();

                    // waitTime
                    key.waitTime = stream.ReadFloat();

                    // poseId
                    key.poseId = stream.ReadUShort();

                    animationData.keys[j] = key;
                }

                this.animationDatas[i] = animationData;
            }

            return true;
        }

        public void Unload()
        {
            this.animationDatas = new LVEAnimationData[0];
        }

        public LVEAnimationData GetData(int id)
        {
            // Linear scan that returns the first record with a matching id, so later duplicates
            // are never reached; it returns null when nothing matches, including after Unload.
            foreach (LVEAnimationData data in this.animationDatas)
            {
                if (data.id == id)
                {
                    return data;
                }
            }

            return null;
        }
    }
}
