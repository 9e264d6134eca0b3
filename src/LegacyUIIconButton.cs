/*
 * Pairs a button with an icon image placed as a child of the button, so the icon moves, anchors
 * and hides with the button. Every other member passes straight through to the button.
 */
using UnityEngine;

namespace Briletro
{
	public class LegacyUIIconButton
	{
		public LegacyUIRawImage iconImage;

		public LegacyUIRawImageButton button;

		public LegacyUIIconButton(RectTransform parent, LegacyUICreator uiCreator)
		{
			button = new LegacyUIRawImageButton(uiCreator);
			button.SetParent(parent);
			button.SetAnchor(RectTransformAnchor.Center);
			// The icon is created without an image; callers set one through the public iconImage
			// field.
			iconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			iconImage.SetParent(button.GetTransform());
			iconImage.SetAnchor(RectTransformAnchor.Center);
		}

		/// <summary>
		/// Destroys the icon before the button that contains it; a second call does nothing.
		/// </summary>
		public void Destroy()
		{
			if (iconImage != null)
			{
				iconImage.Destroy();
				iconImage = null;
			}
			if (button != null)
			{
				button.Destroy();
				button = null;
			}
		}

		public void SetAnchor(RectTransformAnchor anchor)
		{
			button.SetAnchor(anchor);
		}

		public void SetActive(bool b)
		{
			button.SetActive(b);
		}

		public bool IsActive()
		{
			return button.IsActive();
		}

		public void SetPosition(float x, float y)
		{
			button.SetPosition(x, y);
		}

		public bool GetPushedFlag()
		{
			return button.GetPushedFlag();
		}

		public float GetPushingTime()
		{
			return button.GetPushingTime();
		}

		public bool GetPushingFlag()
		{
			return button.GetPushingFlag();
		}

		public void ClearPushedStatus()
		{
			button.ClearPushedStatus();
		}
	}
}
