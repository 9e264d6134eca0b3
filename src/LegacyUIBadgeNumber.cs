/*
 * Shows a number badge built from a 40×40 image taken from the common texture and a centered text
 * placed under the same parent. Position, anchor and visibility are applied to both parts
 * together. SetColor tints both parts, and SetAlphaColor scales the given alpha by the tint's
 * alpha.
 */
using UnityEngine;

namespace Briletro
{
public class LegacyUIBadgeNumber
{
	LegacyUIRawImage _uiBadgeImage;
	CustomText _uiText;

	Color _uiTextColor = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
	Color _baseColor = Color.white;

	public LegacyUIBadgeNumber(RectTransform parent, LegacyUICreator uiCreator)
	{
		Object texObject = UIResource.getResource( UIPreset.GetCommonTexture() );

		_uiBadgeImage = new LegacyUIRawImage( LegacyUIRawImage.ImageType.Normal, uiCreator );
		_uiBadgeImage.SetParent( parent );
		_uiBadgeImage.SetImage( texObject );
		// A 40×40 pixel region of the shared texture, shown at the same 40×40 size.
		_uiBadgeImage.SetUVPixel( 848, 360, 40, 40 );
		_uiBadgeImage.SetSize( 40, 40 );

        _uiText = uiCreator.CreateText();
        // Passing false keeps the text's local layout instead of its world position.
        _uiText.transform.SetParent(parent, false);
		_uiText.alignment = TextAnchor.MiddleCenter;
		_uiText.color = _uiTextColor;
		_uiText.SetFontSize( 22 );
	}

	public void Destroy()
	{
		if (_uiText != null)
        {
			// The text is a plain component, so its GameObject is destroyed directly; nulling the
			// fields makes a second Destroy do nothing.
			Object.DestroyImmediate( _uiText.gameObject );
			_uiText = null;
		}
		
		if (_uiBadgeImage != null)
        {
			_uiBadgeImage.Destroy();
			_uiBadgeImage = null;
		}
	}

	public void SetColor(Color baseColor)
    {
        _baseColor = baseColor;
        _uiBadgeImage.SetColor(baseColor);
        // The text color starts from the stored base color each time, so repeated tints do not
        // compound.
        _uiText.color = _uiTextColor * baseColor;
	}

	public void SetAlphaColor (float alpha)
    {
        // Example: a tint alpha of 0.5 and SetAlphaColor(0.8) gives 0.4 on both parts.
        alpha *= _baseColor.a;
        _uiBadgeImage.SetAlphaColor(alpha);
        LegacyUIUtil.SetAlphaColor(_uiText, alpha);
    }

	public void SetText(string text)
    {
		_uiText.text = text;
	}

	public void SetActive(bool b)
    {
		_uiBadgeImage.SetActive( b );
		_uiText.SetActive( b );
	}

	public bool IsActive()
    {
		// Visibility is read from the image only.
		return _uiBadgeImage.IsActive();
	}

	public void SetPosition(float x, float y)
	{
		_uiBadgeImage.SetPosition( x, y );
		_uiText.SetPosition( x, y );
	}

	public Vector2 GetSize()
    {
		return _uiBadgeImage.GetSize();
	}

	public void SetAnchor(RectTransformAnchor anchor)
	{
		_uiBadgeImage.SetAnchor( anchor );
		_uiText.rectTransform.SetAnchor( anchor );
	}
}

}
