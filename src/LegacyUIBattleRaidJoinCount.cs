/*
 * A top-anchored translucent plate with a right-aligned count label that slides down into place on
 * open and back up on close. SetJoinCount formats a message containing the count.
 * SetPositionInternal keeps the plate and label moving together. Update must be called every frame
 * for a started animation to advance, and a finished close deactivates both pieces.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro {

public class LegacyUIBattleRaidJoinCount
{
    private enum AnimStateId
    {
        None,
        Open,
        Close,
    }

    private const float OpenAnimDuration	= 0.2f;
    private const float CloseAnimDuration	= 0.15f;
    
    private const int Width 				= 180;
    private const int Height 				= 40;
    
    private AnimStateId       _animState;
    private float    _currentTime;
    private Vector2 _animOffset;
    private Vector2	_rootPosition;
    
    private LegacyUIRawImage				_baseImage;
    private CustomText						_joinCountText;
    private int								_joinCount;
    
    public LegacyUIBattleRaidJoinCount(RectTransform parent, LegacyUICreator uiCreator)
    {
        Object baseTexture = UIResource.getResource(UIResource.NUM.LOGO_RES_START);

        _baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
        _baseImage.SetParent(parent);
        _baseImage.SetAnchor(RectTransformAnchor.Top);
        _baseImage.SetImage(baseTexture);
        // A 40x40 texture region stretched to 180x40 as a nine-patch with 16 px borders on the
        // left and right only, so just the middle widens.
        _baseImage.SetUVPixel(144, 328, Height, Height);
        _baseImage.SetNinePatchBorder(16, 0, 16, 0);
		_baseImage.SetSize(Width, Height);
		_baseImage.SetAlphaColor(0.6f);
		
        _joinCountText = uiCreator.CreateText();
        _joinCountText.transform.SetParent(parent, false);
        _joinCountText.rectTransform.SetAnchor(RectTransformAnchor.Top);
        // Right alignment is paired with SetPositionInternal, which places the label near the
        // plate's right edge.
        _joinCountText.alignment = TextAnchor.MiddleRight;
        _joinCountText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
        _joinCountText.SetFontSize(26);
    }
    public void Destroy()
    {
        // The label is a text component, so its GameObject is destroyed directly; each reference
        // is cleared, so a repeated Destroy call does nothing.
        if(_joinCountText != null) {
           	Object.DestroyImmediate(_joinCountText.gameObject);
           	_joinCountText = null;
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
    public void SetJoinCount(int joinCount, FieldMessageResource message)
    {
        // The label is rebuilt only when the count changes; _joinCount starts at 0, so a first
        // call with 0 leaves the label text as created.
        if (_joinCount != joinCount)
        {
            _joinCount = joinCount;
            // TextUtil.Replace combines message 2920 with the count's decimal string.
            _joinCountText.text = TextUtil.Replace(message.fieldMessage.GetMessage(2920), joinCount.ToString());
        }
    }
    public void SetActive(bool b)
    {
    	_baseImage.SetActive(b);
        _joinCountText.SetActive(b);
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
        // The offset points 140 px up, so opening starts above the rest position and slides down;
        // closing follows the same path in reverse.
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
        _baseImage.SetPosition(drawPos.x, drawPos.y);
        // The label is placed at the plate's right edge minus 13 px: with a 180 px plate at x 0 it
        // lands at 90 - 13 = 77.
        _joinCountText.SetPosition(drawPos.x + _baseImage.GetSize().x * 0.5f - 13.0f, drawPos.y);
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

                // The plate and label are both deactivated only after the full close, so they stay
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
