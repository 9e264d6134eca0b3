using UnityEngine;

namespace Briletro
{
/// <summary>
/// Bond Point Level Buff Row Data.
/// </summary>
public class BondPointBuffLevelData : IdData
{
	public int bondLevel;
	/// <summary>
	/// Passive buff granted from this bond level.
	/// </summary>
	public int passiveBuffId;
}

/// <summary>
/// Bond Point Buff Row Data.
/// </summary>
public class BondPointBuffData : IdData
{
	public BondPointBuffLevelData[] levels;
}
}
