/*
 * Reads a binary table of sound cue records, from a TextAsset or a byte array, into cueInfos,
 * which other code searches by cue ID. The stream must start with the Signature int followed by a
 * version int. Version 1 and version 2 records share a layout up to the type byte; version 2 adds
 * loop count, loop section bounds and section loop count. An unknown signature or version calls
 * Unload, leaving an empty table. Callers set path, and it is prefixed to each cue name when
 * sounds are loaded.
 */
using System;
using UnityEngine;

namespace Briletro
{
    public class SoundCueSheet
    {
        public const int Signature = 0x20657563;

        public SoundCueInfo[] cueInfos;
        public string path = string.Empty;

        public bool Load(UnityEngine.Object res)
        {
            var textAsset = res as TextAsset;
            // Anything other than a TextAsset, including null, empties the table and fails.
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

            int signature = stream.ReadInt();
            if (signature != Signature)
            {
                Unload();
                return false;
            }

            int version = stream.ReadInt();
            switch (version)
            {
                case 1:
                    // The out parameter aliases cueInfos, and each loader assigns it only after
                    // the whole table has been read.
                    LoadForVersion1(stream, out cueInfos);
                    break;

                case 2:
                    LoadForVersion2(stream, out cueInfos);
                    break;

                default:
                    Unload();
                    return false;
            }

            return true;
        }

        void LoadForVersion1(ByteArrayInputStream stream, out SoundCueInfo[] records)
        {
            int numRecords = stream.ReadInt();
            var result = new SoundCueInfo[numRecords];

            for (int i = 0; i < result.Length; i++)
            {
                var record = new SoundCueInfo();
                record.cueId = stream.ReadInt();
                record.cueName = stream.ReadCompressedUTF8();
                record.bankId = stream.ReadByte();
                record.categoryId = stream.ReadByte();
                record.volume = stream.ReadFloat();
                record.pitch = stream.ReadFloat();
                record.pan = stream.ReadFloat();
                record.polyphony = stream.ReadByte();
                record.priority = stream.ReadByte();
                record.type = (SoundCueControlType)stream.ReadByte();

                // boolean型
                bool isLoop = stream.ReadBool();
                // Version 1 has only a loop flag. A looping cue gets loopCount 0, the value
                // SoundManager names LoopInfinite, and a non-looping cue plays once.
                record.loopCount = isLoop ? 0 : 1;

                result[i] = record;
            }

            records = result;
        }

        void LoadForVersion2(ByteArrayInputStream stream, out SoundCueInfo[] records)
        {
            int numRecords = stream.ReadInt();
            var result = new SoundCueInfo[numRecords];

            for (int i = 0; i < result.Length; i++)
            {
                var record = new SoundCueInfo();
                record.cueId = stream.ReadInt();
                record.cueName = stream.ReadCompressedUTF8();
                record.bankId = stream.ReadByte();
                record.categoryId = stream.ReadByte();
                record.volume = stream.ReadFloat();
                record.pitch = stream.ReadFloat();
                record.pan = stream.ReadFloat();
                record.polyphony = stream.ReadByte();
                record.priority = stream.ReadByte();
                record.type = (SoundCueControlType)stream.ReadByte();

                record.loopCount = stream.ReadByte();
                record.loopStartTime = stream.ReadFloat();
                record.loopEndTime = stream.ReadFloat();
                record.sectionLoopCount = stream.ReadByte();

                result[i] = record;
            }

            records = result;
        }

        public void Unload()
        {
            // This stores an empty array rather than null, so GetCueInfo returns null without
            // indexing and IsReady reports true.
            cueInfos = new SoundCueInfo[0];
        }

        public SoundCueInfo GetCueInfo(int cueId)
        {
            // 2分探索で検索する。
            int low = 0;
            // Binary search over the half-open range [low, high), which only finds entries when
            // the file stores records in ascending cueId order. Example: with IDs 3, 7, 9 and
            // cueId 9, medium 1 holds 7, so low moves to 2; then medium 2 matches. An ID not
            // present ends the loop and returns null.
            int high = cueInfos.Length;
            while (low < high)
            {
                int medium = (low + high) >> 1;
                int id = cueInfos[medium].cueId;
                if (cueId < id)
                {
                    high = medium;
                }
                else if (cueId > id)
                {
                    low = medium + 1;
                }
                else
                {
                    return cueInfos[medium];
                }
            }

            return null;
        }

        public bool IsReady()
        {
            // False only before the first Load or Unload. A header failure also counts as ready,
            // because Unload stores an empty array.
            return (cueInfos != null);
        }
    }
}
