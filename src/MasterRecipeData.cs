/*
 * Turns a binary master table, given as a TextAsset or as raw bytes, into an array of recipe
 * records that GetById looks up by id. Load passes the asset's bytes to LoadBinary. LoadBinary
 * skips a leading int, reads a format version and hands the stream to the matching reader. An
 * unknown version or a missing asset leaves an empty array and returns false. Both readers build
 * the same record shape but store material slots differently: version 1 always has three slots,
 * while version 2 stores a slot count first.
 */
using System;
using UnityEngine;

namespace Briletro
{
    public class MasterRecipeData
    {
        public RecipeData[] records;

        public bool Load(UnityEngine.Object res)
        {
            // The as cast gives null both for a null argument and for an asset of another type, so
            // both cases take the failure path.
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

            // The leading int is read only to move the stream forward; its value is never used.
            stream.ReadInt();

            int version = stream.ReadInt();

            switch (version)
            {
                case 1:
                    LoadForVersion1(stream, out records);

                    break;

                case 2:
                    LoadForVersion2(stream, out records);

                    break;

                default:
                    // Replaces whatever a previous load held with an empty array, so a rejected
                    // version never leaves the old records in place.
                    Unload();

                    return false;
            }

            return true;
        }


        public void Unload()
        {
            records = new RecipeData[] { };
        }


        public RecipeData GetById(int id)
        {
            return MasterHelper.BinarySearch(id, records);
        }


        private static void LoadForVersion1(ByteArrayInputStream stream, out RecipeData[] records)
        {
            int size = stream.ReadInt();

            RecipeData[] recordsInner = new RecipeData[size];

            for (int i = 0; i < size; i++)
            {
                RecipeData recordsDataInner = new RecipeData();

                recordsDataInner.id = stream.ReadInt();
                recordsDataInner.name = stream.ReadCompressedUTF16();
                recordsDataInner.explanation = stream.ReadCompressedUTF16();
                recordsDataInner.finishedItemId = stream.ReadInt();
                recordsDataInner.finishedItemNum = stream.ReadInt();
                recordsDataInner.timeMinute = stream.ReadInt();
                recordsDataInner.materialItemIds = new int[3];
                recordsDataInner.materialItemNums = new int[3];

                for (int j = 0; j < recordsDataInner.materialItemIds.Length; j++)
                {
                    recordsDataInner.materialItemIds[j] = stream.ReadInt();
                    recordsDataInner.materialItemNums[j] = stream.ReadInt();

                    // Slots with item id 0 stay in both arrays but are not counted; for ids {5, 0,
                    // 7} materialItemNum ends at 2.
                    if (recordsDataInner.materialItemIds[j] != 0)
                    {
                        recordsDataInner.materialItemNum++;
                    }
                }
                recordsInner[i] = recordsDataInner;
            }
            // The out field is written only after every row has been read, so an exception partway
            // through leaves it as it was.
            records = recordsInner;
        }


        private static void LoadForVersion2(ByteArrayInputStream stream, out RecipeData[] records)
        {
            int size = stream.ReadInt();

            RecipeData[] recordsInner = new RecipeData[size];

            for (int i = 0; i < size; i++)
            {
                RecipeData recordsDataInner = new RecipeData();

                recordsDataInner.id = stream.ReadInt();
                recordsDataInner.name = stream.ReadCompressedUTF16();
                recordsDataInner.explanation = stream.ReadCompressedUTF16();
                recordsDataInner.finishedItemId = stream.ReadInt();
                recordsDataInner.finishedItemNum = stream.ReadInt();
                recordsDataInner.timeMinute = stream.ReadInt();

                // Unlike version 1, both arrays are sized exactly to this count and
                // materialItemNum simply equals it, with no check for zero ids.
                int materialCount = stream.ReadByte();

                recordsDataInner.materialItemIds = new int[materialCount];
                recordsDataInner.materialItemNums = new int[materialCount];

                for (int j = 0; j < materialCount; j++)
                {
                    recordsDataInner.materialItemIds[j] = stream.ReadInt();
                    recordsDataInner.materialItemNums[j] = stream.ReadInt();
                }
                recordsDataInner.materialItemNum = materialCount;

                recordsInner[i] = recordsDataInner;
            }
            records = recordsInner;
        }
    }
}
