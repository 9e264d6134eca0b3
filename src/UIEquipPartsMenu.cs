/*
 * Keeps a column of slot buttons inside a left-anchored slide-in panel, whose loop object is the
 * menu itself. SetData grows the button array only when a status has more slots than before and
 * hides the surplus, so buttons are reused across characters and modes. Update checks each frame
 * for a pushed button, highlights it orange and reports its slot. DeselectionParts and every
 * SetData clear the highlight.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// 装備スロットメニュー。スロットごとのボタンに装備中アイテムの名前を出し、離したスロットを
	/// pointerUpButtonCallBack で知らせる。通常装備は equipData、アバター装備と衣装調整は
	/// avatarData を並べる
	/// </summary>
	public class UIEquipPartsMenu : IUIAnimationLoop
	{
		public enum MenuMode
		{
			Normal,
			Avatar,
			Adjust,
		}

		public delegate void OnPointerUpButtonCallBack(int equipIndex, UIEquipPartsMenuItemData itemData);
		public OnPointerUpButtonCallBack pointerUpButtonCallBack;

		private const float ButtonWidth = 240f;
		private const float ButtonHeight = 56f;

		protected StatusMenuContext _context;
		private LegacyUICreator _uiCreator;
		private LegacyUIAnimationObjectNew _animObject;
		private LegacyUIRawImageButton[] _buttons = new LegacyUIRawImageButton[0];
		private UIEquipPartsMenuItemData[] _itemDatas = new UIEquipPartsMenuItemData[0];
		private MenuMode _mode = MenuMode.Normal;
		/// <summary>
		/// -1 means no slot is highlighted.
		/// </summary>
		private int _selectedIndex = -1;

		public UIEquipPartsMenu(RectTransform parent, StatusMenuContext context, LegacyUICreator uiCreator)
		{
			_context = context;
			_uiCreator = uiCreator;
			_animObject = new LegacyUIAnimationObjectNew(parent, GetType().Name);
			_animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft);
			_animObject.SetAnchor(RectTransformAnchor.Left);
			_animObject.SetActive(false);
			_animObject.SetLoopObject(this);
		}

		public void Destroy()
		{
			if (_animObject != null)
			{
				_animObject.Destroy();
				_animObject = null;
			}
		}

		public void SetMode(MenuMode mode)
		{
			_mode = mode;
		}

		/// <summary>
		/// Avatar and Adjust both list avatarData; a subclass can override which set is listed.
		/// </summary>
		protected virtual EquipData GetEquipData(CharacterStatus status)
		{
			return _mode == MenuMode.Normal ? status.equipData : status.avatarData;
		}

		/// <summary>
		/// One button per slot of the shown data, made when the slot count grows; the selection is
		/// cleared.
		/// </summary>
		public void SetData(CharacterStatus status, Character character)
		{
			EquipData equipData = GetEquipData(status);
			int slotNum = equipData.itemUniqueIds.Length;
			// Existing buttons are kept by index and only the extra ones are created: going from 4
			// to 6 slots creates buttons 4 and 5.
			if (_buttons.Length < slotNum)
			{
				LegacyUIRawImageButton[] buttons = new LegacyUIRawImageButton[slotNum];
				for (int i = 0; i < slotNum; i++)
				{
					buttons[i] = i < _buttons.Length ? _buttons[i] : CreateButton(i);
				}
				_buttons = buttons;
			}

			// _itemDatas always has exactly slotNum entries, and Update scans it rather than
			// _buttons, so hidden buttons are never checked.
			_itemDatas = new UIEquipPartsMenuItemData[slotNum];
			for (int i = 0; i < _buttons.Length; i++)
			{
				_buttons[i].SetActive(i < slotNum);
				if (i >= slotNum) continue;

				UIEquipPartsMenuItemData itemData = new UIEquipPartsMenuItemData();
				itemData.equipIndex = i;
				// The slot index is cast to EquipsIndex, so the slot order follows that enum.
				itemData.uniqueItemData = equipData.GetItemUniqueData((EquipsIndex)i, _context.userData.inventory.bag, _context.currentCharacterData.inventory);
				itemData.masterItemData = equipData.GetItemData((EquipsIndex)i, _context.userData.inventory.bag, _context.currentCharacterData.inventory, _context.masterDatas);
				_itemDatas[i] = itemData;
				// A slot with no master item shows an empty label.
				_buttons[i].SetText(itemData.masterItemData != null ? itemData.masterItemData.name : string.Empty);
			}
			DeselectionParts();
		}

		private LegacyUIRawImageButton CreateButton(int index)
		{
			LegacyUIRawImageButton button = new LegacyUIRawImageButton(LegacyUIRawImage.ImageType.NinePatch, _uiCreator);
			button.SetParent(_animObject.GetTransform());
			button.baseImage.SetImage(UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA));
			button.baseImage.SetUVPixel(268, 250, 44, 44);
			button.baseImage.SetNinePatchBorder(21f, 21f, 21f, 21f);
			button.baseImage.SetColor(UIGlobal.IMAGE_COLOR_BLACK);
			button.SetSize(ButtonWidth, ButtonHeight);
			button.SetColliderSize(ButtonWidth, ButtonHeight);
			button.SetFontSize(18);
			// Buttons are 64 apart (56 plus 8) and centred on index 3.5, so index 0 sits at y 224
			// and index 7 at y -224. The left edge is 20 in from the panel.
			button.SetPosition(ButtonWidth * 0.5f + 20f, (index - 3.5f) * -(ButtonHeight + 8f));
			button.tag = index;
			return button;
		}

		public void Update()
		{
			for (int i = 0; i < _itemDatas.Length; i++)
			{
				if (!_buttons[i].GetPushedFlag()) continue;

				SoundManager.PlaySE((int)SEIndex.Ok);
				// The old highlight is reset first, so at most one button is orange. The break
				// below means only the first pushed button in a frame is handled.
				DeselectionParts();
				_selectedIndex = i;
				_buttons[i].baseImage.SetColor(UIGlobal.IMAGE_COLOR_ORANGE);
				if (pointerUpButtonCallBack != null)
				{
					// The callback gets the slot index and the item data built by the last
					// SetData.
					pointerUpButtonCallBack(i, _itemDatas[i]);
				}
				break;
			}
		}

		public void DeselectionParts()
		{
			if (_selectedIndex >= 0 && _selectedIndex < _buttons.Length)
			{
				_buttons[_selectedIndex].baseImage.SetColor(UIGlobal.IMAGE_COLOR_BLACK);
			}
			_selectedIndex = -1;
		}

		public bool IsActive()
		{
			return _animObject.IsActive();
		}

		public void StartOpenAnimation()
		{
			_animObject.StartOpenAnimation();
		}

		public void StartCloseAnimation()
		{
			_animObject.StartCloseAnimation();
		}

		public void UpdateLoopAnimation(float t)
		{
		}
	}
}
