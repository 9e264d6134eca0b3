// Stand-in for the game engine's UI toolkit: graphics (image, raw image, text), mesh effects, masks, scaler, rebuilds.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	// A graphic keeps its colour and material, and rebuilds its mesh (OnPopulateMesh, then the mesh effects on its
	// object) into its CanvasRenderer when CanvasUpdateRegistry.PerformUpdate runs after it was made dirty.
	[RequireComponent(typeof(RectTransform), typeof(CanvasRenderer))]
	public abstract class Graphic : UIBehaviour
	{
		Color _color = Color.white;
		Material _material;
		[NonSerialized] internal bool _vertsDirty, _materialDirty, _queued;

		public virtual Color color { get { return _color; } set { if (_color == value) return; _color = value; SetVerticesDirty(); } }
		public virtual bool raycastTarget { get; set; } = true;
		public virtual Material material { get { return _material; } set { if (_material == value) return; _material = value; SetMaterialDirty(); } }
		public virtual Texture mainTexture { get { return material != null && material.mainTexture != null ? material.mainTexture : Texture2D.whiteTexture; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
		public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer>(); } }

		public virtual void SetAllDirty() { SetLayoutDirty(); SetVerticesDirty(); SetMaterialDirty(); }
		/// <summary>
		/// Unity's Graphic hands a layout change to LayoutRebuilder, but this stub does nothing
		/// here, so no layout is ever rebuilt.
		/// </summary>
		public virtual void SetLayoutDirty() { }
		public virtual void SetVerticesDirty() { _vertsDirty = true; CanvasUpdateRegistry.Queue(this); }
		public virtual void SetMaterialDirty() { _materialDirty = true; CanvasUpdateRegistry.Queue(this); }

		protected override void OnEnable() { base.OnEnable(); SetAllDirty(); }

		internal void Rebuild()
		{
			if (_vertsDirty) { _vertsDirty = false; UpdateGeometry(); }
			if (_materialDirty) { _materialDirty = false; UpdateMaterial(); }
		}

		protected virtual void UpdateGeometry()
		{
			var vh = new VertexHelper();
			Rect r = rectTransform.rect;
			if (r.width >= 0f && r.height >= 0f) OnPopulateMesh(vh);
			foreach (var effect in GetComponents<BaseMeshEffect>()) if (effect.enabled) effect.ModifyMesh(vh);
			var cr = canvasRenderer;
			if (cr != null) vh.FillInto(cr._vertices, cr._indices);
		}

		protected virtual void UpdateMaterial()
		{
			var cr = canvasRenderer;
			if (cr == null) return;
			cr._material = material;
			cr._texture = mainTexture;
		}

		// A rectangle of the graphic's colour over the whole RectTransform.
		protected virtual void OnPopulateMesh(VertexHelper vh)
		{
			Rect r = GetPixelAdjustedRect();
			AddQuad(vh, r, color, new Rect(0f, 0f, 1f, 1f));
		}

		internal static void AddQuad(VertexHelper vh, Rect r, Color32 c, Rect uv)
		{
			vh.Clear();
			vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(uv.xMin, uv.yMin));
			vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(uv.xMin, uv.yMax));
			vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(uv.xMax, uv.yMax));
			vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(uv.xMax, uv.yMin));
			vh.AddTriangle(0, 1, 2);
			vh.AddTriangle(2, 3, 0);
		}

		// Pixel snapping is not done, so the rect and points are used as they are.
		public Rect GetPixelAdjustedRect() { return rectTransform.rect; }
		public Vector2 PixelAdjustPoint(Vector2 point) { return point; }
	}

	/// <summary>
	/// Unity's MaskableGraphic adds stencil masking and rect clipping, but here it adds nothing to
	/// Graphic.
	/// </summary>
	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		Sprite _sprite;
		[NonSerialized] Sprite _overrideSprite;
		public Sprite sprite { get { return _sprite; } set { if (_sprite == value) return; _sprite = value; SetAllDirty(); } }
		public Sprite overrideSprite { get { return _overrideSprite != null ? _overrideSprite : _sprite; } set { if (_overrideSprite == value) return; _overrideSprite = value; SetAllDirty(); } }
		public override Texture mainTexture { get { var s = overrideSprite; return s != null ? s.texture : base.mainTexture; } }

		protected override void OnPopulateMesh(VertexHelper vh)
		{
			var s = overrideSprite;
			if (s == null) { base.OnPopulateMesh(vh); return; }
			// Unity's Image builds sliced, tiled or filled meshes by image type, but this stub
			// always draws one quad over the sprite's outer UVs.
			Vector4 uv = Sprites.DataUtility.GetOuterUV(s);
			AddQuad(vh, GetPixelAdjustedRect(), color, new Rect(uv.x, uv.y, uv.z - uv.x, uv.w - uv.y));
		}
	}

	public class RawImage : MaskableGraphic
	{
		Texture _texture;
		Rect _uvRect = new Rect(0f, 0f, 1f, 1f);
		public Texture texture { get { return _texture; } set { if (_texture == value) return; _texture = value; SetMaterialDirty(); } }
		public Rect uvRect { get { return _uvRect; } set { if (_uvRect == value) return; _uvRect = value; SetVerticesDirty(); } }
		public override Texture mainTexture { get { return _texture != null ? _texture : base.mainTexture; } }

		protected override void OnPopulateMesh(VertexHelper vh)
		{
			AddQuad(vh, GetPixelAdjustedRect(), color, _uvRect);
		}
	}

	public class Text : MaskableGraphic
	{
		string _text = "";
		Font _font;
		int _fontSize = 14, _resizeTextMinSize = 10, _resizeTextMaxSize = 40;
		FontStyle _fontStyle;
		TextAnchor _alignment;
		bool _alignByGeometry, _supportRichText = true, _resizeTextForBestFit;
		float _lineSpacing = 1f;
		HorizontalWrapMode _horizontalOverflow;
		VerticalWrapMode _verticalOverflow;
		[NonSerialized] TextGenerator _generator;
		[NonSerialized] bool _generatorDirty = true;
		protected bool m_DisableFontTextureRebuiltCallback;

		public string text { get { return _text; } set { value = value ?? ""; if (_text == value) return; _text = value; SetVerticesDirty(); SetLayoutDirty(); } }
		public Font font { get { return _font; } set { if (_font == value) return; _font = value; SetAllDirty(); } }
		public int fontSize { get { return _fontSize; } set { if (_fontSize == value) return; _fontSize = value; SetVerticesDirty(); SetLayoutDirty(); } }
		public FontStyle fontStyle { get { return _fontStyle; } set { _fontStyle = value; SetVerticesDirty(); SetLayoutDirty(); } }
		public TextAnchor alignment { get { return _alignment; } set { if (_alignment == value) return; _alignment = value; SetVerticesDirty(); SetLayoutDirty(); } }
		public bool alignByGeometry { get { return _alignByGeometry; } set { _alignByGeometry = value; SetVerticesDirty(); } }
		public bool supportRichText { get { return _supportRichText; } set { _supportRichText = value; SetVerticesDirty(); SetLayoutDirty(); } }
		public bool resizeTextForBestFit { get { return _resizeTextForBestFit; } set { _resizeTextForBestFit = value; SetVerticesDirty(); SetLayoutDirty(); } }
		public int resizeTextMinSize { get { return _resizeTextMinSize; } set { _resizeTextMinSize = value; SetVerticesDirty(); SetLayoutDirty(); } }
		public int resizeTextMaxSize { get { return _resizeTextMaxSize; } set { _resizeTextMaxSize = value; SetVerticesDirty(); SetLayoutDirty(); } }
		public float lineSpacing { get { return _lineSpacing; } set { _lineSpacing = value; SetVerticesDirty(); SetLayoutDirty(); } }
		public HorizontalWrapMode horizontalOverflow { get { return _horizontalOverflow; } set { _horizontalOverflow = value; SetVerticesDirty(); SetLayoutDirty(); } }
		public VerticalWrapMode verticalOverflow { get { return _verticalOverflow; } set { _verticalOverflow = value; SetVerticesDirty(); SetLayoutDirty(); } }

		public override void SetVerticesDirty() { _generatorDirty = true; base.SetVerticesDirty(); }

		// Laid out for the current text and rect when read after a change.
		public TextGenerator cachedTextGenerator
		{
			get
			{
				if (_generator == null) _generator = new TextGenerator();
				if (_generatorDirty) { _generatorDirty = false; _generator.Populate(_text, GetGenerationSettings(rectTransform.rect.size)); }
				return _generator;
			}
		}

		// Width of the longest line, unwrapped; height of the lines wrapped at the rect's width when wrapping.
		public float preferredWidth { get { return UITextLayout.Widest(UITextLayout.Lines(_text, _fontSize, 0f, _supportRichText)); } }
		public float preferredHeight
		{
			get
			{
				float wrap = _horizontalOverflow == HorizontalWrapMode.Wrap ? rectTransform.rect.width : 0f;
				return UITextLayout.Lines(_text, _fontSize, wrap, _supportRichText).Count * _fontSize * _lineSpacing;
			}
		}

		public TextGenerationSettings GetGenerationSettings(Vector2 extents)
		{
			// The scaleFactor is fixed at 1, while Unity's Text passes its pixels-per-unit, which
			// follows the canvas scale.
			return new TextGenerationSettings
			{
				generationExtents = extents, font = _font, fontSize = _fontSize, resizeTextMinSize = _resizeTextMinSize, resizeTextMaxSize = _resizeTextMaxSize,
				textAnchor = _alignment, alignByGeometry = _alignByGeometry, scaleFactor = 1f, color = color, pivot = rectTransform.pivot,
				richText = _supportRichText, lineSpacing = _lineSpacing, fontStyle = _fontStyle, resizeTextForBestFit = _resizeTextForBestFit,
				horizontalOverflow = _horizontalOverflow, verticalOverflow = _verticalOverflow,
			};
		}

		public static Vector2 GetTextAnchorPivot(TextAnchor anchor)
		{
			int h = (int)anchor % 3, v = (int)anchor / 3;
			return new Vector2(h * 0.5f, 1f - v * 0.5f);
		}
	}

	public abstract class BaseMeshEffect : UIBehaviour
	{
		protected Graphic graphic { get { return GetComponent<Graphic>(); } }
		protected override void OnEnable() { base.OnEnable(); var g = graphic; if (g != null) g.SetVerticesDirty(); }
		protected override void OnDisable() { var g = graphic; if (g != null) g.SetVerticesDirty(); base.OnDisable(); }
		public abstract void ModifyMesh(VertexHelper vh);
	}

	// Draws a copy of the mesh moved by effectDistance in effectColor beneath it.
	public class Shadow : BaseMeshEffect
	{
		Color _effectColor = new Color(0f, 0f, 0f, 0.5f);
		Vector2 _effectDistance = new Vector2(1f, -1f);
		bool _useGraphicAlpha = true;
		public Color effectColor { get { return _effectColor; } set { _effectColor = value; Dirty(); } }
		public Vector2 effectDistance { get { return _effectDistance; } set { _effectDistance = value; Dirty(); } }
		public bool useGraphicAlpha { get { return _useGraphicAlpha; } set { _useGraphicAlpha = value; Dirty(); } }
		void Dirty() { var g = graphic; if (g != null) g.SetVerticesDirty(); }

		public override void ModifyMesh(VertexHelper vh)
		{
			if (!IsActive()) return;
			var verts = new List<UIVertex>();
			vh.GetUIVertexStream(verts);
			var all = new List<UIVertex>(verts.Count * 2);
			Color32 c = _effectColor;
			foreach (var v in verts)
			{
				var s = v;
				s.position = new Vector3(v.position.x + _effectDistance.x, v.position.y + _effectDistance.y, v.position.z);
				s.color = c;
				if (_useGraphicAlpha) s.color.a = (byte)(c.a * v.color.a / 255);
				all.Add(s);
			}
			all.AddRange(verts);
			vh.Clear();
			vh.AddUIVertexTriangleStream(all);
		}
	}

	/// <summary>
	/// Unity's Mask and RectMask2D clip their children, but these stub classes are empty and clip
	/// nothing.
	/// </summary>
	[RequireComponent(typeof(RectTransform))]
	public class Mask : UIBehaviour { }
	[RequireComponent(typeof(RectTransform))]
	public class RectMask2D : UIBehaviour { }

	[RequireComponent(typeof(Canvas))]
	public class CanvasScaler : UIBehaviour
	{
		/// <summary>
		/// Unity's CanvasScaler scales the canvas from the screen size, but this stub only keeps
		/// the value and scales nothing.
		/// </summary>
		public float matchWidthOrHeight { get; set; }
	}

	public class VertexHelper
	{
		readonly List<UIVertex> _verts = new List<UIVertex>();
		readonly List<int> _indices = new List<int>();
		public int currentVertCount { get { return _verts.Count; } }
		public void Clear() { _verts.Clear(); _indices.Clear(); }
		public void AddVert(Vector3 position, Color32 color, Vector2 uv0) { _verts.Add(new UIVertex { position = position, color = color, uv0 = uv0 }); }
		public void AddTriangle(int idx0, int idx1, int idx2) { _indices.Add(idx0); _indices.Add(idx1); _indices.Add(idx2); }
		public void AddUIVertexQuad(UIVertex[] verts)
		{
			int start = _verts.Count;
			for (int i = 0; i < 4; i++) _verts.Add(verts[i]);
			AddTriangle(start, start + 1, start + 2);
			AddTriangle(start + 2, start + 3, start);
		}
		// One vertex for each corner of each triangle.
		internal void GetUIVertexStream(List<UIVertex> stream) { stream.Clear(); foreach (int i in _indices) stream.Add(_verts[i]); }
		internal void AddUIVertexTriangleStream(List<UIVertex> stream)
		{
			int start = _verts.Count;
			_verts.AddRange(stream);
			for (int i = 0; i < stream.Count; i++) _indices.Add(start + i);
		}
		internal void FillInto(List<UIVertex> verts, List<int> indices)
		{
			verts.Clear(); verts.AddRange(_verts);
			indices.Clear(); indices.AddRange(_indices);
		}
	}

	// Graphics made dirty wait here until the host's frame calls PerformUpdate, as the engine does before drawing.
	public static class CanvasUpdateRegistry
	{
		static readonly List<Graphic> _queue = new List<Graphic>();
		static bool _rebuildingGraphics;
		internal static void Queue(Graphic g) { if (g._queued) return; g._queued = true; _queue.Add(g); }
		public static bool IsRebuildingGraphics() { return _rebuildingGraphics; }
		/// <summary>
		/// This is always false in this stub, while Unity's returns true during its layout rebuild
		/// pass.
		/// </summary>
		public static bool IsRebuildingLayout() { return false; }

		public static void PerformUpdate()
		{
			var list = _queue.ToArray();
			_queue.Clear();
			_rebuildingGraphics = true;
			try
			{
				foreach (var g in list)
				{
					g._queued = false;
					if (!g || !g.IsActive()) continue;
					try { g.Rebuild(); }
					catch (Exception e) { Debug.LogException(e); }
				}
			}
			finally { _rebuildingGraphics = false; }
		}
	}
}
