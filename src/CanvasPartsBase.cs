using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// One engine object drawn on a UICanvas. Positions are the canvas's virtual coordinates of the
	/// part's centre, with y growing downward from the top-left corner.
	/// </summary>
	public abstract class CanvasPartsBase
	{
		protected UICanvas uiCanvas;
		public GameObject gameObject;
		public RectTransform rectTransform;

		private float positionZ;

		public CanvasPartsBase(UICanvas canvas, GameObject gameObject)
		{
			this.uiCanvas = canvas;
			this.gameObject = gameObject;
			this.rectTransform = gameObject.transform as RectTransform;
			rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
		}

		public virtual void update()
		{
		}

		/// <summary>
		/// Destroys the engine object; the part is not used afterwards.
		/// </summary>
		public virtual void Finalization()
		{
			Object.Destroy(gameObject);
			gameObject = null;
		}

		public void SetActive(bool active)
		{
			gameObject.SetActive(active);
		}

		public virtual void setPosition(float x, float y)
		{
			rectTransform.anchoredPosition3D = new Vector3(x, -y, positionZ);
		}

		public void setPositionZ(float z)
		{
			positionZ = z;
			Vector3 position = rectTransform.anchoredPosition3D;
			position.z = z;
			rectTransform.anchoredPosition3D = position;
		}

		public virtual void setSize(float width, float height)
		{
			rectTransform.sizeDelta = new Vector2(width, height);
		}

		public virtual Vector2 getSize()
		{
			return rectTransform.sizeDelta;
		}

		public void setScale(float scaleX, float scaleY)
		{
			rectTransform.localScale = new Vector3(scaleX, scaleY, 1.0f);
		}

		public void SetRotation(Quaternion rotation)
		{
			rectTransform.localRotation = rotation;
		}

		/// <summary>
		/// Hangs this part under another part, or back on its canvas for null.
		/// </summary>
		public void SetParent(CanvasPartsBase parent)
		{
			rectTransform.SetParent((parent != null) ? parent.rectTransform : uiCanvas.canvasTransform, false);
		}

		public virtual void setColor(Color color)
		{
		}

		public virtual void setAlphaColor(float alpha)
		{
		}
	}
}
