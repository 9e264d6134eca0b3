/*
 * Renders a string as one textured quad per character, sampling glyphs from a dynamic Font atlas,
 * with optional inline tags, ruby readings above base text, word wrap, shadow, outline and a
 * reveal count. On each mesh rebuild OnPopulateMesh first calls TextAnalysis, which strips tags
 * and fills _textInfos with one TextInfo per drawn code point through AddText. It then lays those
 * entries out on a fixed-advance grid, centers each ruby group over its base characters, and emits
 * shadow, outline and main quads via AddQuad. Setters mark the graphic dirty, and
 * TrackText/UntrackText hook Font.textureRebuilt so a regenerated atlas triggers a new mesh.
 */
using UnityEngine;
using System.Text;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Briletro {
public class LegacyUIText : MaskableGraphic
{
	/// <summary>
	/// Supplies the name inserted for a &lt;name=npcpc&gt; tag; when unset, that tag inserts
	/// nothing.
	/// </summary>
	public delegate string NpcPcNameCallback();
	public NpcPcNameCallback npcPcNameCallback;

	private const int InvalidIndex = -1;

	[SerializeField] private Font _font;
	private string _text = string.Empty;
	private int _fontSize = 22;
	/// <summary>
	/// Displayed size; SetCharacterSize applies characterSize / fontSize as the transform's scale
	/// instead of re-laying out glyphs.
	/// </summary>
	private int _characterSize = 22;
	/// <summary>
	/// Factor applied to ruby glyph size and advance; at 0.5 and font size 22 a full-width reading
	/// character advances 11.
	/// </summary>
	private float _rubyScale = 0.5f;
	private Vector2 _margin = Vector2.zero;
	private TextAnchor _alignment;
	private bool _shadowEnabled;
	private bool _outlineEnabled;
	private bool _tagEnabled;
	private bool _rubyEnabled;
	private bool _wordBreakEnabled;
	private Color32 _shadowColor = new Color32(0, 0, 0, 255);
	private Color32 _outlineColor = new Color32(0, 0, 0, 255);
	private Vector2 _shadowOffset = new Vector2(2, -2);
	private Color32 _rubyColor = new Color32(43, 31, 26, 255);

	/// <summary>
	/// One drawn code point from the analysed text. Reading entries have rubyLength &gt; 0 and
	/// rubyStartIndex set to the index of the first reading entry; base characters under a reading
	/// share that rubyStartIndex with rubyLength 0; all others keep InvalidIndex. rubyTotalLength,
	/// set on reading entries at the closing tag, counts the entries added after the reading up to
	/// that tag, and alpha is set to 0 by OnPopulateMesh to hide an entry.
	/// </summary>
	private class TextInfo
	{
		public int code;
		public Vector2 position;
		public Vector2 size;
		public float scale;
		public Color32 color;
		public CharacterInfo charInfo;
		public int rubyStartIndex;
		public int rubyLength;
		public int rubyTotalLength;
		public float alpha;

		public TextInfo(int code)
		{
			this.code = code;
			position = Vector2.zero;
			size = Vector2.zero;
			scale = 1;
			color = new Color32(255, 255, 255, 255);
			charInfo = new CharacterInfo();
			rubyStartIndex = InvalidIndex;
			rubyLength = 0;
			rubyTotalLength = 0;
			alpha = 1;
		}

		public bool IsRuby()
		{
			return rubyLength > 0;
		}
	};

	private List<TextInfo> _textInfos = new List<TextInfo>();
	/// <summary>
	/// Count of base characters placed in the last OnPopulateMesh, excluding reading entries and
	/// line breaks; this is the unit SetShowTextLength compares against.
	/// </summary>
	private int _textLength = 0;
	/// <summary>
	/// Negative shows every character; otherwise only that many base characters are visible.
	/// </summary>
	private int _showTextLength = -1;

	// Tag.
	private static readonly string[] TagTable =
	{
		"color",
		"ruby",
		"name",
		"x0",
		"x1",
		"x2",
		"x3",
	};

	/// <summary>
	/// Values are indices into TagTable, so both must keep the same order; TextAnalysis casts the
	/// matched table index straight to Tag.
	/// </summary>
	private enum Tag
	{
		None = -1,
		Color = 0,
		Ruby,
		Name,
		X0,
		X1,
		X2,
		X3,
	};

	/// <summary>
	/// Words inserted for &lt;x0&gt; to &lt;x3&gt;; valid indices for SetReplaceWord and
	/// GetReplaceWord are 0 to 3, and a null slot expands to nothing.
	/// </summary>
	private string[] _replaceWords = new string[4];

	public void SetFont(Font font)
	{
		if (_font == font)
		{
			return;
		}
		// UntrackText and TrackText act only when _font is non-null, so the unsubscribe must run
		// before the field changes and the subscribe after.
		UntrackText();
		_font = font;
		TrackText();
		SetAllDirty();
	}

	public Font GetFont()
	{
		return _font;
	}

	public void SetText(string text)
	{
		// Null and empty are both stored as string.Empty; clearing only dirties vertices, while a
		// new non-empty string also dirties layout.
		if (string.IsNullOrEmpty(text))
		{
			if (string.IsNullOrEmpty(_text))
			{
				return;
			}
			_text = string.Empty;
			SetVerticesDirty();
		}
		else if (_text != text)
		{
			_text = text;
			SetVerticesDirty();
			SetLayoutDirty();
		}
	}

	public string GetText()
	{
		return _text;
	}

	public void SetFontSize(int size)
	{
		if (_fontSize == size)
		{
			return;
		}
		_fontSize = size;
		SetVerticesDirty();
		SetLayoutDirty();
	}

	public int GetFontSize()
	{
		return _fontSize;
	}

	public void SetCharacterSize(int size)
	{
		if (_characterSize == size)
		{
			return;
		}
		_characterSize = size;
		// Example: font size 22 and character size 11 give scale 0.5, halving the rendered glyphs;
		// vertices are not rebuilt here, and OnPopulateMesh divides margins and shadow offsets by
		// this same scale so they keep their on-screen size.
		float scale = _characterSize / (float)_fontSize;
		this.rectTransform.localScale = new Vector3(scale, scale, scale);
	}

	public int GetCharacterSize()
	{
		return _characterSize;
	}

	public void SetRubyScale(float scale)
	{
		if (_rubyScale == scale)
		{
			return;
		}
		_rubyScale = scale;
		SetVerticesDirty();
		SetLayoutDirty();
	}

	public float GetRubyScale()
	{
		return _rubyScale;
	}

	public void SetMargin(float x, float y)
	{
		if (_margin.x == x && _margin.y == y)
		{
			return;
		}	
		_margin.x = x;	
		_margin.y = y;
		SetVerticesDirty();
		SetLayoutDirty();
	}

	public Vector2 GetMargin()
	{
		return _margin;
	}

	public void SetAlignment(TextAnchor alignment)
	{
		if (_alignment == alignment)
		{
			return;
		}
		_alignment = alignment;
		SetVerticesDirty();
		SetLayoutDirty();
	}
	
	public TextAnchor GetAlignment()
	{
		return _alignment;
	}

	public void SetShadowEnabled(bool b)
	{
		if (_shadowEnabled == b)
		{
			return;
		}
		_shadowEnabled = b;
		SetVerticesDirty();
		SetLayoutDirty();
	}

	public bool IsShadowEnabled()
	{
		return _shadowEnabled;
	}

	public void SetOutlineEnabled(bool b)
	{
		if (_outlineEnabled == b)
		{
			return;
		}
		_outlineEnabled = b;
		SetVerticesDirty();
		SetLayoutDirty();
	}

	public bool IsOutlineEnabled()
	{
		return _outlineEnabled;
	}

	public void SetTagEnabled(bool b)
	{
		if (_tagEnabled == b)
		{
			return;
		}
		_tagEnabled = b;
		SetVerticesDirty();
		SetLayoutDirty();
	}

	public bool IsTagEnabled()
	{
		return _tagEnabled;
	}

	public void SetRubyEnabled(bool b)
	{
		if (_rubyEnabled == b)
		{
			return;
		}
		_rubyEnabled = b;
		SetVerticesDirty();
		SetLayoutDirty();
	}

	public bool IsRubyEnabled()
	{
		return _rubyEnabled;
	}

	public void SetWordBreakEnabled(bool b)
	{
		if (_wordBreakEnabled == b)
		{
			return;
		}
		_wordBreakEnabled = b;
		SetVerticesDirty();
		SetLayoutDirty();
	}

	public bool IsWordBreakEnabled()
	{
		return _wordBreakEnabled;
	}

	public void SetReplaceWord(int index, string word)
	{
		// Not marked dirty here; the word is read by TextAnalysis at the next mesh rebuild. An
		// index outside 0 to 3 throws.
		_replaceWords[index] = word;
	}

	public string GetReplaceWord(int index)
	{
		return _replaceWords[index];
	}

	public void SetShadowColor(Color32 color)
	{
		// Color32 has no equality operator, so channels are compared one by one to skip needless
		// rebuilds.
		if (_shadowColor.r == color.r && _shadowColor.g == color.g && _shadowColor.b == color.b && _shadowColor.a == color.a)
		{
			return;
		}
		_shadowColor = color;
		SetVerticesDirty();
		SetLayoutDirty();
	}

	public Color32 GetShadowColor()
	{
		return _shadowColor;
	}

	public void SetOutlineColor(Color32 color)
	{
		if (_outlineColor.r == color.r && _outlineColor.g == color.g && _outlineColor.b == color.b && _outlineColor.a == color.a)
		{
			return;
		}
		_outlineColor = color;
		SetVerticesDirty();
		SetLayoutDirty();
	}

	public Color32 GetOutlineColor()
	{
		return _outlineColor;
	}

	public void SetShadowOffset(Vector2 offset)
	{
		if (_shadowOffset == offset)
		{
			return;
		}	
		_shadowOffset = offset;
		SetVerticesDirty();
		SetLayoutDirty();
	}
	
	public Vector2 GetShadowOffset()
	{
		return _shadowOffset;
	}

	public void SetRubyColor(Color32 color)
	{
		if (_rubyColor.r == color.r && _rubyColor.g == color.g && _rubyColor.b == color.b && _rubyColor.a == color.a)
		{
			return;
		}
		_rubyColor = color;
		SetVerticesDirty();
		SetLayoutDirty();
	}

	public Color32 GetRubyColor()
	{
		return _rubyColor;
	}

	public int GetTextLength()
	{
		return _textLength;
	}

	public void SetShowTextLength(int length)
	{
		if (_showTextLength == length)
		{
			return;
		}
		_showTextLength = length;
		SetVerticesDirty();
		SetLayoutDirty();
	}

	public int GetShowTextLength()
	{
		return _showTextLength;
	}

	public float GetPixelsPerUnit()
	{
		// Fixed at 1, so layout units equal pixels and unitsPerPixel in OnPopulateMesh is also 1.
		return 1f;
	}

	public override Texture mainTexture
	{
		get
		{
			// Returning the font atlas lets the glyph UVs from CharacterInfo sample the right
			// texture; without one it falls back to the base default.
			Font font = GetFont();
			if (font != null && font.material != null && font.material.mainTexture != null)
				return font.material.mainTexture;
			return base.mainTexture;
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		TrackText();
	}
		
	protected override void OnDisable()
	{
		UntrackText();
		base.OnDisable();
	}
	

	protected override void UpdateGeometry()
	{
		// Skips geometry rebuilds entirely until a font is assigned.
		if (GetFont() != null)
		{
			base.UpdateGeometry();
		}
	}

	protected override void OnPopulateMesh(VertexHelper vh)
	{
		if (_font == null)
		{
			return;
		}
		string text = string.Empty;
		// TextAnalysis rebuilds _textInfos from scratch, so positions, scale and alpha start at
		// constructor values on every pass; text receives the tag-free string.
		TextAnalysis(out text);
		float pixelsPerUnit = GetPixelsPerUnit();
		float unitsPerPixel = 1f / pixelsPerUnit;
		float scale = _characterSize / (float)_fontSize;
		// Example: font size 22 and character size 11 give scale 0.5 and pixelsPerScaledUnit 2, so
		// a margin of (1, 4) becomes (2, 8) before the transform halves it again.
		float pixelsPerScaledUnit = pixelsPerUnit * (1f / scale);
		Rect rect = this.rectTransform.rect;
		Rect displayRect = new Rect(0, 0, 0, 0);
		Vector2 pivot = Text.GetTextAnchorPivot(_alignment);
		Vector2 origin = new Vector2(
			(pivot.x != 1.0f) ? rect.xMin : rect.xMax,
			(pivot.y != 0.0f) ? rect.yMax : rect.yMin);
		// Snapping the alignment corner to the pixel grid and adding the difference to every
		// vertex keeps glyph edges on pixels.
		Vector2 roundingOffset = this.PixelAdjustPoint(origin) - origin;
		int fontSizePlus = _fontSize;
		// Glyphs must be in the atlas before GetCharacterInfo can read them; a request that
		// regenerates the atlas raises Font.textureRebuilt, handled by TextureRebuild.
		_font.RequestCharactersInTexture(text, fontSizePlus);
		// Integer division: an odd size such as 23 gives 11.
		float fontHalfSize = fontSizePlus / 2;
		float fontSize = fontSizePlus;
		// When ruby is on, one extra font-size row is reserved above the first line for readings.
		float rubyHeight = _rubyEnabled ? fontSizePlus : 0;
		Vector2 anchorPos = Vector2.zero;
		Vector2 anchorPos2 = Vector2.zero;
		float lineWidth = rect.width * pixelsPerUnit;
		int textLength = 0;
		// The default, the analysed text's length, is never below the base character count because
		// every entry appends at least one char, so everything shows.
		int displayLength = _showTextLength >= 0 ? _showTextLength : text.Length;
		
		Vector2 pos = Vector2.zero;
		Vector2 margin = _margin * pixelsPerScaledUnit;
		
		int rubyStartIndex = InvalidIndex;
		float rubyWidth = 0;
		float oneBeforeRubyWidth = 0;
		int rubyCount = 0;
		TextInfo textInfo = null;
		
		_textLength = 0;
		
		if (_rubyEnabled)
		{
			// Example: top alignment (pivot.y 1) leaves y at 0, while bottom alignment (pivot.y 0)
			// at size 22 starts the first line at -22.
			pos.y = -rubyHeight * (1f - pivot.y);
		}
		
		for (int i = 0, max = _textInfos.Count; i < max; ++i)
		{
			textInfo = _textInfos[i];
			int code = textInfo.code;
			// Advances are fixed rather than taken from glyph metrics: at font size 22, 11 for
			// codes IsHankaku accepts and 22 for the rest.
			float lineMargin = CharCode.IsHankaku(code) ? fontHalfSize : fontSize;
			
			// On leaving a ruby group, the readings, placed from the group's start x, are shifted
			// by half the difference between base and reading widths to center them. Example: one
			// full-width base of 22 under three readings of 11 gives div = (22 - 33) / 2 = -5.5.
			// Only base characters set the tracked index, so reading entries just reset rubyWidth.
			if (rubyStartIndex != textInfo.rubyStartIndex)
			{
				if (rubyStartIndex != InvalidIndex)
				{
					float div = (rubyWidth - oneBeforeRubyWidth) * 0.5f;
					for (int j = 0; j < rubyCount; ++j)
					{
						_textInfos[rubyStartIndex + j].position.x += div;
					}
					oneBeforeRubyWidth = 0;
					rubyCount = 0;
					rubyStartIndex = InvalidIndex;
				}
				rubyWidth = 0;
			}
			
			// return special code.
			if (code == '\r')
			{
				// Line breaks get a position but advance no counters; '\r' only returns to the
				// line start, while '\n' also moves down one line plus margin.y.
				textInfo.position = pos;
				pos.x = 0;
				rubyStartIndex = textInfo.rubyStartIndex;
			}
			else if (code == '\n')
			{
				textInfo.position = pos;
				pos.x = 0;
				pos.y -= fontSize + margin.y;
				rubyStartIndex = textInfo.rubyStartIndex;
			}
			// general char code.
			else
			{
				// wordbreak.
				if (_wordBreakEnabled && pos.x + lineMargin >= lineWidth)
				{
					// Wrapping happens before placing the character, when its advance would reach
					// or pass the rect width; reading entries are checked too.
					pos.x = 0;
					pos.y -= fontSize + margin.y;
				}

				textInfo.position = pos;

				if (textInfo.IsRuby())
				{
					oneBeforeRubyWidth += lineMargin * _rubyScale;
					++rubyCount;

					// Each reading entry steps right by its scaled advance from the group's first
					// entry and sits rubyHeight above the line; pos is not advanced, so base text
					// starts at the same x.
					textInfo.position.x += (lineMargin * _rubyScale) * (i - textInfo.rubyStartIndex);
					textInfo.position.y += rubyHeight;
					textInfo.scale = _rubyScale;
					
					// A reading stays hidden until all its base characters are revealed. Example:
					// with 3 base characters already counted and rubyTotalLength 2, it needs
					// displayLength of at least 5.
					if (textLength + textInfo.rubyTotalLength > displayLength)
					{
						textInfo.alpha = 0;
					}
				}
				else
				{
					if (textInfo.rubyStartIndex != InvalidIndex)
					{
						// Base width accumulates only for characters under a reading and feeds the
						// centering shift at group exit.
						rubyWidth += lineMargin + margin.x;
					}
					
					pos.x += lineMargin + margin.x;	
					++_textLength;


					// Base characters are counted in order, so with displayLength 3 the fourth and
					// later get alpha 0 but keep their place in the layout.
					if (++textLength > displayLength)
					{
						textInfo.alpha = 0;
					}
					
					rubyStartIndex = textInfo.rubyStartIndex;
				}

				// Update rect.
				if (anchorPos.x > textInfo.position.x)
				{
					// anchorPos tracks the leftmost and highest glyph origin and anchorPos2 the
					// farthest pen x and lowest line bottom, so the resulting height is negative.
					anchorPos.x = textInfo.position.x;
				}
				if (anchorPos.y < textInfo.position.y)
				{
					anchorPos.y = textInfo.position.y;
				}
				if (anchorPos2.x < pos.x)
				{
					anchorPos2.x = pos.x;
				}
				if (anchorPos2.y > pos.y - fontSize)
				{
					anchorPos2.y = pos.y - fontSize;
				}

				if (!_font.GetCharacterInfo((char)textInfo.code, out textInfo.charInfo, fontSizePlus))
				{
					continue;
				}
			}
		}

		// Final ruby adjustment.
		if (rubyStartIndex != InvalidIndex)
		{
			// Text ending inside or right after a ruby group never reaches another entry to
			// trigger the shift, so it is applied here.
			float div = (rubyWidth - oneBeforeRubyWidth) * 0.5f;
			for (int i = 0; i < rubyCount; ++i)
			{
				_textInfos[rubyStartIndex + i].position.x += div;
			}
		}
		
		// Adjust size.
		displayRect.Set(anchorPos.x, anchorPos.y, anchorPos2.x - anchorPos.x, anchorPos2.y - anchorPos.y);

		Vector2 toRef;
		// The block is placed so its alignment point matches the rect's pivot. Example with one
		// 22-high line: top alignment puts its top at yMax, middle at center + 11, bottom at yMin
		// + 22; subtracting the font ascent then moves from the line top to the baseline that
		// CharacterInfo coordinates are measured from.
		toRef.x = (rect.x + rect.width * pivot.x) * pixelsPerUnit;
		toRef.y = (rect.y + rect.height * pivot.y) * pixelsPerUnit;
		toRef.x -= displayRect.width * unitsPerPixel * pivot.x * pixelsPerUnit;
		toRef.y -= displayRect.height * unitsPerPixel * (1f - pivot.y) * pixelsPerUnit;
		toRef.y -= _font.ascent;

		// Shadow effect.
		Vector2 shadow = _shadowOffset * pixelsPerScaledUnit;

		// Vertex.
		vh.Clear();
		
		// Shadow effect.
		if (_shadowEnabled)
		{
			// Passes run shadow, outline, then main text so the main glyphs are emitted last, over
			// the effects. Every entry yields a quad in each pass, hidden and line-break entries
			// included.
			for (int i = 0, max = _textInfos.Count; i < max; ++i)
			{
				textInfo = _textInfos[i];
				AddQuad(vh, textInfo.position + toRef + shadow, ref _shadowColor, textInfo.alpha, textInfo.scale, unitsPerPixel, ref roundingOffset, ref textInfo.charInfo);
			}
		}
		// Outline effect.
		if (_outlineEnabled)
		{
			// Eight copies at 45-degree steps scale the shadow offset's x by cosine and y by sine.
			// Example: offset (2, -2) gives (1.41, -1.41) at 45 degrees, (0, -2) at 90 and (-2, 0)
			// at 180.
			float radian = Mathf.Deg2Rad * 45;
			for (int j = 0; j < 8; ++j)
			{
				Vector2 outlineOffset;
				outlineOffset.x = shadow.x * Mathf.Cos(radian);
				outlineOffset.y = shadow.y * Mathf.Sin(radian);
				for (int i = 0, max = _textInfos.Count; i < max; ++i)
				{
					textInfo = _textInfos[i];
					AddQuad(vh, textInfo.position + toRef + outlineOffset, ref _outlineColor, textInfo.alpha, textInfo.scale, unitsPerPixel, ref roundingOffset, ref textInfo.charInfo);
				}
				radian += Mathf.Deg2Rad * 45;
			}
		}
		// Main chara.
		for (int i = 0, max = _textInfos.Count; i < max; ++i)
		{
			textInfo = _textInfos[i];
			AddQuad(vh, textInfo.position + toRef, ref textInfo.color, textInfo.alpha, textInfo.scale, unitsPerPixel, ref roundingOffset, ref textInfo.charInfo);
		}
	}
	
	private void AddQuad(VertexHelper vh, Vector2 offset, ref Color32 color, float alpha, float scale, float unitsPerPixel, ref Vector2 roundingOffset, ref CharacterInfo info)
	{
		// The glyph box is scaled about the pen position, so ruby entries shrink by _rubyScale,
		// then shifted by offset; size.y is negative because minY lies below maxY.
		Vector2 min = new Vector2(info.minX, info.maxY);
		Vector2 size = new Vector2(info.maxX - info.minX, info.minY - info.maxY);
		Vector2 uv0 = info.uvTopLeft;
		Vector2 uv1 = info.uvBottomLeft;
		Vector2 uv2 = info.uvTopRight;
		Vector2 uv3 = info.uvBottomRight;

		min = min * scale + offset;
		size *= scale;

		Vector2 v0 = new Vector2(min.x, min.y) * unitsPerPixel;
		Vector2 v1 = new Vector2(min.x + size.x, min.y + size.y) * unitsPerPixel;

		v0.x += roundingOffset.x; v0.y += roundingOffset.y;
		v1.x += roundingOffset.x; v1.y += roundingOffset.y;

		// Alpha multiplies the color's own alpha: 255 * 0 hides an unrevealed character while
		// keeping its vertices.
		Color32 c = new Color32(color.r, color.g, color.b, (byte)(color.a * alpha));

		// Vertices go top-left, bottom-left, bottom-right, top-right with matching UVs, indexed
		// from the current count so quads from earlier passes stay intact.
		int index = vh.currentVertCount;
		vh.AddVert(new Vector3(v0.x, v0.y, 0), c, uv0);
		vh.AddVert(new Vector3(v0.x, v1.y, 0), c, uv1);
		vh.AddVert(new Vector3(v1.x, v1.y, 0), c, uv3);
		vh.AddVert(new Vector3(v1.x, v0.y, 0), c, uv2);
		vh.AddTriangle(index, index + 1, index + 2);
		vh.AddTriangle(index + 2, index + 3, index);
	}

	private void TextAnalysis(out string text)
	{
		// Scans _text once, turning tags into state changes or inserted entries and every other
		// code point into a TextInfo via AddText; the returned string holds exactly the characters
		// that got entries, for the atlas request.
		_textInfos.Clear();

		// text is a local copy; removing tags rebuilds this string and leaves _text untouched.
		text = _text;
		StringBuilder destText = new StringBuilder(text.Length);
		Color32 color = base.color;
		int rubyStartIndex = InvalidIndex;
		
		for (int i = 0; i < text.Length; ++i)
		{
			int utfChar = text[i];

			// Check tag.
			if (_tagEnabled && utfChar == '<')
			{
				// j walks past '<', an optional '/', and the tag name; matching is by prefix, so
				// text such as "colorx" still selects the color tag.
				int j = i + 1;
				bool endTag = false;
				Tag tag = Tag.None;
				// A trailing '<' has no following character and matches no tag.
				if (j < text.Length && text[j] == '/')
				{
					++j;
					endTag = true;
				}
				
				for (int k = 0; k < TagTable.Length; ++k)
				{
					if (text.IndexOf(TagTable[k], j) == j)
					{
						tag = (Tag)k;
						j += TagTable[k].Length;
						break;
					}
				}

				if (tag != Tag.None)
				{
					int endTagIndex = text.IndexOf('>', j);
					// Without a closing '>' the '<' is drawn as an ordinary character. Because the
					// '>' lies at or after j, text[j] below is in range.
					if (endTagIndex > 0)
					{
						bool isRemove = true;
						if (tag == Tag.Color)
						{
							if (endTag)
							{
								color = base.color;
							}
							else if (text[j] == '=')
							{
								++j;
								// color tag.
								if (text[j] == '#')
								{
									++j;
									int col = CharCode.HexToInt(text.Substring(j, endTagIndex - j));
									// The int is split high byte first into r, g, b, a, then
									// multiplied by the graphic color; </color> restores the plain
									// graphic color.
									color.r = (byte)((col >> 24) & 0xff);
									color.g = (byte)((col >> 16) & 0xff);
									color.b = (byte)((col >> 8) & 0xff);
									color.a = (byte)((col >> 0) & 0xff);
									color *= base.color;
								}
							}
							else
							{
								// Other text after the name, as in "colorx", keeps the tag and
								// draws it literally.
								isRemove = false;
							}
						}
						else if (tag == Tag.Ruby)
						{
						    if (endTag)
						    {
							    if (rubyStartIndex != InvalidIndex)
							    {
								    // Each reading entry records how many entries followed the
								    // reading. Example: "<ruby=かん>漢</ruby>" gives readings at 0
								    // and 1, the base at 2, and rubyTotalLength 3 - (0 + 2) = 1.
								    for (int n = 0, max = _textInfos[rubyStartIndex].rubyLength; n < max; ++n)
								    {
									    TextInfo rubyInfo = _textInfos[rubyStartIndex + n];
									    rubyInfo.rubyTotalLength = _textInfos.Count - (rubyInfo.rubyStartIndex + rubyInfo.rubyLength);
								    }
							    }
							    rubyStartIndex = InvalidIndex;
						    }
						    else if (text[j] == '=')
						    {
							    ++j;

							    string rubyText = text.Substring(j, endTagIndex - j);

							    // Readings are added before their base text, and later characters
							    // inherit rubyStartIndex until </ruby>. rubyLength counts UTF-16
							    // units of the reading, not entries.
							    rubyStartIndex = _textInfos.Count;
							    for (int k = 0; k < rubyText.Length; ++k)
							    {
									TextInfo textInfo = AddText(rubyText, ref k);
									if (textInfo != null)
									{
										textInfo.color = _rubyColor * base.color;
										textInfo.rubyStartIndex = rubyStartIndex;
										textInfo.rubyLength = rubyText.Length;
										destText.Append(CharCode.ConvertFromUtf32(textInfo.code));
									}
							    }
						    }
						    else
						    {
							    isRemove = false;
						    }
						}
						else if (tag >= Tag.X0 && tag < Tag.X0 + _replaceWords.Length)
						{
							// Inserted words take the current color and ruby group; closing tags
							// for these are simply removed.
							if (endTag == false)
							{
								int index = (int)tag - (int)Tag.X0;
								string word = _replaceWords[index] ?? string.Empty;
								// An unset slot expands to nothing.
								for (int k = 0; k < word.Length; ++k)
								{
									TextInfo textInfo = AddText(word, ref k);
									if (textInfo != null)
									{
										textInfo.color = color;
										textInfo.rubyStartIndex = rubyStartIndex;
										destText.Append(CharCode.ConvertFromUtf32(textInfo.code));
									}
								}
							}
						}
						else if (tag == Tag.Name)
						{
							if (endTag == false)
							{
								if (text[j] == '=')
								{
									++j;

									string type = text.Substring(j, endTagIndex - j);
									string name = null;
									// "player" and "partner" read names from the global save data;
									// an unrecognised type or missing callback inserts nothing,
									// but the tag is still removed.
									if (type == "player")
									{
										name = GlobalData.saveData.GetPlayer().name;
									}
									else if (type == "partner")
									{
										name = GlobalData.saveData.GetPartner().name;
									}
									else if (type == "npcpc")
									{
										if (npcPcNameCallback != null)
										{
											name = npcPcNameCallback();
										}
									}

									if (name != null)
									{
										for (int k = 0; k < name.Length; ++k)
										{
											TextInfo textInfo = AddText(name, ref k);
											if (textInfo != null)
											{
												textInfo.color = color;
												textInfo.rubyStartIndex = rubyStartIndex;
												destText.Append(CharCode.ConvertFromUtf32(textInfo.code));
											}
										}
									}
								}
							}
						}
						
						if (isRemove)
						{
							// Removing the tag and stepping i back makes the loop re-read whatever
							// character now sits at i.
							text = text.Remove(i, endTagIndex + 1 - i);
							--i;
							continue;
						}
					}
                }
            }

			// AddText may advance i past the second half of a surrogate pair.
			TextInfo info = AddText(text, ref i);
			if (info != null)
			{				
				info.color = color;
				info.rubyStartIndex = rubyStartIndex;
				destText.Append(CharCode.ConvertFromUtf32(info.code));
			}
		}
		text = destText.ToString();
	}
	
	private TextInfo AddText(string text, ref int index)
	{
		// Combines a valid surrogate pair into one code and advances index past its second half;
		// an unpaired surrogate becomes '?'. Variation selectors return null and get no entry, so
		// callers must skip null.
		int code = text[index];
		if (CharCode.IsHighSurrogate(code))
		{
			code = '?';

			// may be surrogate pair.
			if (index + 1 < text.Length && CharCode.IsLowSurrogate(text[index + 1]))
			{
				code = CharCode.GetSurrogatePair(text, index);
				++index;
			}
		}
		else if (CharCode.IsLowSurrogate(code))
		{
			code = '?';
		}

		if (CharCode.IsVariationSelector(code))
		{
			return null;
		}
	
		TextInfo textInfo = new TextInfo(code);
		_textInfos.Add(textInfo);
		return textInfo;
	}

	private void TextureRebuild(Font changedFont)
	{
		// Reacts only to rebuilds of this graphic's font while active. During a canvas rebuild
		// pass the geometry is regenerated at once, since marking dirty then would not be picked
		// up by that pass; otherwise everything is marked dirty for the next one.
		if (_font != changedFont)
		{
			return;
		}
		if (!IsActive())
		{
			return;
		}
		if (CanvasUpdateRegistry.IsRebuildingGraphics() || CanvasUpdateRegistry.IsRebuildingLayout())
		{
			UpdateGeometry();
		}
		else
		{
			SetAllDirty();
		}
	}

	private void TrackText()
	{
		// Font.textureRebuilt is a static event shared by all fonts, so each subscription needs a
		// matching UntrackText; OnEnable and OnDisable pair them.
		if (_font != null)
		{
			Font.textureRebuilt += TextureRebuild;
		}
	}
	
	private void UntrackText()
	{
		if (_font != null)
		{
			Font.textureRebuilt -= TextureRebuild;
		}
	}
}

}
