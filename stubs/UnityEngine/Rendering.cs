// Stand-in for the game engine: cameras, renderers, meshes, materials, shaders, textures, sprites, lights, culling, particles.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum SkinQuality { Auto, Bone1, Bones2, Bones4 }
	public enum MeshTopology { Triangles = 0, Quads = 2, Lines = 3, LineStrip = 4, Points = 5 }
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, RGB565 = 7 }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum SpriteMeshType { FullRect, Tight }

	// カメラ: 投影の設定を保持し、変換は RenderingCamera.cs で行う
	public sealed partial class Camera : Behaviour
	{
		internal static readonly List<Camera> _cameras = new List<Camera>();
		float _aspect = -1f;
		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public int eventMask { get; set; } = -1;
		public float[] layerCullDistances { get; set; } = new float[32];
		public bool useOcclusionCulling { get; set; } = true;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public RenderTexture targetTexture { get; set; }
		// 画面に対する割合での描画範囲
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		// 指定がなければ描画先の縦横比
		public float aspect
		{
			get { return _aspect > 0f ? _aspect : (pixelHeight > 0f ? pixelWidth / pixelHeight : 1f); }
			set { _aspect = value; }
		}
		public Camera() { _cameras.Add(this); }
	}

	// 描画対象の共通部分: 有効状態・マテリアル・並び順・プロパティブロックを保持する
	public class Renderer : Component
	{
		Material[] _sharedMaterials = new Material[0];
		bool _instanced;
		MaterialPropertyBlock _block;
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public int sortingLayerID { get; set; }
		public bool receiveShadows { get; set; } = true;
		public bool useLightProbes { get; set; } = true;
		public Transform probeAnchor { get; set; }
		public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
		public ReflectionProbeUsage reflectionProbeUsage { get; set; } = ReflectionProbeUsage.BlendProbes;
		internal virtual Mesh DrawnMesh { get { var f = GetComponent<MeshFilter>(); return f != null ? f.sharedMesh : null; } }
		// 描くメッシュの範囲の八隅を世界へ写した範囲。メッシュがなければ位置だけ
		public Bounds bounds
		{
			get
			{
				Mesh m = DrawnMesh;
				if (m == null || m.vertices.Length == 0) return new Bounds(transform.position, Vector3.zero);
				Bounds lb = Physics.Enclose(m.vertices);
				Vector3 mn = lb.min, mx = lb.max;
				var w = new Vector3[8];
				for (int i = 0; i < 8; i++) w[i] = transform.TransformPoint(new Vector3((i & 1) != 0 ? mx.x : mn.x, (i & 2) != 0 ? mx.y : mn.y, (i & 4) != 0 ? mx.z : mn.z));
				return Physics.Enclose(w);
			}
		}
		public Material sharedMaterial
		{
			get { return _sharedMaterials.Length > 0 ? _sharedMaterials[0] : null; }
			set { _sharedMaterials = new Material[] { value }; _instanced = false; }
		}
		public Material[] sharedMaterials
		{
			get { return (Material[])_sharedMaterials.Clone(); }
			set { _sharedMaterials = value != null ? (Material[])value.Clone() : new Material[0]; _instanced = false; }
		}
		// 初めて読まれたときに共有マテリアルをこのレンダラー専用の複製に差し替える
		public Material material
		{
			get { return materials.Length > 0 ? _sharedMaterials[0] : null; }
			set { sharedMaterial = value; _instanced = true; }
		}
		public Material[] materials
		{
			get
			{
				if (!_instanced) {
					for (int i = 0; i < _sharedMaterials.Length; i++) {
						if (_sharedMaterials[i] != null) _sharedMaterials[i] = new Material(_sharedMaterials[i]);
					}
					_instanced = true;
				}
				return (Material[])_sharedMaterials.Clone();
			}
			set { sharedMaterials = value; _instanced = true; }
		}
		public void GetPropertyBlock(MaterialPropertyBlock properties)
		{
			properties.CopyFrom(_block);
		}
		public void SetPropertyBlock(MaterialPropertyBlock properties)
		{
			if (properties == null) { _block = null; return; }
			if (_block == null) _block = new MaterialPropertyBlock();
			_block.CopyFrom(properties);
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		readonly Dictionary<int, float> _blendShapeWeights = new Dictionary<int, float>();
		public SkinQuality quality { get; set; }
		public bool updateWhenOffscreen { get; set; }
		public Mesh sharedMesh { get; set; }
		internal override Mesh DrawnMesh { get { return sharedMesh; } }
		public Transform[] bones { get; set; } = new Transform[0];
		public void SetBlendShapeWeight(int index, float value) { _blendShapeWeights[index] = value; }
		public float GetBlendShapeWeight(int index)
		{
			float w;
			return _blendShapeWeights.TryGetValue(index, out w) ? w : 0f;
		}
	}

	// 頂点・インデックスを保持するメッシュ。範囲と法線は頂点から計算する
	public sealed class Mesh : Object
	{
		Vector3[] _vertices = new Vector3[0];
		int[] _indices = new int[0];
		readonly List<string> _blendShapeNames = new List<string>();
		public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; } }
		/// <summary>
		/// Setting triangles leaves bounds unchanged here, while Unity recalculates the bounds when
		/// triangles are assigned; call RecalculateBounds after setting triangles.
		/// </summary>
		public int[] triangles { get { return (int[])_indices.Clone(); } set { _indices = value != null ? (int[])value.Clone() : new int[0]; topology = MeshTopology.Triangles; } }
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		/// <summary>
		/// normals can only be set by RecalculateNormals or Clear here, whereas Unity's
		/// Mesh.normals has a public setter.
		/// </summary>
		public Vector3[] normals { get; private set; } = new Vector3[0];
		public Matrix4x4[] bindposes { get; set; } = new Matrix4x4[0];
		/// <summary>
		/// bounds can only be set by RecalculateBounds or Clear here, whereas Unity's Mesh.bounds
		/// can be assigned directly.
		/// </summary>
		public Bounds bounds { get; private set; }
		internal MeshTopology topology { get; private set; }
		/// <summary>
		/// Nothing here adds blend shape names, so this count is always 0 and GetBlendShapeIndex
		/// always gives -1; Unity fills them from imported shapes or AddBlendShapeFrame.
		/// </summary>
		public int blendShapeCount { get { return _blendShapeNames.Count; } }
		public string GetBlendShapeName(int shapeIndex) { return _blendShapeNames[shapeIndex]; }
		public int GetBlendShapeIndex(string blendShapeName) { return _blendShapeNames.IndexOf(blendShapeName); }
		/// <summary>
		/// The submesh argument is ignored, and the given list replaces all indices, whereas Unity
		/// keeps a separate index list for each submesh.
		/// </summary>
		public void SetIndices(int[] indices, MeshTopology topology, int submesh)
		{
			_indices = (int[])indices.Clone();
			this.topology = topology;
		}
		public void Clear()
		{
			_vertices = new Vector3[0];
			_indices = new int[0];
			uv = new Vector2[0];
			colors = new Color[0];
			normals = new Vector3[0];
			bounds = new Bounds();
		}
		public void RecalculateBounds()
		{
			bounds = Physics.Enclose(_vertices);
		}
		// 面法線を頂点ごとに足し合わせて正規化する
		public void RecalculateNormals()
		{
			var n = new Vector3[_vertices.Length];
			if (topology == MeshTopology.Triangles) {
				for (int i = 0; i + 2 < _indices.Length; i += 3) {
					int a = _indices[i], b = _indices[i + 1], c = _indices[i + 2];
					Vector3 f = Vector3.Cross(_vertices[b] - _vertices[a], _vertices[c] - _vertices[a]);
					n[a] += f; n[b] += f; n[c] += f;
				}
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			normals = n;
		}
		/// <summary>
		/// Empty body, while Unity reorders the mesh data for faster drawing.
		/// </summary>
		public void Optimize() { }
	}

	public sealed class MeshFilter : Component
	{
		Mesh _mesh;
		bool _instanced;
		public Mesh sharedMesh { get { return _mesh; } set { _mesh = value; _instanced = false; } }
		// 読まれたときに共有メッシュを複製して専用にする
		public Mesh mesh
		{
			get
			{
				if (_mesh != null && !_instanced) {
					// The copy carries only name, vertices, uv, colors and indices, so its
					// normals, bindposes and bounds start empty; Unity's instanced mesh duplicates
					// all of the mesh data.
					var copy = new Mesh();
					copy.name = _mesh.name;
					copy.vertices = _mesh.vertices;
					copy.uv = _mesh.uv;
					copy.colors = _mesh.colors;
					copy.SetIndices(_mesh.triangles, _mesh.topology, 0);
					_mesh = copy;
				}
				_instanced = true;
				return _mesh;
			}
			set { _mesh = value; _instanced = true; }
		}
	}

	// プロパティ名はすべて Shader.PropertyToID の番号で持つ
	public class Material : Object
	{
		readonly Dictionary<int, object> _props = new Dictionary<int, object>();
		readonly HashSet<string> _keywords = new HashSet<string>();
		static readonly int ColorId = Shader.PropertyToID("_Color");
		static readonly int MainTexId = Shader.PropertyToID("_MainTex");
		public Shader shader { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = new Vector2(1f, 1f);
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		// 読み込まれたプレースホルダーのマテリアルもプロパティ表を持つ
		Material() : this((Shader)null) { }
		public Material(Material source)
		{
			shader = source.shader;
			// The copy keeps the source's name, so Renderer.materials gives copies with unchanged
			// names, while Unity's instanced renderer materials get " (Instance)" appended.
			name = source.name;
			foreach (var kv in source._props) _props[kv.Key] = kv.Value;
			_keywords.UnionWith(source._keywords);
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
		}
		public Color color { get { return GetColor(ColorId); } set { SetColor(ColorId, value); } }
		public Texture mainTexture { get { return GetTexture(MainTexId); } set { SetTexture(MainTexId, value); } }
		public void SetFloat(string name, float value) { _props[Shader.PropertyToID(name)] = value; }
		public void SetFloat(int nameID, float value) { _props[nameID] = value; }
		public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
		public float GetFloat(int nameID) { object v; return _props.TryGetValue(nameID, out v) && v is float ? (float)v : 0f; }
		public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
		public void SetColor(int nameID, Color value) { _props[nameID] = (Vector4)value; }
		public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }
		public Color GetColor(int nameID) { return GetVector(nameID); }
		public void SetVector(string name, Vector4 value) { _props[Shader.PropertyToID(name)] = value; }
		public void SetVector(int nameID, Vector4 value) { _props[nameID] = value; }
		public Vector4 GetVector(string name) { return GetVector(Shader.PropertyToID(name)); }
		public Vector4 GetVector(int nameID) { object v; return _props.TryGetValue(nameID, out v) && v is Vector4 ? (Vector4)v : new Vector4(); }
		public void SetTexture(string name, Texture value) { _props[Shader.PropertyToID(name)] = value; }
		public void SetTexture(int nameID, Texture value) { _props[nameID] = value; }
		public Texture GetTexture(string name) { return GetTexture(Shader.PropertyToID(name)); }
		public Texture GetTexture(int nameID) { object v; return _props.TryGetValue(nameID, out v) ? v as Texture : null; }
		public void EnableKeyword(string keyword) { _keywords.Add(keyword); }
		public void DisableKeyword(string keyword) { _keywords.Remove(keyword); }
	}

	// Renderer に重ねるプロパティ。色も Vector4 として持つ
	public sealed class MaterialPropertyBlock
	{
		readonly Dictionary<int, object> _props = new Dictionary<int, object>();
		internal void CopyFrom(MaterialPropertyBlock other)
		{
			_props.Clear();
			if (other != null) foreach (var kv in other._props) _props[kv.Key] = kv.Value;
		}
		public void Clear() { _props.Clear(); }
		public void SetFloat(string name, float value) { _props[Shader.PropertyToID(name)] = value; }
		public void SetFloat(int nameID, float value) { _props[nameID] = value; }
		public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
		public float GetFloat(int nameID) { object v; return _props.TryGetValue(nameID, out v) && v is float ? (float)v : 0f; }
		public void SetColor(string name, Color value) { _props[Shader.PropertyToID(name)] = (Vector4)value; }
		public void SetColor(int nameID, Color value) { _props[nameID] = (Vector4)value; }
		public void SetVector(string name, Vector4 value) { _props[Shader.PropertyToID(name)] = value; }
		public void SetVector(int nameID, Vector4 value) { _props[nameID] = value; }
		public Vector4 GetVector(string name) { return GetVector(Shader.PropertyToID(name)); }
		public Vector4 GetVector(int nameID) { object v; return _props.TryGetValue(nameID, out v) && v is Vector4 ? (Vector4)v : new Vector4(); }
		public void SetMatrix(string name, Matrix4x4 value) { _props[Shader.PropertyToID(name)] = value; }
		public void SetMatrix(int nameID, Matrix4x4 value) { _props[nameID] = value; }
		public Matrix4x4 GetMatrix(string name) { return GetMatrix(Shader.PropertyToID(name)); }
		public Matrix4x4 GetMatrix(int nameID) { object v; return _props.TryGetValue(nameID, out v) && v is Matrix4x4 ? (Matrix4x4)v : new Matrix4x4(); }
		public void SetTexture(string name, Texture value) { _props[Shader.PropertyToID(name)] = value; }
		public void SetTexture(int nameID, Texture value) { _props[nameID] = value; }
		public Texture GetTexture(string name) { return GetTexture(Shader.PropertyToID(name)); }
		public Texture GetTexture(int nameID) { object v; return _props.TryGetValue(nameID, out v) ? v as Texture : null; }
	}

	// シェーダー: 名前で引くたびに同じものを返す。プロパティ名には通し番号を振る
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, int> _ids = new Dictionary<string, int>();
		static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();
		/// <summary>
		/// Fixed at true, whereas Unity reports whether the shader can run on the current graphics
		/// hardware.
		/// </summary>
		public bool isSupported { get { return true; } }
		public static int PropertyToID(string name)
		{
			lock (_ids) {
				int id;
				if (!_ids.TryGetValue(name, out id)) { id = _ids.Count + 1; _ids[name] = id; }
				return id;
			}
		}
		public static Shader Find(string name)
		{
			Shader s;
			// Any name yields a shader, created and cached on first request, while Unity's
			// Shader.Find returns null for a name it cannot find.
			if (!_shaders.TryGetValue(name, out s)) { s = new Shader(); s.name = name; _shaders[name] = s; }
			return s;
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
		static int _nextNativeId;
		readonly int _nativeId = System.Threading.Interlocked.Increment(ref _nextNativeId);
		public IntPtr GetNativeTexturePtr() { return new IntPtr(_nativeId); }
	}

	// 画素を Color 配列で持つテクスチャ
	public sealed class Texture2D : Texture
	{
		Color[] _pixels;
		public TextureFormat format { get; private set; }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		/// <summary>
		/// mipChain is ignored and no mip levels exist, unlike Unity, which allocates them when it
		/// is true.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
			format = textureFormat;
			_pixels = new Color[width * height];
		}
		static Texture2D _white;
		// 何も貼られていないグラフィックが描く白の 4x4
		internal static Texture2D whiteTexture { get { if (_white == null) { _white = new Texture2D(4, 4); for (int i = 0; i < 16; i++) _white._pixels[i] = Color.white; } return _white; } }
		// 描かれたものがない画面から読むので、範囲内は不透明の黒になる
		public void ReadPixels(Rect source, int destX, int destY)
		{
			// source.x and source.y are ignored; only the source's width and height are used,
			// while Unity reads from that position of the active render target.
			for (int y = 0; y < (int)source.height; y++) {
				for (int x = 0; x < (int)source.width; x++) {
					int px = destX + x, py = destY + y;
					if (px < width && py < height) _pixels[py * width + px] = new Color(0f, 0f, 0f, 1f);
				}
			}
		}
		public void Apply() { }
		public byte[] EncodeToPNG() { return Png.Encode(width, height, _pixels); }
	}

	public class RenderTexture : Texture
	{
		static readonly List<RenderTexture> _pool = new List<RenderTexture>();
		public int depth { get; set; }
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
		}
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
		{
			for (int i = 0; i < _pool.Count; i++) {
				var rt = _pool[i];
				if (rt.width == width && rt.height == height && rt.depth == depthBuffer) { _pool.RemoveAt(i); return rt; }
			}
			return new RenderTexture(width, height, depthBuffer);
		}
		public static void ReleaseTemporary(RenderTexture temp)
		{
			if (temp != null && !_pool.Contains(temp)) _pool.Add(temp);
		}
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }
		public Vector4 border { get; private set; }
		// pivot は rect に対する割合で受け取り、画素で持つ
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
		{
			var s = new Sprite();
			s.texture = texture;
			s.rect = rect;
			s.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			s.pixelsPerUnit = pixelsPerUnit;
			s.border = border;
			s.name = texture != null ? texture.name : "";
			return s;
		}
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType)
		{
			return Create(texture, rect, pivot, pixelsPerUnit, extrude, meshType, new Vector4());
		}
	}

	public sealed class Light : Behaviour { }
	public sealed class LightProbes : Object { }
	public sealed class LensFlare : Behaviour { }
	public sealed class FlareLayer : Behaviour { }
	public static class LightmapSettings
	{
		public static LightProbes lightProbes { get; set; }
	}

	public struct CullingGroupEvent
	{
		public int index { get; internal set; }
		public byte currentDistance { get; internal set; }
		public byte previousDistance { get; internal set; }
	}

	// 球ごとに基準点からの距離帯を求め、帯が変わった球を onStateChanged で知らせる
	public class CullingGroup : IDisposable
	{
		internal static readonly List<CullingGroup> _groups = new List<CullingGroup>();
		public delegate void StateChanged(CullingGroupEvent sphere);
		BoundingSphere[] _spheres = new BoundingSphere[0];
		int _count;
		float[] _distances = new float[0];
		byte[] _bands = new byte[0];
		Transform _reference;
		public StateChanged onStateChanged;
		public bool enabled { get; set; } = true;
		/// <summary>
		/// Stored but unused: Evaluate only computes distance bands, so no visibility is ever
		/// reported, while Unity culls the spheres against this camera and reports visible or
		/// invisible changes.
		/// </summary>
		public Camera targetCamera { get; set; }
		public CullingGroup() { _groups.Add(this); }
		public void SetBoundingSpheres(BoundingSphere[] array) { _spheres = array; _bands = new byte[array.Length]; }
		public void SetBoundingSphereCount(int count) { _count = count; }
		public void SetBoundingDistances(float[] distances) { _distances = distances; }
		public void SetDistanceReferencePoint(Transform transform) { _reference = transform; }
		public void Dispose() { _groups.Remove(this); onStateChanged = null; }
		// エンジンの一フレームごとに呼ぶ: 基準点のある群をすべて評価する
		internal static void UpdateAll()
		{
			foreach (var g in _groups.ToArray()) if (g._reference != null) g.Evaluate(g._reference.position);
		}
		// 一群の評価: 最後の距離を越えたら帯は distances.Length になる
		internal void Evaluate(Vector3 reference)
		{
			if (!enabled) return;
			for (int i = 0; i < _count && i < _spheres.Length; i++) {
				float d = (_spheres[i].position - reference).magnitude - _spheres[i].radius;
				byte band = 0;
				while (band < _distances.Length && d >= _distances[band]) band++;
				if (band == _bands[i]) continue;
				var e = new CullingGroupEvent { index = i, currentDistance = band, previousDistance = _bands[i] };
				_bands[i] = band;
				if (onStateChanged != null) onStateChanged(e);
			}
		}
	}

	// 粒子は描かないが、再生状態と設定値を保持する
	public sealed class ParticleSystem : Component
	{
		public bool loop { get; set; }
		public float startSize { get; set; } = 1f;
		public float playbackSpeed { get; set; } = 1f;
		public bool isPlaying { get; private set; }
		public bool isPaused { get; private set; }
		public void Play() { isPlaying = true; isPaused = false; }
		public void Pause() { if (isPlaying) { isPlaying = false; isPaused = true; } }
		public void Stop() { isPlaying = false; isPaused = false; }
		public void Clear() { }
	}

	// 描画命令は画面がないので何も描かない。Blit は転送先の大きさを変えない
	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
		public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer) { }
	}

	// PNG (RGBA 8bit, 無圧縮フィルタ) を書き出す
	static class Png
	{
		static uint[] _crcTable;
		public static byte[] Encode(int width, int height, Color[] pixels)
		{
			var raw = new System.IO.MemoryStream();
			for (int y = height - 1; y >= 0; y--) {
				raw.WriteByte(0);
				for (int x = 0; x < width; x++) {
					Color32 c = pixels[y * width + x];
					raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
				}
			}
			var z = new System.IO.MemoryStream();
			using (var zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Optimal, true)) raw.WriteTo(zs);
			var o = new System.IO.MemoryStream();
			o.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var ihdr = new byte[13];
			Put(ihdr, 0, (uint)width); Put(ihdr, 4, (uint)height);
			ihdr[8] = 8; ihdr[9] = 6;
			Chunk(o, "IHDR", ihdr);
			Chunk(o, "IDAT", z.ToArray());
			Chunk(o, "IEND", new byte[0]);
			return o.ToArray();
		}
		static void Put(byte[] b, int i, uint v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }
		static void Chunk(System.IO.MemoryStream o, string type, byte[] data)
		{
			var head = new byte[8];
			Put(head, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			o.Write(head, 0, 8);
			o.Write(data, 0, data.Length);
			uint crc = 0xffffffff;
			for (int i = 4; i < 8; i++) crc = Crc(crc, head[i]);
			foreach (var b in data) crc = Crc(crc, b);
			var tail = new byte[4];
			Put(tail, 0, crc ^ 0xffffffff);
			o.Write(tail, 0, 4);
		}
		static uint Crc(uint crc, byte b)
		{
			if (_crcTable == null) {
				var t = new uint[256];
				for (uint n = 0; n < 256; n++) {
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xedb88320 ^ (c >> 1) : c >> 1;
					t[n] = c;
				}
				_crcTable = t;
			}
			return _crcTable[(crc ^ b) & 0xff] ^ (crc >> 8);
		}
	}
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
	public enum ReflectionProbeUsage { Off, BlendProbes, BlendProbesAndSkybox, Simple }
}
