/*
 * Holds per-coordinate model asset paths and a full human avatar description, and loads an array
 * of them from a versioned binary asset. Load takes a TextAsset, and LoadBinary reads a skipped
 * header int and a version int, then dispatches to the version 1 or version 2 reader. Any other
 * version, or a resource that is not a TextAsset, leaves records as an empty array. Both readers
 * fill each CoordinateData field by field in a fixed stream order, then derive the front, back and
 * added hair settings from the main hair instead of reading them.
 */
using System;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// One coordinate record. The loaders fill every field here except heightOffset, which only
	/// version 2 streams carry.
	/// </summary>
	public class CoordinateData : IdData
	{
		public string modelPath;

		public string texturePath;

		public string utilityTexturePath;

		public string motionPath;

		public string skeletonPath;

		public string animationGroupPath;

		public CoordinateFlag flags;

		public string hitBoneName;

		/// <summary>
		/// Stays at 0 for records read by the version 1 reader, since that format has no height
		/// offset.
		/// </summary>
		public float heightOffset;

		/// <summary>
		/// Created along with the record so the loaders can write straight into its nested parts
		/// and arrays. The lengths of those arrays, not values in the stream, decide how many
		/// entries each loop reads.
		/// </summary>
		public HumanAvatarData humanAvatar = new HumanAvatarData();

		public CoordinateData()
		{
		}

		/// <summary>
		/// A record counts as human only when modelPath is empty. Any non-empty path, even a single
		/// character, makes this false.
		/// </summary>
		public bool IsHuman()
		{
			return this.modelPath.Length < 1;
		}
	}

	public class MasterCoordinateData
	{
		public CoordinateData[] records;

		public MasterCoordinateData()
		{
		}

		/// <summary>
		/// When res is not a TextAsset, this returns false and resets records to an empty array, so
		/// stale data from an earlier load is not kept.
		/// </summary>
		public bool Load(UnityEngine.Object res)
		{
			TextAsset textAsset = res as TextAsset;
			if (textAsset == null)
			{
				this.Unload();
				return false;
			}
			return this.LoadBinary(textAsset.bytes);
		}

		public bool LoadBinary(byte[] data)
		{
			ByteArrayInputStream byteArrayInputStream = new ByteArrayInputStream(data);
			// The version that follows this skipped int picks the reader. Versions other than 1
			// and 2 clear records and return false.
			byteArrayInputStream.ReadInt();
			int num = byteArrayInputStream.ReadInt();
			int num2 = num;
			if (num2 != 1)
			{
				if (num2 != 2)
				{
					this.Unload();
					return false;
				}
				MasterCoordinateData.LoadForVersion2(byteArrayInputStream, out this.records);
			}
			else
			{
				MasterCoordinateData.LoadForVersion1(byteArrayInputStream, out this.records);
			}
			return true;
		}

		public void Unload()
		{
			// Sets an empty array rather than null, so code that iterates records sees zero
			// entries after a failed load.
			this.records = new CoordinateData[0];
		}

		/// <summary>
		/// Searches the records in the order the file gave them. Neither reader sorts, so any order
		/// the search needs must already hold in the data.
		/// </summary>
		public CoordinateData GetById(int id)
		{
			return MasterHelper.BinarySearch<CoordinateData>(id, this.records);
		}

		/// <summary>
		/// Reads the version 1 layout: a record count, then for each record the six asset paths,
		/// gender, part ids, equipment ids, body and face values, colors, flags and hit bone name.
		/// It matches version 2 except that no height offset follows the hit bone name.
		/// </summary>
		private static void LoadForVersion1(ByteArrayInputStream stream, out CoordinateData[] records)
		{
			int num = stream.ReadInt();
			CoordinateData[] array = new CoordinateData[num];
			for (int i = 0; i < num; i++)
			{
				CoordinateData coordinateData = new CoordinateData();
				coordinateData.id = stream.ReadInt();
				coordinateData.modelPath = stream.ReadCompressedUTF8();
				coordinateData.texturePath = stream.ReadCompressedUTF8();
				coordinateData.utilityTexturePath = stream.ReadCompressedUTF8();
				coordinateData.motionPath = stream.ReadCompressedUTF8();
				coordinateData.skeletonPath = stream.ReadCompressedUTF8();
				coordinateData.animationGroupPath = stream.ReadCompressedUTF8();
				// Gender and flags are single bytes cast straight to their enums, so a byte value
				// with no named member is kept as is.
				coordinateData.humanAvatar.gender = (GenderType)stream.ReadByte();
				coordinateData.humanAvatar.faceId = stream.ReadInt();
				coordinateData.humanAvatar.hairId = stream.ReadInt();
				coordinateData.humanAvatar.topId = stream.ReadInt();
				coordinateData.humanAvatar.bottomId = stream.ReadInt();
				coordinateData.humanAvatar.headId = stream.ReadInt();
				coordinateData.humanAvatar.rightHandId = stream.ReadInt();
				coordinateData.humanAvatar.leftHandId = stream.ReadInt();
				// Only the id of each equipment slot comes from the stream. ClearCustomize runs on
				// the slot before that id is assigned.
				coordinateData.humanAvatar.mainWeapon.ClearCustomize();
				coordinateData.humanAvatar.mainWeapon.id = stream.ReadInt();
				coordinateData.humanAvatar.subWeapon.ClearCustomize();
				coordinateData.humanAvatar.subWeapon.id = stream.ReadInt();
				coordinateData.humanAvatar.headAccessory.ClearCustomize();
				coordinateData.humanAvatar.headAccessory.id = stream.ReadInt();
				// Each fixed-length avatar array is filled by looping to its own Length, so that
				// length is part of the file format. Changing it shifts every value read after it,
				// both in this record and in all later records.
				for (int j = 0; j < coordinateData.humanAvatar.accessories.Length; j++)
				{
					coordinateData.humanAvatar.accessories[j].ClearCustomize();
					coordinateData.humanAvatar.accessories[j].id = stream.ReadInt();
				}
				// Body and face slider values are read as signed bytes, one byte per value.
				coordinateData.humanAvatar.age = stream.ReadSByte();
				coordinateData.humanAvatar.weight = stream.ReadSByte();
				coordinateData.humanAvatar.height = stream.ReadSByte();
				for (int k = 0; k < coordinateData.humanAvatar.hairAdjusts.Length; k++)
				{
					coordinateData.humanAvatar.hairAdjusts[k] = stream.ReadSByte();
				}
				coordinateData.humanAvatar.noseSize = stream.ReadSByte();
				coordinateData.humanAvatar.nosePosition = stream.ReadSByte();
				for (int l = 0; l < coordinateData.humanAvatar.noseShapes.Length; l++)
				{
					coordinateData.humanAvatar.noseShapes[l] = stream.ReadSByte();
				}
				coordinateData.humanAvatar.mouthWidthSize = stream.ReadSByte();
				coordinateData.humanAvatar.mouthPosition = stream.ReadSByte();
				coordinateData.humanAvatar.eyeWidthSize = stream.ReadSByte();
				coordinateData.humanAvatar.eyeHeightSize = stream.ReadSByte();
				coordinateData.humanAvatar.eyeDistance = stream.ReadSByte();
				coordinateData.humanAvatar.eyeHeight = stream.ReadSByte();
				for (int m = 0; m < coordinateData.humanAvatar.eyebrowShapes.Length; m++)
				{
					coordinateData.humanAvatar.eyebrowShapes[m] = stream.ReadSByte();
				}
				coordinateData.humanAvatar.breastSize = stream.ReadSByte();
				coordinateData.humanAvatar.muscleMass = stream.ReadSByte();
				for (int n = 0; n < coordinateData.humanAvatar.topAdjusts.Length; n++)
				{
					coordinateData.humanAvatar.topAdjusts[n] = stream.ReadSByte();
				}
				for (int num2 = 0; num2 < coordinateData.humanAvatar.bottomAdjusts.Length; num2++)
				{
					coordinateData.humanAvatar.bottomAdjusts[num2] = stream.ReadSByte();
				}
				for (int num3 = 0; num3 < coordinateData.humanAvatar.headAdjusts.Length; num3++)
				{
					coordinateData.humanAvatar.headAdjusts[num3] = stream.ReadSByte();
				}
				coordinateData.humanAvatar.npcEyebrow = stream.ReadSByte();
				coordinateData.humanAvatar.npcEye = stream.ReadSByte();
				coordinateData.humanAvatar.npcNose = stream.ReadSByte();
				coordinateData.humanAvatar.npcMouth = stream.ReadSByte();
				// Colors are read in this order: hair, left eye, right eye, eyebrow and skin, then
				// the hair sub colors and the hair shade. The hair values read here are later
				// copied into the front, back and added hair.
				stream.ReadColor32(out coordinateData.humanAvatar.hairColor);
				stream.ReadColor32(out coordinateData.humanAvatar.leftEyeColor);
				stream.ReadColor32(out coordinateData.humanAvatar.rightEyeColor);
				stream.ReadColor32(out coordinateData.humanAvatar.eyebrowColor);
				stream.ReadColor32(out coordinateData.humanAvatar.skinColor);
				for (int num4 = 0; num4 < coordinateData.humanAvatar.hairSubColors.Length; num4++)
				{
					stream.ReadColor32(out coordinateData.humanAvatar.hairSubColors[num4]);
				}
				stream.ReadColor32(out coordinateData.humanAvatar.hairShadeAddColor);
				// Only the first top, bottom and head sub color is stored per record. The
				// remaining slots of each array are set to CharacterCustom.ColorsDefaultColor.
				stream.ReadColor32(out coordinateData.humanAvatar.topSubColors[0]);
				for (int num5 = 1; num5 < coordinateData.humanAvatar.topSubColors.Length; num5++)
				{
					coordinateData.humanAvatar.topSubColors[num5] = CharacterCustom.ColorsDefaultColor;
				}
				stream.ReadColor32(out coordinateData.humanAvatar.bottomSubColors[0]);
				for (int num6 = 1; num6 < coordinateData.humanAvatar.bottomSubColors.Length; num6++)
				{
					coordinateData.humanAvatar.bottomSubColors[num6] = CharacterCustom.ColorsDefaultColor;
				}
				stream.ReadColor32(out coordinateData.humanAvatar.headSubColors[0]);
				for (int num7 = 1; num7 < coordinateData.humanAvatar.headSubColors.Length; num7++)
				{
					coordinateData.humanAvatar.headSubColors[num7] = CharacterCustom.ColorsDefaultColor;
				}
				// Hand sub colors do not appear in the stream at all, so every slot gets the
				// default color.
				for (int num8 = 0; num8 < coordinateData.humanAvatar.rightHandSubColors.Length; num8++)
				{
					coordinateData.humanAvatar.rightHandSubColors[num8] = CharacterCustom.ColorsDefaultColor;
				}
				for (int num9 = 0; num9 < coordinateData.humanAvatar.leftHandSubColors.Length; num9++)
				{
					coordinateData.humanAvatar.leftHandSubColors[num9] = CharacterCustom.ColorsDefaultColor;
				}
				// The flags byte and the hit bone name come after all the colors. Version 2 adds
				// its height offset at this point.
				coordinateData.flags = (CoordinateFlag)stream.ReadByte();
				coordinateData.hitBoneName = stream.ReadCompressedUTF8();
				// Front, back and added hair are not stored in the stream. Each one gets id 0,
				// zeroed adjustments, and the main hair color, shade color and sub colors.
				coordinateData.humanAvatar.frontHairId = 0;
				for (int num10 = 0; num10 < coordinateData.humanAvatar.frontHairAdjusts.Length; num10++)
				{
					coordinateData.humanAvatar.frontHairAdjusts[num10] = 0;
				}
				coordinateData.humanAvatar.frontHairColor = coordinateData.humanAvatar.hairColor;
				coordinateData.humanAvatar.frontHairShadeAddColor = coordinateData.humanAvatar.hairShadeAddColor;
				// Indexes hairSubColors with the front hair loop counter, so frontHairSubColors
				// must be no longer than hairSubColors or this throws. The same rule holds for the
				// back and added hair copies below.
				for (int num11 = 0; num11 < coordinateData.humanAvatar.frontHairSubColors.Length; num11++)
				{
					coordinateData.humanAvatar.frontHairSubColors[num11] = coordinateData.humanAvatar.hairSubColors[num11];
				}
				coordinateData.humanAvatar.backHairId = 0;
				for (int num12 = 0; num12 < coordinateData.humanAvatar.backHairAdjusts.Length; num12++)
				{
					coordinateData.humanAvatar.backHairAdjusts[num12] = 0;
				}
				coordinateData.humanAvatar.backHairColor = coordinateData.humanAvatar.hairColor;
				coordinateData.humanAvatar.backHairShadeAddColor = coordinateData.humanAvatar.hairShadeAddColor;
				for (int num13 = 0; num13 < coordinateData.humanAvatar.backHairSubColors.Length; num13++)
				{
					coordinateData.humanAvatar.backHairSubColors[num13] = coordinateData.humanAvatar.hairSubColors[num13];
				}
				coordinateData.humanAvatar.addHairId = 0;
				for (int num14 = 0; num14 < coordinateData.humanAvatar.addHairAdjusts.Length; num14++)
				{
					coordinateData.humanAvatar.addHairAdjusts[num14] = 0;
				}
				coordinateData.humanAvatar.addHairColor = coordinateData.humanAvatar.hairColor;
				coordinateData.humanAvatar.addHairShadeAddColor = coordinateData.humanAvatar.hairShadeAddColor;
				for (int num15 = 0; num15 < coordinateData.humanAvatar.addHairSubColors.Length; num15++)
				{
					coordinateData.humanAvatar.addHairSubColors[num15] = coordinateData.humanAvatar.hairSubColors[num15];
				}
				array[i] = coordinateData;
			}
			records = array;
		}

		/// <summary>
		/// Reads the version 2 layout, which is the version 1 layout plus a float height offset
		/// right after the hit bone name. Every other field and default is handled the same way as
		/// in version 1.
		/// </summary>
		private static void LoadForVersion2(ByteArrayInputStream stream, out CoordinateData[] records)
		{
			int num = stream.ReadInt();
			CoordinateData[] array = new CoordinateData[num];
			for (int i = 0; i < num; i++)
			{
				CoordinateData coordinateData = new CoordinateData();
				coordinateData.id = stream.ReadInt();
				coordinateData.modelPath = stream.ReadCompressedUTF8();
				coordinateData.texturePath = stream.ReadCompressedUTF8();
				coordinateData.utilityTexturePath = stream.ReadCompressedUTF8();
				coordinateData.motionPath = stream.ReadCompressedUTF8();
				coordinateData.skeletonPath = stream.ReadCompressedUTF8();
				coordinateData.animationGroupPath = stream.ReadCompressedUTF8();
				coordinateData.humanAvatar.gender = (GenderType)stream.ReadByte();
				coordinateData.humanAvatar.faceId = stream.ReadInt();
				coordinateData.humanAvatar.hairId = stream.ReadInt();
				coordinateData.humanAvatar.topId = stream.ReadInt();
				coordinateData.humanAvatar.bottomId = stream.ReadInt();
				coordinateData.humanAvatar.headId = stream.ReadInt();
				coordinateData.humanAvatar.rightHandId = stream.ReadInt();
				coordinateData.humanAvatar.leftHandId = stream.ReadInt();
				coordinateData.humanAvatar.mainWeapon.ClearCustomize();
				coordinateData.humanAvatar.mainWeapon.id = stream.ReadInt();
				coordinateData.humanAvatar.subWeapon.ClearCustomize();
				coordinateData.humanAvatar.subWeapon.id = stream.ReadInt();
				coordinateData.humanAvatar.headAccessory.ClearCustomize();
				coordinateData.humanAvatar.headAccessory.id = stream.ReadInt();
				for (int j = 0; j < coordinateData.humanAvatar.accessories.Length; j++)
				{
					coordinateData.humanAvatar.accessories[j].ClearCustomize();
					coordinateData.humanAvatar.accessories[j].id = stream.ReadInt();
				}
				coordinateData.humanAvatar.age = stream.ReadSByte();
				coordinateData.humanAvatar.weight = stream.ReadSByte();
				coordinateData.humanAvatar.height = stream.ReadSByte();
				for (int k = 0; k < coordinateData.humanAvatar.hairAdjusts.Length; k++)
				{
					coordinateData.humanAvatar.hairAdjusts[k] = stream.ReadSByte();
				}
				coordinateData.humanAvatar.noseSize = stream.ReadSByte();
				coordinateData.humanAvatar.nosePosition = stream.ReadSByte();
				for (int l = 0; l < coordinateData.humanAvatar.noseShapes.Length; l++)
				{
					coordinateData.humanAvatar.noseShapes[l] = stream.ReadSByte();
				}
				coordinateData.humanAvatar.mouthWidthSize = stream.ReadSByte();
				coordinateData.humanAvatar.mouthPosition = stream.ReadSByte();
				coordinateData.humanAvatar.eyeWidthSize = stream.ReadSByte();
				coordinateData.humanAvatar.eyeHeightSize = stream.ReadSByte();
				coordinateData.humanAvatar.eyeDistance = stream.ReadSByte();
				coordinateData.humanAvatar.eyeHeight = stream.ReadSByte();
				for (int m = 0; m < coordinateData.humanAvatar.eyebrowShapes.Length; m++)
				{
					coordinateData.humanAvatar.eyebrowShapes[m] = stream.ReadSByte();
				}
				coordinateData.humanAvatar.breastSize = stream.ReadSByte();
				coordinateData.humanAvatar.muscleMass = stream.ReadSByte();
				for (int n = 0; n < coordinateData.humanAvatar.topAdjusts.Length; n++)
				{
					coordinateData.humanAvatar.topAdjusts[n] = stream.ReadSByte();
				}
				for (int num2 = 0; num2 < coordinateData.humanAvatar.bottomAdjusts.Length; num2++)
				{
					coordinateData.humanAvatar.bottomAdjusts[num2] = stream.ReadSByte();
				}
				for (int num3 = 0; num3 < coordinateData.humanAvatar.headAdjusts.Length; num3++)
				{
					coordinateData.humanAvatar.headAdjusts[num3] = stream.ReadSByte();
				}
				coordinateData.humanAvatar.npcEyebrow = stream.ReadSByte();
				coordinateData.humanAvatar.npcEye = stream.ReadSByte();
				coordinateData.humanAvatar.npcNose = stream.ReadSByte();
				coordinateData.humanAvatar.npcMouth = stream.ReadSByte();
				stream.ReadColor32(out coordinateData.humanAvatar.hairColor);
				stream.ReadColor32(out coordinateData.humanAvatar.leftEyeColor);
				stream.ReadColor32(out coordinateData.humanAvatar.rightEyeColor);
				stream.ReadColor32(out coordinateData.humanAvatar.eyebrowColor);
				stream.ReadColor32(out coordinateData.humanAvatar.skinColor);
				for (int num4 = 0; num4 < coordinateData.humanAvatar.hairSubColors.Length; num4++)
				{
					stream.ReadColor32(out coordinateData.humanAvatar.hairSubColors[num4]);
				}
				stream.ReadColor32(out coordinateData.humanAvatar.hairShadeAddColor);
				// As in version 1, only slot 0 of the top, bottom and head sub colors is read from
				// the stream.
				stream.ReadColor32(out coordinateData.humanAvatar.topSubColors[0]);
				for (int num5 = 1; num5 < coordinateData.humanAvatar.topSubColors.Length; num5++)
				{
					coordinateData.humanAvatar.topSubColors[num5] = CharacterCustom.ColorsDefaultColor;
				}
				stream.ReadColor32(out coordinateData.humanAvatar.bottomSubColors[0]);
				for (int num6 = 1; num6 < coordinateData.humanAvatar.bottomSubColors.Length; num6++)
				{
					coordinateData.humanAvatar.bottomSubColors[num6] = CharacterCustom.ColorsDefaultColor;
				}
				stream.ReadColor32(out coordinateData.humanAvatar.headSubColors[0]);
				for (int num7 = 1; num7 < coordinateData.humanAvatar.headSubColors.Length; num7++)
				{
					coordinateData.humanAvatar.headSubColors[num7] = CharacterCustom.ColorsDefaultColor;
				}
				for (int num8 = 0; num8 < coordinateData.humanAvatar.rightHandSubColors.Length; num8++)
				{
					coordinateData.humanAvatar.rightHandSubColors[num8] = CharacterCustom.ColorsDefaultColor;
				}
				for (int num9 = 0; num9 < coordinateData.humanAvatar.leftHandSubColors.Length; num9++)
				{
					coordinateData.humanAvatar.leftHandSubColors[num9] = CharacterCustom.ColorsDefaultColor;
				}
				coordinateData.flags = (CoordinateFlag)stream.ReadByte();
				coordinateData.hitBoneName = stream.ReadCompressedUTF8();
				// This is the only field that version 1 lacks. It must be read right after
				// hitBoneName, or every later record would be read from the wrong position.
				coordinateData.heightOffset = stream.ReadFloat();
				// As in version 1, these hair settings are derived from the main hair rather than
				// read from the stream.
				coordinateData.humanAvatar.frontHairId = 0;
				for (int num10 = 0; num10 < coordinateData.humanAvatar.frontHairAdjusts.Length; num10++)
				{
					coordinateData.humanAvatar.frontHairAdjusts[num10] = 0;
				}
				coordinateData.humanAvatar.frontHairColor = coordinateData.humanAvatar.hairColor;
				coordinateData.humanAvatar.frontHairShadeAddColor = coordinateData.humanAvatar.hairShadeAddColor;
				for (int num11 = 0; num11 < coordinateData.humanAvatar.frontHairSubColors.Length; num11++)
				{
					coordinateData.humanAvatar.frontHairSubColors[num11] = coordinateData.humanAvatar.hairSubColors[num11];
				}
				coordinateData.humanAvatar.backHairId = 0;
				for (int num12 = 0; num12 < coordinateData.humanAvatar.backHairAdjusts.Length; num12++)
				{
					coordinateData.humanAvatar.backHairAdjusts[num12] = 0;
				}
				coordinateData.humanAvatar.backHairColor = coordinateData.humanAvatar.hairColor;
				coordinateData.humanAvatar.backHairShadeAddColor = coordinateData.humanAvatar.hairShadeAddColor;
				for (int num13 = 0; num13 < coordinateData.humanAvatar.backHairSubColors.Length; num13++)
				{
					coordinateData.humanAvatar.backHairSubColors[num13] = coordinateData.humanAvatar.hairSubColors[num13];
				}
				coordinateData.humanAvatar.addHairId = 0;
				for (int num14 = 0; num14 < coordinateData.humanAvatar.addHairAdjusts.Length; num14++)
				{
					coordinateData.humanAvatar.addHairAdjusts[num14] = 0;
				}
				coordinateData.humanAvatar.addHairColor = coordinateData.humanAvatar.hairColor;
				coordinateData.humanAvatar.addHairShadeAddColor = coordinateData.humanAvatar.hairShadeAddColor;
				for (int num15 = 0; num15 < coordinateData.humanAvatar.addHairSubColors.Length; num15++)
				{
					coordinateData.humanAvatar.addHairSubColors[num15] = coordinateData.humanAvatar.hairSubColors[num15];
				}
				array[i] = coordinateData;
			}
			records = array;
		}
	}
}
