// Housing edit menu: the button showing the block picked for placing (icon and stock); pushing it opens the block list.
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	public class LegacyUICurrentHousingBlockButton : LegacyUIObjectBase
	{
		/// <summary>
		/// A square 112 wide; the icon is 96 square, leaving an 8 margin on each side.
		/// </summary>
		private const int Size = 112;

		private LegacyUIRawImageButton _button;
		private LegacyUIRawImage _iconImage;
		private CustomText _stackText;
		private UIResourceManager _iconResourceManager;
		private IResource _loadingResource;

		public LegacyUICurrentHousingBlockButton(RectTransform parent, LegacyUICreator uiCreator, UIResourceManager iconResourceManager, FieldMessageResource message)
			: base(parent, "CurrentBlock")
		{
			_iconResourceManager = iconResourceManager;

			_button = new LegacyUIRawImageButton(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_button.SetParent(_rectTransform);
			_button.SetAnchor(RectTransformAnchor.Center);
			_button.baseImage.SetImage(UIResource.getResource(UIPreset.GetCommonTexture()));
			_button.baseImage.SetUVPixel(512, 88, 56, 56);
			// The 24 border keeps the corners fixed when the 56-pixel source is stretched to 112.
			_button.baseImage.SetNinePatchBorder(24, 24, 24, 24);
			_button.SetSizeAndColliderSize(Size, Size);

			_iconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
			_iconImage.SetParent(_rectTransform);
			_iconImage.SetAnchor(RectTransformAnchor.Center);
			_iconImage.SetSize(Size - 16, Size - 16);
			_iconImage.SetActive(false);

			_stackText = uiCreator.CreateText();
			_stackText.alignment = TextAnchor.MiddleRight;
			_stackText.transform.SetParent(_rectTransform, false);
			_stackText.color = UIGlobal.NORMAL_TEXT_COLOR_BLACK;
			_stackText.SetOutlineColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
			_stackText.SetOutlineEnabled(true);
			_stackText.SetFontSize(22);
			_stackText.rectTransform.sizeDelta = new Vector2(0, 22);
			// Example: 112 / 2 - 12 = 44 and -112 / 2 + 16 = -40, placing the stock near the
			// bottom-right corner.
			_stackText.rectTransform.anchoredPosition = new Vector2(Size / 2 - 12, -Size / 2 + 16);

			SetSize(Size, Size);
		}

		/// <summary>Shows the picked block: its stock now, its icon once loaded.</summary>
		public void SetBlockData(UIHousingBlockData data)
		{
			// The old icon is cleared and hidden until the new one loads.
			_iconImage.SetImage(null);
			_iconImage.SetActive(false);
			SetItemStack(data.blockItemData.stack);
			// Replacing the pending load means only the latest block's icon is ever shown.
			_loadingResource = _iconResourceManager.startLoading(data.blockItemData.objData.modelName);
		}

		public void SetItemStack(int stack)
		{
			_stackText.text = stack.ToString();
		}

		public void Update()
		{
			// Update must run each frame for the icon to appear; the reference is dropped after
			// use so the image is set once.
			if (_loadingResource != null && _loadingResource.IsReady())
			{
				_iconImage.SetImage(_loadingResource.GetResource());
				_iconImage.SetActive(true);
				_loadingResource = null;
			}
		}

		public bool GetPushedFlag()
		{
			return _button.GetPushedFlag();
		}

		public override void SetEnableControl(bool b)
		{
			_button.SetEnableControl(b);
		}
	}
}
