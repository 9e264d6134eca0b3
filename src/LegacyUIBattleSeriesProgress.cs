/*
 * A top-anchored translucent plate with a centered text label that slides down into place on open
 * and back up on close. SetText writes the label directly, and SetPositionInternal keeps the plate
 * and label at the same center point. Update must be called every frame for a started animation to
 * advance. A finished close deactivates both pieces.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro {

public class LegacyUIBattleSeriesProgress
{
    private enum AnimStateId
    {
        None,
        Open,
        Close,
    }

    private const float OpenAnimDuration	= 0.2f;
    private const float CloseAnimDuration	= 0.15f;
    
    private const int Width 			= 180;
    private const int Height 			= 40;
    
    private AnimStateId       _animState;
    private float    _currentTime;
    private Vector2 _animOffset;
    private Vector2	_rootPosition;
    
    private LegacyUIRawImage				_baseImage;
    private CustomText						_progressText;
    
    public LegacyUIBattleSeriesProgress(RectTransform parent, LegacyUICreator uiCreator)
    {
        Object baseTexture = UIResource.getResource(UIResource.NUM.LOGO_RES_START);

        _baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
        _baseImage.SetParent(parent);
        _baseImage.SetAnchor(RectTransformAnchor.Top);
        _baseImage.SetImage(baseTexture);
        // A 40x40 texture region drawn as a nine-patch with 16 px left and right borders, so only
        // the middle stretches to the 180 px width.
        _baseImage.SetUVPixel(144, 328, Height, Height);
        _baseImage.SetNinePatchBorder(16, 0, 16, 0);
		_baseImage.SetSize(Width, Height);
		_baseImage.SetAlphaColor(0.6f);
        
        _progressText = uiCreator.CreateText();
        _progressText.transform.SetParent(parent, false);
        _progressText.rectTransform.SetAnchor(RectTransformAnchor.Top);
        // Centered alignment works because SetPositionInternal places the label at the plate's own
        // center.
        _progressText.alignment = TextAnchor.MiddleCenter;
        _progressText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
        _progressText.SetFontSize(26);
    }
    public void Destroy()
    {
        // Both pieces are destroyed and their references cleared, so a repeated Destroy call does
        // nothing.
        if(_progressText != null) {
           	Object.DestroyImmediate(_progressText.gameObject);
           	_progressText = null;
        }
        if(_baseImage != null) {
            _baseImage.Destroy();
            _baseImage = null;
        }
    }
    public void Update()
    {
      	UpdateAnimation();
    }
    /// <summary>
    /// The label is written on every call, with no comparison against the current text.
    /// </summary>
    public void SetText(string text)
    {
        _progressText.text = text;
    }
    public void SetActive(bool b)
    {
    	_baseImage.SetActive(b);
        _progressText.SetActive(b);
    }
    public bool IsActive()
    {
        return _baseImage.IsActive();
    }
    public void SetPosition(float x, float y)
    {
        _rootPosition = new Vector2(x, y);
        SetPositionInternal(_rootPosition);
    }
    public Vector2 GetSize()
    {
        return _baseImage.GetSize();
    }
    
    public void StartOpenAnimation()
    {
        // The offset points 140 px up, so opening starts above the rest position and slides down
        // into it.
        _animOffset	= new Vector2(0, 140);
	
        _animState	= AnimStateId.Open;
        _currentTime	= 0;
        
        // Placing both pieces at t = 0 before activating them means the first visible frame is
        // already 140 px above the rest position.
        UpdateOpenAnimation(0);
        SetActive(true);
    }
    public void StartCloseAnimation()
    {
        _animOffset	= new Vector2(0, 140);
	
        _animState	= AnimStateId.Close;
        _currentTime	= 0;
        
        UpdateCloseAnimation(0);
    }

    private void SetPositionInternal(Vector2 drawPos)
    {
        _baseImage.SetPosition(drawPos.x, drawPos.y);
        // Plate and label share one center point, so they always move as one piece.
        _progressText.SetPosition(drawPos.x, drawPos.y);
    }
    private void UpdateAnimation()
    {
        switch (_animState)
        {
        case AnimStateId.Open:
            {
                _currentTime += Time.deltaTime;

                // Clamping means a frame at 0.25 s into the 0.2 s open gives t = 1, so the plate
                // lands exactly at the rest position.
                float t = Mathf.Clamp(_currentTime / OpenAnimDuration, 0, 1);
                UpdateOpenAnimation(t);

                if (_currentTime >= OpenAnimDuration)
                {
                    _animState = AnimStateId.None;
                }
            }
            break;
        case AnimStateId.Close:
            {
                _currentTime += Time.deltaTime;

                float t = Mathf.Clamp(_currentTime / CloseAnimDuration, 0, 1);
                UpdateCloseAnimation(t);

                // The plate and label are deactivated only after the full close, so they stay
                // visible while sliding up.
                if (_currentTime >= CloseAnimDuration)
                {
                    SetActive(false);
                    _animState = AnimStateId.None;
                }
            }
            break;
        }
    }
    private void UpdateOpenAnimation(float t)
    {
        SetPositionInternal(MathHelper.Lerp(_rootPosition + _animOffset, _rootPosition, EaseHelper.QuadEaseOut(t)));
    }
    private void UpdateCloseAnimation(float t)
    {
        SetPositionInternal(MathHelper.Lerp(_rootPosition, _rootPosition + _animOffset, EaseHelper.QuadEaseOut(t)));
    }
}

}
