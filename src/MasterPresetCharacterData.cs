/*
 * Reads preset character appearances from a binary table into HumanAvatarData, in one of two
 * layouts. Versions 1 and 2 differ only in faceId and hairId, which are bytes in version 1 and
 * ints in version 2; every other read is the same. Besides the stored fields, each reader fills
 * values the data does not hold: hair sub-colors after the first get
 * CharacterCustom.ColorsDefaultColor, and the front, back and additional hair parts get id 0, zero
 * adjusts and colors copied from the base hair.
 */
using UnityEngine;

namespace Briletro
{
	public class PresetCharacterData : IdData
	{
		/// <summary>
		/// Each record starts with its own HumanAvatarData instance, which the readers fill in
		/// place, including through out arguments for colors.
		/// </summary>
		public HumanAvatarData humanAvatar = new HumanAvatarData();
			
	}

    public class MasterPresetCharacterData
    {
        public PresetCharacterData[] records;

        public bool Load(UnityEngine.Object res)
        {
            var textAsset = res as TextAsset;
            if (textAsset == null) { Unload(); return false; } 
             return LoadBinary(textAsset.bytes);
        }

        public bool LoadBinary(byte[] data)
        {
            var stream = new ByteArrayInputStream(data);
                
            // header
            stream.ReadInt(); // key hash
            var version = stream.ReadInt();

            switch (version)
            {
                case 1: LoadForVersion1(stream, out this.records); break;
                case 2: LoadForVersion2(stream, out this.records); break;
                default: Unload(); return false;
            }
            
            return true;
        }
        
        public void Unload()
        {
            this.records = new PresetCharacterData[0];
        }

        public PresetCharacterData GetById(int id)
        {
            return MasterHelper.BinarySearch<PresetCharacterData>(id, this.records);
        }

