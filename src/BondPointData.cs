using UnityEngine;

namespace Briletro
{
/// <summary>
/// Bond Point Row Data.
/// </summary>
public class BondPointData : IdData
{
	/// <summary>
	/// Points needed for this bond point record.
	/// </summary>
	public int needPoint;
}
}
