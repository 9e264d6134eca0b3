/*
 * Shared access point that spawns the XYSignCode prefab on a canvas rendered by the given camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class XYSignCode
{
	private static XYSignCode _inst;

	private XYSignCode()
	{
	}

	public static XYSignCode GetInst()
	{
		if (null == _inst)
		{
			_inst = new XYSignCode();
		}
		return _inst;
	}

	public void CreateHackedInfo(string info, Camera uiCamera)
	{
		// The prefab is loaded by name each time, and every call creates another copy.
		UnityEngine.Object obj = Resources.Load("XYSignCode");
		GameObject go = GameObject.Instantiate(obj) as GameObject;
		Canvas canvas = go.GetComponent<Canvas>();
		canvas.worldCamera = uiCamera;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
	}
}
