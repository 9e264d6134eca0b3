/*
 * A bottom-anchored translucent button that slides up into place on open and down out of view on
 * close. StartOpenAnimation and StartCloseAnimation set the state and place the button at the
 * first frame. Update must then be called every frame to advance the eased slide, and a close
 * deactivates the button when it ends. Presses are read by polling GetPushedFlag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro {

public class LegacyUIBattleCameraIcon
{
    private enum AnimStateId
    {
        None,
        Open,
        Close,
    }

    private const float OpenAnimDuration	= 0.2f;
    private const float CloseAnimDuration	= 0.15f;
    
    private const int Width 			= 128;
    private const int Height 			= 40;
    
    private AnimStateId       _animState;
    private float    _currentTime;
    private Vector2 _animOffset;
    private Vector2	_rootPosition;
    
    private LegacyUIRawImageButton       _uiButton;
    
    public LegacyUIBattleCameraIcon(RectTransform parent, LegacyUICreator uiCreator)
    {
        _uiButton = new LegacyUIRawImageButton(uiCreator);
        _uiButton.SetParent(parent);
        _uiButton.SetAnchor(RectTransformAnchor.Bottom);
        
        // A 56x56 texture region drawn as a nine-patch with 28 px borders on every side, so it can
        // stretch to the 128x56 button size.
        Object texture = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);
        _uiButton.baseImage.SetImage(texture);
        _uiButton.baseImage.SetUVPixel(0, 0, 56, 56);
        _uiButton.baseImage.SetNinePatchBorder(28, 28, 28, 28);
        _uiButton.baseImage.SetColor(UIGlobal.IMAGE_COLOR_BLACK);
        _uiButton.baseImage.SetAlphaColor(0.75f);
        _uiButton.SetSize(128, 56);
        // The collider is 12 px wider and 24 px taller than the visible button, 140 by 80, which
        // enlarges the touch area.
        _uiButton.SetColliderSize(128.0f + 12.0f, 56.0f + 24.0f);
        _uiButton.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
        _uiButton.SetFontSize(22);
        _uiButton.SetTextAlignment(TextAnchor.MiddleCenter);
    }
    public void Destroy()
    {
        // The reference is cleared, so a second Destroy call does nothing.
        if(_uiButton != null) {
            _uiButton.Destroy();
            _uiButton = null;
        }
    }
    public void Update()
    {
      	UpdateAnimation();
    }
    public bool GetPushedFlag()
    {
        return _uiButton.GetPushedFlag();
    }
    public void SetText(string text)
    {
        _uiButton.SetText(text);
    }
    public void SetActive(bool b)
    {
        _uiButton.SetActive(b);
    }
    public bool IsActive()
    {
        return _uiButton.IsActive();
    }
    public void SetPosition(float x, float y)
    {
        // Rest position that the open slide ends at and the close slide starts from.
        _rootPosition = new Vector2(x, y);
        SetPositionInternal(_rootPosition);
    }
    public Vector2 GetSize()
    {
        return _uiButton.GetSize();
    }
    
    public void StartOpenAnimation()
    {
        // The offset is the button's height downward, so opening starts one height below the rest
        // position.
        _animOffset	= new Vector2(0, -GetSize().y);
	
        _animState	= AnimStateId.Open;
        _currentTime	= 0;
        
        // Placing the button at t = 0 before activating it keeps it from appearing for a frame at
        // its old position.
        UpdateOpenAnimation(0);
        SetActive(true);
    }
    public void StartCloseAnimation()
    {
        _animOffset	= new Vector2(0, -GetSize().y);
	
        _animState	= AnimStateId.Close;
        _currentTime	= 0;
        
        UpdateCloseAnimation(0);
    }

    private void SetPositionInternal(Vector2 drawPos)
    {
        _uiButton.SetPosition(drawPos.x, drawPos.y);
    }
    private void UpdateAnimation()
    {
        switch (_animState)
        {
        case AnimStateId.Open:
            {
                _currentTime += Time.deltaTime;

                // Clamping to 0..1 makes the last frame land exactly on the end position even when
                // the elapsed time overshoots the duration.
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

                // The button is deactivated only after the full duration, so it stays visible for
                // the whole slide down.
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
