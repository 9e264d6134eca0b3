/*
 * Wraps one Unity Renderer and exposes its visibility, lighting, shadow, sorting and material
 * settings plus blend-shape (morph) access. Init must be called first; it records the renderer
 * and, when it is a SkinnedMeshRenderer, also the shared mesh and a name cache sized to its
 * blend-shape count. Skinning and morph members work only in that skinned case, while plain
 * renderers report zero morphs and no off-screen updating.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// 描画対象クラスインターフェイス.
	/// </summary>
	public class Shape
	{
		/// <summary>
		/// Matches the -1 that Unity's GetBlendShapeIndex returns for an unknown name; the weight
		/// calls treat it and lower values as a no-op.
		/// </summary>
		public const int InvalidIndex = -1;

		private Mesh _mesh = null;
		private Renderer _renderer = null;
		private SkinnedMeshRenderer _skinnedMeshRenderer = null;
		/// <summary>
		/// Per-index cache of blend-shape names, filled lazily by GetMorphName; a null entry means
		/// the name has not been fetched yet.
		/// </summary>
		private string[] _morphNames = null;


		public Shape()
		{
		}

		public void Init(Renderer renderer)
		{
			_renderer = renderer;

			_skinnedMeshRenderer = _renderer as SkinnedMeshRenderer;

			if(_skinnedMeshRenderer != null)
			{
				_mesh = _skinnedMeshRenderer.sharedMesh;
				_morphNames = new string[_mesh.blendShapeCount];
			}
		}

		public void DestroyMaterials()
		{
			// Reading Renderer.materials yields per-renderer material instances, creating them if
			// the renderer still used shared ones; those instances are what get destroyed here.
			Material[] materials = _renderer.materials;

			for(int i = 0; i < materials.Length; i++)
			{
				Object.Destroy(materials[i]);
			}
		}

		public Mesh GetMesh()
		{
			return _mesh;
		}

		public Renderer GetRenderer()
		{
			return _renderer;
		}

		public SkinnedMeshRenderer GetSkinnedMeshRenderer()
		{
			return _skinnedMeshRenderer;
		}

		public bool IsSmoothSkinning()
		{
			return (_skinnedMeshRenderer != null);
		}


		public void SetVertexSkinQuality(SkinQuality quality)
		{
			_skinnedMeshRenderer.quality = quality;
		}

		public SkinQuality GetVertexSkinQuality()
		{
			return _skinnedMeshRenderer.quality;
		}

		public void SetUpdateWhenOffscreen(bool b)
		{
			if(_skinnedMeshRenderer != null)
			{
				_skinnedMeshRenderer.updateWhenOffscreen = b;
			}
		}

		public bool IsUpdateWhenOffscreen()
		{
			return (_skinnedMeshRenderer != null ? _skinnedMeshRenderer.updateWhenOffscreen : false);
		}

		public int GetMorphCount()
		{
			return (_mesh != null ? _mesh.blendShapeCount : 0);
		}

		public string GetMorphName(int index)
		{
			// The first request for an index asks the mesh for the name, and later requests return
			// the cached string.
			if(_morphNames[index] == null)
			{
				_morphNames[index] = _mesh.GetBlendShapeName(index);
			}

			return _morphNames[index];
		}

		public int GetMorphIndex(string name)
		{
			return _mesh.GetBlendShapeIndex(name);
		}

		public void SetMorphWeight(int index, float weight)
		{
			// An index from GetMorphIndex for a missing name is -1, so it is skipped instead of
			// being passed to the renderer; GetMorphWeight returns 0 in that case.
			if(index > Shape.InvalidIndex)
			{
				_skinnedMeshRenderer.SetBlendShapeWeight(index, weight);
			}
		}

		public float GetMorphWeight(int index)
		{
			if(index > Shape.InvalidIndex)
			{
				return _skinnedMeshRenderer.GetBlendShapeWeight(index);
			}

			return 0.0f;
		}

		public Transform[] GetBones()
		{
			return _skinnedMeshRenderer.bones;
		}

		public void SetVisible(bool b)
		{
			_renderer.enabled = b;
		}

		public bool IsVisible()
		{
			return _renderer.enabled;
		}

		public void SetLightProbeEnabled(bool b)
		{
			_renderer.useLightProbes = b;
		}

		public bool IsLightProbeEnabled()
		{
			return _renderer.useLightProbes;
		}

		public void SetProbeAnchor(Transform anchor)
		{
			_renderer.probeAnchor = anchor;
		}

		public Transform GetProbeAnchor()
		{
			return _renderer.probeAnchor;
		}

		public void SetReflectionProbeEnabled(bool b)
		{
			// Enabling selects Simple, but the getter counts any mode other than Off as enabled,
			// so a blended mode also reads as true.
			_renderer.reflectionProbeUsage = (b ? UnityEngine.Rendering.ReflectionProbeUsage.Simple : UnityEngine.Rendering.ReflectionProbeUsage.Off);
		}

		public bool IsReflectionProbeEnabled()
		{
			return (_renderer.reflectionProbeUsage != UnityEngine.Rendering.ReflectionProbeUsage.Off);
		}

		public void SetCastShadow(bool b)
		{
			// Likewise, any casting mode other than Off, such as shadows-only, reads back as true.
			_renderer.shadowCastingMode = (b ? UnityEngine.Rendering.ShadowCastingMode.On : UnityEngine.Rendering.ShadowCastingMode.Off);
		}

		public bool IsCastShadow()
		{
			return (_renderer.shadowCastingMode != UnityEngine.Rendering.ShadowCastingMode.Off);
		}

		public void SetSelfShadow(bool b)
		{
			_renderer.receiveShadows = b;
		}

		public bool IsSelfShadow()
		{
			return _renderer.receiveShadows;
		}

		public Material[] GetMaterials()
		{
			return _renderer.materials;
		}

		public Material[] GetSharedMaterials()
		{
			return _renderer.sharedMaterials;
		}

		public void SetLayer(int layer)
		{
			// Sets the layer of the renderer's whole GameObject, not just the renderer.
			_renderer.gameObject.layer = layer;
		}

		public int GetLayer()
		{
			return _renderer.gameObject.layer;
		}

		public void SetSortingLayerId(int id)
		{
			_renderer.sortingLayerID = id;
		}

		public int GetSortingLayerId()
		{
			return _renderer.sortingLayerID;
		}

		public void SetOrderInLayer(int order)
		{
			_renderer.sortingOrder = order;
		}

		public int GetOrderInLayer()
		{
			return _renderer.sortingOrder;
		}
	}
}
