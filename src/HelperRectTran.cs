/*
 * Every frame, in edit mode too, clamps this RectTransform's sizeDelta.x between an optional
 * minimum and maximum set in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class HelperRectTran : MonoBehaviour {
	public FieldParam maxSizeDeltaX;
	public FieldParam minSizeDeltaX;

	private RectTransform mRectTran;

    void Start()
    {
		mRectTran = GetComponent<RectTransform>();
	}

	// Update is called once per frame
	void Update () {
		// Start caches the RectTransform, so frames before it or objects without one do nothing.
		if (null == mRectTran)
		{
			return;
		}
		UpdateDeltaSize();
	}

	void UpdateDeltaSize()
	{
		Vector2 sizeDelta = mRectTran.sizeDelta;
		if (maxSizeDeltaX.enable && maxSizeDeltaX.valuef < sizeDelta.x)
		{
			sizeDelta.x = maxSizeDeltaX.valuef;
		}
		// The minimum is applied after the maximum, so when min exceeds max the width ends at min:
		// with max 100 and min 200, a width of 150 becomes 100, then 200.
		if (minSizeDeltaX.enable && minSizeDeltaX.valuef > sizeDelta.x)
		{
			sizeDelta.x = minSizeDeltaX.valuef;
		}
		mRectTran.sizeDelta = sizeDelta;
	}
}

[System.Serializable]
public class FieldParam
{
	public bool enable;
	public float valuef;
}
