/*
 * Runs a battle button that slides in from the left of its spot when opened and slides back out
 * before hiding when closed. Callers set the spot with SetPosition and must call Update every
 * frame for the slide to move. StartOpenAnimation and StartCloseAnimation only set the start state
 * and place the button at the first frame. The state, the elapsed time and the offset are shared
 * by both slides, so starting one resets the other's progress. Enable state is kept in two layers,
 * a reserved flag and a totalized flag, and both repaint the button color.
 */
using UnityEngine;

namespace Briletro {
/*
 * ターゲット変更アイコンのUI。
 */
public class LegacyUIBattleTargetChangeIcon {
	/// <summary>
	/// Slide lengths in seconds; the close slide is shorter than the open slide.
	/// </summary>
	const float OpenAnimDuration = 0.2f;
	const float CloseAnimDuration = 0.15f;
	AnimStateId _animState;
	float _currentTime;
	/// <summary>
	/// Horizontal shift equal to minus the button width, so the slide covers exactly one button
	/// width.
	/// </summary>
	Vector2 _animOffset;
	/// <summary>
	/// Resting position the slides start from or end at; SetPosition stores it here so later slides
	/// use the new spot.
	/// </summary>
	Vector2 _rootPosition;
	LegacyUIRawImageButton _uiButton;

	enum AnimStateId {
		None, Open, Close, Loop,
	}

	public LegacyUIBattleTargetChangeIcon(RectTransform parent, LegacyUICreator uiCreator) {
		_uiButton = new LegacyUIRawImageButton(uiCreator);
		_uiButton.SetParent(parent);
		_uiButton.SetAnchor(RectTransformAnchor.RightMiddle);
		_uiButton.baseImage.SetImage(UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA));
		_uiButton.baseImage.SetUVPixel(0 ,0, 56, 56);
		_uiButton.baseImage.SetNinePatchBorder(28.0f, 28.0f, 28.0f, 28.0f);
		_uiButton.baseImage.SetColor(UIGlobal.IMAGE_COLOR_BLACK);
		_uiButton.baseImage.SetAlphaColor(0.75f);
		_uiButton.SetSize(140, 56);
		_uiButton.SetColliderSize(140, 80);
		_uiButton.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
		_uiButton.SetFontSize(22);
		_uiButton.SetTextAlignment(TextAnchor.MiddleCenter);
	}

	public void Destroy() {
		if (_uiButton != null) {
			_uiButton.Destroy();
			_uiButton = null;
		}
	}

	public void Update() {
		UpdateAnimation();
	}

	public bool GetPushedFlag() {
		return _uiButton.GetPushedFlag();
	}

	public void SetText(string text) {
		_uiButton.SetText(text);
	}

	public void SetActive(bool b) {
		_uiButton.SetActive(b);
	}

	public bool IsActive() {
		return _uiButton.IsActive();
	}

	public void SetPosition(float x, float y) {
		_rootPosition = new Vector2(x, y);
		SetPositionInternal(_rootPosition);
	}

	public Vector2 GetSize() {
		return _uiButton.GetSize();
	}

	/// <summary>
	/// Acts only when the reserved flag actually changes, so repeated calls with the same value do
	/// not repaint the color.
	/// </summary>
	public void SetEnableControl(bool b) {
		if (b != _uiButton.IsEnableControlReserve()) {
			_uiButton.SetEnableControlReserve(b);
			SetEnableControlColorInternal(b);
		}
	}

	public void TotalizedEnableStatedChanged(bool enable) {
		_uiButton.SetEnableControl(enable);
		// When enabling, the color follows what the button reports after the call rather than the
		// requested value; disabling always paints the disabled color.
		if (enable) enable = _uiButton.GetEnableControl();
		SetEnableControlColorInternal(enable);
	}

	public void StartOpenAnimation() {
		if (IsActive()) {
			// An open or already open icon that is visible is left alone, so repeated open
			// requests do not restart the slide.
			if (_animState == AnimStateId.Open || _animState == AnimStateId.Loop) {
				return;
			}
		}

		// Example: with a width of 140 the button starts at rootPosition minus 140 on x and eases
		// back to rootPosition.
		_animOffset = new Vector2(-GetSize().x, 0.0f);
		_animState = AnimStateId.Open;
		_currentTime = 0.0f;
		UpdateOpenAnimation(0.0f);
		SetActive(true);
	}

	/// <summary>
	/// Does nothing on a hidden icon or one already closing, so a closing slide is never restarted.
	/// </summary>
	public void StartCloseAnimation() {
		if (IsActive()) {
			if (_animState != AnimStateId.Close) {
				_animOffset = new Vector2(-GetSize().x, 0.0f);
				_animState = AnimStateId.Close;
				_currentTime = 0.0f;
				UpdateCloseAnimation(0.0f);
			}
		}
	}

	void SetPositionInternal(Vector2 drawPos) {
		_uiButton.SetPosition(drawPos.x, drawPos.y);
	}

	void SetEnableControlColorInternal(bool b) {
		_uiButton.SetEnableControlColor(b, Color.white);
	}

	/// <summary>
	/// Loop and None need no per-frame work, so only the two slide states advance time.
	/// </summary>
	void UpdateAnimation() {
		switch (_animState) {
		case AnimStateId.Open:
			_currentTime += Time.deltaTime;
			// With the 0.2 second open slide, 0.1 seconds elapsed gives t = 0.5; the clamp keeps
			// the final frame at exactly t = 1.
			var t1 = Mathf.Clamp(_currentTime / OpenAnimDuration, 0.0f, 1.0f);
			UpdateOpenAnimation(t1);
			if (_currentTime >= OpenAnimDuration) {
				_animState = AnimStateId.Loop;
				_currentTime = 0.0f;
			}
			break;
		case AnimStateId.Close:
			_currentTime += Time.deltaTime;
			var t2 = Mathf.Clamp(_currentTime / CloseAnimDuration, 0.0f, 1.0f);
			UpdateCloseAnimation(t2);
			// The icon is hidden only after the close slide reaches its end, so the slide stays
			// visible until it finishes.
			if (_currentTime >= CloseAnimDuration) {
				SetActive(false);
				_animState = AnimStateId.None;
			}
			break;
		}
	}

	void UpdateOpenAnimation(float t) {
		SetPositionInternal(MathHelper.Lerp(_rootPosition + _animOffset, _rootPosition, EaseHelper.QuadEaseOut(t)));
	}

	void UpdateCloseAnimation(float t) {
		SetPositionInternal(MathHelper.Lerp(_rootPosition, _rootPosition + _animOffset, EaseHelper.QuadEaseOut(t)));
	}
}
}
