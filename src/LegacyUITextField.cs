/*
 * Text input field built from a fixed child hierarchy: Awake fetches the conversion background,
 * underline, caret, placeholder and text components from children 0 to 4 and adds a predictive
 * text view to child 5, so the prefab must keep that order. SetText stores the string and shows
 * the placeholder only while it is empty. A click raises editingDidBegin when an attached input
 * view is not showing, and Update drives the caret animation loop.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletro {
public class LegacyUITextField : LegacyUIControl, IPointerClickHandler
{
	public delegate void EditingDidBeginCallback(LegacyUITextField sender);
	public EditingDidBeginCallback editingDidBegin;
	public delegate void EditingChangedCallback(LegacyUITextField sender);
	public EditingChangedCallback editingChanged;
	public delegate void EditingDidEndCallback(LegacyUITextField sender);
	public EditingDidEndCallback editingDidEnd;
	public delegate void ShouldReturnCallback();
	public ShouldReturnCallback shouldReturn;
	public delegate void PadMoveExitCallback(Vector2 dir);
	public PadMoveExitCallback padMoveExit;

	enum AnimationId
	{
		Caret = 0,
	};

	private CustomText _textComponent;
	private CustomText _placeholder;
	private Image _conversionBack;
	private Image _underline;
	private Image _caret;
	private LegacyUIAnimationGroup _uiAnimationGroup = new LegacyUIAnimationGroup();
	private string _text = string.Empty;
	private LegacyUIInputView _inputView;
	private LegacyUIPredictiveTextView _predictiveTextView;

	public void SetText(string text)
	{
		_text = text;
		UpdateLabel();
	}

	public void SetPlaceholderText(string text)
	{
		_placeholder.text = text;
	}

	public string GetText()
	{
		return _text;
	}

	public void SetFontSize(int size)
	{
		this._textComponent.SetFontSize(size);
	}

	public void SetPlaceholderFontSize(int size)
	{
		this._placeholder.SetFontSize(size);
	}
	
	public void SetAlignment(TextAnchor alignment)
	{
		this._textComponent.alignment = alignment;
		this._placeholder.alignment = alignment;
	}
	
	public void SetTextColor(Color color)
	{
		this._textComponent.color = color;
	}
	
	public void SetPlaceholderTextColor(Color color)
	{
		this._placeholder.color = color;
	}

	public void SetInputView(LegacyUIInputView view)
	{
		// Detaches the previous view before attaching the new one, so the old view no longer
		// points at this field; passing null only detaches.
		if (this._inputView != null)
		{
			this._inputView.SetTextField(null);
		}

		this._inputView = view;

		if (this._inputView != null)
		{
			this._inputView.SetTextField(this);
		}
	}

	public LegacyUIInputView GetInputView()
	{
		return this._inputView;
	}

	public CustomText GetTextComponent()
	{
		return this._textComponent;
	}

	public LegacyUIPredictiveTextView GetPredictiveTextView()
	{
		return this._predictiveTextView;
	}

	public void StartCaretAnimation()
	{
		// Update advances the group every frame; the callback makes the caret opaque while t is
		// below 0.6666667 and transparent otherwise.
		this._uiAnimationGroup.PlayLoop(1.5f, 0, default(object), delegate(float t, object param)
		{
			Color color = this._caret.color;
			color.a = (t < 0.6666667f) ? 1 : 0;
			this._caret.color = color;	
		}, delegate(bool finished)
		{
		});
	}

	public Image GetConversionBack()
	{
		return this._conversionBack;
	}

	public Image GetUnderline()
	{
		return this._underline;
	}

	public Image GetCaret()
	{
		return this._caret;
	}

	public void OnPointerClick(PointerEventData e)
	{
		UITest.OnPointClick(this.gameObject);
		// editingDidBegin fires only when an input view is attached and not currently shown, so
		// clicks while it is showing raise nothing.
		if (this._inputView != null)
		{
			if (this._inputView.IsShow() == false)
			{
				if (editingDidBegin != null)
				{
					editingDidBegin(this);
				}
			}
		}
	}

	private void Awake()
	{
		this._conversionBack = this.transform.GetChild(0).GetComponent<Image>();
		this._underline = this.transform.GetChild(1).GetComponent<Image>();
		this._caret = this.transform.GetChild(2).GetComponent<Image>();
		this._placeholder = this.transform.GetChild(3).GetComponent<CustomText>();
		this._textComponent = this.transform.GetChild(4).GetComponent<CustomText>();
		// The predictive view is created here rather than looked up, and starts hidden.
		this._predictiveTextView = this.transform.GetChild(5).gameObject.AddComponent<LegacyUIPredictiveTextView>();
		this._predictiveTextView.gameObject.SetActive(false);
		this._placeholder.color = new Color32(100, 100, 100, 255);
	}

	private void Update()
	{
		this._uiAnimationGroup.Update();
	}

	private void UpdateLabel()
	{
		bool show = false;

		// Null and empty both show the placeholder; the text component receives the raw value, and
		// GetText returns whatever was stored.
		if (string.IsNullOrEmpty(_text))
		{
			show = true;
		}

		this._placeholder.gameObject.SetActive(show);
		this._textComponent.text = _text;
	}
}

}
