using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The partner menus' window: a title, the items of the bag the page takes (one button each, "name x count"; a touch
	/// chooses one), a line of information and the page's action button.
	/// </summary>
	public class LegacyUIPartnerItemWindow
	{
		private const int Width = 720;
		private const int Height = 560;

		private LegacyUIAnimationObjectNew _animObject;
		private LegacyUICreator _uiCreator;
		private Object _texture;
		private CustomText _titleText;
		private CustomText _stateText;
		private CustomText _infoText;
		private List<LegacyUIRawImageButton> _itemButtons = new List<LegacyUIRawImageButton>();
		private List<UniqueItemData> _items = new List<UniqueItemData>();
		private LegacyUIRawImageButton _actionButton;
		private int _selected = -1;

		public LegacyUIPartnerItemWindow(UICanvas uiCanvas, string name, string actionLabel, LegacyUICreator uiCreator)
		{
			_uiCreator = uiCreator;
			_animObject = new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform, name);
			_animObject.SetSize(Width, Height);
			RectTransform parent = _animObject.GetTransform();
			_texture = UIResource.getResource(UIPreset.GetCommonTexture());
			var window = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			window.SetParent(parent);
			window.SetImage(_texture);
			window.SetUVPixel(512, 512, 88, 88);
			window.SetNinePatchBorder(40, 40, 40, 40);
			window.SetSize(Width, Height);
			_titleText = CreateText(parent, Height / 2 - 40);
			_stateText = CreateText(parent, Height / 2 - 80);
			_infoText = CreateText(parent, -Height / 2 + 40);
			_actionButton = uiCreator.CreateChoiceButton(parent, _texture, 128, 64, actionLabel);
			_actionButton.SetPosition(Width / 2 - 100, -Height / 2 + 100);
			_animObject.SetActive(true);
		}

		private CustomText CreateText(RectTransform parent, float y)
		{
			var text = _uiCreator.CreateText();
			text.transform.SetParent(parent, false);
			text.rectTransform.SetAnchor(RectTransformAnchor.Center);
			text.alignment = TextAnchor.MiddleCenter;
			text.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			text.SetFontSize(22);
			text.rectTransform.sizeDelta = new Vector2(Width - 80, 32);
			text.rectTransform.anchoredPosition = new Vector2(0.0f, y);
			return text;
		}

		public void Destroy()
		{
			if (_animObject != null) {
				_animObject.Destroy();
				_animObject = null;
			}
		}

		/// <param name="info">null keeps the line shown.</param>
		public void SetTexts(string title, string state, string info)
		{
			_titleText.text = title;
			_stateText.text = state;
			if (info != null) {
				_infoText.text = info;
			}
		}

		public void SetInfo(string info)
		{
			_infoText.text = info;
		}

		/// <summary>
		/// The bag's items the page takes, in the bag's order; the one chosen stays chosen while it is there.
		/// </summary>
		public void SetItems(ItemBag bag, MasterDatas masterDatas, System.Predicate<ItemData> take)
		{
			var items = new List<UniqueItemData>();
			for (int i = 0; i < bag.itemNum; i++) {
				UniqueItemData item = bag.GetItemDataByIndex(i);
				ItemData data = item != null ? masterDatas.masterItemData.GetById(item.itemId) : null;
				if (data != null && take(data)) {
					items.Add(item);
				}
			}
			SetItems(items, masterDatas, (item, data) => data.name + "×" + item.stack);
		}

		/// <summary>
		/// The items given, each button showing its label; the one chosen (by unique id) stays chosen while it is there.
		/// </summary>
		public void SetItems(List<UniqueItemData> items, MasterDatas masterDatas, System.Func<UniqueItemData, ItemData, string> label)
		{
			long selected = GetSelected() != null ? GetSelected().uniqueId : 0;
			foreach (LegacyUIRawImageButton button in _itemButtons) {
				button.Destroy();
			}
			_itemButtons.Clear();
			_items.Clear();
			_selected = -1;
			foreach (UniqueItemData item in items) {
				ItemData data = masterDatas.masterItemData.GetById(item.itemId);
				if (item.uniqueId == selected) {
					_selected = _items.Count;
				}
				LegacyUIRawImageButton button = _uiCreator.CreateChoiceButton(_animObject.GetTransform(), _texture, 128, 64, label(item, data));
				button.SetPosition(-Width / 2 + 120 + (_items.Count % 3) * 200, Height / 2 - 150 - (_items.Count / 3) * 72);
				_itemButtons.Add(button);
				_items.Add(item);
			}
			Refresh();
		}

		public int GetItemCount()
		{
			return _items.Count;
		}

		public UniqueItemData GetSelected()
		{
			return _selected >= 0 ? _items[_selected] : null;
		}

		public void SetActionEnabled(bool enabled)
		{
			_actionButton.SetEnableControlAndColor(enabled);
		}

		/// <summary>
		/// True on the frame the action button is pressed.
		/// </summary>
		public bool Update()
		{
			for (int i = 0; i < _itemButtons.Count; i++) {
				if (_itemButtons[i].GetPushedFlag()) {
					_selected = i;
					Refresh();
				}
			}
			return _actionButton.GetPushedFlag();
		}

		private void Refresh()
		{
			for (int i = 0; i < _itemButtons.Count; i++) {
				_itemButtons[i].SetEnableControlColor(i != _selected);
			}
		}
	}
}
