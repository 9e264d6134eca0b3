/*
 * Builds and drives a zoom-animated details window for one equipment item, with every child widget
 * parented under a single animation object. The constructor creates the widgets once. Open fills
 * them from the item's master and unique data, starts loading the icon, disables the item list
 * menu and starts the open animation. Update is polled each frame: it finishes a pending icon
 * load, handles at most one pushed button through the public delegates, then updates the status
 * panel. Close and CloseImmediate hand input back to the list menu, so SetItemListMenu must be
 * called before Open, Close or CloseImmediate.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

namespace Briletro
{
	/// <summary>
	/// Implements the open and loop animation interfaces; the constructor registers this instance
	/// with _animObject as both handlers.
	/// </summary>
	public class UIEquipItemDetailsMenu : IUIAnimationOpen, IUIAnimationLoop
	{
		/// <summary>
		/// Raised from Update when the equip button reports a push, with the item last stored by
		/// Open or UpdateItemData.
		/// </summary>
		public delegate void OnPointerUpEquipButtonCallBack(UIEquipListItemData itemData);

		public OnPointerUpEquipButtonCallBack pointerUpEquipButtonCallBack;

		public delegate void OnPointerUpOptionButtonCallBack();

		public OnPointerUpOptionButtonCallBack pointerUpOptionButtonCallBack;

		/// <summary>
		/// Raised from Update when a dyeing button is pushed; subColorIndex is that button's index
		/// (0 or 1), the same index SetDyeing uses for the matching dyeing row.
		/// </summary>
		public delegate void OnPointerUpDyeingButtonCallBack(UIEquipListItemData itemData, int subColorIndex);

		public OnPointerUpDyeingButtonCallBack pointerUpDyeingButtonCallBack;

		private const float Width = 540f;

		private const float Height = 630f;

		private const int ScrollAreaWidth = 500;

		private const int ScrollAreaHeight = 335;

		private const int ScrollItemNum = 20;

		private const int ScrollColumn = 4;

		private StatusMenuContext _context;

		private UIResourceManager _uiResourceManager;

		private UIEquipItemListMenu _itemListMenu;

		/// <summary>
		/// Item currently shown; set by Open and UpdateItemData, and read again by UpdateDyeing and
		/// the callbacks.
		/// </summary>
		private UIEquipListItemData _itemData;

		/// <summary>
		/// Pending icon load started by Open; it stays non-null until SetImage applies it, and
		/// Update polls it each frame in the meantime.
		/// </summary>
		private IResource _loadingResource;

		private LegacyUIAnimationObjectNew _animObject;

		private LegacyUIRawImage _baseImage;

		private LegacyUIRawImageButton _equipButton;

		private LegacyUIRawImageButton _closeButton;

		private LegacyUIRawImageButton _optionButton;

		private CustomText _nameText;

		private LegacyUIRawImage _equipIconImage;

		private LegacyUIRawImage _equipTypeImage;

		private LegacyUIRawImage _elementImage;

		private LegacyUIRarity _rarity = new LegacyUIRarity();

		private UIEquipItemLevel _level;

		private UIEquipItemLimitBreak _limitBreak;

		/// <summary>
		/// Index i of _dyeings and _dyeingButtons refers to the same dye slot, and SetDyeing drives
		/// both from bit i+1 of the avatar colorBit.
		/// </summary>
		private UIEquipItemDyeing[] _dyeings = new UIEquipItemDyeing[2];

		private LegacyUIRawImageButton[] _dyeingButtons = new LegacyUIRawImageButton[2];

		private LegacyUIEquipSlot _equipSlot;

		private UIEquipItemStatus _itemStatus;

		public UIEquipItemDetailsMenu(RectTransform parent, StatusMenuContext context, UIResourceManager uiResourceManager, LegacyUICreator uiCreator)
		{
			this._context = context;
			this._uiResourceManager = uiResourceManager;
			UnityEngine.Object resource = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);
			UnityEngine.Object resource2 = UIResource.getResource(UIResource.NUM.LOGO_RES_START);
			UnityEngine.Object resource3 = UIResource.getResource(UIResource.NUM.LOGO_BISHAMON);
			this._animObject = new LegacyUIAnimationObjectNew(parent, "EquipItemDetailsMenu");
			this._animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.Zoom);
			// Starts hidden and only appears through the open animation that Open starts.
			this._animObject.SetActive(false);
			this._animObject.SetOpenObject(this);
			this._animObject.SetLoopObject(this);
			this._animObject.SetPriority(-20f);
			this._baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			this._baseImage.SetParent(this._animObject.GetTransform());
			this._baseImage.SetAnchor(RectTransformAnchor.TopCenter);
			this._baseImage.SetImage(resource);
			this._baseImage.SetUVPixel(426, 284, 16, 16);
			this._baseImage.SetNinePatchBorder(8f, 8f, 8f, 8f);
			this._baseImage.SetColor(UIGlobal.IMAGE_COLOR_BLACK);
			this._baseImage.SetPosition(0f, 0f);
			// The real size comes from the SetSize call at the end of the constructor.
			this._baseImage.SetSize(0f, 0f);
			this.CreateWindowButtons(uiCreator);
			this._equipButton = new LegacyUIRawImageButton(uiCreator);
			this._equipButton.SetParent(this._baseImage.GetRectTransform());
			this._equipButton.SetAnchor(RectTransformAnchor.BottomCenter);
			this._equipButton.baseImage.SetImage(resource);
			this._equipButton.baseImage.SetUVPixel(268, 250, 44, 44);
			this._equipButton.baseImage.SetNinePatchBorder(21f, 21f, 21f, 21f);
			this._equipButton.baseImage.SetColor(UIGlobal.IMAGE_COLOR_ORANGE);
			this._equipButton.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
			this._equipButton.SetSize(130f, 50f);
			this._equipButton.SetColliderSize(160f, 80f);
			this._equipButton.SetPosition(-80f, 37f);
			this._closeButton = new LegacyUIRawImageButton(uiCreator);
			this._closeButton.SetParent(this._baseImage.GetRectTransform());
			this._closeButton.SetAnchor(RectTransformAnchor.BottomRight);
			this._closeButton.baseImage.SetImage(resource);
			this._closeButton.baseImage.SetUVPixel(268, 250, 44, 44);
			this._closeButton.baseImage.SetNinePatchBorder(21f, 21f, 21f, 21f);
			this._closeButton.baseImage.SetColor(UIGlobal.IMAGE_COLOR_BLACK);
			this._closeButton.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
			this._closeButton.SetSize(130f, 50f);
			this._closeButton.SetColliderSize(160f, 80f);
			this._closeButton.SetPosition(80f, 37f);
			this._closeButton.SetText(context.message.statusMenuMessage.GetMessage(12022));
			this._optionButton = new LegacyUIRawImageButton(uiCreator);
			this._optionButton.SetParent(this._baseImage.GetRectTransform());
			this._optionButton.SetAnchor(RectTransformAnchor.BottomRight);
			this._optionButton.baseImage.SetImage(resource);
			this._optionButton.baseImage.SetUVPixel(268, 250, 44, 44);
			this._optionButton.baseImage.SetNinePatchBorder(21f, 21f, 21f, 21f);
			this._optionButton.baseImage.SetColor(UIGlobal.IMAGE_COLOR_BLACK);
			this._optionButton.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
			this._optionButton.SetSize(130f, 50f);
			this._optionButton.SetColliderSize(160f, 80f);
			this._optionButton.SetPosition(220f, 37f);
			// Hidden until Open decides whether the item qualifies for the option button.
			this._optionButton.SetActive(false);
			this._nameText = uiCreator.CreateText();
			this._nameText.transform.SetParent(this._baseImage.GetRectTransform(), false);
			this._nameText.rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
			this._nameText.alignment = TextAnchor.MiddleLeft;
			this._nameText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			this._nameText.SetFontSize(24);
			this._nameText.rectTransform.anchoredPosition = new Vector2(250f, -40f);
			this._equipIconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
			this._equipIconImage.SetParent(this._animObject.GetTransform());
			this._equipIconImage.SetAnchor(RectTransformAnchor.TopLeft);
			this._equipIconImage.SetSize(128f, 128f);
			this._equipIconImage.SetPosition(80f, -80f);
			// Kept hidden until SetImage supplies a loaded icon.
			this._equipIconImage.SetActive(false);
			this._equipTypeImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
			this._equipTypeImage.SetParent(this._animObject.GetTransform());
			this._equipTypeImage.SetAnchor(RectTransformAnchor.TopLeft);
			this._equipTypeImage.SetImage(resource3);
			this._equipTypeImage.SetSize(32f, 32f);
			this._equipTypeImage.SetPosition(178f, -40f);
			this._elementImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
			this._elementImage.SetParent(this._animObject.GetTransform());
			this._elementImage.SetAnchor(RectTransformAnchor.TopLeft);
			this._elementImage.SetImage(resource2);
			this._elementImage.SetSize(32f, 32f);
			this._elementImage.SetPosition(218f, -40f);
			this._rarity.CreateObjects(this._animObject.GetTransform(), uiCreator);
			this._rarity.SetAnchor(RectTransformAnchor.TopLeft);
			this._rarity.SetSize(36f);
			this._rarity.SetMargin(18f);
			this._rarity.SetPosition(174f, -80f);
			this._level = new UIEquipItemLevel(this._animObject.GetTransform(), context, uiCreator);
			this._level.SetPosition(355f, -80f);
			this._limitBreak = new UIEquipItemLimitBreak(this._animObject.GetTransform(), context, uiCreator);
			this._limitBreak.SetPosition(250f, -125f);
			// The two dyeing rows are stacked 48 px apart, at y -125 and -173. The buttons below
			// use the same y values, so each button sits beside its row.
			for (int i = 0; i < this._dyeings.Length; i++)
			{
				UIEquipItemDyeing uIEquipItemDyeing = new UIEquipItemDyeing(this._animObject.GetTransform(), context, uiCreator);
				this._dyeings[i] = uIEquipItemDyeing;
				uIEquipItemDyeing.SetPosition(410f, -125f - i * 48);
			}
			for (int j = 0; j < this._dyeingButtons.Length; j++)
			{
				LegacyUIRawImageButton legacyUIRawImageButton = new LegacyUIRawImageButton(uiCreator);
				this._dyeingButtons[j] = legacyUIRawImageButton;
				legacyUIRawImageButton.SetParent(this._animObject.GetTransform());
				legacyUIRawImageButton.SetAnchor(RectTransformAnchor.TopLeft);
				legacyUIRawImageButton.baseImage.SetImage(resource);
				legacyUIRawImageButton.baseImage.SetUVPixel(268, 250, 44, 44);
				legacyUIRawImageButton.baseImage.SetNinePatchBorder(21f, 21f, 21f, 21f);
				legacyUIRawImageButton.baseImage.SetColor(UIGlobal.IMAGE_COLOR_ORANGE);
				legacyUIRawImageButton.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
				legacyUIRawImageButton.SetSize(70f, 38f);
				legacyUIRawImageButton.SetColliderSize(100f, 48f);
				legacyUIRawImageButton.SetPosition(500f, -125f - j * 48);
				legacyUIRawImageButton.SetText(context.message.statusMenuMessage.GetMessage(12026));
				legacyUIRawImageButton.SetFontSize(16);
			}
			this._equipSlot = new LegacyUIEquipSlot();
			this._equipSlot.CreateObjects(this._animObject.GetTransform(), uiCreator);
			this._equipSlot.SetAnchor(RectTransformAnchor.TopLeft);
			this._equipSlot.SetPosition(175f, -160f);
			this._itemStatus = new UIEquipItemStatus(this._animObject.GetTransform(), context.message, uiCreator);
			// Sizes the window to the 540x630 panel; the status area gets 240 less height (390),
			// and LocateObjects places both.
			this.SetSize(540f, 630f);
			this.LocateObjects();
		}

		/// <summary>
		/// Destroys each owned widget and nulls its field, so a second call does nothing. The
		/// animation object, which parents the rest, goes last.
		/// </summary>
		public void Destroy()
		{
			if (this._baseImage != null)
			{
				this._baseImage.Destroy();
				this._baseImage = null;
			}
			if (this._equipButton != null)
			{
				this._equipButton.Destroy();
				this._equipButton = null;
			}
			if (this._closeButton != null)
			{
				this._closeButton.Destroy();
				this._closeButton = null;
			}
			if (this._optionButton != null)
			{
				this._optionButton.Destroy();
				this._optionButton = null;
			}
			if (this._equipTypeImage != null)
			{
				this._equipTypeImage.Destroy();
				this._equipTypeImage = null;
			}
			if (this._elementImage != null)
			{
				this._elementImage.Destroy();
				this._elementImage = null;
			}
			if (this._level != null)
			{
				this._level.Destroy();
				this._level = null;
			}
			if (this._limitBreak != null)
			{
				this._limitBreak.Destroy();
				this._limitBreak = null;
			}
			for (int i = 0; i < this._dyeings.Length; i++)
			{
				if (this._dyeings[i] != null)
				{
					this._dyeings[i].Destroy();
					this._dyeings[i] = null;
				}
			}
			for (int j = 0; j < this._dyeingButtons.Length; j++)
			{
				if (this._dyeingButtons[j] != null)
				{
					this._dyeingButtons[j].Destroy();
					this._dyeingButtons[j] = null;
				}
			}
			if (this._nameText != null)
			{
				// The name text has no Destroy wrapper, so its GameObject is destroyed directly.
				UnityEngine.Object.DestroyImmediate(this._nameText.gameObject);
				this._nameText = null;
			}
			if (this._itemStatus != null)
			{
				this._itemStatus.Destroy();
				this._itemStatus = null;
			}
			if (this._animObject != null)
			{
				this._animObject.Destroy();
				this._animObject = null;
			}
		}

		public void SetItemListMenu(UIEquipItemListMenu itemListMenu)
		{
			this._itemListMenu = itemListMenu;
		}

		/// <summary>
		/// The pending icon is checked first. After that at most one button is handled per frame,
		/// in the order dyeing buttons (lowest index first), equip, option, close, so a frame with
		/// several pushes acts only on the first.
		/// </summary>
		public void Update()
		{
			if (this._loadingResource != null && this._loadingResource.IsReady())
			{
				this.SetImage();
			}
			int num = -1;
			for (int i = 0; i < this._dyeingButtons.Length; i++)
			{
				if (this._dyeingButtons[i].GetPushedFlag())
				{
					num = i;
					break;
				}
			}
			if (num != -1)
			{
				SoundManager.PlaySE(1004);
				if (this.pointerUpDyeingButtonCallBack != null)
				{
					this.pointerUpDyeingButtonCallBack(this._itemData, num);
				}
			}
			else if (this._equipButton.GetPushedFlag())
			{
				if (this.pointerUpEquipButtonCallBack != null)
				{
					this.pointerUpEquipButtonCallBack(this._itemData);
				}
			}
			else if (this._optionButton.GetPushedFlag())
			{
				SoundManager.PlaySE(1004);
				// Clearing the flag before the callback keeps the option action from repeating on
				// the next frame.
				this._optionButton.ClearPushedStatus();
				if (this.pointerUpOptionButtonCallBack != null)
				{
					this.pointerUpOptionButtonCallBack();
				}
			}
			else if (this._closeButton.GetPushedFlag())
			{
				// Close clears the close button's flag, so this branch runs once per push.
				this.Close();
				SoundManager.PlaySE(1001);
			}
			// Runs every frame, whichever button branch was taken.
			this._itemStatus.Update();
		}

		public bool IsActive()
		{
			return this._animObject.IsActive();
		}

		public bool IsOpen()
		{
			return this._animObject.IsOpen();
		}

		/// <summary>
		/// For example, SetSize(540, 630) gives the status panel 540x390.
		/// </summary>
		public void SetSize(float width, float height)
		{
			this._animObject.SetSize(width, height);
			this._baseImage.SetSize(width, height);
			this._itemStatus.SetSize(width, height - 240f);
			this.LocateObjects();
		}

		public void SetPosition(float x, float y)
		{
			this._animObject.SetPosition(x, y);
			this.LocateObjects();
		}

		/// <summary>
		/// Applies the enable state directly to every button, hidden ones included, and to the
		/// status panel. SetEnableControl below passes the same flag through the Reserve variant
		/// instead.
		/// </summary>
		public void TotalizedEnableStatedChanged(bool enable)
		{
			this._equipButton.SetEnableControl(enable);
			this._closeButton.SetEnableControl(enable);
			this._optionButton.SetEnableControl(enable);
			for (int i = 0; i < this._dyeingButtons.Length; i++)
			{
				this._dyeingButtons[i].SetEnableControl(enable);
			}
			this._itemStatus.TotalizedEnableStatedChanged(enable);
		}

		public void SetEnableControl(bool b)
		{
			this._equipButton.SetEnableControlReserve(b);
			this._closeButton.SetEnableControlReserve(b);
			this._optionButton.SetEnableControlReserve(b);
			for (int i = 0; i < this._dyeingButtons.Length; i++)
			{
				this._dyeingButtons[i].SetEnableControlReserve(b);
			}
			this._itemStatus.SetEnableControl(b);
		}

		public void SetCurrentCharacterStatus(CharacterStatus status)
		{
		}

		/// <summary>
		/// Expects SetItemListMenu to have been called. The icon file is chosen by the current
		/// character's gender. If the load is already ready the icon is set now; otherwise the icon
		/// is cleared and Update sets it once IsReady turns true.
		/// </summary>
		public void Open(UIEquipListItemData itemData, ItemEquipType equipType, Character currentCharacter)
		{
			this._itemData = itemData;
			string equipItemIconFilename = TextUtil.GetEquipItemIconFilename(itemData.masterData, currentCharacter.GetGender());
			this._loadingResource = this._uiResourceManager.startLoading(equipItemIconFilename);
			if (this._loadingResource != null && this._loadingResource.IsReady())
			{
				this.SetImage();
			}
			else
			{
				this._equipIconImage.SetImage(null);
			}
			this._nameText.text = itemData.masterData.name;
			LegacyUIUtil.SetItemIcon(itemData.itemIconType, this._equipTypeImage);
			int num = 0;
			bool flag = false;
			// num picks the column of the element icon strip. Elements not listed keep num 0 and
			// flag false, so the icon is hidden.
			switch (itemData.masterData.elementalType)
			{
			case ElementalType.Fire:
				flag = true;
				break;
			case ElementalType.Water:
				num = 1;
				flag = true;
				break;
			case ElementalType.Earth:
				num = 2;
				flag = true;
				break;
			case ElementalType.Wind:
				num = 3;
				flag = true;
				break;
			case ElementalType.Ether:
				num = 4;
				flag = true;
				break;
			case ElementalType.PrimaMateria:
				num = 5;
				flag = true;
				break;
			}
			// Columns are 32 px wide starting at u=144, so Earth gives num 2 and u = 144 + 64 =
			// 208.
			this._elementImage.SetUVPixel(144 + 32 * num, 368, 32, 32);
			this._elementImage.SetActive(flag);
			// May be null when no rarity row exists for rareRank. The branch below then falls back
			// to a level cap of 1 and a limit break count of 0.
			RarityBaseData byId = this._context.masterDatas.masterRarityBaseData.GetById(itemData.masterData.rareRank);
			this._rarity.SetAwaken(itemData.masterData.awakenType);
			this._rarity.SetRareRank(itemData.masterData.rareRank);
			// An equipLevelupId of 0 hides both the level panel and the limit break panel.
			if (itemData.masterData.equipLevelupId == 0)
			{
				this._level.SetActive(false);
				this._limitBreak.SetActive(false);
			}
			else
			{
				int levelMax;
				if (byId != null)
				{
					levelMax = byId.GetItemLevelMax(itemData.uniqueData.overLimit);
				}
				else
				{
					levelMax = 1;
				}
				this._level.SetLevel(itemData.uniqueData.buildup, levelMax);
				this._level.SetActive(true);
				this._limitBreak.SetLimitBreak(itemData.uniqueData.overLimit, (byId != null) ? byId.LimitBreakCount : 0);
				this._limitBreak.SetActive(true);
			}
			this.UpdateItemData(itemData);
			this.SetDyeing(itemData);
			this._equipSlot.UpdateSlot(itemData.uniqueData.itemSlotDatas);
			// The option button appears only for head accessories and accessories, and only when
			// the equip type is MyEquip or Avatar.
			if (equipType == ItemEquipType.MyEquip || equipType == ItemEquipType.Avatar)
			{
				if (itemData.masterData.itemCategory == ItemCategory.HeadAccessory || itemData.masterData.itemCategory == ItemCategory.Accessory)
				{
					this._optionButton.SetText(this._context.message.statusMenuMessage.GetMessage(12027));
					this._optionButton.SetActive(true);
				}
				else
				{
					this._optionButton.SetActive(false);
				}
			}
			else
			{
				this._optionButton.SetActive(false);
			}
			this._itemStatus.SetStatus(itemData, this._context.message, this._context.masterDatas, this._context.userData);
			// The list stays disabled while this window is open; StartCloseAnimation or
			// CloseImmediate gives control back.
			this._itemListMenu.SetEnableControl(false);
			this.StartOpenAnimation();
		}

		/// <summary>
		/// Stores the item and picks one of two equip button labels, depending on whether the
		/// item's equipType is My.
		/// </summary>
		public void UpdateItemData(UIEquipListItemData itemData)
		{
			this._itemData = itemData;
			if (itemData.equipType == UIEquipListItemData.EquipType.My)
			{
				this._equipButton.SetText(this._context.message.statusMenuMessage.GetMessage(12024));
			}
			else
			{
				this._equipButton.SetText(this._context.message.statusMenuMessage.GetMessage(12023));
			}
		}

		/// <summary>
		/// Re-runs SetDyeing on the stored item so the rows and buttons reflect changed dye colors
		/// or colorBit.
		/// </summary>
		public void UpdateDyeing()
		{
			this.SetDyeing(this._itemData);
		}

		/// <summary>
		/// Clears the pushed flag first so the next Update does not call Close again.
		/// </summary>
		public void Close()
		{
			this._closeButton.ClearPushedStatus();
			this.StartCloseAnimation();
		}

		/// <summary>
		/// Skips the animation, and unlike StartCloseAnimation it calls
		/// TotalizedEnableStatedChanged(true) on the list menu.
		/// </summary>
		public void CloseImmediate()
		{
			this._itemListMenu.TotalizedEnableStatedChanged(true);
			this._animObject.CloseImmediate();
		}

		public void OnPointerDown(PointerEventData e, int viewIndex)
		{
		}

		public bool GetPushedDetailsButton()
		{
			return this._closeButton.GetPushedFlag();
		}

		/// <summary>
		/// Status panel input stays off during the opening and is turned back on in
		/// EndOpenAnimation.
		/// </summary>
		public void StartOpenAnimation()
		{
			this._animObject.StartOpenAnimation();
			this._itemStatus.TotalizedEnableStatedChanged(false);
		}

		public void UpdateOpenAnimation(float t)
		{
			this._animObject.UpdateOpenAnimation(t);
		}

		public void EndOpenAnimation()
		{
			this._itemStatus.TotalizedEnableStatedChanged(true);
		}

		public void StartCloseAnimation()
		{
			this._animObject.StartCloseAnimation();
			this._itemListMenu.SetEnableControl(true);
		}

		public void UpdateLoopAnimation(float t)
		{
			this._itemStatus.UpdateLoopAnimation(t);
		}

		private void CreateWindowButtons(LegacyUICreator uiCreator)
		{
		}

		/// <summary>
		/// Only called with _loadingResource set; nulling it stops Update from applying the icon
		/// again.
		/// </summary>
		private void SetImage()
		{
			this._equipIconImage.SetImage(this._loadingResource.GetResource());
			this._equipIconImage.SetActive(true);
			this._loadingResource = null;
		}

		/// <summary>
		/// Chooses which dyeing rows and buttons are visible from the colorBit of the avatar data
		/// for the item's display id. The table is picked by the selected parts slot in the
		/// context, with gauntlets read from hand data and head accessories from accessory data.
		/// </summary>
		private void SetDyeing(UIEquipListItemData data)
		{
			// In SubEquip mode both rows and both buttons are hidden and nothing is looked up.
			if (this._context.itemListEquipType == ItemEquipType.SubEquip)
			{
				for (int i = 0; i < this._dyeingButtons.Length; i++)
				{
					this._dyeingButtons[i].SetActive(false);
					this._dyeings[i].SetActive(false);
				}
				return;
			}
			Character userById = this._context.characterManager.GetUserById(this._context.currentCharacterId);
			GenderType gender = userById.GetGender();
			int num = data.masterData.GetEquipDisplayId(gender);
			int num2 = 0;
			// A display id of 0, or a parts index not in the switch, leaves num2 at 0, which hides
			// every row and button.
			if (num != 0)
			{
				switch ((EquipsIndex)this._context.selectPartsIndex)
				{
				case EquipsIndex.MainWeapon:
					if (data.masterData.IsGauntlet())
					{
						AvatarHandData byId = this._context.masterDatas.masterAvatarHandData.GetById(num);
						num2 = byId.colorBit;
					}
					else
					{
						AvatarWeaponData byId2 = this._context.masterDatas.masterAvatarWeaponData.GetById(num);
						num2 = byId2.colorBit;
					}
					break;
				case EquipsIndex.SubWeapon:
					if (data.masterData.IsGauntlet())
					{
						AvatarHandData byId3 = this._context.masterDatas.masterAvatarHandData.GetById(num);
						num2 = byId3.colorBit;
					}
					else
					{
						AvatarWeaponData byId4 = this._context.masterDatas.masterAvatarWeaponData.GetById(num);
						num2 = byId4.colorBit;
					}
					break;
				case EquipsIndex.Head:
				{
					if (data.masterData.itemCategory == ItemCategory.HeadAccessory)
					{
						AvatarAccessoryData byId5 = this._context.masterDatas.masterAvatarAccessoryData.GetById(num);
						num2 = byId5.colorBit;
					}
					else
					{
						AvatarHeadData byId6 = this._context.masterDatas.masterAvatarHeadData.GetById(num);
						num2 = byId6.colorBit;
					}
					break;
				}
				case EquipsIndex.Top:
				{
					AvatarTopData byId7 = this._context.masterDatas.masterAvatarTopData.GetById(num);
					num2 = byId7.colorBit;
					break;
				}
				case EquipsIndex.Bottom:
				{
					AvatarBottomData byId8 = this._context.masterDatas.masterAvatarBottomData.GetById(num);
					num2 = byId8.colorBit;
					break;
				}
				case EquipsIndex.Accessory1:
				case EquipsIndex.Accessory2:
				case EquipsIndex.Accessory3:
				{
					AvatarAccessoryData byId9 = this._context.masterDatas.masterAvatarAccessoryData.GetById(num);
					num2 = byId9.colorBit;
					break;
				}
				}
			}
			for (int j = 0; j < this._dyeings.Length; j++)
			{
				// 1 << j + 1 means 1 << (j + 1), so bit 0 is not used here. colorBit 6 (binary
				// 110) shows rows 0 and 1, 2 shows only row 0, and 1 shows none.
				bool flag = (num2 & 1 << j + 1) != 0;
				if (flag)
				{
					this._dyeings[j].SetDyeing(data.uniqueData, j);
				}
				this._dyeings[j].SetActive(flag);
			}
			// Buttons follow the same bits, but only for the player's own item (EquipType.My); for
			// any other item they stay hidden.
			if (data.equipType == UIEquipListItemData.EquipType.My)
			{
				for (int k = 0; k < this._dyeingButtons.Length; k++)
				{
					bool active = (num2 & 1 << k + 1) != 0;
					this._dyeingButtons[k].SetActive(active);
				}
			}
			else
			{
				for (int l = 0; l < this._dyeingButtons.Length; l++)
				{
					this._dyeingButtons[l].SetActive(false);
				}
			}
		}

		/// <summary>
		/// Places the base image at half its height and the status panel 170 px below half its own
		/// height. With the constructor sizes, and if GetSize reports what SetSize set, that gives
		/// y 315 for the base and -195 - 170 = -365 for the status panel.
		/// </summary>
		private void LocateObjects()
		{
			this._baseImage.SetPosition(0f, this._baseImage.GetSize().y * 0.5f);
			this._itemStatus.SetPosition(0f, -this._itemStatus.GetSize().y * 0.5f - 170f);
		}
	}
}
