namespace Briletro
{
	/// <summary>
	/// Physics bone kinds, where several names share values. Accessory equals BodyPartsMax (8) and
	/// Breast equals Max (9), so converting 8 or 9 to a string may give either name. NameMax is 10.
	/// </summary>
	public enum PhysicsBoneType : int
	{
		Top = 0,
		Bottom = 1,
		Head = 2,
		Hair = 3,
		Hand = 4,
		FrontHair = 5,
		BackHair = 6,
		AddHair = 7,
		BodyPartsMax = 8,
		Accessory = 8,
		Max = 9,
		Breast = 9,
		NameMax = 10,
	}
	
	
}
