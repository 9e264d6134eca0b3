/*
 * Keeps the sibling CanvasScaler's width/height match weighted toward this RectTransform's shorter
 * side. It recomputes at start and again whenever the rect's size changes, and it also runs in
 * edit mode.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
[ExecuteInEditMode]
[RequireComponent(typeof(CanvasScaler))]
public class CanvasScalerWithOrientation : MonoBehaviour {
	private CanvasScaler _scaler;
	private RectTransform _rectTran;

    void Awake()
    {
		_scaler = GetComponent<CanvasScaler>();
		_rectTran = GetComponent<RectTransform>();
	}

    // Use this for initialization
    void Start () {
		UpateOrientation();
	}

	void OnRectTransformDimensionsChange()
	{
		UpateOrientation();
	}

	void UpateOrientation()
	{
		// Guards against a call that arrives before Awake has cached the components.
		if (null == _rectTran)
		{
			return;
		}
		float diff = _rectTran.rect.width - _rectTran.rect.height;
		// 1920x1080 gives diff 840, so match is 0 (width). 1080x1920 gives 1 (height). Sides
		// within 150 units of each other, such as 1000x900, blend at 0.5.
		_scaler.matchWidthOrHeight = Mathf.Abs(diff) < 150 ? 0.5f : (diff < 0 ? 1 : 0);
	}
}
