// One compose slot of the item synthesis screen: the slot it shows (a button with its text), and whether it takes presses.
namespace Briletro
{
	public class LegacyUIItemSynthesisButton : LegacyUITableViewItemBase
	{
		public const int Width = 300;
		public const int Height = 64;

		public UIComposeEachSlot itemData;

		private LegacyUIRawImageButton _button;

		public LegacyUIItemSynthesisButton(UnityEngine.RectTransform parent, LegacyUICreator uiCreator) : base(parent)
		{
			_button = new LegacyUIRawImageButton(uiCreator);
			_button.SetParent(rectTransform);
			_button.baseImage.SetImage(UIResource.getResource(UIPreset.GetCommonTexture()));
			_button.baseImage.SetUVPixel(512, 88, 56, 56);
			_button.baseImage.SetNinePatchBorder(24, 24, 24, 24);
			_button.SetSizeAndColliderSize(Width, Height);
			_button.SetTextColor(UIPreset.GetNormalTextColor());
			SetSize(Width, Height);
		}

		public void SetData(UIComposeEachSlot slot, string text)
		{
			itemData = slot;
			_button.SetText(text);
		}

		public bool GetPushedFlag()
		{
			return _button.GetPushedFlag();
		}

		public void SetEnabled(bool b)
		{
			_button.SetEnableControl(b);
		}
	}
}
