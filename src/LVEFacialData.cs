/*
 * Parses a binary facial-expression table from a Unity TextAsset. LoadBinary checks the signature
 * and version, then reads a shared morph-name count and the facial records. The morph names come
 * last, after every record in the data. Each record pairs morph indices with weights and carries
 * four lip-sync weights. LVEFacialData reports from its flags whether eye blinking is on, and
 * GetData looks a record up by id.
 */
using UnityEngine;

namespace Briletro
{
    public class LVEFacialData
    {
        public int id;
        public LVEFacialFlag flags;
        /// <summary>
        /// Parallel to morphWeights: entry j of both comes from the same stored pair, and both
        /// arrays share one length.
        /// </summary>
        public int[] morphIds;
        public int[] morphWeights;
        public int[] lipsyncWeights;	// リップシンクモーフの重み ( 通常じゃない口の動きをするモデル用 )

        public LVEFacialData()
        {
        }

        /// <summary>
        /// True when the EyeBlinkEnabled bit is set in flags, whatever the other bits hold.
        /// </summary>
        public bool IsEyeBlinkEnabled()
        {
            return ((this.flags & LVEFacialFlag.EyeBlinkEnabled) != 0);
        }
    }

    public class LVEFacialList
    {
        public const int Signature = 0x6665766C;
        public const int Version = 0x100;


        public string[] morphNames;
        public LVEFacialData[] facialDatas;

        // コンストラクタ
        public LVEFacialList()
        {
        }

        // ロード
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

        // ロード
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

            int morphTotalCount = stream.ReadByte(); // モーフの総数

            stream.ReadByte(); //padding

            // Count
            int count = stream.ReadInt();
            this.morphNames = new string[morphTotalCount];
            this.facialDatas = new LVEFacialData[count];

            // Datas
            for (int i = 0; i < this.facialDatas.Length; ++i)
            {
                LVEFacialData facialData = new LVEFacialData();

                // id
                facialData.id = stream.ReadUShort();

                // flags
                facialData.flags = (LVEFacialFlag)stream.ReadByte();

                // モーフ数
                int morphCount = stream.ReadByte();

                facialData.morphIds = new int[morphCount];
                facialData.morphWeights = new int[morphCount];

                // モーフIDとモーフの重み    
                for (int j = 0; j < facialData.morphIds.Length; ++j)
                {
                    // Each morph is stored as an interleaved id and weight pair, not as two
                    // separate runs.
                    facialData.morphIds[j] = stream.ReadByte();
                    facialData.morphWeights[j] = stream.ReadByte();
                }

                // リップシンクの重み
                facialData.lipsyncWeights = new int[4];
                // Four lip-sync weights follow every record, whatever its morph count.
                for (int j = 0; j < facialData.lipsyncWeights.Length; ++j)
                {
                    facialData.lipsyncWeights[j] = stream.ReadByte();
                }

                this.facialDatas[i] = facialData;
            }

            // Morph names come after the last facial record, so they can only be reached once
            // every record has been read; a mis-sized record also corrupts the names.
            for (int i = 0; i < this.morphNames.Length; ++i)
            {
                this.morphNames[i] = stream.ReadCompressedUTF8();
            }

            return true;
        }

        // アンロード
        public void Unload()
        {
            this.facialDatas = new LVEFacialData[0];
        }

        // データの取得
        public LVEFacialData GetData(int id)
        {
            // The first matching id wins; returns null when none matches.
            foreach (LVEFacialData data in this.facialDatas)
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
