/*
 * Animates a UI object like the slide and zoom variant, but after an open finishes it enters a
 * Loop state that repeats a 0.5 s cycle for as long as it stays open. Each of the open, close and
 * loop phases can be handed to an injected IUIAnimationOpen, IUIAnimationClose or IUIAnimationLoop
 * object; for open and close, the built-in slide or zoom runs when none is set. The open and close
 * durations can be changed, and OpenImmediate and CloseImmediate jump straight to the Loop or None
 * state. IsAnimation counts only Open and Close as animating, while IsOpen also counts Loop. The
 * constructors register for post-updates, and Destroy drops the delegates and unregisters.
 */
using UnityEngine;

namespace Briletro
{
public class LegacyUIAnimationObjectNew : LegacyUIObjectBase, IPostUpdateable
{
	public enum AnimationState
	{
		None = 0,
		Open,
		Close,
		Loop
	};

	public enum AnimationType
	{
		None = 0,
		SlideInFromLeft,
		SlideInFromRight,
		Zoom,
		Custom
	}

	private AnimationType	_animType;
	private AnimationState	_animState;

	private Vector2			_animOffset;
	private Vector2			_rootPosition;

	private float			_currentAnimTime;
	/// <summary>
	/// Defaults in seconds; the setters change open and close, but the loop period stays fixed.
	/// </summary>
	private float			_openAnimDuration = 0.2f;
	private float			_closeAnimDuration = 0.15f;
	private float			_loopAnimDuration = 0.5f;

	/// <summary>
	/// Optional delegates that replace the built-in pose updates when set.
	/// </summary>
	IUIAnimationOpen _openObject;
	IUIAnimationClose _closeObject;
	IUIAnimationLoop _loopObject;

	public LegacyUIAnimationObjectNew(RectTransform parent, string name = "")
		: base(parent, name)
	{
		GameMain.Instance.AddPostUpdatable( this );
	}

	public LegacyUIAnimationObjectNew()
	{
		GameMain.Instance.AddPostUpdatable( this );
	}

	public override void Destroy()
	{
		_openObject = null;
		_closeObject = null;
		_loopObject = null;
		base.Destroy();
		GameMain.Instance.RemovePostUpdatable( this );
	}

	// 親の半透明のオブジェクトはRenderOrderが固定値(2000)のため、
	// Z座標を指定して表示順序を制御できるようにする
	public void SetPriority(float priority) {
		// Only z changes, so the x and y layout is kept.
		Vector3 pos = this._rectTransform.anchoredPosition3D;
		pos.z = priority;
		this._rectTransform.anchoredPosition3D = pos;
	}

	public override void SetPosition(float x, float y)
	{
		base.SetPosition(x, y);
		_rootPosition = new Vector2(x, y);
	}

	public Vector2 GetRootPosition()
	{
		return _rootPosition;
	}

	public void SetAnimationPosition(Vector2 position)
	{
		// Moves the object without touching _rootPosition, so a finished animation or a Start call
		// still snaps back to the root.
		_rectTransform.anchoredPosition = position;
	}

	public void SetAnimationOffset(Vector2 offset)
	{
		// The Start methods overwrite this for the slide types but keep it for Zoom and Custom,
		// where it sets the open start pose.
		_animOffset = offset;
	}

	public Vector2 GetAnimationOffset()
	{
		return _animOffset;
	}

	public void	SetOpenObject(IUIAnimationOpen animObject)
	{
		_openObject = animObject;
	}

	public void	SetCloseObject(IUIAnimationClose animObject)
	{
		_closeObject = animObject;
	}

	public void	SetLoopObject(IUIAnimationLoop animObject)
	{
		_loopObject = animObject;
	}

	public void SetOpenAnimationDuration(float duration)
	{
		_openAnimDuration = duration;
	}

	public void SetCloseAnimationDuration(float duration)
	{
		_closeAnimDuration = duration;
	}

	public void SetAnimationType(AnimationType animType)
	{
		_animType = animType;
	}

	public bool IsAnimation()
	{
		// Loop counts as idle here, so callers waiting for an open see it finish once the loop
		// begins.
		return (_animState != AnimationState.None && _animState != AnimationState.Loop);
	}

	public bool IsOpen ()
	{
	    return _animState == AnimationState.Open || _animState == AnimationState.Loop;
	}

