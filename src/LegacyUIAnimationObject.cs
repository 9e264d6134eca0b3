/*
 * Plays a short open or close animation on a UI object, either sliding it horizontally by its own
 * width or zooming its scale between zero and one. The constructors register the object with
 * GameMain for post-update calls, and Destroy removes it again. StartOpenAnimation and
 * StartCloseAnimation choose the offset, state and duration, and each PostUpdate then advances
 * time and applies an eased pose. When the animation finishes, PostUpdate re-enables control after
 * an open, hides the object after a close, and snaps it back to the position recorded by
 * SetPosition.
 */
using UnityEngine;

namespace Briletro
{
public class LegacyUIAnimationObject : LegacyUIObjectBase, IPostUpdateable
{
    public enum AnimationState
    {
        None = 0,
        Open,
        Close
    };

    public enum AnimationType
    {
        None = 0,
        SlideInFromLeft,
        SlideInFromRight,
        Zoom
    }

    private AnimationType   _animType;
    /// <summary>
    /// None means idle, so PostUpdate returns at once; IsAnimation is true for Open and Close.
    /// </summary>
    private AnimationState  _animState;

    /// <summary>
    /// Distance from the root position where a slide starts when opening and ends when closing; the
    /// Start methods set it to the object's width.
    /// </summary>
    private Vector2         _animOffset;
    /// <summary>
    /// Resting position recorded by SetPosition; every finished animation snaps back here.
    /// </summary>
    private Vector2         _rootPosition;

    private float           _currentAnimTime;
    /// <summary>
    /// In seconds: 0.2 for open and 0.15 for close, set by the Start methods before the state
    /// leaves None, so the division in PostUpdate never sees the initial zero.
    /// </summary>
    private float           _animDuration;

    public LegacyUIAnimationObject(RectTransform parent, string name)
        : base(parent, name)
    {
        GameMain.Instance.AddPostUpdatable( this );
    }

    public LegacyUIAnimationObject()
    {
        GameMain.Instance.AddPostUpdatable( this );
    }

    public override void Destroy()
    {
        base.Destroy();
        GameMain.Instance.RemovePostUpdatable( this );
    }

    public override void SetPosition(float x, float y)
    {
        base.SetPosition(x, y);
        // Recorded after the base call so animations return here; writing anchoredPosition
        // directly elsewhere does not change the root.
        _rootPosition = new Vector2(x, y);
    }

    public void SetAnimationType(AnimationType animType)
    {
        _animType = animType;
    }

    public bool IsAnimation()
    {
        return !(_animState == AnimationState.None);
    }

    public void PostUpdate()
    {
        if (_animState == AnimationState.None) {
            return;
        }

        _currentAnimTime += Time.deltaTime;

        // Progress from 0 to 1, for example 0.1 s elapsed of a 0.2 s open gives t = 0.5 before
        // easing.
        float t = _currentAnimTime / _animDuration;

        // The last frame can overshoot, for example 0.21 / 0.2 = 1.05, which is clamped so the
        // pose lands exactly on its end value.
        if (t > 1.0f) {
            t = 1.0f;
        }

        switch (_animState) {
        case AnimationState.Open: UpdateOpenAnimation(t); break;
        case AnimationState.Close: UpdateCloseAnimation(t); break;
        }

        // Checked after the t = 1 pose is applied, so the final frame is drawn before the state
        // resets.
        if (_currentAnimTime >= _animDuration) {
            if (_animState == AnimationState.Open) {
                SetEnableControl(true);
            } else {
                SetActive(false);
            }

            // Close also ends at the root while hidden, so the next open measures its offset from
            // the right place.
            _rectTransform.anchoredPosition = _rootPosition;
            _animState = AnimationState.None;
        }
    }

    void UpdateOpenAnimation(float t)
    {
        switch (_animType) {
        case AnimationType.SlideInFromLeft:
        case AnimationType.SlideInFromRight:
            // Both slide types share this path, and the sign of _animOffset sets the direction: a
            // width of 300 gives a start at root minus 300 for SlideInFromLeft.
            _rectTransform.anchoredPosition = MathHelper.Lerp(_rootPosition + _animOffset, _rootPosition, EaseHelper.QuadEaseOut(t));
            break;

        case AnimationType.Zoom:
            // Only x and y scale; z stays 1.
            float scale = MathHelper.Lerp(0.0f, 1.0f, EaseHelper.QuadEaseOut(t));
            _rectTransform.localScale = new Vector3(scale, scale, 1.0f);
            break;
        }
    }
    
    void UpdateCloseAnimation(float t)
    {
        switch (_animType) {
        case AnimationType.SlideInFromLeft:
        case AnimationType.SlideInFromRight:
            // The reverse of the open, so the object leaves toward the same side it came in from.
            _rectTransform.anchoredPosition = MathHelper.Lerp(_rootPosition, _rootPosition + _animOffset, EaseHelper.QuadEaseOut(t));
            break;

        case AnimationType.Zoom:
            float scale = MathHelper.Lerp(1.0f, 0.0f, EaseHelper.QuadEaseOut(t));
            _rectTransform.localScale = new Vector3(scale, scale, 1.0f);
            break;
        }
    }

    public virtual void StartOpenAnimation()
    {
        if (_animType != AnimationType.None) {
            switch (_animType) {
            case AnimationType.SlideInFromLeft:
                _animOffset = new Vector2(-GetSize().x, 0.0f);
                break;
            case AnimationType.SlideInFromRight:
                _animOffset = new Vector2(GetSize().x, 0.0f);
                break;
            case AnimationType.Zoom:
                _rectTransform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
                break;
            }
            _animState = AnimationState.Open;
            _currentAnimTime = 0.0f;
            _animDuration = 0.2f;
            // Puts the object at its start pose now, so it is not shown at rest before the first
            // PostUpdate.
            _rectTransform.anchoredPosition = _rootPosition + _animOffset;

            // Input stays off until PostUpdate finishes the open.
            SetEnableControl(false);
        } else {
            // With no animation type, the object appears at its root position at once.
            _animState = AnimationState.None;
            _rectTransform.anchoredPosition = _rootPosition;
        }

        SetActive(true);
    }

    public virtual void StartCloseAnimation()
    {
        if (_animType != AnimationType.None) {
            switch (_animType) {
            case AnimationType.SlideInFromLeft:
                _animOffset = new Vector2(-GetSize().x, 0.0f);
                break;
            case AnimationType.SlideInFromRight:
                _animOffset = new Vector2(GetSize().x, 0.0f);
                break;
            case AnimationType.Zoom:
                _rectTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                break;
            }
            _animState = AnimationState.Close;
            _currentAnimTime = 0.0f;
            _animDuration = 0.15f;
            _rectTransform.anchoredPosition = _rootPosition;

            SetEnableControl(false);
        } else {
            _animState = AnimationState.None;
            _rectTransform.anchoredPosition = _rootPosition;
            // With no animation type, the object hides at once.
            SetActive(false);
        }
    }
}

}
