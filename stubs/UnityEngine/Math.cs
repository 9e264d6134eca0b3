// Stand-in for the game engine: vectors, rotations, matrices, colours, rectangles and Mathf.
namespace UnityEngine
{
	public struct Vector2 { public float x, y; public Vector2(float x, float y) { this.x = x; this.y = y; } }
	public struct Vector3 { public float x, y, z; public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; } }
	public struct Vector4 { public float x, y, z, w; }
	public struct Vector2Int { public int x, y; }
	public struct Vector3Int { public int x, y, z; }
	public struct Quaternion { public float x, y, z, w; }
	public struct Matrix4x4 { }
	public struct Color { public float r, g, b, a; }
	public struct Color32 { public byte r, g, b, a; }
	public struct Rect { }
	public struct Bounds { }
	public struct Ray { }
	public struct Plane { }
	public static class Mathf { }
	public static class Random { }
}
