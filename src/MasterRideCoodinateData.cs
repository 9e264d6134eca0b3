/*
 * Loads ride coordinate records, each with a move speed, a camera offset, a motion path and
 * exactly two seats. The seat type adds helpers for the bone name, offset and rotation. LoadBinary
 * skips a leading int, accepts only version 1 and otherwise empties the records. Each seat stores
 * two offset vectors and two rotation vectors, and the helpers pick one of each by gender at
 * lookup time.
 */
using System;
using UnityEngine;

namespace Briletro
{
    public class RideCoordinateData : IdData
    {
        public float moveSpeed;
        public float cameraOffset;
        public int rideAnimBlendTreeId;
        public string rideMotionPath;
        public RideSeatData[] seats;

        public RideCoordinateData()
        {

        }
    }

    public class RideSeatData
    {
        public int animBlendTreeId;
        public string boneName;
        public EquipmentBoneType boneType;
        public RideSeatControlPoint controlPoint;
        public Vector3[] offsets;
        public Vector3[] rotations;

        public RideSeatData()
        {

        }


        public string GetBoneName()
        {
            // A null or empty bone name falls back to GameConstant.EquipmentAreaBoneNames at the
            // index given by boneType.
            if (string.IsNullOrEmpty(boneName))
            {
                return GameConstant.EquipmentAreaBoneNames[(int)boneType];
            }
            return boneName;
        }


        public Vector3 GetOffset(GenderType gender)
        {
            // Index 0 serves Male and index 1 serves every other gender value; the loader always
            // allocates two entries, so both indices exist.
            if (gender == GenderType.Male)
            {
                return offsets[0];
            }
            return offsets[1];
        }


        public Vector3 GetRotation(GenderType gender)
        {
            if (gender == GenderType.Male)
            {
                return rotations[0];
            }
            return rotations[1];
        }
    }

    public class MasterRideCoordinateData
    {
        public RideCoordinateData[] records;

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
            var stream = new ByteArrayInputStream(data);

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
            records = new RideCoordinateData[] { };
        }


        public RideCoordinateData GetById(int id)
        {
            return MasterHelper.BinarySearch<RideCoordinateData>(id, records);
        }

        
        private static void LoadForVersion1(ByteArrayInputStream stream, out RideCoordinateData[] records)
        {
            int size = stream.ReadInt();

            var recordsInternal = new RideCoordinateData[size];

            for (int i=0; i< recordsInternal.Length; i++)
            {
                var record = new RideCoordinateData();

                record.id = stream.ReadInt();
                record.moveSpeed = stream.ReadFloat();
                record.cameraOffset = stream.ReadFloat();
                record.rideAnimBlendTreeId = stream.ReadInt();
                // Motion paths and bone names are read as UTF-8, while the text fields of the
                // other tables here use UTF-16 reads.
                record.rideMotionPath = stream.ReadCompressedUTF8();

                // The seat count is fixed at two rather than stored in the data, so each record
                // must contain exactly two seat blocks.
                var seats = new RideSeatData[2];

                for (int j = 0; j < seats.Length; j++)
                {
                    var seat = new RideSeatData();

                    seat.animBlendTreeId = stream.ReadInt();
                    seat.boneName = stream.ReadCompressedUTF8();
                    seat.boneType = (EquipmentBoneType)stream.ReadByte();
                    seat.controlPoint = (RideSeatControlPoint)stream.ReadByte();

                    seat.offsets = new Vector3[2];
                    seat.rotations = new Vector3[2];

                    // For each gender slot the stream holds an offset vector followed by three
                    // shorts for the rotation, interleaved per slot rather than all offsets first.
                    // Passing the array element with out writes straight into the array, because
                    // array elements are variables.
                    for (int k=0; k < seat.offsets.Length; k++)
                    {
                        stream.ReadVector3(out seat.offsets[k]);

                        // Rotation components are whole numbers in the data; a stored 90 becomes
                        // 90f, so fractional angles cannot be represented.
                        seat.rotations[k].x = stream.ReadShort();
                        seat.rotations[k].y = stream.ReadShort();
                        seat.rotations[k].z = stream.ReadShort();
                    }

                    seats[j] = seat;
                }

                record.seats = seats;

                recordsInternal[i] = record;
            }

            records = recordsInternal;
        }
    }
}
