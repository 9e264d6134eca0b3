/*
 * Wraps one pooled view for the table view: a GameObject with a RectTransform under the content,
 * plus startIndex, the pool slot the table uses to identify the item in listener callbacks.
 */
namespace Briletro {
	using UnityEngine;
	using UnityEngine.UI;
	using UnityEngine.EventSystems;

	public abstract class LegacyUITableViewItemBase {
		public int startIndex;
		public int tag;
		protected RectTransform _parent;
		public GameObject gameObject;
		public RectTransform rectTransform;

		public LegacyUITableViewItemBase(RectTransform parent)
		{
			this._parent = parent;
			gameObject = new GameObject("Item");
			rectTransform = gameObject.AddComponent<RectTransform>();
			rectTransform.SetParent(this._parent, false);
		}

		/// <summary>
		/// Leaves gameObject and rectTransform null, so a subclass must assign them before any
		/// other member is used.
		/// </summary>
		public LegacyUITableViewItemBase(){
		}

		/// <summary>
		/// Takes y as a downward distance and negates it, the convention LocateScrollItems uses;
		/// SetPosition2 takes raw anchored coordinates.
		/// </summary>
		public virtual void SetPosition(float x, float y)
		{
			rectTransform.anchoredPosition = new Vector2(x, -y);
		}

		public virtual void SetPosition2(float x, float y)
		{
			rectTransform.anchoredPosition = new Vector2(x, y);
		}
		public Vector2 GetPosition() {
			return (this.rectTransform.anchoredPosition);
		}

		public virtual void SetSize(float _width, float _height)
		{
			rectTransform.sizeDelta = new Vector2(_width, _height);
		}

		public Vector2 GetSize()
		{
			return (this.rectTransform.sizeDelta);
		}

		public void SetActive(bool b)
		{
			this.gameObject.SetActive(b);
		}

		public bool IsActive()
		{
			return (this.gameObject.activeSelf);
		}

		public void SetAnchor(RectTransformAnchor anchor) {
			rectTransform.SetAnchor (anchor);
		}

	}
}
