using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
/// <summary>
/// UIImageButton
/// </summary>
public class LegacyUIRawImageButton :LegacyUIObjectBase {
	
	//{---------------------------------
	#region
	public int tag;
    /// <summary> component of Text attached to image root</summary>
	private CustomText _text;
    /// <summary> component of image attached to image root/root/Image </summary>
	public LegacyUIRawImage baseImage;
    /// <summary> component of collider attached to root/Image/Collider attached to image root</summary>
	private LegacyUICollider _collider;
    /// <summary> valid / invalid </summary>
	private bool _enableReserve = true;
	/// <summary> base color </summary>
	private Color _baseColor = Color.white;
	#endregion
	//}---------------------------------
	
	//{---------------------------------
	#region constructor
	
	/// <summary>
	/// constructor 
	/// </summary>
	public LegacyUIRawImageButton(LegacyUICreator uiCreator) {
		// Prefab children are expected in a fixed order: 0 is the image, 1 is the text, 2 is the
		// collider.
		gameObject = uiCreator.CreateRawImageButton();

		_rectTransform = gameObject.GetComponent<RectTransform>();
		baseImage = new LegacyUIRawImage(_rectTransform.transform.GetChild(0).
		                                 GetComponent<NinePatchRawImage>());
		baseImage.SetAnchor (RectTransformAnchor.Center);
		baseImage.SetParent (_rectTransform);

		_text = gameObject.transform.GetChild (1).GetComponent<CustomText> ();
		_collider = gameObject.transform.GetChild (2).GetComponent<LegacyUICollider> ();
	}

	/// <summary>
	/// constructor 
	/// </summary>
	public LegacyUIRawImageButton(LegacyUIRawImage.ImageType type, LegacyUICreator uiCreator) {
		gameObject = uiCreator.CreateRawImageButton();
		
		_rectTransform = gameObject.GetComponent<RectTransform>();
		baseImage = new LegacyUIRawImage(type, _rectTransform.transform.GetChild(0).
                                                            GetComponent<NinePatchRawImage>());
		baseImage.SetAnchor (RectTransformAnchor.Center);
		baseImage.SetParent (_rectTransform);

		_text = gameObject.transform.GetChild (1).GetComponent<CustomText> ();
		_collider = gameObject.transform.GetChild (2).GetComponent<LegacyUICollider> ();
	}

	/// <summary>
	/// Get Text RectTransform
	/// </summary>
	public RectTransform GetTextTransform() {
		return _text.rectTransform;
	}

	#endregion
	//}---------------------------------
	
	//{---------------------------------
	#region POSITION & ACTIVE
	/// <summary>
	/// set active 
	/// </summary>
	public override void SetActive(bool b) {
		base.SetActive(b);

		ClearPushedStatus();
	}

	/// <summary>
	/// set the valid state of collider
	/// </summary>
	public override void SetEnableControl(bool b) {
		// Enabling restores the reserved state, so a button disabled through
		// SetEnableControlReserve(false) stays disabled. Disabling always applies.
		if (b) {
            // When activated, set the valid state to hold (collider only)
			_collider.enabled = _enableReserve;
			_collider.SetColliderEnabled(_enableReserve);
		}else {
			_collider.enabled = b;
			_collider.SetColliderEnabled(b);
		}
		ClearPushedStatus();
	}

	/// <summary>
	/// Get collider is valid
	/// </summary>
	public bool GetEnableControl() {
		return _collider.enabled;
	}

	/// <summary>
    /// yet to set the valid state of entity (collider only)
	/// </summary>
	public void SetEnableControlReserve(bool b) {
		// Sets both the reserve and the current state. Later SetEnableControl(true) calls cannot
		// go beyond this reserve.
		_enableReserve = b;
		SetEnableControl(b);
	}
	/// <summary>
	/// Get whether it is valid entity (collider only)
	/// </summary>
	public bool IsEnableControlReserve() {
		return _enableReserve;
	}
	/// <summary>
	/// Clear the Pushed state
	/// </summary>
	public void ClearPushedStatus() {
		_collider.clearPushedStatus();
	}
	#endregion
	//}---------------------------------

	/// <summary>
	/// collider's Position offset setting
	/// </summary>
	public void SetColliderOffSet(Vector2 offset) {
		_collider.setBoxCollierOffSet(offset);
	}
	/// <summary>
	/// set the color base (valid / invalid) 
	/// </summary>
	public void SetEnableControlColor(bool b) {
		Color c = _baseColor;
		if (b) {
			baseImage.SetColor(c);
		}else {
			// The disabled look is the base colour multiplied by UIGlobal.DISABLED_COLOR, and
			// _baseColor itself is left unchanged.
			c = c * UIGlobal.DISABLED_COLOR;
			baseImage.SetColor(c);
		}
	}
	/// <summary>
	/// set the color base (valid / invalid) baseColor specified
	/// </summary>
	public void SetEnableControlColor(bool b, Color baseColor) {
		// Unlike the single-argument form, this one also shows the disabled colour when the
		// reserve is off.
		if (b) {
			b = _enableReserve;
		}
		if (b) {
			baseImage.SetColor(baseColor);
		}else {
			Color dColor = baseColor * UIGlobal.DISABLED_COLOR;
			baseImage.SetColor(dColor);
		}
	}

