using UnityEngine;

namespace Briletro
{
/// <summary>
/// Avatar Pet Data.
/// </summary>
public class AvatarPetData : IdData
{
	public string modelPath;
	public string texturePath;
	public string utilityTexturePath;
	public string motionPath;
	/// <summary>
	/// Id of a ride coordinate record.
	/// </summary>
	public int rideCoordId;
}
}
