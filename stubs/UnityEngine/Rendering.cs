// Stand-in for the game engine: cameras, renderers, meshes, textures, animation, audio, physics, assets, platform.
namespace UnityEngine
{
	public sealed class Camera : Behaviour { }
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public class Renderer : Component { }
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public enum SkinQuality { Auto, Bone1, Bones2, Bones4 }
	public sealed class Mesh : Object { }
	public sealed class MeshFilter : Component { }
	public class Material : Object { }
	public sealed class MaterialPropertyBlock { }
	public sealed class Shader : Object { }
	public class Texture : Object { }
	public sealed class Texture2D : Texture { }
	public class RenderTexture : Texture { }
	public sealed class Sprite : Object { }
	public sealed class Light : Behaviour { }
	public sealed class LightProbes : Object { }
	public sealed class LensFlare : Behaviour { }
	public class CullingGroup { }
	public struct CullingGroupEvent { }
	public sealed class ParticleSystem : Component { }
	public static class Graphics { }
	public class Animator : Behaviour { }
	public class RuntimeAnimatorController : Object { }
	public class AnimatorOverrideController : RuntimeAnimatorController { }
	public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }
	public sealed class Animation : Behaviour { }
	public sealed class AnimationClip : Object { }
	public enum AnimationCullingType { AlwaysAnimate, BasedOnRenderers }
	public enum AnimationBlendMode { Blend, Additive }
	public sealed class AudioSource : Behaviour { }
	public sealed class AudioClip : Object { }
	public class Collider : Component { }
	public sealed class MeshCollider : Collider { }
	public class Collider2D : Behaviour { }
	public sealed class BoxCollider2D : Collider2D { }
	public struct RaycastHit { }
	public static class Physics { }
	public static class Physics2D { }
	public class AssetBundle : Object { }
	public class AssetBundleCreateRequest : AsyncOperation { }
	public class WWW : System.IDisposable { public void Dispose() { } }
	public class AndroidJavaObject : System.IDisposable { public void Dispose() { } }
	public class AndroidJavaProxy { }
}