        static void LoadForVersion1(ByteArrayInputStream stream, out PresetCharacterData[] records)
        {
            var num = stream.ReadInt();
            var dst = new PresetCharacterData[num];
            for (var data_idx = 0; data_idx < num; data_idx++)
            {
                var data = new PresetCharacterData();
                data.id = stream.ReadInt();
                // The gender byte is cast directly to GenderType, so the stored number is kept as
                // is.
                data.humanAvatar.gender = (GenderType)stream.ReadByte();
                // In this layout faceId and hairId take one byte each, so they range from 0 to
                // 255.
                data.humanAvatar.faceId = stream.ReadByte();
                data.humanAvatar.hairId = stream.ReadByte();
                // Appearance sliders are signed bytes, so each holds -128 to 127.
                data.humanAvatar.age = stream.ReadSByte();
                data.humanAvatar.weight = stream.ReadSByte();
                data.humanAvatar.height = stream.ReadSByte();
                // The number of signed bytes read equals hairAdjusts.Length, so the stored layout
                // is tied to that array's size in HumanAvatarData and changing it shifts every
                // later read; the same holds for noseShapes and eyebrowShapes.
                for (var i = 0; i < data.humanAvatar.hairAdjusts.Length; i++)
                {
                    data.humanAvatar.hairAdjusts[i] = stream.ReadSByte();
                }
                data.humanAvatar.breastSize = stream.ReadSByte();
                data.humanAvatar.muscleMass = stream.ReadSByte();
                data.humanAvatar.noseSize = stream.ReadSByte();
                data.humanAvatar.nosePosition = stream.ReadSByte();
                for (var i = 0; i < data.humanAvatar.noseShapes.Length; i++)
                {
                    data.humanAvatar.noseShapes[i] = stream.ReadSByte();
                }
                data.humanAvatar.mouthWidthSize = stream.ReadSByte();
                data.humanAvatar.mouthPosition = stream.ReadSByte();
                data.humanAvatar.eyeWidthSize = stream.ReadSByte();
                data.humanAvatar.eyeHeightSize = stream.ReadSByte();
                data.humanAvatar.eyeDistance = stream.ReadSByte();
                data.humanAvatar.eyeHeight = stream.ReadSByte();
                for (var i = 0; i < data.humanAvatar.eyebrowShapes.Length; i++)
                {
                    data.humanAvatar.eyebrowShapes[i] = stream.ReadSByte();
                }

                stream.ReadColor32(out data.humanAvatar.hairColor);

                // Index 0 comes from the data, and the loop below starts at 1 so it does not
                // overwrite it. With an array of three, entry 0 is read and entries 1 and 2 take
                // the default.
                stream.ReadColor32(out data.humanAvatar.hairSubColors[0]);
                for (var i = 1; i < data.humanAvatar.hairSubColors.Length; i++)
                {
                    data.humanAvatar.hairSubColors[i] = CharacterCustom.ColorsDefaultColor;
                }

                // These five colors follow the first sub-color on disk, so the sub-color read must
                // stay before them.
                stream.ReadColor32(out data.humanAvatar.hairShadeAddColor);
                stream.ReadColor32(out data.humanAvatar.leftEyeColor);
                stream.ReadColor32(out data.humanAvatar.rightEyeColor);
                stream.ReadColor32(out data.humanAvatar.eyebrowColor);
                // Skin color is the last stored field of a record; the next read begins the
                // following record.
                stream.ReadColor32(out data.humanAvatar.skinColor);

                // 前髪
                data.humanAvatar.frontHairId = 0;
                for (var i = 0; i < data.humanAvatar.frontHairAdjusts.Length; i++)
                {
                    data.humanAvatar.frontHairAdjusts[i] = 0;
                }
                // Front hair colors are copied from the base hair values read above, so this block
                // must run after those reads.
                data.humanAvatar.frontHairColor = data.humanAvatar.hairColor;
                data.humanAvatar.frontHairShadeAddColor = data.humanAvatar.hairShadeAddColor;
                // Copies by matching index from hairSubColors, so frontHairSubColors must not be
                // longer than hairSubColors or the loop goes out of range; the same rule applies
                // to the back and additional hair loops.
                for (var i = 0; i < data.humanAvatar.frontHairSubColors.Length; i++)
                {
                    data.humanAvatar.frontHairSubColors[i] = data.humanAvatar.hairSubColors[i];
                }

                // 後ろ髪
                data.humanAvatar.backHairId = 0;
                // Back hair is reset and tinted the same way as front hair: id 0, zeroed adjusts,
                // base hair colors.
                for (var i = 0; i < data.humanAvatar.backHairAdjusts.Length; i++)
                {
                    data.humanAvatar.backHairAdjusts[i] = 0;
                }
                data.humanAvatar.backHairColor = data.humanAvatar.hairColor;
                data.humanAvatar.backHairShadeAddColor = data.humanAvatar.hairShadeAddColor;
                for (var i = 0; i < data.humanAvatar.backHairSubColors.Length; i++)
                {
                    data.humanAvatar.backHairSubColors[i] = data.humanAvatar.hairSubColors[i];
                }

                // 追加髪
                data.humanAvatar.addHairId = 0;
                // Additional hair follows the same pattern as front and back hair.
                for (var i = 0; i < data.humanAvatar.addHairAdjusts.Length; i++)
                {
                    data.humanAvatar.addHairAdjusts[i] = 0;
                }
                data.humanAvatar.addHairColor = data.humanAvatar.hairColor;
                data.humanAvatar.addHairShadeAddColor = data.humanAvatar.hairShadeAddColor;
                for (var i = 0; i < data.humanAvatar.addHairSubColors.Length; i++)
                {
                    data.humanAvatar.addHairSubColors[i] = data.humanAvatar.hairSubColors[i];
                }
                // Records keep file order; GetById searches them with a binary search, which needs
                // the ids in sorted order.
                dst[data_idx] = data;
            }

            records = dst;
        }
        /// <summary>
        /// Same as LoadForVersion1 apart from the int reads for faceId and hairId; a change to the
        /// shared parts has to be made in both readers.
        /// </summary>
        static void LoadForVersion2(ByteArrayInputStream stream, out PresetCharacterData[] records)
        {
            var num = stream.ReadInt();
            var dst = new PresetCharacterData[num];
            for (var data_idx = 0; data_idx < num; data_idx++)
            {
                var data = new PresetCharacterData();
                data.id = stream.ReadInt();
                data.humanAvatar.gender = (GenderType)stream.ReadByte();
                // Read as ints here instead of bytes, so values above 255 fit.
                data.humanAvatar.faceId = stream.ReadInt();
                data.humanAvatar.hairId = stream.ReadInt();
                data.humanAvatar.age = stream.ReadSByte();
                data.humanAvatar.weight = stream.ReadSByte();
                data.humanAvatar.height = stream.ReadSByte();
                for (var i = 0; i < data.humanAvatar.hairAdjusts.Length; i++)
                {
                    data.humanAvatar.hairAdjusts[i] = stream.ReadSByte();
                }
                data.humanAvatar.breastSize = stream.ReadSByte();
                data.humanAvatar.muscleMass = stream.ReadSByte();
                data.humanAvatar.noseSize = stream.ReadSByte();
                data.humanAvatar.nosePosition = stream.ReadSByte();
                for (var i = 0; i < data.humanAvatar.noseShapes.Length; i++)
                {
                    data.humanAvatar.noseShapes[i] = stream.ReadSByte();
                }
                data.humanAvatar.mouthWidthSize = stream.ReadSByte();
                data.humanAvatar.mouthPosition = stream.ReadSByte();
                data.humanAvatar.eyeWidthSize = stream.ReadSByte();
                data.humanAvatar.eyeHeightSize = stream.ReadSByte();
                data.humanAvatar.eyeDistance = stream.ReadSByte();
                data.humanAvatar.eyeHeight = stream.ReadSByte();
                for (var i = 0; i < data.humanAvatar.eyebrowShapes.Length; i++)
                {
                    data.humanAvatar.eyebrowShapes[i] = stream.ReadSByte();
                }

                stream.ReadColor32(out data.humanAvatar.hairColor);

                // As in version 1, only sub-color 0 comes from the data.
                stream.ReadColor32(out data.humanAvatar.hairSubColors[0]);
                for (var i = 1; i < data.humanAvatar.hairSubColors.Length; i++)
                {
                    data.humanAvatar.hairSubColors[i] = CharacterCustom.ColorsDefaultColor;
                }

                stream.ReadColor32(out data.humanAvatar.hairShadeAddColor);
                stream.ReadColor32(out data.humanAvatar.leftEyeColor);
                stream.ReadColor32(out data.humanAvatar.rightEyeColor);
                stream.ReadColor32(out data.humanAvatar.eyebrowColor);
                stream.ReadColor32(out data.humanAvatar.skinColor);

                // 前髪
                data.humanAvatar.frontHairId = 0;
                for (var i = 0; i < data.humanAvatar.frontHairAdjusts.Length; i++)
                {
                    data.humanAvatar.frontHairAdjusts[i] = 0;
                }
                // The derived hair parts are built from the base hair exactly as in version 1.
                data.humanAvatar.frontHairColor = data.humanAvatar.hairColor;
                data.humanAvatar.frontHairShadeAddColor = data.humanAvatar.hairShadeAddColor;
                for (var i = 0; i < data.humanAvatar.frontHairSubColors.Length; i++)
                {
                    data.humanAvatar.frontHairSubColors[i] = data.humanAvatar.hairSubColors[i];
                }

                // 後ろ髪
                data.humanAvatar.backHairId = 0;
                for (var i = 0; i < data.humanAvatar.backHairAdjusts.Length; i++)
                {
                    data.humanAvatar.backHairAdjusts[i] = 0;
                }
                data.humanAvatar.backHairColor = data.humanAvatar.hairColor;
                data.humanAvatar.backHairShadeAddColor = data.humanAvatar.hairShadeAddColor;
                for (var i = 0; i < data.humanAvatar.backHairSubColors.Length; i++)
                {
                    data.humanAvatar.backHairSubColors[i] = data.humanAvatar.hairSubColors[i];
                }

                // 追加髪
                data.humanAvatar.addHairId = 0;
                for (var i = 0; i < data.humanAvatar.addHairAdjusts.Length; i++)
                {
                    data.humanAvatar.addHairAdjusts[i] = 0;
                }
                data.humanAvatar.addHairColor = data.humanAvatar.hairColor;
                data.humanAvatar.addHairShadeAddColor = data.humanAvatar.hairShadeAddColor;
                for (var i = 0; i < data.humanAvatar.addHairSubColors.Length; i++)
                {
                    data.humanAvatar.addHairSubColors[i] = data.humanAvatar.hairSubColors[i];
                }
                dst[data_idx] = data;
            }

            records = dst;
        }
    }
}
