// Stand-in for the game engine's UI toolkit: canvases, fonts, text layout, on-screen keyboard, UI events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		RenderMode _renderMode;
		float _scaleFactor = 1f;
		Camera _worldCamera;
		public RenderMode renderMode { get { return _renderMode; } set { _renderMode = value; DriveSize(); } }
		// A nested canvas draws and takes events through its root canvas's camera.
		public Camera worldCamera { get { return isRootCanvas ? _worldCamera : transform.parent.GetComponentInParent<Canvas>().worldCamera; } set { _worldCamera = value; } }
		public int sortingOrder { get; set; }
		public bool overrideSorting { get; set; }
		public bool pixelPerfect { get; set; }
		public float scaleFactor { get { return _scaleFactor; } set { _scaleFactor = value; DriveSize(); } }
		// The engine sizes a root canvas drawn on the screen to the screen, in canvas units (pixels over the scale factor).
		void DriveSize()
		{
			if (transform is RectTransform rt && isRootCanvas && _renderMode != RenderMode.WorldSpace) rt.sizeDelta = new Vector2(Screen.width / _scaleFactor, Screen.height / _scaleFactor);
		}
		// No canvas above this one.
		public bool isRootCanvas { get { var p = transform.parent; return p == null || p.GetComponentInParent<Canvas>() == null; } }
	}
	public sealed class CanvasGroup : Behaviour { }
	// Holds what the graphic on its object last built: alpha, material, texture and mesh.
	public sealed class CanvasRenderer : Component
	{
		internal float _alpha = 1f;
		[NonSerialized] internal Material _material;
		[NonSerialized] internal Texture _texture;
		internal readonly List<UIVertex> _vertices = new List<UIVertex>();
		internal readonly List<int> _indices = new List<int>();
		public void SetAlpha(float alpha) { _alpha = alpha; }
	}
	// Screen points meet a RectTransform where the camera's ray through them crosses its plane (without a camera,
	// the screen point itself, looking forward).
	public static class RectTransformUtility
	{
		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			worldPoint = Vector2.zero;
			Ray ray = cam != null ? cam.ScreenPointToRay(screenPoint) : new Ray(screenPoint, Vector3.forward);
			Vector3 n = rect.rotation * Vector3.back;
			float denom = Vector3.Dot(ray.direction, n);
			if (Math.Abs(denom) < 1e-6f) return false;
			float t = Vector3.Dot(rect.position - ray.origin, n) / denom;
			if (t < 0f) return false;
			worldPoint = ray.origin + ray.direction * t;
			return true;
		}
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = Vector2.zero;
			if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out Vector3 world)) return false;
			localPoint = rect.InverseTransformPoint(world);
			return true;
		}
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) { return cam != null ? (Vector2)cam.WorldToScreenPoint(worldPoint) : new Vector2(worldPoint.x, worldPoint.y); }
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) { return RectangleContainsScreenPoint(rect, screenPoint, null); }
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out Vector2 local) && rect.rect.Contains(local);
		}
	}
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum HorizontalWrapMode { Wrap, Overflow }
	public enum VerticalWrapMode { Truncate, Overflow }

	// A font without a glyph atlas: glyph boxes are estimated from the size (half-width characters half as wide).
	public class Font : Object
	{
		int _requestedSize = 16;
		public static event Action<Font> textureRebuilt;
		public Material material { get; set; }
		public bool dynamic { get; } = true;
		// Height above the baseline at the size last requested.
		public int ascent { get { return (int)Math.Round(_requestedSize * UITextLayout.Ascent); } }
		public void RequestCharactersInTexture(string characters, int size) { if (size > 0) _requestedSize = size; }
		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size)
		{
			float adv = UITextLayout.Advance(ch, size);
			info = new CharacterInfo { index = ch, size = size, advance = (int)Math.Round(adv), minX = 0, maxX = (int)Math.Round(adv),
				minY = -(int)Math.Round(size * (1f - UITextLayout.Ascent)), maxY = (int)Math.Round(size * UITextLayout.Ascent) };
			return true;
		}
	}
	public struct CharacterInfo
	{
		public int index, size, advance, minX, maxX, minY, maxY;
		public Vector2 uvBottomLeft, uvBottomRight, uvTopLeft, uvTopRight;
	}

	// On a desktop there is no on-screen keyboard; an opened one keeps the text it is given until closed.
	public class TouchScreenKeyboard
	{
		static TouchScreenKeyboard _opened;
		public static bool isSupported { get { return false; } }
		public static bool visible { get { return _opened != null && _opened.active; } }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection)
		{
			return _opened = new TouchScreenKeyboard { text = text, active = true };
		}
		public string text { get; set; }
		public bool active { get; set; }
		public bool done { get; internal set; }
		public bool wasCanceled { get; internal set; }
	}
	public enum TouchScreenKeyboardType { Default }

	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
		public Vector2 uv0;
	}
	public struct UICharInfo
	{
		public Vector2 cursorPos;
		public float charWidth;
	}
	public struct TextGenerationSettings
	{
		public Font font;
		public Color color;
		public int fontSize;
		public float lineSpacing;
		public bool richText;
		public float scaleFactor;
		public FontStyle fontStyle;
		public TextAnchor textAnchor;
		public bool alignByGeometry;
		public bool resizeTextForBestFit;
		public int resizeTextMinSize;
		public int resizeTextMaxSize;
		public bool updateBounds;
		public VerticalWrapMode verticalOverflow;
		public HorizontalWrapMode horizontalOverflow;
		public Vector2 generationExtents;
		public Vector2 pivot;
	}

	// Lays text out in the box of the settings: one quad and one cursor position for each character, and one more
	// (empty) for the end of the text.
	public sealed class TextGenerator
	{
		readonly List<UIVertex> _verts = new List<UIVertex>();
		readonly List<UICharInfo> _characters = new List<UICharInfo>();
		public IList<UIVertex> verts { get { return _verts; } }
		public IList<UICharInfo> characters { get { return _characters; } }
		public int characterCount { get { return _characters.Count; } }
		public int fontSizeUsedForBestFit { get; private set; }

		public bool Populate(string str, TextGenerationSettings settings)
		{
			_verts.Clear();
			_characters.Clear();
			str = str ?? "";
			float spacing = settings.lineSpacing != 0f ? settings.lineSpacing : 1f;
			float k = settings.scaleFactor > 0f ? settings.scaleFactor : 1f;
			Vector2 ext = settings.generationExtents;
			float wrapWidth = settings.horizontalOverflow == HorizontalWrapMode.Wrap ? ext.x : 0f;
			int size = settings.fontSize;
			List<UITextLayout.Line> lines = UITextLayout.Lines(str, size, wrapWidth, settings.richText);
			if (settings.resizeTextForBestFit)
			{
				// The largest size whose lines fit the box.
				for (size = settings.resizeTextMaxSize; size > settings.resizeTextMinSize; size--)
				{
					lines = UITextLayout.Lines(str, size, wrapWidth, settings.richText);
					if (lines.Count * size * spacing <= ext.y && (wrapWidth > 0f || UITextLayout.Widest(lines) <= ext.x)) break;
				}
				lines = UITextLayout.Lines(str, size, wrapWidth, settings.richText);
			}
			fontSizeUsedForBestFit = size;
			float lineHeight = size * spacing;
			int h = (int)settings.textAnchor % 3, v = (int)settings.textAnchor / 3;
			float left = -settings.pivot.x * ext.x, top = (1f - settings.pivot.y) * ext.y;
			float blockTop = top - (ext.y - lines.Count * lineHeight) * v * 0.5f;
			Color32 col = settings.color;
			float x = left, y = blockTop;
			for (int l = 0; l < lines.Count; l++)
			{
				var line = lines[l];
				x = left + (ext.x - line.width) * h * 0.5f;
				y = blockTop - l * lineHeight;
				for (int i = 0; i < line.advances.Count; i++)
				{
					float adv = line.advances[i];
					_characters.Add(new UICharInfo { cursorPos = new Vector2(x * k, y * k), charWidth = adv * k });
					AddQuad(x * k, y * k, (x + adv) * k, (y - size) * k, col);
					x += adv;
				}
			}
			_characters.Add(new UICharInfo { cursorPos = new Vector2(x * k, y * k) });
			AddQuad(x * k, y * k, x * k, y * k, col);
			return true;
		}

		void AddQuad(float x0, float y0, float x1, float y1, Color32 col)
		{
			_verts.Add(new UIVertex { position = new Vector3(x0, y0, 0f), color = col, uv0 = new Vector2(0f, 1f) });
			_verts.Add(new UIVertex { position = new Vector3(x1, y0, 0f), color = col, uv0 = new Vector2(1f, 1f) });
			_verts.Add(new UIVertex { position = new Vector3(x1, y1, 0f), color = col, uv0 = new Vector2(1f, 0f) });
			_verts.Add(new UIVertex { position = new Vector3(x0, y1, 0f), color = col, uv0 = new Vector2(0f, 0f) });
		}
	}

	// Text measuring shared by fonts, the text generator and Text: half-width characters advance half the size.
	internal static class UITextLayout
	{
		internal const float Ascent = 0.8f;
		internal sealed class Line { public readonly List<float> advances = new List<float>(); public float width; }

		internal static float Advance(char c, int size)
		{
			if (c == '\n' || c == '\r') return 0f;
			return (c < 0x2000 || (c >= 0xFF61 && c <= 0xFF9F)) ? size * 0.5f : size;
		}

		// Each character with its advance (tags of rich text take no room), broken at new lines and, when
		// wrapWidth is above zero, before a character that would pass it.
		internal static List<Line> Lines(string text, int size, float wrapWidth, bool richText)
		{
			var lines = new List<Line> { new Line() };
			bool inTag = false;
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (richText && c == '<' && text.IndexOf('>', i) > i) inTag = true;
				float adv = inTag ? 0f : Advance(c, size);
				if (richText && c == '>') inTag = false;
				var line = lines[lines.Count - 1];
				if (wrapWidth > 0f && adv > 0f && line.width > 0f && line.width + adv > wrapWidth) lines.Add(line = new Line());
				line.advances.Add(adv);
				line.width += adv;
				if (c == '\n') lines.Add(new Line());
			}
			return lines;
		}

		internal static float Widest(List<Line> lines)
		{
			float w = 0f;
			foreach (var l in lines) w = Math.Max(w, l.width);
			return w;
		}
	}
}
namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		readonly List<UnityAction> _listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { _listeners.Add(call); }
		public void RemoveListener(UnityAction call) { _listeners.Remove(call); }
		public void RemoveAllListeners() { _listeners.Clear(); }
		public void Invoke() { foreach (var l in _listeners.ToArray()) l(); }
	}
	public abstract class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { _listeners.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { _listeners.Remove(call); }
		public void RemoveAllListeners() { _listeners.Clear(); }
		public void Invoke(T0 arg0) { foreach (var l in _listeners.ToArray()) l(arg0); }
	}
}
namespace UnityEngine.Sprites
{
	public static class DataUtility
	{
		// The sprite's rectangle as fractions of its texture.
		public static Vector4 GetOuterUV(Sprite sprite)
		{
			Texture t = sprite.texture;
			if (t == null || t.width == 0 || t.height == 0) return new Vector4(0f, 0f, 1f, 1f);
			Rect r = sprite.rect;
			return new Vector4(r.xMin / t.width, r.yMin / t.height, r.xMax / t.width, r.yMax / t.height);
		}
		// Sprites are not trimmed, so there is no padding between the rectangle and the drawn area.
		public static Vector4 GetPadding(Sprite sprite) { return Vector4.zero; }
	}
}
