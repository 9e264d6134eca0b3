/*
 * Parses a binary emotion table from a Unity TextAsset into emotion records, each with an id and a
 * list of lottery entries. Load pulls the bytes from the asset and passes them to LoadBinary. If
 * the signature or version differs from the constants, LoadBinary calls Unload to leave an empty
 * array and returns false. Accepted data is read as a record count followed by records, each
 * carrying its own entry count. GetData finds a record by id.
 */
using System.Linq;
using UnityEngine;

namespace Briletro
{
    public class LVEEmotionLotteryData
    {
        public int animationId;
        public int persistentRatio;
        public int occurrenceRatio;
        public int emotionApproximation;
        /// <summary>
        /// Flag bits are cast straight from one stored value, so bits the enum does not name are
        /// kept as they are.
        /// </summary>
        public LVEEmotionLotteryFlag flags;
        public int facialId;

        public LVEEmotionLotteryData()
        {
        }
    }

    public class LVEEmotionData
    {
        public int id;
        public LVEEmotionLotteryData[] lotteryDatas;

        public LVEEmotionData()
        {
        }
    }

    public class LVEEmotionList
    {
        public const int Signature = 0x6565766C;
        public const int Version = 0x100;

        public LVEEmotionData[] emotionDatas;

        public LVEEmotionList()
        {
        }

        public bool Load(Object res)
        {
            TextAsset text = res as TextAsset;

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
            // Both header checks must pass before the count is read; on a mismatch nothing from a
            // previous load survives.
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
            this.emotionDatas = new LVEEmotionData[count];

            // Datas
            for (int i = 0; i < this.emotionDatas.Length; ++i)
            {
                LVEEmotionData emotionData = new LVEEmotionData();

                // id
                emotionData.id = stream.ReadUShort();

                // count
                int n = stream.ReadByte();

                emotionData.lotteryDatas = new LVEEmotionLotteryData[n];

                // lotteryDatas
                for (int j = 0; j < emotionData.lotteryDatas.Length; ++j)
                {
                    // Entry layout in read order is animation id, persistent ratio, occurrence
                    // ratio, emotion approximation, flags, facial id. Only emotionApproximation is
                    // read with ReadSByte; the others use ReadByte or ReadUShort. Changing the
                    // order or width of any read shifts every later field.
                    LVEEmotionLotteryData lotteryData = new LVEEmotionLotteryData();

                    // animationId
                    lotteryData.animationId = stream.ReadUShort();

                    // persistentRatio
                    lotteryData.persistentRatio = stream.ReadByte();

                    // occurrenceRatio
                    lotteryData.occurrenceRatio = stream.ReadByte();

                    // emotionApproximation
                    lotteryData.emotionApproximation = stream.ReadSByte();

                    // flags
                    lotteryData.flags = (LVEEmotionLotteryFlag)stream.ReadByte();

                    // facialId
                    lotteryData.facialId = stream.ReadUShort();

                    emotionData.lotteryDatas[j] = lotteryData;
                }

                this.emotionDatas[i] = emotionData;
            }

            return true;
        }

        public void Unload()
        {
            this.emotionDatas = new LVEEmotionData[0];
        }

        public LVEEmotionData GetData(int id)
        {
            // Returns the first record whose id matches, or null if none does; duplicates after
            // the first are never returned.
            foreach (LVEEmotionData data in this.emotionDatas)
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
