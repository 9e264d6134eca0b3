using UnityEngine;

namespace Briletro
{
/// <summary>
/// Bond Levelup Data.
/// </summary>
public class BondLevelupData : IdData
{
	/// <summary>
	/// Amount of Zell needed for this level-up record.
	/// </summary>
	public int needZell;
}
}
