/*
 * Routes pointer clicks on UI elements to a controller. Each ClickableItem carries a click type
 * and forwards it to its assigned ClickableUIController subclass, whose ClickBtn decides what that
 * type does.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public abstract class ClickableUIController : MonoBehaviour {
	public abstract void ClickBtn(EClickType clickType);
}

public class ClickableItem : MonoBehaviour, IPointerClickHandler
{
	public EClickType clickType;
	public ClickableUIController uiController;
	[HideInInspector]
	public Button button;
	[HideInInspector]
	public Image image;

	private bool mInteractable = true;
	void Awake()
	{
		button = GetComponent<Button>();
		image = GetComponent<Image>();
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		// Clicks are dropped while SetInteractable(false) is in effect, and also when no
		// controller is assigned.
		if (!mInteractable)
		{
			return;
		}
		if (null == uiController)
		{
			return;
		}
		uiController.ClickBtn(clickType);
	}

	public void SetInteractable(bool _interactable)
	{
		mInteractable = _interactable;
		// The Button component is optional; without one, only the click gate changes.
		if (null != this.button)
		{
			this.button.interactable = mInteractable;
		}
	}
}
