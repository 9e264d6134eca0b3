/*
 * Carries a human avatar's look as numbered parameters. Read takes parameters in any order and
 * skips unknown codes, so fields that never arrive keep their defaults, with arrays empty rather
 * than null. Write sends the look items through WriteLooks. The static helpers turn colors, hair
 * adjusts and item customization into the int and byte forms that HumanAvatarData packs and
 * unpacks.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// 人型アバターパケット (最初の形: カスタマイズ情報とボイスなし)
	/// </summary>
	public class HumanAvatarPacket : ParameterPacketBase
	{
		// この通信バージョンからカスタマイズ情報、ボイスの種類を送る
		public const int CustomDataVersion = 22;
		public const int VoiceTypeVersion = 44;

		/// <summary>
		/// Codes start at 1 and count up, so Gender is 1, HeadAccessory 29, HumanAvatarCustom 30
		/// and VoiceType 31; the values travel over the network, so inserting or reordering a
		/// member changes every later code.
		/// </summary>
		public enum ParameterCode : byte
		{
			Gender = 1,
			HairColor,
			HairSubColors,
			HairShadeAddColor,
			LeftEyeColor,
			RightEyeColor,
			BrowColor,
			SkinColor,
			Age,
			Shape,
			HairAdjust1,
			HairAdjust2,
			HairAdjust3,
			HairAdjust4,
			NoseSize,
			NosePosition,
			NoseShapes,
			MouthSize,
			MouthPosition,
			EyeHeightSize,
			EyeWidthSize,
			EyePosition,
			BrowShapes,
			BreastSize,
			AccessoryId,
			BodyParts,
			SubWeapon,
			MainWeapon,
			HeadAccessory,
			HumanAvatarCustom,
			VoiceType,
		}

		public GenderType gender;
		public int hairColor;
		/// <summary>
		/// Empty defaults keep Write and HumanAvatarData.FromPacket from meeting null when a
		/// parameter never arrived.
		/// </summary>
		public int[] hairSubColors = new int[0];
		public int hairShadeAddColor;
		public int leftEyeColor;
		public int rightEyeColor;
		public int browColor;
		public int skinColor;
		public int age;
		public int[] shape = new int[0];
		public int hairAdjust1;
		public int hairAdjust2;
		public int hairAdjust3;
		public int hairAdjust4;
		public int noseSize;
		public int nosePosition;
		public int[] noseShapes = new int[0];
		public int mouthSize;
		public int mouthPosition;
		public int eyeHeightSize;
		public int eyeWidthSize;
		public int[] eyePosition = new int[0];
		public int[] browShapes = new int[0];
		public int breastSize;
		public int[] accessoryIds = new int[0];
		public int[] bodyParts = new int[0];
		public int subWeapon;
		public int mainWeapon;
		public int headAccessory;
		public ItemCustomBase[] customData = new ItemCustomBase[0];
		public byte VoiceType;

		public override void Read(NetworkReader reader)
		{
			// The header is consumed before the parameter count is read.
			reader.ReadEventCode();
			int count = reader.ReadParameterCount();
			for (int i = 0; i < count; i++)
			{
				switch ((ParameterCode)reader.ReadParameterCode())
				{
					case ParameterCode.Gender: gender = (GenderType)reader.ReadInt(); break;
					case ParameterCode.HairColor: hairColor = reader.ReadInt(); break;
					case ParameterCode.HairSubColors: hairSubColors = reader.ReadIntArray(); break;
					case ParameterCode.HairShadeAddColor: hairShadeAddColor = reader.ReadInt(); break;
					case ParameterCode.LeftEyeColor: leftEyeColor = reader.ReadInt(); break;
					case ParameterCode.RightEyeColor: rightEyeColor = reader.ReadInt(); break;
					case ParameterCode.BrowColor: browColor = reader.ReadInt(); break;
					case ParameterCode.SkinColor: skinColor = reader.ReadInt(); break;
					case ParameterCode.Age: age = reader.ReadInt(); break;
					case ParameterCode.Shape: shape = reader.ReadIntArray(); break;
					case ParameterCode.HairAdjust1: hairAdjust1 = reader.ReadInt(); break;
					case ParameterCode.HairAdjust2: hairAdjust2 = reader.ReadInt(); break;
					case ParameterCode.HairAdjust3: hairAdjust3 = reader.ReadInt(); break;
					case ParameterCode.HairAdjust4: hairAdjust4 = reader.ReadInt(); break;
					case ParameterCode.NoseSize: noseSize = reader.ReadInt(); break;
					case ParameterCode.NosePosition: nosePosition = reader.ReadInt(); break;
					case ParameterCode.NoseShapes: noseShapes = reader.ReadIntArray(); break;
					case ParameterCode.MouthSize: mouthSize = reader.ReadInt(); break;
					case ParameterCode.MouthPosition: mouthPosition = reader.ReadInt(); break;
					case ParameterCode.EyeHeightSize: eyeHeightSize = reader.ReadInt(); break;
					case ParameterCode.EyeWidthSize: eyeWidthSize = reader.ReadInt(); break;
					case ParameterCode.EyePosition: eyePosition = reader.ReadIntArray(); break;
					case ParameterCode.BrowShapes: browShapes = reader.ReadIntArray(); break;
					case ParameterCode.BreastSize: breastSize = reader.ReadInt(); break;
					case ParameterCode.AccessoryId: accessoryIds = reader.ReadIntArray(); break;
					case ParameterCode.BodyParts: bodyParts = reader.ReadIntArray(); break;
					case ParameterCode.SubWeapon: subWeapon = reader.ReadInt(); break;
					case ParameterCode.MainWeapon: mainWeapon = reader.ReadInt(); break;
					case ParameterCode.HeadAccessory: headAccessory = reader.ReadInt(); break;
					// Custom data and voice are read by this base Read, so every packet form can
					// take them in.
					case ParameterCode.HumanAvatarCustom: customData = reader.ReadParameterPacketArray<ItemCustomBase>(); break;
					case ParameterCode.VoiceType: VoiceType = reader.ReadByte(); break;
					// Unknown codes are skipped, so a packet with extra parameters still reads.
					default: reader.SkipParameter(); break;
				}
			}
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(RequestCode.Parameter);
			// The count must equal what WriteLooks writes, 29 items from Gender through
			// HeadAccessory; this form sends no custom data or voice.
			writer.WriteParameterCount(29);
			WriteLooks(writer);
		}

		// 見た目の 29 項目 (HumanAvatarPacket2 以降はこの後にカスタマイズ情報が続く)
		protected void WriteLooks(NetworkWriter writer)
		{
			writer.WriteParameterCode((byte)ParameterCode.Gender);
			writer.WriteInt((int)gender);
			writer.WriteParameterCode((byte)ParameterCode.HairColor);
			writer.WriteInt(hairColor);
			writer.WriteParameterCode((byte)ParameterCode.HairSubColors);
			writer.WriteIntArray(hairSubColors, 0, hairSubColors.Length);
			writer.WriteParameterCode((byte)ParameterCode.HairShadeAddColor);
			writer.WriteInt(hairShadeAddColor);
			writer.WriteParameterCode((byte)ParameterCode.LeftEyeColor);
			writer.WriteInt(leftEyeColor);
			writer.WriteParameterCode((byte)ParameterCode.RightEyeColor);
			writer.WriteInt(rightEyeColor);
			writer.WriteParameterCode((byte)ParameterCode.BrowColor);
			writer.WriteInt(browColor);
			writer.WriteParameterCode((byte)ParameterCode.SkinColor);
			writer.WriteInt(skinColor);
			writer.WriteParameterCode((byte)ParameterCode.Age);
			writer.WriteInt(age);
			writer.WriteParameterCode((byte)ParameterCode.Shape);
			writer.WriteIntArray(shape, 0, shape.Length);
			writer.WriteParameterCode((byte)ParameterCode.HairAdjust1);
			writer.WriteInt(hairAdjust1);
			writer.WriteParameterCode((byte)ParameterCode.HairAdjust2);
			writer.WriteInt(hairAdjust2);
			writer.WriteParameterCode((byte)ParameterCode.HairAdjust3);
			writer.WriteInt(hairAdjust3);
			writer.WriteParameterCode((byte)ParameterCode.HairAdjust4);
			writer.WriteInt(hairAdjust4);
			writer.WriteParameterCode((byte)ParameterCode.NoseSize);
			writer.WriteInt(noseSize);
			writer.WriteParameterCode((byte)ParameterCode.NosePosition);
			writer.WriteInt(nosePosition);
			writer.WriteParameterCode((byte)ParameterCode.NoseShapes);
			writer.WriteIntArray(noseShapes, 0, noseShapes.Length);
			writer.WriteParameterCode((byte)ParameterCode.MouthSize);
			writer.WriteInt(mouthSize);
			writer.WriteParameterCode((byte)ParameterCode.MouthPosition);
			writer.WriteInt(mouthPosition);
			writer.WriteParameterCode((byte)ParameterCode.EyeHeightSize);
			writer.WriteInt(eyeHeightSize);
			writer.WriteParameterCode((byte)ParameterCode.EyeWidthSize);
			writer.WriteInt(eyeWidthSize);
			writer.WriteParameterCode((byte)ParameterCode.EyePosition);
			writer.WriteIntArray(eyePosition, 0, eyePosition.Length);
			writer.WriteParameterCode((byte)ParameterCode.BrowShapes);
			writer.WriteIntArray(browShapes, 0, browShapes.Length);
			writer.WriteParameterCode((byte)ParameterCode.BreastSize);
			writer.WriteInt(breastSize);
			writer.WriteParameterCode((byte)ParameterCode.AccessoryId);
			writer.WriteIntArray(accessoryIds, 0, accessoryIds.Length);
			writer.WriteParameterCode((byte)ParameterCode.BodyParts);
			writer.WriteIntArray(bodyParts, 0, bodyParts.Length);
			writer.WriteParameterCode((byte)ParameterCode.SubWeapon);
			writer.WriteInt(subWeapon);
			writer.WriteParameterCode((byte)ParameterCode.MainWeapon);
			writer.WriteInt(mainWeapon);
			writer.WriteParameterCode((byte)ParameterCode.HeadAccessory);
			writer.WriteInt(headAccessory);
		}

		// 色は RGBA を 1 Byte ずつ詰めた int で送る
		public static int ToInt(Color32 color)
		{
			// Red goes in the low byte: r 0x10, g 0x20, b 0x30, a 0xFF gives 0xFF302010, which is
			// a negative int whenever alpha is 128 or more.
			return color.r | (color.g << 8) | (color.b << 16) | (color.a << 24);
		}

		public static Color32 ToColor(int value)
		{
			// Each shift followed by a byte cast keeps one byte, so a negative value reads back
			// correctly.
			return new Color32((byte)value, (byte)(value >> 8), (byte)(value >> 16), (byte)(value >> 24));
		}

		public static int[] ToInts(Color32[] colors)
		{
			int[] values = new int[colors.Length];
			for (int i = 0; i < colors.Length; i++)
			{
				values[i] = ToInt(colors[i]);
			}
			return values;
		}

		public static void ToColors(int[] values, Color32[] colors)
		{
			// Copies only as many as both arrays hold; extra target colors keep their values.
			for (int i = 0; i < colors.Length && i < values.Length; i++)
			{
				colors[i] = ToColor(values[i]);
			}
		}

		// 髪の調整値 (-128 ～ 127) 4 つを 1 Byte ずつ詰める
		public static int PackAdjusts(int[] adjusts)
		{
			int value = 0;
			for (int i = 0; i < adjusts.Length && i < 4; i++)
			{
				// Masking keeps each value's two's-complement byte: {-1, 2, 0, 127} packs to
				// 0x7F0002FF. Entries past the fourth are ignored, and an out-of-range value
				// wraps, so 200 comes back as -56.
				value |= (adjusts[i] & 0xff) << (i * 8);
			}
			return value;
		}

		public static void UnpackAdjusts(int value, int[] adjusts)
		{
			for (int i = 0; i < adjusts.Length && i < 4; i++)
			{
				// The sbyte cast restores the sign, so byte 0xFF unpacks to -1.
				adjusts[i] = (sbyte)(value >> (i * 8));
			}
		}

		// 武器・アクセサリの染色と補正: 色は RGBA の順に並べる
		public static ItemCustomBase ToCustom(Color32[] subColors, Vector3 position, Vector3 rotation, Vector3 scale, bool mirror)
		{
			// Four bytes per color, so two sub colors make eight bytes.
			byte[] colorBytes = new byte[subColors.Length * 4];
			for (int i = 0; i < subColors.Length; i++)
			{
				colorBytes[i * 4] = subColors[i].r;
				colorBytes[i * 4 + 1] = subColors[i].g;
				colorBytes[i * 4 + 2] = subColors[i].b;
				colorBytes[i * 4 + 3] = subColors[i].a;
			}
			return new ItemCustomBase(colorBytes, position, rotation, scale, mirror);
		}
	}
}
