/*
 * Decodes versioned binary quest-event master data from a Unity TextAsset into a public records
 * array, then answers lookups on it. Load unwraps the asset and passes its bytes to LoadBinary.
 * LoadBinary skips a leading checksum int, reads a version int and calls the matching static
 * LoadForVersionN reader. An unknown version, or a non-TextAsset input, leaves records as an empty
 * array and returns false. Each reader consumes the stream in statement order, so its code is the
 * byte layout of that version. Before any Load or Unload call, records is null, because the field
 * has no initializer.
 */
namespace Briletro
{
    using System;
    using UnityEngine;

    /// <summary>
    /// クエストイベントのマスターデータを管理するクラス.
    /// </summary>
    [Serializable]
    public class MasterQuestEventData
    {
        /// <summary>
        /// Only LoadBinary and Unload assign this field. After a failed load it is an empty array
        /// rather than null, so GetById and ExistQuestEventId still have an array to work on.
        /// </summary>
        public QuestEventData[] records;

        /// <summary>
        /// マスターデータをロードする.
        /// </summary>
        /// <param name="res">マスターデータ.</param>
        public bool Load(UnityEngine.Object res)
        {
            // The as-cast gives null both for a null argument and for an object that is not a
            // TextAsset, so both take the failure branch.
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
            // The checksum int is read only to move past it. Its value is discarded and plays no
            // part in loading.
            stream.ReadInt(); // Checksum
            int version = stream.ReadInt();
            // Only versions 1 to 3 are understood. Each reader gets the stream positioned just
            // after the version int.
            switch (version)
            {
                case 1: MasterQuestEventData.LoadForVersion1(stream, out this.records); break;
                case 2: MasterQuestEventData.LoadForVersion2(stream, out this.records); break;
                case 3: MasterQuestEventData.LoadForVersion3(stream, out this.records); break;
                default:
                    // Emptying records here means an unrecognised version never leaves data from
                    // an earlier load in place.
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
            this.records = new QuestEventData[0];
        }

        /// <summary>
        /// IDからクエストイベントデータを取得します.
        /// </summary>
        /// <param name="id">検索対象ID.</param>
        /// <returns>null if notfound id.</returns>
        public QuestEventData GetById(int id)
        {
            // The search itself is done by MasterHelper.BinarySearch over the whole records array.
            return MasterHelper.BinarySearch(id, this.records);
        }

        /// <summary>
        /// 指定したmapIDのクエストイベントが存在しているか.
        /// </summary>
        /// <param name="mapId"></param>
        /// <returns>指定したmapIDのクエストイベントが存在していたらtrue.</returns>
        public bool ExistQuestEventId(int mapId)
        {
            // This is a linear scan by mapId that stops at the first match, and an empty records
            // array gives false. For example, with record mapIds 3, 5, 5 and mapId 5, the loop
            // stops at index 1 and returns true.
            bool isMapExist = false;
            for (int i = 0; i < records.Length; i++)
            {
                if (records[i].mapId != mapId)
                {
                    continue;
                }

                isMapExist = true;
                break;
            }
            return isMapExist;
        }

        // Version 1-----------------------------------------------------------
        static void LoadForVersion1(ByteArrayInputStream stream, out QuestEventData[] records)
        {
            // The record count comes first. A negative count would make the array allocation throw
            // before any record is read.
            int length = stream.ReadInt();
            QuestEventData[] result = new QuestEventData[length];
            for (int i = 0; i < length; i++)
            {
                QuestEventData record = new QuestEventData();
                record.id = stream.ReadInt();
                // Bytes are cast to the enums without range checks, so an unlisted byte becomes an
                // unnamed enum value.
                record.questEventCategory = (QuestEventCategory)stream.ReadByte();
                record.questEventRank = (QuestEventRank)stream.ReadByte();
                record.questEventType = (QuestEventType)stream.ReadByte();
                record.name = stream.ReadCompressedUTF16();
                record.explanation = stream.ReadCompressedUTF16();
                record.mapId = stream.ReadInt();
                stream.ReadVector3(out record.position);
                // rotationY is read with ReadShort in every version.
                record.rotationY = stream.ReadShort();
                // Version 1 has no target, reward or time-limit fields. targetEnemyId,
                // targetCount, rewardId, comfortableCourseRewardId and limitTime keep whatever a
                // new QuestEventData starts with.
                record.intervalMstId = stream.ReadInt();
                record.dayOfWeekFlags = (QuestEventDayOfWeekFlag)stream.ReadByte();
                result[i] = record;
            }
            // The out parameter is written once, at the end. If a read throws midway, this.records
            // keeps its previous value.
            records = result;
        }

        // Version 2-----------------------------------------------------------
        static void LoadForVersion2(ByteArrayInputStream stream, out QuestEventData[] records)
        {
            int length = stream.ReadInt();
            QuestEventData[] result = new QuestEventData[length];
            for (int i = 0; i < length; i++)
            {
                QuestEventData record = new QuestEventData();
                record.id = stream.ReadInt();
                record.questEventCategory = (QuestEventCategory)stream.ReadByte();
                record.questEventRank = (QuestEventRank)stream.ReadByte();
                record.questEventType = (QuestEventType)stream.ReadByte();
                record.name = stream.ReadCompressedUTF16();
                record.explanation = stream.ReadCompressedUTF16();
                record.mapId = stream.ReadInt();
                stream.ReadVector3(out record.position);
                record.rotationY = stream.ReadShort();
                record.targetEnemyId = stream.ReadInt();
                record.targetCount = stream.ReadInt();
                record.rewardId = stream.ReadInt();
                // Version 2 has no separate slot for this id, so it mirrors rewardId.
                record.comfortableCourseRewardId = record.rewardId;
                record.limitTime = stream.ReadInt();
                record.intervalMstId = stream.ReadInt();
                record.dayOfWeekFlags = (QuestEventDayOfWeekFlag)stream.ReadByte();
                result[i] = record;
            }
            records = result;
        }

        // Version 3-----------------------------------------------------------
        static void LoadForVersion3(ByteArrayInputStream stream, out QuestEventData[] records)
        {
            int length = stream.ReadInt();
            QuestEventData[] result = new QuestEventData[length];
            for (int i = 0; i < length; i++)
            {
                QuestEventData record = new QuestEventData();
                record.id = stream.ReadInt();
                record.questEventCategory = (QuestEventCategory)stream.ReadByte();
                record.questEventRank = (QuestEventRank)stream.ReadByte();
                record.questEventType = (QuestEventType)stream.ReadByte();
                record.name = stream.ReadCompressedUTF16();
                record.explanation = stream.ReadCompressedUTF16();
                record.mapId = stream.ReadInt();
                stream.ReadVector3(out record.position);
                record.rotationY = stream.ReadShort();
                record.targetEnemyId = stream.ReadInt();
                record.targetCount = stream.ReadInt();
                record.rewardId = stream.ReadInt();
                // From version 3 this id has its own slot between rewardId and limitTime. Moving
                // this read would shift limitTime and every later field.
                record.comfortableCourseRewardId = stream.ReadInt();
                record.limitTime = stream.ReadInt();
                record.intervalMstId = stream.ReadInt();
                record.dayOfWeekFlags = (QuestEventDayOfWeekFlag)stream.ReadByte();
                result[i] = record;
            }
            records = result;
        }

    }
}
