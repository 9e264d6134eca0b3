// Housing block list: the detail pane of the picked block (icon, name, description, stock); empty when none is picked.
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	public class LegacyUIHousingBlockDetail : LegacyUIObjectBase
	{
		private const int IconSize = 96;
		private const int Width = 400;

		private LegacyUIRawImage _iconImage;
		private CustomText _nameText;
		private CustomText _explanationText;
		private CustomText _stackText;
		private UIResourceManager _iconResourceManager;
		private IResource _loadingResource;

		public LegacyUIHousingBlockDetail(RectTransform parent, string name, LegacyUICreator uiCreator, UIResourceManager iconResourceManager, FieldMessageResource message)
			: base(parent, name)
		{
			_iconResourceManager = iconResourceManager;

			_iconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
			_iconImage.SetParent(_rectTransform);
			_iconImage.SetAnchor(RectTransformAnchor.Center);
			_iconImage.SetSize(IconSize, IconSize);
			// -200 + 48 puts the icon's centre at x -152, so the 96-wide icon starts at the left
			// edge of the 400-wide pane.
			_iconImage.SetPosition(-Width / 2 + IconSize / 2, 0);
			_iconImage.SetActive(false);

			// The three rows sit at y 32, 0 and -32, all placed at x 56 and 288 wide (400 - 96 -
			// 16).
			_nameText = CreateText(uiCreator, 24, new Vector2(IconSize / 2 + 8, 32));
			_explanationText = CreateText(uiCreator, 20, new Vector2(IconSize / 2 + 8, 0));
			_stackText = CreateText(uiCreator, 20, new Vector2(IconSize / 2 + 8, -32));

			SetSize(Width, IconSize);
		}

		private CustomText CreateText(LegacyUICreator uiCreator, int fontSize, Vector2 position)
		{
			CustomText text = uiCreator.CreateText();
			text.alignment = TextAnchor.MiddleLeft;
			// Overflow lets long text run past the 288 width instead of wrapping onto a row below.
			text.horizontalOverflow = HorizontalWrapMode.Overflow;
			text.transform.SetParent(_rectTransform, false);
			text.color = UIGlobal.NORMAL_TEXT_COLOR_BLACK;
			text.SetFontSize(fontSize);
			text.rectTransform.sizeDelta = new Vector2(Width - IconSize - 16, fontSize);
			text.rectTransform.anchoredPosition = position;
			return text;
		}

		public void SetData(UIHousingBlockData data)
		{
			// The old icon is hidden and any pending load is dropped before anything else, so an
			// earlier block's icon never shows for the new pick, even if its load finishes later.
			_iconImage.SetImage(null);
			_iconImage.SetActive(false);
			_loadingResource = null;
			// Null means nothing is picked: the texts are emptied and no load starts.
			if (data == null)
			{
				_nameText.text = string.Empty;
				_explanationText.text = string.Empty;
				_stackText.text = string.Empty;
				return;
			}
			_nameText.text = data.blockItemData.masterItemData.name;
			_explanationText.text = data.blockItemData.masterItemData.explanation;
			_stackText.text = data.blockItemData.stack.ToString();
			// The icon stays hidden until Update sees this load ready.
			_loadingResource = _iconResourceManager.startLoading(data.blockItemData.objData.modelName);
		}

		public void Update()
		{
			// Must be called each frame; it polls the pending load and clears it after showing the
			// image, so the image is set only once.
			if (_loadingResource != null && _loadingResource.IsReady())
			{
				_iconImage.SetImage(_loadingResource.GetResource());
				_iconImage.SetActive(true);
				_loadingResource = null;
			}
		}
	}
}
