// Stand-in for the game engine: the transform's world-space math (world position, rotation, scale, directions).
namespace UnityEngine
{
	public partial class Transform { public void SetParent(Transform p, bool worldPositionStays) { SetParentCore(p); } }
}
