/*
 * Shows a 120×120 icon button cut from a logo texture, with a number badge beside it, and slides
 * both in and out from the left. Both are anchored to the parent's top-left corner. SetPosition
 * stores a root point, and every placement (static or animated) goes through SetPositionInternal
 * relative to that point. Update must be called every frame: it drives a small state machine that
 * runs Open, then Loop (the badge blinks), or Close, which deactivates the icon at its end. The
 * badge is shown only when the stored free count is nonzero and the button is active.
 */
using System;


namespace Briletro
{
	public class LegacyUIShopIcon 
	{
		public LegacyUIShopIcon(UnityEngine.RectTransform parent, LegacyUICreator uiCreator)
		{
			var logoTexture = UIResource.getResource(UIResource.NUM.LOGO_BISHAMON);

			_uiButton = new LegacyUIRawImageButton(uiCreator);
			_uiButton.SetParent(parent);
			_uiButton.SetAnchor(RectTransformAnchor.LT);
			_uiButton.baseImage.SetImage(logoTexture);
			_uiButton.baseImage.SetUVPixel(904, 880, 120, 120);
			_uiButton.baseImage.SetNinePatchBorder(8, 0, 112, 0);

			_uiBadge = new LegacyUIBadgeNumber(parent, uiCreator);
			_uiBadge.SetAnchor(RectTransformAnchor.LT);

			// With a zero extra width the button is exactly Width x Height and the collider offset
			// is zero.
			SetOffset(0f);
		}

