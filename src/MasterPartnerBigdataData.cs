/*
 * Reads a versioned binary table of records, each with an id, a group id and up to four question
 * and answer pairs, and groups the record ids by group id while reading. Load passes a TextAsset's
 * bytes to LoadBinary, which skips a key hash, reads the version and runs the matching layout
 * reader; an unknown version empties the records instead. GetRandomIds walks the groups from a
 * random start, so it needs groupIds and the group map from a successful load.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Briletro
{
    public class MasterPartnerBigdataData
    {        
        /// <summary>
        /// Caps both how many groups GetRandomIds visits and how many ids it may return in total.
        /// </summary>
        const int RandomGroupIdNum = 10;

        public PartnerBigdataData[] records;

        /// <summary>
        /// Group id to record ids, kept in the order the records appear in the data; built during
        /// loading and read by GetRandomIds.
        /// </summary>
        Dictionary<int, List<int>> recordsByGroupId = new Dictionary<int, List<int>>();
        /// <summary>
        /// The distinct group ids, copied from the map's keys in its enumeration order;
        /// GetRandomIds treats this array as a ring.
        /// </summary>
        ushort[] groupIds;

        public bool Load(UnityEngine.Object res)
        {
            var textAsset = res as TextAsset;
            if (textAsset == null) { Unload(); return false; } 
             return LoadBinary(textAsset.bytes);
        }

        public bool LoadBinary(byte[] data)
        {
            // Cleared first because the reader adds to any lists already present, so a second load
            // would otherwise append ids to groups from the first.
            recordsByGroupId.Clear();

            var stream = new ByteArrayInputStream(data);
                
            // header
            stream.ReadInt(); // key hash
            var version = stream.ReadInt();

            switch (version)
            {
                case 1: LoadForVersion1(stream, out this.records, out this.groupIds, this.recordsByGroupId); break;
                default: Unload(); return false;
            }
            
            return true;
        }

        public void Unload()
        {
            recordsByGroupId.Clear();
            this.records = new PartnerBigdataData[0];
        }

        static void LoadForVersion1(ByteArrayInputStream stream, out PartnerBigdataData[] records, out ushort[] groupIds, Dictionary<int, List<int>> recordsByGroupId)
        {
            // PartnerBigdataData
            var num = stream.ReadInt();
            var dst = new PartnerBigdataData[num];
            for (var data_idx = 0; data_idx < num; data_idx++)
            {
                var data = new PartnerBigdataData();
                data.id = stream.ReadInt();
                data.groupId = stream.ReadUShort();

                List<int> ids;
                if (!recordsByGroupId.TryGetValue(data.groupId, out ids))
                {
                    ids = new List<int>();
                    recordsByGroupId.Add(data.groupId, ids);
                }
                ids.Add(data.id);

                var answerCount = stream.ReadByte();
                data.questionIds = new ushort[answerCount];
                data.answers = new byte[answerCount];

                // Every record stores four question and answer slots, and answerCount only decides
                // how many are kept. With answerCount 2, slots 0 and 1 are stored and slots 2 and
                // 3 are read and dropped, so the stream stays aligned for the next record.
                for (var i = 0; i < 4; i++) { 
                    if (answerCount > i) {
                        data.questionIds[i] = stream.ReadUShort();
                        data.answers[i] = stream.ReadByte();
                    }
                    else {
                        stream.ReadUShort();
                        stream.ReadByte();
                    }
                }
                dst[data_idx] = data;
            }
            
            records = dst;
            groupIds = new ushort[recordsByGroupId.Count];

            var idx = 0;
            foreach (var i in recordsByGroupId.Keys) groupIds[idx++] = (ushort)i;
        }
        public PartnerBigdataData GetById(int id)
        {
            return MasterHelper.BinarySearch<PartnerBigdataData>(id, this.records);
        }

        public int[] GetRandomIds()
        {
            // Unity's integer Random.Range excludes the upper bound, so the start is a valid
            // index; with no groups it is 0 and num is 0, so an empty array comes back.
            var startidx = Random.Range(0, groupIds.Length);
            int num;
            // The loop bound is min(10, group count), which limits the number of groups visited,
            // not the number of ids. Each group is visited at most once.
            if (RandomGroupIdNum < groupIds.Length)
            {
                num = RandomGroupIdNum;
            }
            else
            {
                num = groupIds.Length;
            }
            var ret = new List<int>();

            for (int i = 0; i < num; i++)
            {
                var groupId = groupIds[startidx++];
                var ids = recordsByGroupId[groupId];

                // 多すぎる場合は入れない
                if (ret.Count + ids.Count > RandomGroupIdNum) break;

                // Whole groups are added or none. With groups of 4, 5 and 3 ids from the start,
                // the first two give 9 ids and the third would make 12, which is over 10, so the
                // loop stops and 9 ids are returned.
                for (var j = 0; j < ids.Count; j++) ret.Add(ids[j]);

                // Wraps after the increment so the run of groups continues from index 0.
                if(startidx >= groupIds.Length)
                {
                    startidx = 0;
                }
            }

            return ret.ToArray();
        }

    }
}
