using UnityEngine;

namespace Briletro
{
/// <summary>
/// Avatar Head Data.
/// </summary>
public class AvatarHeadData : AvatarArmorData
{

}
}
