/*
 * Numbers the face custom items from 0 in declaration order; Reserved13 to Reserved15 hold slots
 * 13 to 15, so the NPC items start at 16.
 */
namespace Briletro
{
	/// <summary>
	/// 表情で 0 へ寄せられる顔カスタム項目 (HumanFacialData.adjustBits のビット番号、LVEFacialParam.originalCustom の添字)
	/// </summary>
	public enum HumanFacialCustomBit
	{
		EyebrowShape1,
		EyebrowShape2,
		EyeHeight,
		EyeDistance,
		EyeWidthSize,
		EyeHeightSize,
		NosePosition,
		NoseSize,
		NoseShape1,
		NoseShape2,
		NoseShape3,
		MouthPosition,
		MouthWidthSize,
		Reserved13,
		Reserved14,
		Reserved15,
		NpcEyebrow,
		NpcEye,
		NpcNose,
		NpcMouth,
		/// <summary>
		/// Max equals 20, the number of items.
		/// </summary>
		Max
	}
}
