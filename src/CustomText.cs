/*
 * A Text whose mesh can carry a drop shadow and a four-copy outline drawn under the glyphs, with
 * their settings kept in serialized fields. Each setter stores a changed value and marks vertices
 * and layout dirty, so the next OnPopulateMesh rebuilds the mesh from the cached text generator
 * using the settings built by GetGenerationSettingsForCustom at a fixed scale factor of 1. Font
 * size is emulated by generating at size 22 and scaling the RectTransform, so the drawing offsets
 * are divided by that local scale. The shadow quads are added first, then the outline quads, then
 * the glyphs in two passes, and this order decides what overlaps what.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Briletro
{
/// <summary>
/// 個別で位置が動かせるText
/// ※UIBaseを継承しないタイプのUIで利用
/// </summary>
public class CustomText : Text
{
	/// <summary>
	/// Static, so every CustomText writes into the same four slots. It is filled one vertex at a
	/// time and handed to AddUIVertexQuad once slot 3 is written.
	/// </summary>
	static readonly UIVertex[] m_TempVerts = new UIVertex[4];



/// <summary>
/// setActive.
/// </summary>
	public void SetActive( bool b ) {
		gameObject.SetActive( b );
	}
	
	/// <summary>
	/// set Position
	/// </summary>
	public void SetPosition( float x, float y )
	{
        rectTransform.anchoredPosition = new Vector2(x, y);
	}
	
	
	#region 影エンフォント



	[SerializeField]
	private bool _shadowEnabled = false;

	[SerializeField]
	private bool _outlineEnabled = false;

	[SerializeField]
	private Color32 _shadowColor = new Color32( 0, 0, 0, 255 );

	[SerializeField]
	private Color32 _outlineColor = new Color32( 0, 0, 0, 255 );

	/// <summary>
	/// Offset in local units at the base size of 22. OnPopulateMesh divides it by the local scale,
	/// and the outline reuses its magnitudes for its four copies.
	/// </summary>
	[SerializeField]
	private Vector2 _shadowOffset = new Vector2( 2, -2 );

    /// <summary>
    /// The logical size reported by GetFontSize. The Text's own fontSize is forced to 22 by
    /// SetFontSize, which is the only place this field is written.
    /// </summary>
    [SerializeField]
    private int _fontSize = 22;


	/// <summary>
	/// setShadowEnabled.
	/// </summary>
	public void SetShadowEnabled( bool b )
	{
		// Returning on an unchanged value skips a needless mesh and layout rebuild. The same
		// pattern is used by every setter below.
		if( _shadowEnabled == b ) {
			return;
		}
		
		_shadowEnabled = b;
		SetVerticesDirty();
		SetLayoutDirty();
	}

	/// <summary>
	/// isShadowEnabled.
	/// </summary>
	public bool IsShadowEnabled()
	{
		return _shadowEnabled;
	}

	/// <summary>
	/// setShadowColor.
	/// </summary>
	public void SetShadowColor( Color32 color )
	{
		// The colors are compared channel by channel, so only a real change in r, g, b or a
		// triggers a rebuild.
		if( _shadowColor.r == color.r
			&& _shadowColor.g == color.g
			&& _shadowColor.b == color.b
			&& _shadowColor.a == color.a )
		{
			return;
		}
		
		_shadowColor = color;
		SetVerticesDirty();
		SetLayoutDirty();
	}
	
	/// <summary>
	/// getShadowColor.
	/// </summary>
	public Color32 GetShadowColor()
	{
		return _shadowColor;
	}

	/// <summary>
	/// setOutlineEnabled.
	/// </summary>
	public void SetOutlineEnabled( bool b )
	{
		if( _outlineEnabled == b ) {
			return;
		}
		
		_outlineEnabled = b;
		SetVerticesDirty();
		SetLayoutDirty();
	}

	/// <summary>
	/// isOutlineEnabled.
	/// </summary>
	public bool IsOutlineEnabled()
	{
		return _outlineEnabled;
	}

	/// <summary>
	/// setOutlineColor.
	/// </summary>
	public void SetOutlineColor( Color32 color )
	{
		if( _outlineColor.r == color.r
			&& _outlineColor.g == color.g
			&& _outlineColor.b == color.b
			&& _outlineColor.a == color.a )
		{
			return;
		}
		
		_outlineColor = color;
		SetVerticesDirty();
		SetLayoutDirty();
	}
	
	/// <summary>
	/// getOutlineColor.
	/// </summary>
	public Color32 GetOutlineColor()
	{
		return _outlineColor;
	}

	/// <summary>
	/// setShadowOffset.
	/// </summary>
	public void SetShadowOffset( Vector2 offset )
	{
		// Vector2 equality here uses Unity's approximate comparison, so very small changes are
		// treated as no change.
		if( _shadowOffset == offset ) {
			return;
		}
		
		_shadowOffset = offset;
		SetVerticesDirty();
		SetLayoutDirty();
	}

	/// <summary>
	/// フォントサイズを変更する
	/// </summary>
	/// <param name="size"></param>
	public void SetFontSize(int size)
	{
		_fontSize = size;

		// フォントサイズは大きめで描画し、ローカルスケーリングで調整する
		float scaling = size / 22f;
		this.rectTransform.localScale = new Vector3(scaling, scaling, scaling);
        // Set after the scale so the generator always works at the base size, no matter which size
        // was requested.
        base.fontSize = 22;
    }
	
	/// <summary>
	/// フォントサイズを得る
	/// </summary>
	public int GetFontSize()
	{
		return _fontSize;
	}
	
	/// <summary>
	/// 幅を得る
	/// </summary>
	/// <returns></returns>
	public float GetWidth()
	{
		// Width as seen by the parent, including the SetFontSize scaling. For example, a
		// sizeDelta.x of 100 at scale 1.5 gives 150. GetHeight works the same way on y.
		return rectTransform.sizeDelta.x * rectTransform.localScale.x;
	}
	
	/// <summary>
	/// 高さを得る
	/// </summary>
	/// <returns></returns>
	public float GetHeight()
	{
		return rectTransform.sizeDelta.y * rectTransform.localScale.y;
	}
	
	public float GetPixelsPerUnitForCustom()
	{
		// Fixed at 1, so the generator ignores the canvas scale factor and the generated vertices
		// are used as they are, with unitsPerPixel also 1.
		return 1;
	}
	#endregion

	/// <summary>
	/// 文字サイズを含めたGenerationSettingを返す
	/// </summary>
	/// <param name="extents"></param>
	/// <returns></returns>
	public TextGenerationSettings GetGenerationSettingsForCustom(Vector2 extents)
	{
		var settings = new TextGenerationSettings();

		settings.generationExtents = extents;
		// Size and best-fit bounds are copied only for a dynamic font. Otherwise they keep the
		// defaults of a new TextGenerationSettings.
		if (font != null && font.dynamic)
		{
			settings.fontSize = this.fontSize;
			settings.resizeTextMinSize = resizeTextMinSize;
			settings.resizeTextMaxSize = resizeTextMaxSize;
		}

		settings.textAnchor = alignment;
		settings.alignByGeometry = alignByGeometry;
		settings.scaleFactor = GetPixelsPerUnitForCustom();
		settings.color = color;
		settings.font = font;
		settings.pivot = rectTransform.pivot;
		settings.richText = supportRichText;
		settings.lineSpacing = lineSpacing;
		settings.fontStyle = fontStyle;
		settings.resizeTextForBestFit = resizeTextForBestFit;
		// Bounds are not needed because only the vertices are read back from the generator.
		settings.updateBounds = false;
		settings.horizontalOverflow = horizontalOverflow;
		settings.verticalOverflow = verticalOverflow;

		return settings;
	}
	
	/// <summary>
	/// Text and TextOutlineの処理をすべてこちらで行う
	/// </summary>
	/// <param name="toFill"></param>
	protected override void OnPopulateMesh(VertexHelper toFill)
	{
		// Without a font there is nothing to generate, so the helper is left untouched.
		if (font == null) {
			return;
		}
		
		// We don't care if we the font Texture changes while we are doing our Update.
		// The end result of cachedTextGenerator will be valid for this instance.
		// Otherwise we can get issues like Case 619238.
		m_DisableFontTextureRebuiltCallback = true;
		
		Vector2 extents = rectTransform.rect.size;

		var settings = GetGenerationSettingsForCustom(extents);
		cachedTextGenerator.Populate(text, settings);

		// Apply the offset to the vertices
		// IMPORTANT: Always get the rect from the RectTransform.
		// Otherwise we get one frame delayed information and the text will be skewed.
		Rect rect = rectTransform.rect;

		Vector2 textAnchorPivot = GetTextAnchorPivot(alignment);
		Vector2 refPoint = Vector2.zero;
		refPoint.x = Mathf.Lerp(rect.xMin, rect.xMax, textAnchorPivot.x);
		refPoint.y = Mathf.Lerp(rect.yMin, rect.yMax, textAnchorPivot.y);
		// The shift that puts the alignment reference point on the pixel grid. Every copy below is
		// moved by it so the glyphs land on whole pixels.
		Vector2 roundingOffsetCustom = PixelAdjustPoint(refPoint) - refPoint;

        IList<UIVertex> verts = cachedTextGenerator.verts;
        float pixelsPerUnit = GetPixelsPerUnitForCustom();
        float unitsPerPixel = 1 / pixelsPerUnit;

        //Last 4 verts are always a new line... (\n)
        int vertCount = verts.Count - 4;

        toFill.Clear();
		
        var localScale = rectTransform.localScale.x;

        // This is the inverse of the local scale, since pixelsPerUnit is 1. At scale 1.5 the
        // default offset (2, -2) becomes about (1.33, -1.33) local units, which the transform
        // scales back to 2 units.
        var unitsPerPixel2 = pixelsPerUnit * (1 / localScale);

		Vector2 shadowOffset = _shadowOffset * unitsPerPixel2;
		// The text's alpha multiplies the shadow and outline alpha. For example, 255 times 0.5 is
		// 127.5, which the byte cast truncates to 127.
		Color origColor = this.color;
		
		// 影を描画する
		if (_shadowEnabled)
		{
			// アルファを反映
			Color32 shadowColor = new Color32(_shadowColor.r, _shadowColor.g, _shadowColor.b, (byte)(this._shadowColor.a * origColor.a));
			// The shadow is a full copy of the glyph quads, recolored and moved by the scaled
			// offset. Because it is added first, it is drawn beneath everything else.
			Vector2 shadowOfsetTmp = roundingOffsetCustom + shadowOffset;
			AddVertex(toFill, verts, vertCount, ref shadowColor, unitsPerPixel, ref shadowOfsetTmp);
		}
		
		// 縁付きフォント
		if (_outlineEnabled)
		{
			// アルファを反映
			Color32 outlineColor = new Color32(_outlineColor.r, _outlineColor.g, _outlineColor.b, (byte)(this._outlineColor.a * origColor.a));

			// ベストフィット時は縁フォントのサイズを調整する
            float scale = 1;
			if (resizeTextForBestFit == true)
			{
				// With best fit, the outline thickness follows the size actually chosen. For
				// example, a fitted size of 20 with resizeTextMaxSize 41 gives 20 / 40 = 0.5.
				scale = cachedTextGenerator.fontSizeUsedForBestFit / (float)(resizeTextMaxSize - 1);
			}

			// 周り4箇所描画して縁フォントを実現
			Vector2 outlineOfsetTmp = roundingOffsetCustom + new Vector2(shadowOffset.x * scale, 0);
			AddVertex(toFill, verts, vertCount, ref outlineColor, unitsPerPixel, ref outlineOfsetTmp);
			outlineOfsetTmp = roundingOffsetCustom + new Vector2(0, -shadowOffset.y * scale);
			AddVertex(toFill, verts, vertCount, ref outlineColor, unitsPerPixel, ref outlineOfsetTmp);
			outlineOfsetTmp = roundingOffsetCustom + new Vector2(-shadowOffset.x * scale, 0);
			AddVertex(toFill, verts, vertCount, ref outlineColor, unitsPerPixel, ref outlineOfsetTmp);
			outlineOfsetTmp = roundingOffsetCustom + new Vector2(0, shadowOffset.y * scale + 1.0f);
			AddVertex(toFill, verts, vertCount, ref outlineColor, unitsPerPixel, ref outlineOfsetTmp);
		}

        // The glyphs are added twice: this pass is raised by one unit, and the pass after it sits
        // at the plain position. In both passes the rounding offset only decides which loop runs.
        if( roundingOffsetCustom != Vector2.zero )
        {
            for (int i = 0; i < vertCount; ++i)
            {
                // i & 3 equals i % 4 for non-negative i, so the slots cycle 0 to 3 and a quad is
                // flushed at every fourth vertex.
                int tempVertsIndex = i &  3;

                m_TempVerts[tempVertsIndex] = verts[i];
                m_TempVerts[tempVertsIndex].position *= unitsPerPixel;
                m_TempVerts[tempVertsIndex].position.x += roundingOffsetCustom.x;
                m_TempVerts[tempVertsIndex].position.y += roundingOffsetCustom.y;
                m_TempVerts[tempVertsIndex].position.y += 1;

                if (tempVertsIndex == 3)
                    toFill.AddUIVertexQuad(m_TempVerts);
            }
        }
        else
        {
            for (int i = 0; i < vertCount; ++i)
            {
                int tempVertsIndex = i & 3;
                m_TempVerts[tempVertsIndex] = verts[i];
                m_TempVerts[tempVertsIndex].position *= unitsPerPixel;
                m_TempVerts[tempVertsIndex].position.y += 1;
                if (tempVertsIndex == 3)
                {
                    toFill.AddUIVertexQuad(m_TempVerts);
                }
            }
        }

        if (roundingOffsetCustom != Vector2.zero)
        {
            for (int i = 0; i < vertCount; ++i)
            {
                int tempVertsIndex = i &  3;

                m_TempVerts[tempVertsIndex] = verts[i];
                m_TempVerts[tempVertsIndex].position *= unitsPerPixel;
                m_TempVerts[tempVertsIndex].position.x += roundingOffsetCustom.x;
                m_TempVerts[tempVertsIndex].position.y += roundingOffsetCustom.y;

                if (tempVertsIndex == 3)
                    toFill.AddUIVertexQuad(m_TempVerts);
            }
        }
        else
        {
            for (int i = 0; i < vertCount; ++i)
            {
                int tempVertsIndex = i & 3;
                m_TempVerts[tempVertsIndex] = verts[i];
                m_TempVerts[tempVertsIndex].position *= unitsPerPixel;
                if (tempVertsIndex == 3)
                    toFill.AddUIVertexQuad(m_TempVerts);
            }
        }
        // Cleared again so that font texture rebuilds reach this Text once the mesh is filled.
        m_DisableFontTextureRebuiltCallback = false;
	}
	/// <summary>
	/// Adds a copy of the first vertCount generated vertices, scaled, moved by offset and given one
	/// flat color, so any per-vertex color is replaced in these copies. Vertices after the last
	/// full group of four are never flushed.
	/// </summary>
	private void AddVertex(VertexHelper toFill, IList<UIVertex> verts, int vertCount, ref Color32 color, float unitsPerPixel, ref Vector2 offset)
	{
        for (int index = 0; index < vertCount; ++index)
        {
            int tempVertsIndex = index % 4;

            m_TempVerts[tempVertsIndex] = verts[index];
            m_TempVerts[tempVertsIndex].position *= unitsPerPixel;
            m_TempVerts[tempVertsIndex].position.x += offset.x;
            m_TempVerts[tempVertsIndex].position.y += offset.y;
            m_TempVerts[tempVertsIndex].color = color;

            if (tempVertsIndex == 3)
                toFill.AddUIVertexQuad(m_TempVerts);
        }
    }
}
}
