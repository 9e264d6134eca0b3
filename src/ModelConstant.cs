namespace Briletro
{
	/// <summary>
	/// モデルの定数
	/// </summary>
	public static class ModelConstant
	{
		/// <summary>
		/// ModelBoneId の値で引く、ボーンの装備位置 (GameConstant.EquipmentAreaBoneNames の添字)
		/// </summary>
		public static readonly EquipmentBoneType[] BoneNames =
		{
			EquipmentBoneType.Hips,
			EquipmentBoneType.LeftFoot,
			EquipmentBoneType.RightFoot,
			EquipmentBoneType.Spine1,
			EquipmentBoneType.LeftForeArm,
			EquipmentBoneType.RightForeArm,
			EquipmentBoneType.Head,
			EquipmentBoneType.MainWeapon,
			EquipmentBoneType.SubWeapon,
		};

		/// <summary>
		/// PhysicsBoneType の値で引く、揺れ物ボーンの名前の先頭 (8 はアクセサリ・武器、9 は胸)
		/// </summary>
		public static readonly string[] PhysicsBoneNames =
		{
			"PhyTop",
			"PhyBottom",
			"PhyHead",
			"PhyHair",
			"PhyHand",
			"PhyFrontHair",
			"PhyBackHair",
			"PhyAddHair",
			"PhyAcce",
			"PhyBreast",
		};
	}
}