		public void Destroy()
		{
			if(_uiBadge != null) {
				_uiBadge.Destroy();
				_uiBadge = null;
			}
			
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

		public void SetOffset(float left)
		{
			// Widens only the drawn button by `left` and keeps the collider at 120x120, offset by
			// half the extra width. Example: left=40 gives size 160x120 and collider offset
			// (20,0).
			var w = Width + left;
			_uiButton.SetSize(w, Height);
			_uiButton.SetColliderSize(Width, Height);
			_uiButton.SetColliderOffSet(new UnityEngine.Vector2((w - Width) * 0.5f,0));
		}

		public void SetFreeGachaCount(int count, FieldMessageResource message)
		{
			string str;

			// Counts above 99 show message 928 with "99" substituted instead of the real number.
			// The text is set even when the badge stays hidden.
			if(count>99)
			{
				str = TextUtil.Replace(message.fieldMessage.GetMessage(928), 99.ToString());
			}else{
				str = count.ToString();
			}

			this.freeGachaNum = count;
			// If the count arrives before the button is activated, the badge stays hidden until
			// SetActive(true) runs.
			if(this.freeGachaNum == 0) _uiBadge.SetActive(false);
			else if (_uiButton.IsActive()) _uiBadge.SetActive(true);
			else _uiBadge.SetActive(false);

			_uiBadge.SetText(str);
		}

		public void SetActive(bool b)
		{
			_uiButton.SetActive(b);
			if(freeGachaNum== 0) _uiBadge.SetActive(false);
			else _uiBadge.SetActive(b);
		}

		public bool IsActive()
		{
			return _uiButton.IsActive();
		}

		public UnityEngine.RectTransform GetRectTransform()
		{
			return _uiButton.baseImage.GetRectTransform();
		}

		public void SetPosition(float x, float y)
		{
			_rootPosition = new UnityEngine.Vector2(x, y);
			
			SetPositionInternal(_rootPosition);
		}

		public UnityEngine.Vector2 GetSize()
		{
			return _uiButton.GetSize();
		}

		public void SetEnableControl(bool b) 
		{
			// Only reserves the control state on the button but applies the colour at once.
			// TotalizedEnableStatedChanged is the call that pushes the actual state.
			_uiButton.SetEnableControlReserve(b);
			SetEnableControlColorInternal(b);
		}

		public void TotalizedEnableStatedChanged(bool enable) 
		{	
			_uiButton.SetEnableControl(enable);
			if (enable) {
				// When enabling, the colour follows what the button itself reports afterwards, so
				// it can still be drawn as disabled.
				enable = _uiButton.GetEnableControl();
			}
			SetEnableControlColorInternal(enable);
		}

		public void StartOpenAnimation()
		{
			// The slide starts one current button width to the left of the root point. Positioning
			// at t=0 before activation keeps the first visible frame at that start point.
			_animOffset = new UnityEngine.Vector2(-GetSize().x, 0f);

			_animState = AnimStateId.Open;
			_currentTime = 0f;
			UpdateOpenAnimation(0f);
			
			SetActive(true);
		}

		public void StartCloseAnimation()
		{
			// Does not activate the icon. UpdateAnimation deactivates it once CloseAnimDuration
			// has passed.
			_animOffset = new UnityEngine.Vector2(-GetSize().x, 0f);
			
			_animState = AnimStateId.Close;
			_currentTime = 0f;
			UpdateCloseAnimation(0f);
		}

		private void SetPositionInternal(UnityEngine.Vector2 drawPos)
		{
			// w is the extra width added by SetOffset. The button moves left by it, and y is
			// negated because callers pass y growing downward. Example for the badge: w=0 and a
			// 40x40 badge give x = x+28 and y = -(y-18).
			var w = GetSize().x - Width;

			// アイコンの開始地点はWidthからWidthの中間地点になるのでwidthしか考慮しなくてよい
			_uiButton.SetPosition(drawPos.x - w , -drawPos.y);

			_uiBadge.SetPosition(drawPos.x + (Width - _uiBadge.GetSize().x - w) * 0.5f - 12 , -(drawPos.y + _uiBadge.GetSize().y * 0.5f - 38));

		}

		private void SetEnableControlColorInternal(bool b)
		{
			_uiButton.SetEnableControlColor(b ,UnityEngine.Color.white);
			if (b) _uiBadge.SetColor(UnityEngine.Color.white);
			else _uiBadge.SetColor(UIGlobal.DISABLED_COLOR);
		}

		private void UpdateAnimation()
		{
			switch(_animState) 
			{
			case AnimStateId.Open:
				_currentTime += UnityEngine.Time.deltaTime;
				// t is clamped so the last frame lands exactly on the target. The timer is then
				// reset and Loop takes over.
				var nearOpenT = UnityEngine.Mathf.Clamp(_currentTime / OpenAnimDuration, 0f, 1f);
				UpdateOpenAnimation(nearOpenT);
				
				if(_currentTime >= OpenAnimDuration) 
				{
					_animState = AnimStateId.Loop;
					_currentTime = 0f;
				}
				break;
				
			case AnimStateId.Close:
				_currentTime += UnityEngine.Time.deltaTime;
				var nearCloseT = UnityEngine.Mathf.Clamp(_currentTime / CloseAnimDuration, 0f, 1f);
				UpdateCloseAnimation(nearCloseT);
				
				if(_currentTime >= CloseAnimDuration) 
				{
					// Once closed, the state returns to None and later Update calls do nothing.
					SetActive(false);
					_animState = AnimStateId.None;
				}
				break;
				
			case AnimStateId.Loop:
				// The phase comes from global Time.time, not _currentTime. Example: Time.time 5.0
				// → 5/2 = 2.5 → 0.5.
				var t = UnityEngine.Time.time;
				var loopT = t / LoopAnimDuration;
				loopT %= 1f;
				UpdateLoopAnimation(loopT);
				break;
			}
		}

		private void UpdateOpenAnimation(float t)
		{
			// Position uses quadratic ease-out while the badge alpha fades linearly.
			SetPositionInternal(MathHelper.Lerp(_rootPosition + _animOffset, _rootPosition, EaseHelper.QuadEaseOut(t)) );
			_uiBadge.SetAlphaColor(MathHelper.Lerp(0f, 1f, t));
		}

		private void UpdateCloseAnimation(float t)
		{
			SetPositionInternal(MathHelper.Lerp(_rootPosition, _rootPosition + _animOffset, EaseHelper.QuadEaseOut(t)) );
			_uiBadge.SetAlphaColor(MathHelper.Lerp(1f, 0f, t));
		}

		private void UpdateLoopAnimation(float t)
		{

			var alpha = LegacyUIUtil.BlinkAnim(t);
			_uiBadge.SetAlphaColor(alpha);

		}
				
		private enum AnimStateId
		{
			None,

			Open,
			Close,
			Loop,
		}

		private AnimStateId _animState;
		private float _currentTime;
		private UnityEngine.Vector2 _animOffset;
		/// <summary>
		/// Set only by SetPosition. The animations interpolate between it and it plus _animOffset.
		/// </summary>
		private UnityEngine.Vector2 _rootPosition;
		private LegacyUIRawImageButton _uiButton;
		private LegacyUIBadgeNumber _uiBadge;

		/// <summary>
		/// A zero count keeps the badge hidden in both SetFreeGachaCount and SetActive.
		/// </summary>
		private int freeGachaNum;

		/// <summary>
		/// Durations are in seconds.
		/// </summary>
		private const float OpenAnimDuration = 0.2f;
		private const float CloseAnimDuration = 0.15f;
		private const float LoopAnimDuration = 2.0f;

		private const float Width = 120f;
		private const float Height = 120f;
	}
}