	public void PostUpdate()
	{
		if (_animState == AnimationState.None) {
			return;
		}

		// One clock serves all states; it is reset when the open hands over to the loop.
		_currentAnimTime += Time.deltaTime;

		switch (_animState) {
		case AnimationState.Open: UpdateOpenAnimation(); break;
		case AnimationState.Close: UpdateCloseAnimation(); break;
		case AnimationState.Loop: UpdateLoopAnimation(); break;
		}
	}

	void UpdateOpenAnimation()
	{

		float t = _currentAnimTime / _openAnimDuration;

		if (t > 1.0f) {
			t = 1.0f;
		}

		if (_openObject != null) {
			// A delegate fully replaces the built-in switch; for Custom without a delegate, no
			// case matches and the pose stays put until the open completes.
			_openObject.UpdateOpenAnimation( t);
		}
		else {
		    UpdateOpenAnimation(t);
		}

		if (_currentAnimTime >= _openAnimDuration) {
		    if (_openObject != null) {
				// The end hook runs before control is re-enabled and before the snap to the root.
				_openObject.EndOpenAnimation ();
		    }
			SetEnableControl(true);

			// The loop phase starts from zero, and any overshoot from the open is dropped.
			_currentAnimTime = 0.0f;
			_rectTransform.anchoredPosition = _rootPosition;
			// Loop rather than None, so PostUpdate keeps ticking for the loop delegate.
			_animState = AnimationState.Loop;
		}
	}
	
	void UpdateCloseAnimation()
	{
		
		float t = _currentAnimTime / _closeAnimDuration;

		if (t > 1.0f) {
			t = 1.0f;
		}
		if (_closeObject != null) {
			_closeObject.UpdateCloseAnimation(t);
		}
		else {
			UpdateCloseAnimation(t);
		}

		if (_currentAnimTime >= _closeAnimDuration) {
			
			// Close has no end hook on its delegate; finishing only hides and resets.
			SetActive(false);

			_rectTransform.anchoredPosition = _rootPosition;
			_animState = AnimationState.None;
		}
	}

	/// <summary>
	/// Public, so the built-in open pose can be applied for any t from outside.
	/// </summary>
	public void UpdateOpenAnimation(float t)
	{
		switch (_animType) {
		case AnimationType.SlideInFromLeft:
		case AnimationType.SlideInFromRight:
			_rectTransform.anchoredPosition = MathHelper.Lerp(_rootPosition + _animOffset, _rootPosition, EaseHelper.QuadEaseOut(t));
			break;

		case AnimationType.Zoom:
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
			_rectTransform.anchoredPosition = MathHelper.Lerp(_rootPosition, _rootPosition + _animOffset, EaseHelper.QuadEaseOut(t));
			break;

		case AnimationType.Zoom:
			float scale = MathHelper.Lerp(1.0f, 0.0f, EaseHelper.QuadEaseOut(t));
			_rectTransform.localScale = new Vector3(scale, scale, 1.0f);
			break;
		}
	}

	void UpdateLoopAnimation()
	{
		// Wraps one period per frame, for example 0.52 s becomes 0.02 s and t becomes 0.04;
		// because the test is strict, t can reach exactly 1.0.
		if (_currentAnimTime > _loopAnimDuration) {
			_currentAnimTime -= _loopAnimDuration;
		}

		float t = _currentAnimTime / _loopAnimDuration;

		if (_loopObject != null) {
			_loopObject.UpdateLoopAnimation(t);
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
			// For Custom, the start pose is the root plus whatever SetAnimationOffset stored.
			_rectTransform.anchoredPosition = _rootPosition + _animOffset;

			SetEnableControl(false);
		} else {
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
			_rectTransform.anchoredPosition = _rootPosition;

			SetEnableControl(false);
		} else {
			_animState = AnimationState.None;
			_rectTransform.anchoredPosition = _rootPosition;
			SetActive(false);
		}
	}

	public void OpenImmediate()
	{
		SetActive(true);
		if (_animType == AnimationType.Zoom) {
			_rectTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}
	    _rectTransform.anchoredPosition = _rootPosition;
		// Goes straight to Loop without calling EndOpenAnimation or changing whether control is
		// enabled.
		_animState = AnimationState.Loop;
	}

	public void CloseImmediate()
	{
		// Hides at once; the scale is left as it was.
		SetActive(false);
		_rectTransform.anchoredPosition = _rootPosition;
		_animState = AnimationState.None;
	}
}

}
