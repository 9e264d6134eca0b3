/*
 * Turns pointer events into press, highlight and release tracking for a UI button, and raises the
 * inherited pointerDown, pointerUpInside, pointerUpOutside and drag callbacks. A press sets the
 * pointer-selected and highlighted flags. Enter and exit during the press toggle the highlight,
 * and the highlight at release decides between the inside and outside callbacks. NeedLayout shows
 * the sprite that matches the current control state through the Image's overrideSprite, falling
 * back to its base sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Briletro
{
public class LegacyUIButton : LegacyUIControl,
    IPointerUpHandler, IDragHandler, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    private CustomText _text = null;

    [SerializeField]
    private Image _targetImage = null;

    [SerializeField]
    private Sprite _highlightedSprite = null;

    [SerializeField]
    private Sprite _disabledSprite = null;

    [SerializeField]
    private Sprite _selectedSprite = null;

    public LegacyUIButton()
    {
    }

    public void SetBackgroundImage(Sprite sprite, LegacyUIControlState state)
    {
    	// The Normal sprite goes straight onto the image; the other states are stored and applied
    	// later through overrideSprite in NeedLayout.
    	if (state == LegacyUIControlState.Normal) {
			_targetImage.sprite = sprite;
			if (sprite != null)
				UIResource.setGraphicAlphaSplitMaterial(sprite.texture, false, _targetImage);
		} else if (state == LegacyUIControlState.Highlighted) {
			_highlightedSprite = sprite;
		} else if (state == LegacyUIControlState.Disabled) {
			_disabledSprite = sprite;
		} else if (state == LegacyUIControlState.Selected) {
			_selectedSprite = sprite;
		}
	}

	public void SetBackgroundColor(Color color, LegacyUIControlState state)
    {
        _targetImage.color = color;
    }

	public void SetTitle(string title, LegacyUIControlState state)
    {
        _text.text = title;
    }

    public string GetCurrentTitle()
    {
        return _text.text;
    }

	public void SetFontSize(int size)
    {
        _text.SetFontSize(size);
    }
	
	public int GetFontSize()
    {
		return _text.GetFontSize();
	}

	public void	SetTextColor(Color color)
    {
		_text.color = color;
	}
	
	public void SetTextAlignment(TextAnchor anchor)
    {
		_text.alignment = anchor;

		// The text's anchor follows the horizontal part of the alignment, so left-aligned text
		// pins to the left edge and right-aligned text to the right.
		if (_text.alignment == TextAnchor.MiddleLeft || _text.alignment == TextAnchor.UpperLeft || _text.alignment == TextAnchor.LowerLeft) {
			_text.rectTransform.SetAnchor( RectTransformAnchor.Left );
		} else if (_text.alignment == TextAnchor.MiddleRight || _text.alignment == TextAnchor.UpperRight || _text.alignment == TextAnchor.LowerRight) {
            _text.rectTransform.SetAnchor( RectTransformAnchor.Right );
        } else {
            _text.rectTransform.SetAnchor( RectTransformAnchor.Center );
		}
	}

	public void SetTextOffset(Vector2 offset)
	{
		_text.rectTransform.anchoredPosition = offset;
	}

	public void SetTargetImage(Image image)
    {
        _targetImage = image;
    }

    public void SetTargetText(CustomText text)
    {
        _text = text;
    }

    // ボタン直下の最初のテキストを対象とする（開発をスムーズにするため）
    public void SetTargetText()
    {
        // Takes the CustomText on the first child; if that child has none, the target text becomes
        // null.
        SetTargetText(transform.GetChild(0).GetComponent<CustomText>());
    }

	public override void NeedLayout()
    {
        base.NeedLayout();
		
		if (_targetImage == null)
			return;

        LegacyUIControlState state = GetState();

        // Indexed by the state's integer value: 1 is highlighted, 2 disabled and 4 selected, while
        // 0 and the other combinations map to null so the base sprite shows; state values must
        // stay below 8.
        Sprite[] sprites = new Sprite[]
        {
            null,
            _highlightedSprite,     //ハイライト
            _disabledSprite,        //無効
            null,
            _selectedSprite,        //選択時
            null,
            null,
            null,
        };

        if (!IsHighlightEnabled())
        {
            // Clears the highlight flag so the index falls to the sprite for the remaining flags.
            state = state & ~LegacyUIControlState.Highlighted;
        }

        _targetImage.overrideSprite = sprites[(int)state];
    }

    public virtual void OnPointerEnter(PointerEventData e)
    {
        // Highlight changes only during an active press; otherwise a stale highlight is just
        // cleared.
        if (!IsEnabled() || !IsPointerSelected()) {
            if (IsHighlighted()) {
                SetHighlighted(false);
            }
            return;
        }

        if (!IsHighlighted()) {
            // Highlighted here means the pointer is over the button mid-press, which later picks
            // the inside or outside release.
            SetHighlighted(true);

            if (pointerDragEnter != null) {
                pointerDragEnter.Invoke(this, e);
            }
        }
    }

    public virtual void OnPointerExit(PointerEventData e)
    {
        if (!IsEnabled() || !IsPointerSelected()) {
            if (IsHighlighted()) {
                SetHighlighted(false);
            }
            return;
        }
        
        if (IsHighlighted()) {
            SetHighlighted(false);

            if (pointerDragExit != null) {
                pointerDragExit.Invoke(this, e);
            }
        }
    }

    public override void OnPointerDown(PointerEventData e)
    {
        // The base handler runs even when the button is disabled.
        base.OnPointerDown(e);
		
        if (!IsEnabled()) {
            return;
        }

        SetPointerSelected( true );
        SetHighlighted(true);

        if (pointerDown != null) {
            pointerDown.Invoke(this, e);
        }
    }

    public virtual void OnPointerUp(PointerEventData e)
    {
        if (IsPointerSelected()) {
			// Captured before the highlight is cleared, so it records whether the release happened
			// over the button.
			bool isHighlighted = false;
            SetPointerSelected( false );

            if (IsHighlighted()) {
                SetHighlighted(false);
				isHighlighted = true;
            }

            // The press state is cleared either way, but the release callbacks fire only when user
            // interaction is enabled.
            if (IsUserInteractionEnabled()) {
                if (isHighlighted) {
                    if (pointerUpInside != null) {
                        pointerUpInside.Invoke(this, e);
                    }
                } else {
                    if (pointerUpOutside != null) {
                        pointerUpOutside.Invoke(this, e);
                    }
                }
            }
        }
    }

    public void OnDrag(PointerEventData e)
    {
        // Inside or outside follows the highlight that enter and exit maintain.
        if (IsHighlighted()) {
            if (pointerDragInside != null) {
                pointerDragInside.Invoke(this, e);
            }
        } else {
            if (pointerDragOutside != null) {
                pointerDragOutside.Invoke(this, e);
            }
        }
    }

	void Awake()
    {
        if (_targetImage == null) {
            // Falls back to an Image on the same GameObject.
            _targetImage = GetComponent<Image>();
        }
    }
}

}
