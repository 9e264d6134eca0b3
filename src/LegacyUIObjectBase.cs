/*
 * Base wrapper that owns a GameObject with a RectTransform and exposes anchor, parent, position,
 * size, scale and activity through it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	public abstract class LegacyUIObjectBase
	{
		public GameObject gameObject;
		protected RectTransform _rectTransform;
		
		/// <summary>
		/// Parents with worldPositionStays false so the new object takes its local layout from
		/// parent.
		/// </summary>
		public LegacyUIObjectBase(RectTransform parent, string name)
		{
			gameObject = new GameObject(name);
			gameObject.transform.SetParent(parent, false);
			_rectTransform = gameObject.AddComponent<RectTransform>();
		}

		/// <summary>
		/// Leaves gameObject and _rectTransform null; the other members need them assigned first.
		/// </summary>
		public LegacyUIObjectBase()
		{
		}
		
		public virtual void Destroy()
		{
			UnityEngine.Object.DestroyImmediate (gameObject);
		}
		
		public void SetAnchor(RectTransformAnchor anchor)
		{
			_rectTransform.SetAnchor(anchor);
		}
		
		public void SetParent(Transform parent)
		{
			_rectTransform.SetParent(parent, false);
		}
		
		public RectTransform GetTransform()
		{
			return _rectTransform;
		}
		
		public virtual void SetActive(bool b)
		{
			gameObject.SetActive(b);
		}
		
		public bool IsActive()
		{
			return gameObject.activeSelf;
		}
		
		/// <summary>
		/// Does nothing here; subclasses override it.
		/// </summary>
		public virtual void SetEnableControl(bool b)
		{
		}
		
		/// <summary>
		/// Sets anchoredPosition, so the offset is relative to the anchor chosen with SetAnchor.
		/// </summary>
		public virtual void SetPosition(float x, float y)
		{
			_rectTransform.anchoredPosition = new Vector2(x, y);
		}
		
		public Vector2 GetPosition()
		{
			return _rectTransform.anchoredPosition;
		}
		
		public virtual void SetSize(float width, float height)
		{
			_rectTransform.sizeDelta = new Vector2(width, height);
		}
		
		public Vector2 GetSize()
		{
			return _rectTransform.sizeDelta;
		}
		
		public void SetScale(float x, float y)
		{
			_rectTransform.localScale = new Vector3(x, y, 1);
		}
	}
}
