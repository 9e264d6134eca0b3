using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The item synthesis menu: the compose slots (empty, making with the time left, done) and the recipes the server answers,
	/// with the selected recipe's materials and time. Making starts the recipe in a compose slot (the server takes the
	/// materials), gems shorten its time or cancel gives the materials back, a finished slot's item is then taken into the bag;
	/// each after a confirm. Filter and sort pick and order the recipes listed.
	/// IsTransitionCourse tells the field to open the course shop after closing.
	/// </summary>
	public class ItemSynthesisMenuMain : ISidePanelMenu, IScene
	{
		private enum StateId { Null, Init, Load, Update, Release }

		private enum MenuType { Recipe }

		private StateId _state = StateId.Null;
		private FieldContext _fieldContext;
		private FieldMessageResource _message;
		private MasterDatas _masterDatas;
		private SaveData _saveData;
		private UserData _userData;
		private LegacyUICreator _uiCreator;
		private LegacyUIRecipeList _recipeList;
		private LegacyUIRecipeInformation _recipeInfo;
		private LegacyUIItemSynthesisSlotList _slotList;
		private UIFieldTrade _trade;
		private LegacyUIRecipeInformation.InfoType _tradeType;
		private bool _cancel;
		private LegacyUISortFilterRecipe _filterPopup;
		private LegacyUISortFilterRecipe _sortPopup;
		private int[] _recipeIds;
		private ComposeSlotPacket[] _slots = new ComposeSlotPacket[0];
		private int _selectedRecipeId;
		private int _slotIndex = -1;
		private bool _transitionCourse;
		private ItemSynthesisTutorialMain _tutorial;

		public ItemSynthesisMenuMain()
		{
			DebugGCWatcher.Register(this);
		}

		public void Start(FieldContext fieldContext, Authenticate authenticate, ItemSynthesisTutorialMain tutorial, MasterDatas masterDatas, SaveData saveData, UserData userData, GameConfigData gameConfigData, LegacyUICreator uiCreator)
		{
			_fieldContext = fieldContext;
			_message = fieldContext.messageResource;
			_masterDatas = masterDatas;
			_saveData = saveData;
			_userData = userData;
			_uiCreator = uiCreator;
			_tutorial = tutorial;
			_state = StateId.Init;
		}

		public bool IsTransitionCourse()
		{
			return _transitionCourse;
		}

		public void Update()
		{
			switch (_state) {
			case StateId.Init:
				SidePanelData panelData = new SidePanelData(this);
				panelData.PushButtonData((int)MenuType.Recipe, SideMenuIcon.Item, _message.itemSynthesisMenuMessage.GetMessage(1));
				_fieldContext.uiField.uiImproveSidePanel.PushPanel(panelData);
				_fieldContext.sendBuffer.SendRecipeList();
				_fieldContext.connectingIcon.Show();
				_state = StateId.Load;
				break;
			case StateId.Update:
				if (UpdatePopup(_filterPopup) || UpdatePopup(_sortPopup)) {
					break;
				}
				_recipeList.Update();
				_recipeInfo.Update();
				UpdateSlots();
				break;
			case StateId.Release:
				if (_recipeList == null || (!_recipeList.IsAnimation() && !_recipeInfo.IsAnimation())) {
					Destroy();
					_state = StateId.Null;
				}
				break;
			}
		}

		public void Destroy()
		{
			if (_recipeList != null) {
				_recipeList.Destroy();
				_recipeList = null;
			}
			if (_recipeInfo != null) {
				_recipeInfo.Destroy();
				_recipeInfo = null;
				_slotList.Destroy();
			}
			if (_trade != null) {
				_trade.setDestroyImmediately();
				_trade = null;
			}
			if (_filterPopup != null) {
				_filterPopup.Destroy();
				_filterPopup = null;
			}
			if (_sortPopup != null) {
				_sortPopup.Destroy();
				_sortPopup = null;
			}
		}

		public bool IsFinished()
		{
			return _state == StateId.Null;
		}

		public void OnPointerUpMenuButton(ImproveUISidePanel panel, int tag)
		{
		}

		public void OnPointerUpMenuBackButton(bool close)
		{
			BackRootMenu();
		}

		/// <summary>
		/// The recipes the character knows: the list opens with the first one selected.
		/// </summary>
		public void OnRecvRecipeListEvent(RecipeListEvent packet)
		{
			_recipeIds = packet.recipeIDs ?? new int[0];
			if (_state != StateId.Load) {
				return;
			}
			_fieldContext.connectingIcon.Hide();
			UICanvas canvas = UICanvasManager.getInstance().getCanvas(UICanvasManager.UICanvasType.Field);
			_recipeList = new LegacyUIRecipeList(canvas, _message, _masterDatas, _saveData, _uiCreator);
			_recipeList.pointerUpSelectedCallBack = OnSelectRecipe;
			_recipeList.pointerUpFilterButtonCallBack = OnFilter;
			_recipeList.pointerUpSortButtonCallBack = OnSort;
			_recipeList.SetPosition(160f + LegacyUIRecipeList.Width * 0.5f, -80f - LegacyUIRecipeList.Height * 0.5f);
			_recipeInfo = new LegacyUIRecipeInformation(canvas, _message, _uiCreator);
			_recipeInfo.pointerUpDecisionButtonCallBack = type => OnDecision(type, false);
			_recipeInfo.pointerUpCancelButtonCallBack = type => OnDecision(type, true);
			_recipeInfo.pointerUpCourseButtonCallBack = OnCourse;
			_recipeInfo.tutorialFlag = _tutorial != null;
			_slotList = new LegacyUIItemSynthesisSlotList(canvas, _uiCreator, 220f, -322f);
			_recipeInfo.SetPosition(-LegacyUIRecipeInformation.Width * 0.5f - 16f, 0f);
			_recipeList.StartOpenAnimation();
			_recipeInfo.StartOpenAnimation();
			_state = StateId.Update;
			Refresh();
			if (_tutorial != null) {
				_tutorial.StartSelectEmpytSlot(Slots(), _slotList, _recipeList, _recipeInfo, _fieldContext.uiField.uiImproveSidePanel);
			}
		}

		/// <summary>
		/// The compose slots as the server keeps them (an empty slot has recipe id 0).
		/// </summary>
		public void OnRecvComposeListEvent(ComposeListEvent packet)
		{
			_slots = packet.slots ?? new ComposeSlotPacket[0];
			if (_state == StateId.Update) {
				Refresh();
			}
		}

		/// <summary>
		/// A compose started, taken or shortened: the bag has changed, so the list and the recipe are shown anew.
		/// </summary>
		public void OnRecvInventoryUpdateEvent(InventoryUpdateEvent packet)
		{
			if (_state != StateId.Update || (packet.tradeType != TradeType.ComposeStart && packet.tradeType != TradeType.ComposeGet && packet.tradeType != TradeType.ComposeShortening)) {
				return;
			}
			Answered();
			ImproveUISidePanelController sidePanel = _fieldContext.uiField.uiImproveSidePanel;
			if (_tutorial != null && packet.tradeType == TradeType.ComposeStart) {
				_tutorial.StartComposeWait(_slotList, _recipeInfo, sidePanel);
			} else if (_tutorial != null && packet.tradeType == TradeType.ComposeShortening) {
				_tutorial.StartSelectComposedItemSlot(Slots(), _slotList, _recipeInfo, sidePanel);
			} else if (_tutorial != null && packet.tradeType == TradeType.ComposeGet) {
				_tutorial.StartSelectBack(_slotList, _recipeList, _recipeInfo, sidePanel);
			}
		}

		/// <summary>
		/// A compose cancelled: the bag and the slots the server sent before this answer have the materials back.
		/// </summary>
		public void OnRecvComposeCancelEvent(ComposeCancelEvent packet)
		{
			if (_state == StateId.Update) {
				Answered();
			}
		}

		private void Answered()
		{
			_fieldContext.connectingIcon.Hide();
			SetEnableControl(true);
			Refresh();
		}

		private void SetEnableControl(bool b)
		{
			_recipeList.SetEnableControl(b);
			_recipeInfo.SetEnableControl(b);
			_slotList.SetEnableControl(b);
		}

		private void Refresh()
		{
			ShowSlots();
			_recipeList.UpdateList(_recipeIds, _userData.inventory, CountStack);
			_recipeList.SelectRecipe(_selectedRecipeId);
		}

		private UIComposeEachSlot[] Slots()
		{
			return System.Array.ConvertAll(_slots, s => new UIComposeEachSlot(s));
		}

		// Each slot's row: empty, its recipe with the minutes left (counted down by the user data's slots), or done
		private void ShowSlots()
		{
			UIComposeEachSlot[] slots = Slots();
			ComposeSlot[] times = _userData.composeSlotList.composeSlotList;
			string[] texts = new string[slots.Length];
			for (int i = 0; i < slots.Length; i++) {
				if (i < times.Length) {
					slots[i].remainingTime = Mathf.CeilToInt(Mathf.Max(0f, times[i].remainingTime - 1 / 60.0f) / 60f);
				}
				RecipeData recipe = slots[i].IsBusy() ? _masterDatas.masterRecipeData.GetById(slots[i].recipeId) : null;
				texts[i] = recipe == null ? _message.itemSynthesisMenuMessage.GetMessage(4001)
					: slots[i].isCreatingFinished() ? TextUtil.Replace(_message.itemSynthesisMenuMessage.GetMessage(4003), recipe.name)
					: TextUtil.Replace(_message.itemSynthesisMenuMessage.GetMessage(4002), recipe.name, slots[i].remainingTime.ToString());
			}
			_slotList.SetSlots(slots, texts);
		}

		private void UpdateSlots()
		{
			if (_userData.composeSlotList.Update(Time.deltaTime) || Time.frameCount % 30 == 0) {
				ShowSlots();
			}
			if (_trade != null) {
				UpdateTrade();
				return;
			}
			int index = _slotList.GetPushedIndex();
			if (index >= 0) {
				OnSelectSlot(index);
			}
			if (_tutorial == null) {
				return;
			}
			if (_tutorial.GetSequence() == ItemSynthesisTutorialMain.SequenceComposeDecide) {
				_tutorial.StartComposeWait2();
			} else if (_tutorial.GetSequence() == ItemSynthesisTutorialMain.SequenceComposeDecide2) {
				_tutorial.StartSelectItemSlot(Slots(), _slotList, _recipeInfo, _fieldContext.uiField.uiImproveSidePanel);
			}
		}

		/// <summary>
		/// A slot chosen: an empty one takes the next recipe made; a busy one shows its recipe (time left or done).
		/// </summary>
		private void OnSelectSlot(int index)
		{
			SoundManager.PlaySE(SoundManager.SystemSE.MenuConfirm);
			_slotIndex = index;
			UIComposeEachSlot slot = _slotList.GetButton(index).itemData;
			if (slot.IsBusy()) {
				_selectedRecipeId = slot.recipeId;
				_recipeInfo.SetRecipeData(slot.recipeId, slot, _masterDatas, _userData.inventory, CountStack);
			}
			if (_tutorial == null) {
				return;
			}
			switch (_tutorial.GetSequence()) {
			case ItemSynthesisTutorialMain.SequenceSelectEmptySlot:
				_tutorial.StartSelectRecipe(_recipeList);
				break;
			case ItemSynthesisTutorialMain.SequenceSelectItemSlot:
				_tutorial.StartSelectShortningButton(_recipeList, _recipeInfo);
				break;
			case ItemSynthesisTutorialMain.SequenceSelectComposedItemSlot:
				_tutorial.StartSelectComposedButton(_recipeList, _recipeInfo);
				break;
			}
		}

		private static int CountStack(UniqueItemData item)
		{
			return item.stack;
		}

		/// <summary>
		/// The recipe's slot is the one making it, else the first empty one (none free: the recipe cannot be started).
		/// </summary>
		private void OnSelectRecipe(UIRecipeListData data)
		{
			_selectedRecipeId = data.recipeId;
			int index = System.Array.FindIndex(_slots, s => s.recipeId == data.recipeId);
			if (index < 0) {
				index = _slotIndex >= 0 && _slotIndex < _slots.Length && _slots[_slotIndex].recipeId == 0 ? _slotIndex : System.Array.FindIndex(_slots, s => s.recipeId == 0);
			}
			_slotIndex = index;
			UIComposeEachSlot slot = new UIComposeEachSlot(_slotIndex >= 0 ? _slots[_slotIndex] : new ComposeSlotPacket());
			if (_slotIndex >= 0 && slot.IsBusy()) {
				slot = _slotList.GetButton(_slotIndex).itemData;
			}
			_recipeInfo.SetRecipeData(data.recipeId, slot, _masterDatas, _userData.inventory, CountStack);
			if (_tutorial != null && _tutorial.GetSequence() == ItemSynthesisTutorialMain.SequenceSelectRecipe && data.recipeId == _tutorial.GetRecipeId()) {
				_tutorial.StartSelectComposeButton(_recipeList, _recipeInfo);
			}
		}

		/// <summary>
		/// Making, shortening, cancelling or taking is first confirmed: the materials given, the gems paid (the time left rounded
		/// up to the next ten, as the button's check), the materials received back, or the item received.
		/// </summary>
		private void OnDecision(LegacyUIRecipeInformation.InfoType type, bool cancel)
		{
			if (_slotIndex < 0 || type == LegacyUIRecipeInformation.InfoType.CantCreate) {
				return;
			}
			RecipeData recipe = _masterDatas.masterRecipeData.GetById(_selectedRecipeId);
			TradeData receive = new TradeData(), dispatch = new TradeData();
			int title = 4004;
			var items = new System.Collections.Generic.List<UniqueItemData>();
			for (int i = 0; i < recipe.materialItemIds.Length; i++) {
				if (recipe.materialItemIds[i] != 0) {
					items.Add(new UniqueItemData { itemId = recipe.materialItemIds[i], stack = recipe.materialItemNums[i] });
				}
			}
			if (cancel) {
				receive.items = items.ToArray();
				title = 4007;
			} else if (type == LegacyUIRecipeInformation.InfoType.CanCreate) {
				dispatch.items = items.ToArray();
			} else if (type == LegacyUIRecipeInformation.InfoType.Creating) {
				dispatch.gem = (_slotList.GetButton(_slotIndex).itemData.remainingTime / 10 + 1) * 10;
				title = 4005;
			} else {
				receive.items = new[] { new UniqueItemData { itemId = recipe.finishedItemId, stack = recipe.finishedItemNum } };
				title = 4006;
			}
			SoundManager.PlaySE(SoundManager.SystemSE.MenuConfirm);
			_tradeType = type;
			_cancel = cancel;
			_trade = new UIFieldTrade(UICanvasManager.getInstance().getCanvas((int)UICanvasManager.CANVAS.FIELD_TRADE), _message, _masterDatas);
			_trade.setEnableAlertBack(true);
			UIGlobal.uiManager.instantiateAndAdd(_trade);
			_trade.setTradeData(TradeType.None, receive, dispatch);
			_trade.setTitle(_message.itemSynthesisMenuMessage.GetMessage(title));
			SetEnableControl(false);
			if (_tutorial == null) {
				return;
			}
			if (type == LegacyUIRecipeInformation.InfoType.CanCreate) {
				_tutorial.StartRecipeConfirm(_trade);
			} else if (type == LegacyUIRecipeInformation.InfoType.Creating) {
				_tutorial.StartSelectShortningTrade(_trade);
			} else {
				_tutorial.StartSelectComposedTrade(_trade);
			}
		}

		// The confirm's answer: yes sends the request, no gives the screen back
		private void UpdateTrade()
		{
			UIFieldTrade.BUTTON_RESULT result = _trade.getResult();
			if (result == UIFieldTrade.BUTTON_RESULT.NONE) {
				return;
			}
			_trade.setDestroyImmediately();
			_trade = null;
			if (result == UIFieldTrade.BUTTON_RESULT.NO) {
				SetEnableControl(true);
				return;
			}
			if (_cancel) {
				_fieldContext.sendBuffer.SendComposeCancel(_slotIndex);
			} else switch (_tradeType) {
			case LegacyUIRecipeInformation.InfoType.CanCreate:
				_fieldContext.sendBuffer.SendComposeStartInventory(_selectedRecipeId, _slotIndex);
				break;
			case LegacyUIRecipeInformation.InfoType.Created:
				_fieldContext.sendBuffer.SendComposeGetInventory(_slotIndex);
				break;
			default:
				_fieldContext.sendBuffer.SendComposeShorteningInventory(_slotIndex);
				break;
			}
			if (_tutorial != null) {
				_tutorial.StartComposeConnection();
			}
			_fieldContext.connectingIcon.Show();
		}

		// 筛选: the recipes kept by their finished item's kind or their materials held
		private void OnFilter()
		{
			if (_filterPopup == null) {
				_filterPopup = new LegacyUISortFilterRecipe(SortFilterTypeCategory.Filter, UICanvasManager.getInstance().getCanvas(UICanvasManager.UICanvasType.Field_WindowModal), _message, _uiCreator);
				_filterPopup.CreateRecipeFilterText();
				_filterPopup.SetFilterData(_recipeList.GetFilterList());
			}
			SetEnableControl(false);
			_filterPopup.Open();
		}

		// 排序: the recipes by id or by the order obtained
		private void OnSort()
		{
			if (_sortPopup == null) {
				_sortPopup = new LegacyUISortFilterRecipe(SortFilterTypeCategory.Sort, UICanvasManager.getInstance().getCanvas(UICanvasManager.UICanvasType.Field_WindowModal), _message, _uiCreator);
				_sortPopup.CreateRecipeSortText();
				_sortPopup.SetSelectedIndexByTag((int)_recipeList.GetSortType());
			}
			SetEnableControl(false);
			_sortPopup.Open();
		}

		/// <summary>
		/// An open filter or sort popup takes the input: its decision lists the recipes anew with the choice, its close keeps
		/// the former one.
		/// </summary>
		private bool UpdatePopup(LegacyUISortFilterRecipe popup)
		{
			if (popup == null || !popup.IsActive()) {
				return false;
			}
			LegacyUIPopupWindow.PushedButtonType pushed = popup.GetPushedButtonType();
			if (pushed != LegacyUIPopupWindow.PushedButtonType.None) {
				if (pushed != LegacyUIPopupWindow.PushedButtonType.Decision) {
					popup.RestoreSelectedIndex();
				} else if (popup == _filterPopup) {
					_recipeList.SetFilterList(popup.GetFilterData());
				} else {
					_recipeList.SetSortType((RecipeSortType)popup.GetSelectedType());
				}
				popup.Close();
				SetEnableControl(true);
				Refresh();
			}
			popup.Update();
			return true;
		}

		private void OnCourse(LegacyUIRecipeInformation.InfoType type)
		{
			_transitionCourse = true;
			BackRootMenu();
		}

		private void BackRootMenu()
		{
			if (_state != StateId.Update && _state != StateId.Load) {
				return;
			}
			_fieldContext.connectingIcon.Hide();
			_fieldContext.uiField.uiImproveSidePanel.PopPanel();
			if (_recipeList != null) {
				_recipeList.StartCloseAnimation();
				_recipeInfo.StartCloseAnimation();
			}
			_state = StateId.Release;
		}
	}
}
