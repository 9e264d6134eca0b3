/*
 * Holds a human avatar's whole look and moves it to and from network packets. The constructors
 * fill every accessory slot and sub color array, so later copies never meet an empty slot.
 * FromAvatarData deep-copies another instance into this one's own arrays and objects. ToPacket
 * picks the packet class by the peer's network version and flattens the fields into it. FromPacket
 * reverses that, giving front, back and added hair the main hair's colors; for short packet arrays
 * it keeps earlier values in some fields and uses 0 in others.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// 人型アバターの見た目: パーツID、色、体型・顔の調整値、武器とアクセサリ
	/// </summary>
	public class HumanAvatarData
	{
		/// <summary>
		/// Array sizes used by the field initializers; FromAvatarData's CopyTo calls need both
		/// instances to keep these sizes.
		/// </summary>
		public const int AccessoryNum = 3;
		public const int SubColorNum = 2;
		public const int HairAdjustNum = 4;
		public const int NoseShapeNum = 3;
		public const int EyebrowShapeNum = 6;
		public const int PartsAdjustNum = 4;

		public GenderType gender;
		public int faceId;
		public int hairId;
		public int frontHairId;
		public int backHairId;
		public int addHairId;
		public int topId;
		public int bottomId;
		public int headId;
		public int rightHandId;
		public int leftHandId;
		public AvatarWeaponInfo mainWeapon = new AvatarWeaponInfo();
		public AvatarWeaponInfo subWeapon = new AvatarWeaponInfo();
		public AvatarAccessoryInfo headAccessory = new AvatarAccessoryInfo();
		/// <summary>
		/// The initializer makes only the array; the constructor puts an object in each slot.
		/// </summary>
		public AvatarAccessoryInfo[] accessories = new AvatarAccessoryInfo[AccessoryNum];

		public int age;
		public int weight;
		public int height;
		public int breastSize;
		public int muscleMass;
		public int[] hairAdjusts = new int[HairAdjustNum];
		public int[] frontHairAdjusts = new int[HairAdjustNum];
		public int[] backHairAdjusts = new int[HairAdjustNum];
		public int[] addHairAdjusts = new int[HairAdjustNum];
		public int noseSize;
		public int nosePosition;
		public int[] noseShapes = new int[NoseShapeNum];
		public int mouthWidthSize;
		public int mouthPosition;
		public int eyeWidthSize;
		public int eyeHeightSize;
		public int eyeDistance;
		public int eyeHeight;
		public int[] eyebrowShapes = new int[EyebrowShapeNum];
		public int[] topAdjusts = new int[PartsAdjustNum];
		public int[] bottomAdjusts = new int[PartsAdjustNum];
		public int[] headAdjusts = new int[PartsAdjustNum];
		public int npcEyebrow;
		public int npcEye;
		public int npcNose;
		public int npcMouth;

		public Color32 hairColor;
		public Color32[] hairSubColors = new Color32[SubColorNum];
		public Color32 hairShadeAddColor;
		public Color32 frontHairColor;
		public Color32[] frontHairSubColors = new Color32[SubColorNum];
		public Color32 frontHairShadeAddColor;
		public Color32 backHairColor;
		public Color32[] backHairSubColors = new Color32[SubColorNum];
		public Color32 backHairShadeAddColor;
		public Color32 addHairColor;
		public Color32[] addHairSubColors = new Color32[SubColorNum];
		public Color32 addHairShadeAddColor;
		public Color32 leftEyeColor;
		public Color32 rightEyeColor;
		public Color32 eyebrowColor;
		public Color32 skinColor;
		public Color32[] topSubColors = new Color32[SubColorNum];
		public Color32[] bottomSubColors = new Color32[SubColorNum];
		public Color32[] headSubColors = new Color32[SubColorNum];
		public Color32[] rightHandSubColors = new Color32[SubColorNum];
		public Color32[] leftHandSubColors = new Color32[SubColorNum];

		// ボイスの種類
		public int Voice { get; set; }

		/// <summary>
		/// Field initializers have run before this body, so every array exists here; each sub color
		/// starts at CharacterCustom.ColorsDefaultColor.
		/// </summary>
		public HumanAvatarData()
		{
			for (int i = 0; i < accessories.Length; i++)
			{
				accessories[i] = new AvatarAccessoryInfo();
			}
			Color32[][] subColors = { hairSubColors, frontHairSubColors, backHairSubColors, addHairSubColors, topSubColors, bottomSubColors, headSubColors, rightHandSubColors, leftHandSubColors };
			foreach (Color32[] colors in subColors)
			{
				for (int i = 0; i < colors.Length; i++)
				{
					colors[i] = CharacterCustom.ColorsDefaultColor;
				}
			}
		}

		/// <summary>
		/// this() runs first, so the accessory objects exist before FromAvatarData copies into them
		/// with CopyFrom.
		/// </summary>
		public HumanAvatarData(HumanAvatarData from) : this()
		{
			FromAvatarData(from);
		}

		// 全項目をコピーする (配列と武器・アクセサリは中身を写す)
		public void FromAvatarData(HumanAvatarData from)
		{
			gender = from.gender;
			faceId = from.faceId;
			hairId = from.hairId;
			frontHairId = from.frontHairId;
			backHairId = from.backHairId;
			addHairId = from.addHairId;
			topId = from.topId;
			bottomId = from.bottomId;
			headId = from.headId;
			rightHandId = from.rightHandId;
			leftHandId = from.leftHandId;
			mainWeapon.CopyFrom(from.mainWeapon);
			subWeapon.CopyFrom(from.subWeapon);
			headAccessory.CopyFrom(from.headAccessory);
			// Indexed by this instance's slot count, so from.accessories needs at least
			// AccessoryNum entries.
			for (int i = 0; i < accessories.Length; i++)
			{
				accessories[i].CopyFrom(from.accessories[i]);
			}
			age = from.age;
			weight = from.weight;
			height = from.height;
			breastSize = from.breastSize;
			muscleMass = from.muscleMass;
			// CopyTo writes into this instance's own arrays, so the two avatars never share an
			// array; it throws if the source array is longer than the target.
			from.hairAdjusts.CopyTo(hairAdjusts, 0);
			from.frontHairAdjusts.CopyTo(frontHairAdjusts, 0);
			from.backHairAdjusts.CopyTo(backHairAdjusts, 0);
			from.addHairAdjusts.CopyTo(addHairAdjusts, 0);
			noseSize = from.noseSize;
			nosePosition = from.nosePosition;
			from.noseShapes.CopyTo(noseShapes, 0);
			mouthWidthSize = from.mouthWidthSize;
			mouthPosition = from.mouthPosition;
			eyeWidthSize = from.eyeWidthSize;
			eyeHeightSize = from.eyeHeightSize;
			eyeDistance = from.eyeDistance;
			eyeHeight = from.eyeHeight;
			from.eyebrowShapes.CopyTo(eyebrowShapes, 0);
			from.topAdjusts.CopyTo(topAdjusts, 0);
			from.bottomAdjusts.CopyTo(bottomAdjusts, 0);
			from.headAdjusts.CopyTo(headAdjusts, 0);
			npcEyebrow = from.npcEyebrow;
			npcEye = from.npcEye;
			npcNose = from.npcNose;
			npcMouth = from.npcMouth;
			hairColor = from.hairColor;
			from.hairSubColors.CopyTo(hairSubColors, 0);
			hairShadeAddColor = from.hairShadeAddColor;
			frontHairColor = from.frontHairColor;
			from.frontHairSubColors.CopyTo(frontHairSubColors, 0);
			frontHairShadeAddColor = from.frontHairShadeAddColor;
			backHairColor = from.backHairColor;
			from.backHairSubColors.CopyTo(backHairSubColors, 0);
			backHairShadeAddColor = from.backHairShadeAddColor;
			addHairColor = from.addHairColor;
			from.addHairSubColors.CopyTo(addHairSubColors, 0);
			addHairShadeAddColor = from.addHairShadeAddColor;
			leftEyeColor = from.leftEyeColor;
			rightEyeColor = from.rightEyeColor;
			eyebrowColor = from.eyebrowColor;
			skinColor = from.skinColor;
			from.topSubColors.CopyTo(topSubColors, 0);
			from.bottomSubColors.CopyTo(bottomSubColors, 0);
			from.headSubColors.CopyTo(headSubColors, 0);
			from.rightHandSubColors.CopyTo(rightHandSubColors, 0);
			from.leftHandSubColors.CopyTo(leftHandSubColors, 0);
			Voice = from.Voice;
		}

		// 通信用パケットを作る: 接続先の通信バージョンが読める形で
		public HumanAvatarPacket ToPacket(GameConfigData gameConfigData)
		{
			HumanAvatarPacket packet;
			// The newest packet form the peer can read is picked: the voice version first, then
			// the customization version, else the first form; every field below is filled whatever
			// class is picked.
			if (gameConfigData.IsNetworkVersionLater(HumanAvatarPacket.VoiceTypeVersion))
			{
				packet = new HumanAvatarPacket3();
			}
			else if (gameConfigData.IsNetworkVersionLater(HumanAvatarPacket.CustomDataVersion))
			{
				packet = new HumanAvatarPacket2();
			}
			else
			{
				packet = new HumanAvatarPacket();
			}

			packet.gender = gender;
			packet.hairColor = HumanAvatarPacket.ToInt(hairColor);
			packet.hairSubColors = HumanAvatarPacket.ToInts(hairSubColors);
			packet.hairShadeAddColor = HumanAvatarPacket.ToInt(hairShadeAddColor);
			packet.leftEyeColor = HumanAvatarPacket.ToInt(leftEyeColor);
			packet.rightEyeColor = HumanAvatarPacket.ToInt(rightEyeColor);
			packet.browColor = HumanAvatarPacket.ToInt(eyebrowColor);
			packet.skinColor = HumanAvatarPacket.ToInt(skinColor);
			packet.age = age;
			// Body shape goes as one array in the order weight, height, muscleMass, which
			// FromPacket reads back in the same order.
			packet.shape = new int[] { weight, height, muscleMass };
			// Each hair part's four adjust values go into one int, one byte each.
			packet.hairAdjust1 = HumanAvatarPacket.PackAdjusts(hairAdjusts);
			packet.hairAdjust2 = HumanAvatarPacket.PackAdjusts(frontHairAdjusts);
			packet.hairAdjust3 = HumanAvatarPacket.PackAdjusts(backHairAdjusts);
			packet.hairAdjust4 = HumanAvatarPacket.PackAdjusts(addHairAdjusts);
			packet.noseSize = noseSize;
			packet.nosePosition = nosePosition;
			// Cloned so the packet and this avatar do not share the array.
			packet.noseShapes = (int[])noseShapes.Clone();
			packet.mouthSize = mouthWidthSize;
			packet.mouthPosition = mouthPosition;
			packet.eyeHeightSize = eyeHeightSize;
			packet.eyeWidthSize = eyeWidthSize;
			packet.eyePosition = new int[] { eyeDistance, eyeHeight };
			packet.browShapes = (int[])eyebrowShapes.Clone();
			packet.breastSize = breastSize;
			packet.accessoryIds = new int[accessories.Length];
			for (int i = 0; i < accessories.Length; i++)
			{
				packet.accessoryIds[i] = accessories[i].id;
			}
			// Ten part ids in a fixed order that FromPacket's parts[0] to parts[9] must match.
			packet.bodyParts = new int[] { faceId, hairId, frontHairId, backHairId, addHairId, topId, bottomId, headId, rightHandId, leftHandId };
			packet.mainWeapon = mainWeapon.id;
			packet.subWeapon = subWeapon.id;
			packet.headAccessory = headAccessory.id;
			// Six entries for three accessories: 0 main weapon, 1 sub weapon, 2 head accessory,
			// then the accessories in slot order from 3.
			packet.customData = new ItemCustomBase[2 + 1 + accessories.Length];
			packet.customData[0] = HumanAvatarPacket.ToCustom(mainWeapon.subColors, mainWeapon.sheathePosition, mainWeapon.sheatheRotation, mainWeapon.sheatheScale, mainWeapon.mirror);
			packet.customData[1] = HumanAvatarPacket.ToCustom(subWeapon.subColors, subWeapon.sheathePosition, subWeapon.sheatheRotation, subWeapon.sheatheScale, subWeapon.mirror);
			packet.customData[2] = HumanAvatarPacket.ToCustom(headAccessory.subColors, headAccessory.position, headAccessory.rotation, headAccessory.scale, headAccessory.mirror);
			for (int i = 0; i < accessories.Length; i++)
			{
				AvatarAccessoryInfo info = accessories[i];
				packet.customData[3 + i] = HumanAvatarPacket.ToCustom(info.subColors, info.position, info.rotation, info.scale, info.mirror);
			}
			// Only the low 8 bits of Voice are sent, so 300 becomes 44.
			packet.VoiceType = (byte)Voice;
			return packet;
		}

		// パケットから値を取り込む (前髪・後髪・付け毛は髪と同じ色になる)
		public void FromPacket(HumanAvatarPacket packet)
		{
			gender = packet.gender;
			hairColor = HumanAvatarPacket.ToColor(packet.hairColor);
			HumanAvatarPacket.ToColors(packet.hairSubColors, hairSubColors);
			hairShadeAddColor = HumanAvatarPacket.ToColor(packet.hairShadeAddColor);
			// The packet has one set of hair colors, so the front, back and added hair take the
			// main hair's color, shade color and sub colors.
			frontHairColor = backHairColor = addHairColor = hairColor;
			frontHairShadeAddColor = backHairShadeAddColor = addHairShadeAddColor = hairShadeAddColor;
			hairSubColors.CopyTo(frontHairSubColors, 0);
			hairSubColors.CopyTo(backHairSubColors, 0);
			hairSubColors.CopyTo(addHairSubColors, 0);
			leftEyeColor = HumanAvatarPacket.ToColor(packet.leftEyeColor);
			rightEyeColor = HumanAvatarPacket.ToColor(packet.rightEyeColor);
			eyebrowColor = HumanAvatarPacket.ToColor(packet.browColor);
			skinColor = HumanAvatarPacket.ToColor(packet.skinColor);
			age = packet.age;
			// Starts from the current values and overwrites only what the packet holds: with a
			// two-entry shape, weight and height change and muscleMass stays.
			int[] shape = { weight, height, muscleMass };
			System.Array.Copy(packet.shape, shape, Mathf.Min(packet.shape.Length, shape.Length));
			weight = shape[0];
			height = shape[1];
			muscleMass = shape[2];
			HumanAvatarPacket.UnpackAdjusts(packet.hairAdjust1, hairAdjusts);
			HumanAvatarPacket.UnpackAdjusts(packet.hairAdjust2, frontHairAdjusts);
			HumanAvatarPacket.UnpackAdjusts(packet.hairAdjust3, backHairAdjusts);
			HumanAvatarPacket.UnpackAdjusts(packet.hairAdjust4, addHairAdjusts);
			noseSize = packet.noseSize;
			nosePosition = packet.nosePosition;
			// Short nose and brow shape arrays overwrite only their leading entries; packet
			// entries past the array sizes are dropped.
			System.Array.Copy(packet.noseShapes, noseShapes, Mathf.Min(packet.noseShapes.Length, noseShapes.Length));
			mouthWidthSize = packet.mouthSize;
			mouthPosition = packet.mouthPosition;
			eyeHeightSize = packet.eyeHeightSize;
			eyeWidthSize = packet.eyeWidthSize;
			// An eye position with fewer than two entries leaves both values unchanged.
			if (packet.eyePosition.Length >= 2)
			{
				eyeDistance = packet.eyePosition[0];
				eyeHeight = packet.eyePosition[1];
			}
			System.Array.Copy(packet.browShapes, eyebrowShapes, Mathf.Min(packet.browShapes.Length, eyebrowShapes.Length));
			breastSize = packet.breastSize;
			for (int i = 0; i < accessories.Length; i++)
			{
				// Customization is cleared first, so a slot without custom data keeps no old dyes
				// or offsets; slots past the packet's id list get id 0.
				accessories[i].ClearCustomize();
				accessories[i].id = i < packet.accessoryIds.Length ? packet.accessoryIds[i] : 0;
			}
			// Unlike shape, a missing part id becomes 0 because parts starts zeroed; ids past the
			// tenth are ignored.
			int[] parts = new int[10];
			System.Array.Copy(packet.bodyParts, parts, Mathf.Min(packet.bodyParts.Length, parts.Length));
			faceId = parts[0];
			hairId = parts[1];
			frontHairId = parts[2];
			backHairId = parts[3];
			addHairId = parts[4];
			topId = parts[5];
			bottomId = parts[6];
			headId = parts[7];
			rightHandId = parts[8];
			leftHandId = parts[9];
			mainWeapon.ClearCustomize();
			mainWeapon.id = packet.mainWeapon;
			subWeapon.ClearCustomize();
			subWeapon.id = packet.subWeapon;
			headAccessory.ClearCustomize();
			headAccessory.id = packet.headAccessory;
			// Entries are matched by position in the layout ToPacket uses; missing entries leave
			// the cleared customization, and an empty array, the packet's default, leaves all of
			// them cleared.
			ItemCustomBase[] custom = packet.customData;
			if (custom.Length > 0) FromCustom(custom[0], mainWeapon.subColors, out mainWeapon.sheathePosition, out mainWeapon.sheatheRotation, out mainWeapon.sheatheScale, out mainWeapon.mirror);
			if (custom.Length > 1) FromCustom(custom[1], subWeapon.subColors, out subWeapon.sheathePosition, out subWeapon.sheatheRotation, out subWeapon.sheatheScale, out subWeapon.mirror);
			if (custom.Length > 2) FromCustom(custom[2], headAccessory.subColors, out headAccessory.position, out headAccessory.rotation, out headAccessory.scale, out headAccessory.mirror);
			for (int i = 0; i < accessories.Length && 3 + i < custom.Length; i++)
			{
				AvatarAccessoryInfo info = accessories[i];
				FromCustom(custom[3 + i], info.subColors, out info.position, out info.rotation, out info.scale, out info.mirror);
			}
			// VoiceType stays 0 when the packet carried no voice entry.
			Voice = packet.VoiceType;
		}

		private static void FromCustom(ItemCustomBase custom, Color32[] subColors, out Vector3 position, out Vector3 rotation, out Vector3 scale, out bool mirror)
		{
			// Each color takes four bytes in RGBA order, and the loop stops at the first color
			// without four full bytes: six bytes fill only color 0, because color 1 needs bytes 4
			// to 7.
			for (int i = 0; i < subColors.Length && i * 4 + 3 < custom.SubColor.Length; i++)
			{
				subColors[i] = new Color32(custom.SubColor[i * 4], custom.SubColor[i * 4 + 1], custom.SubColor[i * 4 + 2], custom.SubColor[i * 4 + 3]);
			}
			// Copied component by component into new Vector3 values.
			position = new Vector3(custom.Position.x, custom.Position.y, custom.Position.z);
			rotation = new Vector3(custom.Rotation.x, custom.Rotation.y, custom.Rotation.z);
			scale = new Vector3(custom.Scale.x, custom.Scale.y, custom.Scale.z);
			mirror = custom.Mirror;
		}
	}
}
