/*
 * Builds a nine-patch frame with a white explanation text centred inside it. The owner sizes and
 * places the panel with SetSize and SetPosition and fills it with SetStatus; the loop and enable
 * callbacks do nothing.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// Text panel of the item details window: the explanation of the chosen item, on a dark frame sized by the details window.
	/// </summary>
	public class UIEquipItemStatus : IUIAnimationLoop
	{
		private LegacyUIRawImage _baseImage;
		private CustomText _explanationText;

		public UIEquipItemStatus(RectTransform parent, FieldMessageResource message, LegacyUICreator uiCreator)
		{
			this._baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			this._baseImage.SetParent(parent);
			this._baseImage.SetAnchor(RectTransformAnchor.Top);
			this._baseImage.SetImage(UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA));
			// A 28-pixel square of TITLE_ILLUST_ALPHA with 13-pixel borders, so the corners keep
			// their size when the frame stretches.
			this._baseImage.SetUVPixel(114, 196, 28, 28);
			this._baseImage.SetNinePatchBorder(13f, 13f, 13f, 13f);

			this._explanationText = uiCreator.CreateText();
			this._explanationText.transform.SetParent(this._baseImage.GetRectTransform(), false);
			this._explanationText.rectTransform.SetAnchor(RectTransformAnchor.Center);
			this._explanationText.alignment = TextAnchor.UpperLeft;
			this._explanationText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			this._explanationText.SetFontSize(18);
		}

		public void Destroy()
		{
			// The text is not destroyed separately, because it is parented under the frame's
			// transform.
			if (this._baseImage != null)
			{
				this._baseImage.Destroy();
				this._baseImage = null;
			}
		}

		public void Update()
		{
		}

		public void SetSize(float width, float height)
		{
			// For a width of 600 and a height of 300, the frame becomes 560 by 300 and the text
			// 520 by 260.
			this._baseImage.SetSize(width - 40f, height);
			// The text keeps a 20-pixel margin inside the frame.
			this._explanationText.rectTransform.sizeDelta = new Vector2(width - 80f, height - 40f);
		}

		public Vector2 GetSize()
		{
			return this._baseImage.GetSize();
		}

		public void SetPosition(float x, float y)
		{
			this._baseImage.SetPosition(x, y);
		}

		public void TotalizedEnableStatedChanged(bool enable)
		{
		}

		public void SetEnableControl(bool b)
		{
		}

		public void SetStatus(UIEquipListItemData itemData, FieldMessageResource message, MasterDatas masterDatas, UserData userData)
		{
			// Only the master item's explanation is used, so itemData.masterData must not be null;
			// the other arguments are ignored.
			this._explanationText.text = itemData.masterData.explanation;
		}

		public void UpdateLoopAnimation(float t)
		{
		}
	}
}
