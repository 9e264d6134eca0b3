/*
 * Loads ranking category master data into a public records array. Loading follows the common
 * pattern of the other master loaders: the checksum int is skipped and the version int selects a
 * reader. Versions 1 and 2 are accepted, and both readers decode the same layout: id, category
 * name, category id and menu type. There is no lookup method, so callers read records directly.
 */
namespace Briletro
{
    using System;
    using UnityEngine;

    /// <summary>
    /// ランキングマスターデータ.
    /// </summary>
    [Serializable]
    public class RankingData : IdData
    {
        /// <summary>
        /// ランキング部分名.
        /// </summary>
        public string categoryName;

        /// <summary>
        /// ランキング種別.
        /// </summary>
        public int categoryId;

        /// <summary>
        /// sys_menu.mslのMenuType.
        /// </summary>
        public int menuType;
    }

    /// <summary>
    /// ランキングマスターデータを管理するクラス.
    /// </summary>
    [Serializable]
    public class MasterRankingData
    {
        /// <summary>
        /// Not null after any Load, LoadBinary or Unload call, and empty when the asset or version
        /// is rejected.
        /// </summary>
        public RankingData[] records;

        /// <summary>
        /// マスターデータをロードする.
        /// </summary>
        public bool Load(UnityEngine.Object res)
        {
            TextAsset asset = res as TextAsset;
            if (asset == null)
            {
                this.Unload();
                return false;
            }

            return this.LoadBinary(asset.bytes);
        }

        /// <summary>
        /// マスターデータ（バイナリ）をロードする.
        /// </summary>
        /// <param name="data">バイナリ.</param>
        /// <returns>true if loaded enabled version binary.</returns>
        public bool LoadBinary(byte[] data)
        {
            ByteArrayInputStream stream = new ByteArrayInputStream(data);
            // The checksum is skipped without use.
            stream.ReadInt(); // Checksum
            int version = stream.ReadInt();
            // Both accepted versions lead to identical reads, so a version 2 file decodes exactly
            // like a version 1 file.
            switch (version)
            {
                case 1: MasterRankingData.LoadForVersion1(stream, out this.records); break;
                case 2: MasterRankingData.LoadForVersion2(stream, out this.records); break;
                default:
                    this.Unload();
                    return false;
            }

            return true;
        }

        /// <summary>
        /// マスターデータをアンロードする.
        /// </summary>
        public void Unload()
        {
            this.records = new RankingData[0];
        }

        // Version 1-----------------------------------------------------------
        static void LoadForVersion1(ByteArrayInputStream stream, out RankingData[] records)
        {
            int length = stream.ReadInt();
            RankingData[] result = new RankingData[length];
            for (int i = 0; i < length; i++)
            {
                RankingData record = new RankingData();
                record.id = stream.ReadInt();
                // The name is read with ReadCompressedUTF16, between the id and the category id.
                record.categoryName = stream.ReadCompressedUTF16();
                record.categoryId = stream.ReadInt();
                record.menuType = stream.ReadInt();
                result[i] = record;
            }
            records = result;
        }

        // Version 2-----------------------------------------------------------
        static void LoadForVersion2(ByteArrayInputStream stream, out RankingData[] records)
        {
            // The field order is the same as version 1. Changing only one reader would make the
            // two versions decode differently.
            int length = stream.ReadInt();
            RankingData[] result = new RankingData[length];
            for (int i = 0; i < length; i++)
            {
                RankingData record = new RankingData();
                record.id = stream.ReadInt();
                record.categoryName = stream.ReadCompressedUTF16();
                record.categoryId = stream.ReadInt();
                record.menuType = stream.ReadInt();
                result[i] = record;
            }
            records = result;
        }

    }
}
