using UnityEngine;

namespace Briletro
{
/// <summary>
/// Avatar Torso Armor Data.
/// </summary>
public class AvatarTopData : AvatarArmorData
{

}
}
