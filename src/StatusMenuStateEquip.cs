/*
 * Runs the equipment and avatar pages of the status menu as a small state machine driven by
 * Update. Slot taps from the parts menus pick a slot and open the item list. A selected item is
 * previewed on the model through StatusMenuMain, and the equip button commits the change and sends
 * it to the server. StatusMenuMain keeps a restore buffer of the worn data and a context of shared
 * selection state; nearly every step first restores the buffer so previews never stack. Avatar
 * slots wait for the server's dresser list before the list is filled, and templates take over the
 * update loop while open.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// Status menu state for the equipment and avatar pages. A released slot of the parts menu
	/// (or the sub equip menu) opens the item list for it; a selected item is previewed on the
	/// model, and the equip button confirms it and sends the change to the server. The page's template button (装备模板) opens the
	/// equip templates (StatusMenuEquipTemplate) in the item list's place.
	/// </summary>
	public class StatusMenuStateEquip : IStatusMenuState
	{
		public enum StateType
		{
			NormalEquip,
			AvatarEquip,
		}

		/// <summary>
		/// WaitDresser is deliberately absent from Update's switch, so all input is ignored until
		/// OnRecvDresserItemListEvent arrives.
		/// </summary>
		enum StateId
		{
			Null,
			Update,
			WaitDresser,
		}

		UICanvas _uiCanvas = null;
		LegacyUICreator _uiCreator = null;
		StatusMenuMain _menuMain = null;
		StatusMenuContext _menuContext = null;
		StatusMenuUI _menuUi = null;
		StatusMenuEquipTemplate _equipTemplate = null;
		UIEquipItemDetailsMenu _detailsMenu = null;
		UIResourceManager _uiResourceManager = new UIResourceManager(30);

		/// <summary>
		/// Chosen by SetStateType before Start; it selects Avatar or Equip as the edited data set
		/// for the parts menu.
		/// </summary>
		StateType _stateType = StateType.NormalEquip;
		StateId _stateId = StateId.Null;
		/// <summary>
		/// Set by OnPointerUpEquipButton and read in EquipCallBack once the model load finishes:
		/// true equips the item, false takes it off.
		/// </summary>
		bool _equipAttach;

		public StatusMenuStateEquip(
			UICanvas uiCanvas,
			LegacyUICreator uiCreator,
			UIControllableObserver uiObserver,
			StatusMenuMain menuMain,
			StatusMenuContext menuContext,
			StatusMenuUI menuUi)
		{
			_uiCanvas = uiCanvas;
			_uiCreator = uiCreator;

			_menuMain = menuMain;
			_menuContext = menuContext;
			_menuUi = menuUi;

			// Created once and shared across page visits; it is closed on End and on character
			// change rather than recreated.
			_equipTemplate = new StatusMenuEquipTemplate(uiCanvas, uiCreator, uiObserver, menuMain, menuContext, menuUi);
		}

		public void SetStateType(StateType stateType)
		{
			_stateType = stateType;
		}

		public void Start()
		{
			// The state is set first, so a packet handler that checks for Null already treats the
			// page as live during the setup below.
			_stateId = StateId.Update;

			// The update is forced so the restore buffer and partsIndexes are rebuilt even when
			// the context already holds this type from an earlier page.
			SetEquipType(GetPartsEquipType(), true);

			_menuMain.OpenEquipPartsMenu();
			_menuMain.OpenEquipStatusMenu(true);
			_menuUi.uiEquipPartsMenu.pointerUpButtonCallBack = OnPointerUpEquipParts;
			OpenSubEquipMenu();

			// The template button is made once and reused; End only hides it.
			if (_menuUi.equipTemplateButton == null)
			{
				_menuUi.equipTemplateButton = _uiCreator.CreateChoiceButton(_uiCanvas.canvasTransform, UIResource.getResource(UIPreset.GetCommonTexture()), 160, 56, _menuContext.message.statusMenuMessage.GetMessage(14001));
				_menuUi.equipTemplateButton.SetPosition(-300, -300);
			}
			_menuUi.equipTemplateButton.SetActive(true);

			if (_stateType == StateType.AvatarEquip && _menuContext.tutorialContext != null)
			{
				_menuContext.tutorialContext.TransitionSelectAccessory();
			}
		}

		public void End()
		{
			_stateId = StateId.Null;

			_equipTemplate.Close();
			CloseItemList();
			CloseSubEquipMenu();
			_menuUi.equipTemplateButton.SetActive(false);
			_menuMain.CloseEquipPartsMenu();
			_menuMain.CloseEquipStatusMenu();

			// The other pages edit the normal equipment, so the restore buffer follows it again.
			SetEquipType(ItemEquipType.Equip, true);
		}

		/// <summary>
		/// StatusMenuMain has already restored the edits and backed up the new character's data.
		/// </summary>
		public void ChangeCharacter()
		{
			_equipTemplate.Close();
			CloseItemList();
			// The update is forced because the new character may have a different slot count, so
			// partsIndexes must be rebuilt even though the type is unchanged.
			SetEquipType(GetPartsEquipType(), true);

			_menuMain.UpdateEquipPartsMenu();
			OpenSubEquipMenu();
			_menuMain.UpdateStatus();
			_menuMain.TransitionUpdate();
		}

		public void Update()
		{
			switch (_stateId)
			{
			case StateId.Update:
				StateUpdate();
				break;
			}
		}

		void StateUpdate()
		{
			// While templates are open, they own the frame and nothing else on the page is
			// updated.
			if (!_equipTemplate.IsFinished())
			{
				_equipTemplate.Update();
				return;
			}
			// The list is created before the templates open, because the templates take its place
			// and need it to exist.
			if (_menuUi.equipTemplateButton.GetPushedFlag())
			{
				CreateItemList();
				_equipTemplate.TransitionEquipTemplate();
				return;
			}

			if (_menuUi.uiSubEquipMenu != null && _menuUi.uiSubEquipMenu.IsActive())
			{
				_menuUi.uiSubEquipMenu.Update();
			}
			// The details menu takes input ahead of the item list; the list is updated only when
			// no details are showing.
			if (_detailsMenu != null && _detailsMenu.IsActive())
			{
				_detailsMenu.Update();
			}
			else if (_menuUi.uiEquipItemListWindow != null && _menuUi.uiEquipItemListWindow.IsActive())
			{
				_menuUi.uiEquipItemListWindow.Update();
			}
		}

		// アイテム使用でインベントリが変わったら一覧とステータスを作り直す
		public void OnRecvInventoryUpdateEventForItemUse(InventoryUpdateEvent packet)
		{
			// A packet received while the page is inactive (Null) or one carrying an error is
			// ignored.
			if (_stateId == StateId.Null || packet.responseCode != InventoryUpdateEvent.RESPONSE_CODE.NO_ERROR)
			{
				return;
			}

			if (_menuUi.uiEquipItemListWindow != null && _menuUi.uiEquipItemListWindow.IsActive())
			{
				_menuUi.uiEquipItemListWindow.UpdateList(true);
			}
			_menuMain.UpdateStatus();
		}

		public void OnRecvEquipTemplate(EquipTemplateEvent packet)
		{
			_equipTemplate.OnRecvEquipTemplate(packet);
		}

		/// <summary>
		/// The dresser items of the edited avatar slot arrive after OpenItemList asked for them;
		/// they are listed with the bag and laid on the character so the preview can find them.
		/// </summary>
		public void OnRecvDresserItemListEvent(ItemDresserListEvent packet)
		{
			// This guard drops a late reply after the page has ended or another slot was picked
			// without waiting.
			if (_stateId != StateId.WaitDresser)
			{
				return;
			}

			ItemBag bag = _menuContext.userData.inventory.bag;
			// The bag items come first and the dresser items follow. For example, 3 bag items and
			// 2 dresser items give 5 entries, with the dresser items at indices 3 and 4.
			UniqueItemData[] items = new UniqueItemData[bag.itemNum + packet.items.Length];
			for (int i = 0; i < bag.itemNum; i++)
			{
				items[i] = bag.items[i];
			}

			// This clearing keeps the dresser items of a previously edited slot from staying on
			// the character.
			_menuContext.currentCharacterData.inventory.ClearTemporaryDresser();
			for (int i = 0; i < packet.items.Length; i++)
			{
				UniqueItemData item = new UniqueItemData();
				item.FromPacket(packet.items[i]);
				_menuContext.currentCharacterData.inventory.AddTemporaryDresser((EquipsIndex)_menuContext.selectPartsIndex, item);
				items[bag.itemNum + i] = item;
			}

			// The list is reopened with the same tutorial pickup id that OpenItemList uses.
			_menuUi.uiEquipItemListWindow.Open(_menuContext.tutorialContext != null ? _menuContext.tutorialContext.GetArg1() : 0);
			_menuUi.uiEquipItemListWindow.UpdateItemListByExternal(items, false);
			_stateId = StateId.Update;
			_menuContext.fieldContext.connectingIcon.Hide();
		}

		ItemEquipType GetPartsEquipType()
		{
			return _stateType == StateType.AvatarEquip ? ItemEquipType.Avatar : ItemEquipType.Equip;
		}

		/// <summary>
		/// Switches the edited data set. Pending edits of the old set are restored first, and the
		/// restore buffer and partsIndexes are rebuilt for the new set.
		/// </summary>
		void SetEquipType(ItemEquipType equipType, bool force)
		{
			// A non-forced call with the current type does nothing, so picking another slot in the
			// same set keeps the restore buffer.
			if (!force && _menuContext.itemListEquipType == equipType)
			{
				return;
			}

			_menuMain.RestoreEquipData();
			_menuContext.itemListEquipType = equipType;

			// One parts index is made per slot of the new set. For example, 8 unique ids give
			// partsIndexes {0,1,...,7}.
			EquipData equipData = _menuMain.GetEquipData(_menuContext.currentCharacterStatus);
			_menuContext.partsIndexes = new int[equipData.itemUniqueIds.Length];
			for (int i = 0; i < _menuContext.partsIndexes.Length; i++)
			{
				_menuContext.partsIndexes[i] = i;
			}
			_menuMain.SetInfomationForPreviousEquipData();
			_menuMain.UpdatePrevEquipItemData(equipData);
		}

		// サブ装備は自キャラの通常装備画面でだけ出す
		void OpenSubEquipMenu()
		{
			// The sub-equip menu is closed instead whenever the page is the avatar page or the
			// character has no sub slots.
			if (_stateType != StateType.NormalEquip
			 || _menuContext.currentCharacterStatus.subEquipData.itemUniqueIds.Length <= 0)
			{
				CloseSubEquipMenu();
				return;
			}

			// The menu is built and wired once, then only refilled; LocateObjects places the newly
			// added window.
			if (_menuUi.uiSubEquipMenu == null)
			{
				_menuUi.uiSubEquipMenu = new UISubEquipMenu(_uiCanvas.canvasTransform, _menuContext, _uiCreator);
				_menuUi.uiSubEquipMenu.pointerUpButtonCallBack = OnPointerUpSubEquipParts;
				_menuUi.LocateObjects();
			}
			_menuUi.uiSubEquipMenu.SetData(_menuContext.currentCharacterStatus, _menuContext.currentCharacter);

			// The open animation runs only when the menu is hidden, so a refresh after equipping
			// does not replay it.
			if (!_menuUi.uiSubEquipMenu.IsActive())
			{
				_menuUi.uiSubEquipMenu.StartOpenAnimation();
			}
		}

		void CloseSubEquipMenu()
		{
			if (_menuUi.uiSubEquipMenu != null && _menuUi.uiSubEquipMenu.IsActive())
			{
				_menuUi.uiSubEquipMenu.StartCloseAnimation();
			}
		}

		void OpenItemList()
		{
			CreateItemList();

			if (_detailsMenu.IsActive())
			{
				_detailsMenu.CloseImmediate();
			}

			int pickupId = _menuContext.tutorialContext != null ? _menuContext.tutorialContext.GetArg1() : 0;
			_menuUi.uiEquipItemListWindow.Open(pickupId);
			_menuUi.uiEquipItemListWindow.ClearSelectedItem();

			// For avatar slots the list starts empty. Update then idles in WaitDresser, and the
			// list is filled when the dresser reply arrives.
			if (_menuContext.itemListEquipType == ItemEquipType.Avatar)
			{
				// 服飾品はドレッサーの中身が届いてから並べる
				_menuContext.fieldContext.sendBuffer.SendDresserDividedTransReq(_menuContext.currentCharacterId, _menuContext.selectPartsIndex);
				_menuContext.fieldContext.connectingIcon.Show();
				_menuUi.uiEquipItemListWindow.OpenEmptyList();
				_stateId = StateId.WaitDresser;
			}
			else
			{
				_menuUi.uiEquipItemListWindow.UpdateItemListByBag(false);
			}

			if (!_menuUi.uiEquipItemListWindow.IsActive())
			{
				_menuUi.uiEquipItemListWindow.StartOpenAnimation();
			}
		}

		// the item list window and its details, made once (the templates take its place, so they need it too)
		void CreateItemList()
		{
			if (_menuUi.uiEquipItemListWindow == null)
			{
				_menuUi.uiEquipItemListWindow = new UIEquipItemListMenu(_uiCanvas.canvasTransform, _menuContext, _uiResourceManager, _uiCreator);
				_detailsMenu = new UIEquipItemDetailsMenu(_uiCanvas.canvasTransform, _menuContext, _uiResourceManager, _uiCreator);
				_menuUi.uiEquipItemListWindow.SetDetailsMenu(_detailsMenu);
				_detailsMenu.SetItemListMenu(_menuUi.uiEquipItemListWindow);

				_menuUi.uiEquipItemListWindow.selectedCallBack = OnSelectedItem;
				_menuUi.uiEquipItemListWindow.pointerUpEquipButtonCallBack = OnPointerUpEquipButton;
				_detailsMenu.pointerUpEquipButtonCallBack = OnPointerUpEquipButton;
				_detailsMenu.pointerUpOptionButtonCallBack = _menuMain.OnPointerUpItemDetailOptionButton;
				_menuUi.LocateObjects();
			}
		}

		void CloseItemList()
		{
			if (_detailsMenu != null && _detailsMenu.IsActive())
			{
				_detailsMenu.CloseImmediate();
			}
			if (_menuUi.uiEquipItemListWindow != null && _menuUi.uiEquipItemListWindow.IsActive())
			{
				_menuUi.uiEquipItemListWindow.StartCloseAnimation();
			}
			// Closing the list also clears the slot highlight in both parts menus.
			if (_menuUi.uiEquipPartsMenu != null)
			{
				_menuUi.uiEquipPartsMenu.DeselectionParts();
			}
			if (_menuUi.uiSubEquipMenu != null)
			{
				_menuUi.uiSubEquipMenu.DeselectionParts();
			}
		}

		void OnPointerUpEquipParts(int equipIndex, UIEquipPartsMenuItemData itemData)
		{
			// Only one slot stays highlighted across the main and sub menus.
			if (_menuUi.uiSubEquipMenu != null)
			{
				_menuUi.uiSubEquipMenu.DeselectionParts();
			}
			SelectParts(GetPartsEquipType(), itemData);

			if (_menuContext.tutorialContext != null)
			{
				_menuContext.tutorialContext.TransitionSelectItem();
			}
		}

		void OnPointerUpSubEquipParts(int equipIndex, UIEquipPartsMenuItemData itemData)
		{
			_menuUi.uiEquipPartsMenu.DeselectionParts();
			SelectParts(ItemEquipType.SubEquip, itemData);
		}

		void SelectParts(ItemEquipType equipType, UIEquipPartsMenuItemData itemData)
		{
			// A preview of the slot chosen before is dropped, and the model shows the worn data.
			bool restored = _menuUi.uiEquipItemListWindow != null && _menuUi.uiEquipItemListWindow.IsActive();
			// SetEquipType restores again only when the set changes; this call covers the case
			// where the set stays the same.
			_menuMain.RestoreEquipData();
			SetEquipType(equipType, false);

			_menuContext.selectPartsIndex = itemData.equipIndex;
			_menuUi.uiEquipStatusMenu.SetEquipItemName(itemData.masterItemData != null ? itemData.masterItemData.name : string.Empty);
			OpenItemList();

			// The worn model is reloaded only when a previous preview may be on it.
			if (restored)
			{
				_menuMain.CommandLoadModel(_menuContext.currentCharacter, PreviewCallBack);
			}
		}

		// 一覧で選んだアイテムを仮に装備して見せる
		void OnSelectedItem(UIEquipListItemData itemData, bool selected)
		{
			// Deselection events and null entries leave the current preview in place.
			if (itemData == null || !selected)
			{
				return;
			}

			// The worn data is restored first so the new preview replaces the last one instead of
			// adding to it.
			_menuMain.RestoreEquipData();
			_menuUi.uiEquipStatusMenu.SetEquipItemName(itemData.masterData.name);
			_menuMain.CommandLoadPreview(itemData, PreviewCallBack);
		}

		void PreviewCallBack()
		{
			// Runs after the model load finishes, so the status reflects the previewed item.
			_menuMain.CalculateCharacterStatus();
			_menuMain.TransitionUpdate();
		}

		/// <summary>
		/// Equips the item in the selected slot, or takes it off when the current character already
		/// wears it there. Another character wearing it loses it first.
		/// </summary>
		void OnPointerUpEquipButton(UIEquipListItemData itemData)
		{
			if (itemData == null)
			{
				return;
			}
			SoundManager.PlaySE((int)SEIndex.Ok);

			// An item the current character already wears ("My") is removed; any other item is
			// attached.
			_equipAttach = itemData.equipType != UIEquipListItemData.EquipType.My;
			_menuMain.RestoreEquipData();

			if (_equipAttach && itemData.equipType == UIEquipListItemData.EquipType.Other)
			{
				ItemEquipType otherType;
				int otherIndex;
				// Both the wearer's slot type and its slot index come back through the out values.
				// A wearer id of 0 means nobody wears the item.
				int otherId = _menuContext.saveData.GetEquipCharacterId(itemData.uniqueData.uniqueId, out otherType, out otherIndex);
				if (otherId != 0 && otherId != _menuContext.currentCharacterId)
				{
					CharacterStatus otherStatus = _menuContext.saveData.GetCharacterStatus(otherId);
					// The wearer's data set is picked by slot type, and that slot is then emptied
					// by setting its id to 0.
					EquipData otherData = otherType == ItemEquipType.Avatar ? otherStatus.avatarData : otherType == ItemEquipType.SubEquip ? otherStatus.subEquipData : otherStatus.equipData;
					otherData.ChangeEquip(otherIndex, 0);
				}
			}

			// A null preview loads the model without the item, which is how unequipping takes
			// effect.
			_menuMain.CommandLoadPreview(_equipAttach ? itemData : null, EquipCallBack);
		}

		void EquipCallBack()
		{
			int characterId = _menuContext.currentCharacterId;

			// The committed equipment becomes the new restore point, so later restores keep it
			// instead of undoing it.
			_menuMain.UpdatePrevEquipItemData(_menuMain.GetEquipData(_menuContext.currentCharacterStatus));
			_menuMain.SendEquipItemUpdate(characterId);
			// Only normal equipment carries a weapon the avatar shows, so avatar and sub-equip
			// changes skip this update.
			if (_menuContext.itemListEquipType == ItemEquipType.Equip)
			{
				_menuMain.UpdateAvatarWeapon(characterId, _menuContext.selectPartsIndex, _equipAttach);
			}

			_menuMain.UpdateStatus();
			_menuMain.UpdateEquipPartsMenu();
			// the equipment may open or close sub-equip slots (an owned skill's passive on the weapon worn)
			OpenSubEquipMenu();
			_menuUi.uiEquipStatusMenu.SetEquipItemName(string.Empty);
			CloseItemList();

			if (_stateType == StateType.AvatarEquip && _menuContext.tutorialContext != null)
			{
				_menuContext.tutorialContext.TransitionSuccess();
			}

			_menuMain.TransitionUpdate();
		}
	}
}
