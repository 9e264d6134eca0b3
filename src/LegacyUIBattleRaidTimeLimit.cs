/*
 * A top-anchored countdown plate with a timer icon on the left and a right-aligned time label,
 * sliding down into place on open and up on close. SetTimeLimit splits seconds into minutes and
 * seconds, formats them, and colors the label when fewer than three minutes remain.
 * SetPositionInternal lays out all three pieces around one center point, so SetPosition and the
 * animations move them together. Update must be called every frame for a started animation to
 * advance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro {

public class LegacyUIBattleRaidTimeLimit
{
    private enum AnimStateId
    {
        None,
        Open,
        Close,
    }

    private const float OpenAnimDuration	= 0.2f;
    private const float CloseAnimDuration	= 0.15f;
    
    private const int Width 			= 140;
    private const int Height 			= 40;
    
    private AnimStateId       _animState;
    private float    _currentTime;
    private Vector2 _animOffset;
    private Vector2	_rootPosition;
    
    private LegacyUIRawImage				_baseImage;
    private CustomText						_timeLimitText;
    private LegacyUIRawImage				_timerIconImage;
    
    private float							_timeLimit;
    
    public LegacyUIBattleRaidTimeLimit(RectTransform parent, LegacyUICreator uiCreator)
    {
        Object baseTexture = UIResource.getResource(UIResource.NUM.LOGO_RES_START);

        _baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
        _baseImage.SetParent(parent);
        _baseImage.SetAnchor(RectTransformAnchor.Top);
        _baseImage.SetImage(baseTexture);
        // The plate is a 40x40 texture region drawn as a nine-patch with 16 px left and right
        // borders, stretched to 140x40.
        _baseImage.SetUVPixel(144, 328, Height, Height);
        _baseImage.SetNinePatchBorder(16, 0, 16, 0);
		_baseImage.SetSize(Width, Height);
		_baseImage.SetAlphaColor(0.6f);

        // The icon comes from another region of the same texture and is drawn plainly at 40x40,
        // without nine-patch stretching.
        _timerIconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
        _timerIconImage.SetParent(parent);
        _timerIconImage.SetAnchor(RectTransformAnchor.Top);
        _timerIconImage.SetImage(baseTexture);
        _timerIconImage.SetUVPixel(280, 944, Height, Height);
        _timerIconImage.SetSize(40, 40);
        
        _timeLimitText = uiCreator.CreateText();
        _timeLimitText.transform.SetParent(parent, false);
        _timeLimitText.rectTransform.SetAnchor(RectTransformAnchor.Top);
        _timeLimitText.alignment = TextAnchor.MiddleRight;
        _timeLimitText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
        _timeLimitText.SetFontSize(26);
    }
    public void Destroy()
    {
        // All three pieces are destroyed and their references cleared, so a repeated Destroy call
        // does nothing.
        if(_timeLimitText != null) {
           	Object.DestroyImmediate(_timeLimitText.gameObject);
           	_timeLimitText = null;
        }
        if(_timerIconImage != null) {
            _timerIconImage.Destroy();
            _timerIconImage = null;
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
    public void SetTimeLimit(float time, FieldMessageResource message)
    {
        // This is an exact float comparison, so any change recomputes the text and color; the
        // stored value starts at 0, so a first call with 0 changes nothing.
        if (_timeLimit != time)
        {
            _timeLimit = time;
            // Both parts are truncated: 125.7 seconds gives min 2 and sec 5.
            int min = (int)(time / 60.0f);
            int sec = (int)(time % 60.0f);
            
            _timeLimitText.text = TextUtil.GetTimeStringMS(min, sec);
            
            Color timeLimitColor;
            // With fewer than three whole minutes the label uses the color (255, 120, 60): 179.9
            // seconds gives min 2 and takes that color, while 180 gives min 3 and stays white.
            if (min < 3)
            {
                timeLimitColor = new Color32(255, 120, 60, 255);
            }
            else
            {
                timeLimitColor = Color.white;
            }
            _timeLimitText.color = timeLimitColor;
        }
    }
    public void SetActive(bool b)
    {
    	_baseImage.SetActive(b);
    	_timerIconImage.SetActive(b);
        _timeLimitText.SetActive(b);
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
        // Half the plate width, used to pin the icon to the left edge and the label to the right
        // edge.
        float width = _baseImage.GetSize().x * 0.5f;
        _baseImage.SetPosition(drawPos.x, drawPos.y);
        // With the 140 px plate at x 0, the icon center is at -70 + 20 + 8 = -42, leaving an 8 px
        // margin on the left; the label sits at 70 - 13 = 57.
        _timerIconImage.SetPosition(drawPos.x - width + _timerIconImage.GetSize().x * 0.5f + 8, drawPos.y);
        _timeLimitText.SetPosition(drawPos.x + width - 13.0f, drawPos.y);
    }
    private void UpdateAnimation()
    {
        switch (_animState)
        {
        case AnimStateId.Open:
            {
                _currentTime += Time.deltaTime;

                // Clamping keeps the eased slide from passing the rest position when a frame
                // overshoots the duration.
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

                // All three pieces are deactivated only after the full close, so they stay visible
                // while sliding up.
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