	/// <summary>
	/// set the valid state  (it is both ok acquisition `and` color `of collider)
	/// </summary>
	public void SetEnableControlAndColor(bool b) {
		SetEnableControl(b);
		SetEnableControlColor(b);
	}
	/// <summary>
	/// size setting (image)
	/// </summary>
	public override void SetSize(float width, float height) {
		// Changes the image size only; the hit area is set separately through SetColliderSize.
		base.SetSize(width, height);
		baseImage.SetSize(width, height);
	}
	/// <summary>
	/// size setting (collider)
	/// </summary>
	public void SetColliderSize(float width, float height) {
		_collider.SetSize(width, height);
	}
	/// <summary>
	/// size setting (image,collider)
	/// </summary>
	public void SetSizeAndColliderSize(float width, float height) {
		SetSize(width, height);
		SetColliderSize(width, height);
	}
	/// <summary>
	/// base color setting
	/// </summary>
	public void SetBaseColor(Color color) {
		_baseColor = color;
		baseImage.SetColor(color);
	}
	/// <summary>
	/// Alpha value setting
	/// </summary>
	public void SetAlphaColor(float alpha) {
		baseImage.SetAlphaColor(alpha);
		// The alpha is also kept in _baseColor, so a later SetEnableControlColor keeps the fade.
		_baseColor.a = alpha;
		_text.color = new Color (_text.color.r,_text.color.g,_text.color.b,alpha);
	}
	
	//{---------------------------------
	#region TEXT
    /// <summary> Get Text </summary>
	public string GetText() {
		return _text.text;
	}
    /// <summary>Set Text</summary>
	public void SetText(string text) {
		_text.text = text;
	}
    /// <summary>Set FontSize</summary>
	public void SetFontSize(int size) {
		_text.SetFontSize(size);
	}
    /// <summary>Set TextColor</summary>
	public void SetTextColor(Color color) {
		_text.color = color;
	}
    /// <summary>Set TextLineSpacing</summary>
	public void SetTextLineSpacing(float value){
		_text.lineSpacing = value;
	}

    /// <summary>Set TextPosition</summary>
	public void SetTextPosition(Vector2 vector2) {
		_text.rectTransform.anchoredPosition = vector2;
	}

    /// <summary>Set TextOutlineEnabled</summary>
	public void SetTextOutlineEnabled(bool b) {
		_text.SetOutlineEnabled(b);
	}
    /// <summary>Set TextOutlineColor</summary>
	public void SetTextOutlineColor(Color color) {
		_text.SetOutlineColor(color);
	}

    /// <summary>Set TextShadowEnabled</summary>
	public void SetTextShadowEnabled(bool b) {
		_text.SetShadowEnabled(b);
	}
    /// <summary>Set TextShadowColor</summary>
	public void SetTextShadowColor(Color32 color) {
		_text.SetShadowColor(color);
	}
    /// <summary>Set TextShadowOffset</summary>
	public void SetTextShadowOffset(Vector2 offset) {
		_text.SetShadowOffset(offset);
	}

    /// <summary>Set TextAlignment</summary>
	public void SetTextAlignment(TextAnchor anchor) {
		_text.alignment = anchor;
		// Anchors the text rect to the same side as its alignment, so that the text positions line
		// up with that edge.
		if (_text.alignment == TextAnchor.UpperLeft ||
		    _text.alignment == TextAnchor.MiddleLeft ||
		    _text.alignment == TextAnchor.LowerLeft) {
			_text.rectTransform.SetAnchor (RectTransformAnchor.Left);
		}
		else if (_text.alignment == TextAnchor.UpperRight ||
		         _text.alignment == TextAnchor.MiddleRight ||
		         _text.alignment == TextAnchor.LowerRight) {
			_text.rectTransform.SetAnchor (RectTransformAnchor.Right);
		}
		else {
			_text.rectTransform.SetAnchor (RectTransformAnchor.Center);
		}
	}

	/// <summary>Set TextOffset</summary>
	public void SetTextOffset(Vector2 offset) {
		_text.rectTransform.anchoredPosition = offset;
	}

    #endregion
    //}---------------------------------

    //{---------------------------------
    #region
    /// <summary>
    /// Get the Pushed state
    /// </summary>
    public bool GetPushedFlag() {
		return _collider.getPushedFlag();
	}

	/// <summary>
	/// Get the Pushing time
	/// </summary>
	public float GetPushingTime() {
		return _collider.getPushingTime();
	}

	/// <summary>
	/// Get Pushing state 
	/// </summary>
	public bool GetPushingFlag() {
		return _collider.getPushingFlag();
	}

	/// <summary>
	/// set whether the slide
	/// </summary>
	public void SetEnableDrag(bool b) {
		_collider.setEnableDrag(b);
	}

	/// <summary>
	/// Get  whether the slide
	/// </summary>
	public bool GetDraggingFlag() {
		return _collider.getDraggingFlag();
	}

	/// <summary>
	/// Get sliding amount
	/// </summary>
	public int GetDragY() {
		return _collider.getDragY();
	}
	/// <summary>
	/// Creating a long key An instance that has the same value as the Collider
	/// </summary>
	public LegacyUIRawImageRepeatButton CreateRepeat() {
		// The repeat button shares this button's collider, so disabling or resizing one affects
		// both. Its Update must be called every frame.
		LegacyUIRawImageRepeatButton button = new LegacyUIRawImageRepeatButton();
		button.SetCollider(_collider);
		return button;
	}

	/// <summary>
	/// the depth (priority) setting
	/// </summary>
	public void SetPriority(float priority) {
		Vector3 position = _rectTransform.anchoredPosition3D;
		position.z = priority;
		_rectTransform.anchoredPosition3D = position;
	}

    #endregion
    //}---------------------------------
}
}
