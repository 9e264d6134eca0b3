/*
 * Loads passive skills for rides into the shared SkillData type rather than into
 * RideSkillPassiveData. LoadBinary skips a leading int, accepts only version 1 and otherwise
 * empties the records; GetById finds a skill by id. Each loaded skill carries a name, an
 * explanation and a passive buff id.
 */
using System;
using UnityEngine;

namespace Briletro
{
    public class RideSkillPassiveData : IdData
    {
        public string name;
        public string explanation;
        public int passiveBuffId;

        public RideSkillPassiveData()
        {

        }
    }

    public class MasterRideSkillPassiveData
    {
        public SkillData[] records;

        public bool Load(UnityEngine.Object res)
        {
            TextAsset textAsset = res as TextAsset;

            if (textAsset == null)
            {
                Unload();

                return false;
            }

            return LoadBinary(textAsset.bytes);
        }


        public bool LoadBinary(byte[] data)
        {
            ByteArrayInputStream stream = new ByteArrayInputStream(data);

            stream.ReadInt();

            int version = stream.ReadInt();

            switch (version)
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
            records = new SkillData[] { };
        }


        public SkillData GetById(int id)
        {
            return MasterHelper.BinarySearch(id, records);
        }

        private static void LoadForVersion1(ByteArrayInputStream stream, out SkillData[] records)
        {
            int size = stream.ReadInt();

            SkillData[] recordsInner = new SkillData[size];

            for (int i = 0; i < recordsInner.Length; i++)
            {
                SkillData recordsDataInner = new SkillData();

                // The type comes from code rather than from the data, and every record in this
                // table gets the same value. The stream then supplies id, name, explanation and
                // buff id, in that order.
                recordsDataInner.type = SkillData.SkillDataType.JOB_SKILL_PASSIVE;
                recordsDataInner.id = stream.ReadInt();
                recordsDataInner.name = stream.ReadCompressedUTF16();
                recordsDataInner.explanation = stream.ReadCompressedUTF16();
                recordsDataInner.passiveBuffId = stream.ReadInt();

                recordsInner[i] = recordsDataInner;
            }
            records = recordsInner;
        }
    }
}
