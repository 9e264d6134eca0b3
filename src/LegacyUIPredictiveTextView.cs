/*
 * Shows a bar of predicted phrases as buttons, either in a horizontal strip or reflowed into
 * wrapping rows in a taller scrollable list. Buttons are pooled: SetUsedButtonCount grows the pool
 * from a hidden template and tags each button, ShowSimpleView titles and sizes them, and
 * ShowDetailView positions them in rows. In the list, a drag area on the scroll view records which
 * button a press began on and marks a drag once the content scrolls more than DragThreshold. On
 * release it forwards that button to pointerUpInside. Awake finds the children and creates the
 * drag area, so it must run before the other methods.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace Briletro
{
public class LegacyUIPredictiveTextView : MonoBehaviour {

	/// <summary>
	/// The sender passed is the chosen phrase button, which carries its index through SetViewTag.
	/// </summary>
	public delegate void PointerUpInsideCallback(LegacyUIView sender, PointerEventData e);
	/// <summary>
	/// Raised only from OnClickPrediction, so only while the list's drag area is active.
	/// </summary>
	public PointerUpInsideCallback pointerUpInside;

	ScrollRect _scrollRect;

	BoxCollider2D _collider;

	private const float DragThreshold = 5.0f;
	private const float ButtonMargin = 2.0f;

	List<LegacyUIButton> _buttons = new List<LegacyUIButton>();

	LegacyUIButton _prefab;

	LegacyUIButton _dragArea;

	int _usedCount = 0;

	/// <summary>
	/// While set, a release does not select a phrase.
	/// </summary>
	bool isDragging = false;

	Vector2 downScrollPosition;
	/// <summary>
	/// Index of the used button under the press, or -1 when none.
	/// </summary>
	int selectIndex;

	LegacyUIButton _openButton;
	/// <summary>
	/// Toggled by OnClickOpenWindow to switch between the list and the strip.
	/// </summary>
	bool _detailViewOpen = false;

	public LegacyUIPredictiveTextView() {
	}

	public LegacyUIButton GetButtonByIndex(int index) {
		return _buttons [index];
	}

	public void SetUsedButtonCount(int usedCount) {
		_usedCount = usedCount;
		// The pool only grows: with 3 buttons and usedCount 5, gaps is 2 and two are cloned, while
		// asking for fewer keeps the extras.
		int gaps = usedCount - _buttons.Count;
		if (gaps > 0) {
			AddButtons (gaps);
		}
		for (int i=0; i<_usedCount; ++i) {
			LegacyUIButton button = GetButtonByIndex (i);
			// Each used button gets an opaque white background and its own index as tag.
			button.SetBackgroundColor (new Color (1.0f, 1.0f, 1.0f, 1.0f), LegacyUIControlState.Normal);
			button.SetViewTag (i);
		}
	}

	public int GetUsedButtonCount() {
		return _usedCount;
	}

	public void ClearUsedButtonCount() {
		// Also hides the drag area and open button, so nothing shows until ShowSimpleView.
		for (int i=0; i<_usedCount; ++i) {
			LegacyUIButton button = _buttons [i];
			button.gameObject.SetActive (false);
		}
		_usedCount = 0;
		_dragArea.gameObject.SetActive (false);
		_openButton.gameObject.SetActive (false);
	}

	public void SetDepth(float depth) {
		RectTransform trans = transform as RectTransform;
		Vector3 position = trans.anchoredPosition3D;
		position.z = depth;
		trans.anchoredPosition3D = position;
	}

	public void SetScrollViewPosition(Vector2 position) {
		SetScrollViewPositionInternal (position);
		UpdateLayout ();
	}

	public Vector2 GetScrollViewPosition() {
		return GetScrollViewRectTransform ().anchoredPosition;
	}

	public void SetScrollViewSize(Vector2 size) {
		SetScrollViewSizeInternal (size);
		UpdateLayout ();
	}

	public Vector2 GetScrollViewSize() {
		return GetScrollViewRectTransform ().sizeDelta;
	}
	
	public void SetContentSize(Vector2 size) {
		_scrollRect.content.sizeDelta = size;
	}

	public void AddButtons(int count) {
		for (int i = 0; i < count; ++i) {
			AddButton ();
		}
	}

	public void ShowSimpleView(string currentText, List<string> phrases) {

		// An unrotated open button marks the strip state, and ShowDetailView turns it 180 degrees.
		_dragArea.gameObject.SetActive (false);
		_openButton.gameObject.SetActive (true);
		_openButton.GetRectTransform ().localRotation = Quaternion.Euler (0.0f, 0.0f, 0.0f);

		_scrollRect.vertical = false;
		_scrollRect.horizontal = true;
		_scrollRect.normalizedPosition = new Vector2(0.0f, 1.0f);
		
		(_scrollRect.content.transform as RectTransform).SetAnchor (RectTransformAnchor.BottomLeft);

		// サイズを算出する
		RectTransform trans = transform as RectTransform;
		Rect rect = trans.rect;
		Vector2 basePosition = rect.position;
		Vector2 viewSize = rect.size;
		// Reserves the open button's width plus 26 units from the width left for the typed text.
		viewSize.x -= (_openButton.GetSize ().x + 8 + 18);
		float buttonSize = 0.0f;
		if (_buttons.Count > 0) {
			// Estimates text width as byte length times half the font size, e.g. 6 bytes at size
			// 22 gives 66.
			buttonSize = CharCode.GetStringLengthByte (currentText) * (GetButtonByIndex (0).GetFontSize () * 0.5f);
		}
		// The strip gets whatever width the typed text leaves, but never less than 100.
		float blankWidth = Mathf.Max (viewSize.x - buttonSize, 100.0f);
		Vector2 scrollSize = Vector2.zero;
		// 入力中のラベルの横からスタートする
		basePosition.x += (viewSize.x + 8);
		basePosition.x -= blankWidth * 0.5f;
		basePosition.y += viewSize.y * 0.5f;
		scrollSize.x = blankWidth;
		scrollSize.y = viewSize.y + 12;

		// Buttons are indexed by phrase, so the pool needs at least as many buttons as phrases,
		// which SetUsedButtonCount ensures.
		for (int i=0, n=phrases.Count; i<n; ++i) {
			LegacyUIButton button = GetButtonByIndex (i);
			string phrase = phrases [i];
			int fontSize = button.GetFontSize ();
			// Width is byte length times half the font size plus 30, e.g. 4 bytes at 22 gives 44 +
			// 30 = 74, and height fills the strip.
			float width = CharCode.GetStringLengthByte (phrase) * (fontSize * 0.5f);
			width += 30.0f;
			button.SetTitle (phrase, LegacyUIControlState.Normal);
			button.SetSize (new Vector2 (width, scrollSize.y));
		}
		// The internal setters skip layout, so UpdateLayout runs once after both and moves the
		// open button to match.
		SetScrollViewPositionInternal (basePosition);
		SetScrollViewSizeInternal (scrollSize);
		UpdateLayout ();
		
		_detailViewOpen = false;
	}

	void Awake() {
		// Expects child 0 to hold the ScrollRect and its BoxCollider2D, child 1 the open button,
		// and the content's first child the button template.
		Transform trans = transform.GetChild (0);
		_scrollRect = trans.GetComponent<ScrollRect> ();
		_collider = trans.GetComponent<BoxCollider2D> ();
		_openButton = transform.GetChild (1).GetComponent<LegacyUIButton> ();
		Vector2 openButtonSize = new Vector2 (56, 40);
		Texture2D tex = UIResource.getResource (UIResource.NUM.LOGO_RES_START) as Texture2D;
		_openButton.SetSize (openButtonSize);
		_openButton.SetBoxColliderSize (openButtonSize);
		_openButton.SetBackgroundImage (LegacyUIImage.CreateSprite(tex, 720, 872, openButtonSize.x, openButtonSize.y), LegacyUIControlState.Normal);
		_openButton.pointerUpInside = OnClickOpenWindow;
		LegacyUIButton prefab = _scrollRect.content.GetChild (0).GetComponent<LegacyUIButton> ();
		// The template stays hidden, and AddButton clones it, so the font size and color set here
		// carry to every phrase button.
		prefab.gameObject.SetActive (false);
		prefab.SetFontSize (22);
		prefab.SetTextColor (new Color (0.0f, 0.0f, 0.0f, 1.0f));
		_prefab = prefab;
		_buttons = new List<LegacyUIButton> ();
		// The drag area sits on the scroll view object itself, so it catches presses over the
		// whole list and not per button.
		_dragArea = trans.gameObject.AddComponent<LegacyUIButton> ();
		_dragArea.pointerDown = OnPointerDown;
		_dragArea.pointerDragInside = OnDrag;
		_dragArea.pointerUpInside = OnClickPrediction;
		SetScrollViewPosition (new Vector2 (0, 60));
		SetScrollViewSize (new Vector2 (200, 50));
	}

	void OnDestroy() {
		pointerUpInside = null;
	}

	void AddButton() {
		LegacyUIButton button = GameObject.Instantiate(_prefab);
		RectTransform trans = button.GetRectTransform ();
		trans.SetParent (_scrollRect.content, false);
		_buttons.Add (button);
	}

	RectTransform GetScrollViewRectTransform() {
		return _scrollRect.transform as RectTransform;
	}
	
	void SetScrollViewPositionInternal(Vector2 position) {
		RectTransform trans = GetScrollViewRectTransform ();
		trans.anchoredPosition = position;
	}

	void SetScrollViewSizeInternal(Vector2 size) {
		RectTransform trans = GetScrollViewRectTransform ();
		trans.sizeDelta = size;
		// Keeps the drag area's hit box equal to the view size.
		_collider.size = size;
	}

	void UpdateLayout() {
		RectTransform trans = GetScrollViewRectTransform ();
		Vector2 buttonSize = _openButton.GetSize ();
		Vector2 buttonPosition = trans.anchoredPosition;
		// Places the open button just right of the view: at x 0 with width 200 and a 56-wide
		// button, it lands at 100 + 28 = 128.
		buttonPosition.x += (trans.sizeDelta.x * 0.5f + buttonSize.x * 0.5f);
		_openButton.SetPosition (buttonPosition);
	}

	void ShowDetailView() {

		_dragArea.gameObject.SetActive (true);
		_openButton.GetRectTransform ().localRotation = Quaternion.Euler (0.0f, 0.0f, 180.0f);

		_scrollRect.vertical = true;
		_scrollRect.horizontal = false;
		_scrollRect.normalizedPosition = new Vector2(0.0f, 1.0f);

		// サイズを算出する
		RectTransform trans = transform as RectTransform;
		Rect rect = trans.rect;
		Vector2 buttonPosition = Vector2.zero;
		// Lays buttons left to right, and when the next one will not fit, the current one is
		// stretched to the right edge and the row ends.
		for (int i=0; i<_usedCount; ++i) {
			LegacyUIButton button = _buttons [i];
			Vector2 buttonSize = button.GetSize ();
			bool isLastButton = false;

			if (i+1 < _usedCount) {
				LegacyUIButton next = _buttons[i+1];
				Vector2 nextSize = next.GetSize ();
				// With row width 300, x 120, current width 100 and next width 90, 310 ≥ 300, so
				// the current button grows to 180 and a new row starts.
				if (buttonPosition.x + buttonSize.x + nextSize.x >= rect.size.x) {
					buttonSize.x = rect.size.x - buttonPosition.x;
					isLastButton = true;
				}
			}
			else {
				isLastButton = true;
			}
			button.gameObject.SetActive (true);
			button.SetPosition (buttonPosition);
			button.SetSize (buttonSize);
			if (isLastButton) {
				buttonPosition.x = 0.0f;
				// Rows go downward, so -buttonPosition.y ends as the total height, including one
				// trailing margin.
				buttonPosition.y += -(buttonSize.y + ButtonMargin);
			}
			else {
				buttonPosition.x += (buttonSize.x + ButtonMargin);
			}
		}

		Vector2 viewSize = rect.size;
		// Visible height is capped at 200, while the content keeps its full height so the rest
		// scrolls.
		viewSize.y = Mathf.Min (-buttonPosition.y, 200.0f);

		(_scrollRect.content.transform as RectTransform).SetAnchor (RectTransformAnchor.Top);
		// Raises the list by half its own height plus half the bar's height.
		SetScrollViewPositionInternal (new Vector2 (0.0f, viewSize.y * 0.5f + rect.size.y * 0.5f));
		SetScrollViewSizeInternal (viewSize);
		SetContentSize (new Vector2 (rect.size.x, -buttonPosition.y));

		_detailViewOpen = true;
	}

	void OnPointerDown (LegacyUIView sender, PointerEventData e) {
		// Records the content position so OnDrag can measure scroll travel from the press.
		downScrollPosition = _scrollRect.content.anchoredPosition;
		isDragging = false;
		selectIndex = -1;
		for (int i = 0; i < _usedCount; ++i) {
			LegacyUIButton button = _buttons[i];
			RectTransform trans = button.GetRectTransform();
			// The first used button whose rectangle holds the press point wins.
			if (trans.RectangleContainsScreenPoint(e.position, e.pressEventCamera)) {
				selectIndex = i;
				break;
			}
		}
	}

	void OnDrag ( LegacyUIView sender, PointerEventData e) {
		if (!isDragging) {
			// Only vertical travel counts, since the list scrolls only vertically.
			float length = Mathf.Abs(downScrollPosition.y - _scrollRect.content.anchoredPosition.y);
			if (length > DragThreshold) {
				isDragging = true;
			}
		}
	}

	void OnClickPrediction (LegacyUIView sender, PointerEventData e) {
		if (isDragging) return;
		if (pointerUpInside != null && _usedCount > selectIndex && selectIndex >= 0) {
			LegacyUIButton button = _buttons[selectIndex];
			RectTransform trans = button.GetRectTransform();
			// The release must land on the same button the press began on.
			if (trans.RectangleContainsScreenPoint(e.position, e.pressEventCamera)) {
				pointerUpInside(button, e);
			}
		}
	}

	void OnClickOpenWindow (LegacyUIView sender, PointerEventData e) {
		SoundManager.PlaySE(1003);
		if (!_detailViewOpen) {
			ShowDetailView ();
		}
		else {
			// Collapsing only hides the drag area and unrotates the button, so button layout and
			// view size stay as ShowDetailView left them until ShowSimpleView runs.
			_dragArea.gameObject.SetActive (false);
			_openButton.GetRectTransform ().localRotation = Quaternion.Euler (0.0f, 0.0f, 0.0f);
			_detailViewOpen = false;
		}
	}
}

}
