using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The item synthesis menu: the recipes the server answers, with the selected recipe's materials and time. Making starts
	/// the recipe in a compose slot (the server takes the materials); a finished slot's item is then taken into the bag.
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
				_recipeList.Update();
				_recipeInfo.Update();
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
			_recipeList.SetPosition(160f + LegacyUIRecipeList.Width * 0.5f, -80f - LegacyUIRecipeList.Height * 0.5f);
			_recipeInfo = new LegacyUIRecipeInformation(canvas, _message, _uiCreator);
			_recipeInfo.pointerUpDecisionButtonCallBack = OnDecision;
			_recipeInfo.pointerUpCourseButtonCallBack = OnCourse;
			_recipeInfo.SetPosition(-LegacyUIRecipeInformation.Width * 0.5f - 16f, 0f);
			_recipeList.StartOpenAnimation();
			_recipeInfo.StartOpenAnimation();
			_state = StateId.Update;
			Refresh();
			// the tutorial: this menu picks the slot itself, so it starts at the recipe choice
			if (_tutorial != null) {
				_tutorial.StartSelectRecipe(_recipeList);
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
			_fieldContext.connectingIcon.Hide();
			_recipeList.SetEnableControl(true);
			_recipeInfo.SetEnableControl(true);
			Refresh();
			if (_tutorial != null && packet.tradeType == TradeType.ComposeStart) {
				_tutorial.StartSelectComposedButton(_recipeList, _recipeInfo);
			} else if (_tutorial != null && packet.tradeType == TradeType.ComposeGet) {
				_tutorial.StartSelectBack(new LegacyUIItemSynthesisSlotList(), _recipeList, _recipeInfo, _fieldContext.uiField.uiImproveSidePanel);
			}
		}

		private void Refresh()
		{
			_recipeList.UpdateList(_recipeIds, _userData.inventory, CountStack);
			_recipeList.SelectRecipe(_selectedRecipeId);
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
			_slotIndex = System.Array.FindIndex(_slots, s => s.recipeId == data.recipeId);
			if (_slotIndex < 0) {
				_slotIndex = System.Array.FindIndex(_slots, s => s.recipeId == 0);
			}
			ComposeSlotPacket slot = _slotIndex >= 0 ? _slots[_slotIndex] : new ComposeSlotPacket();
			_recipeInfo.SetRecipeData(data.recipeId, new UIComposeEachSlot(slot), _masterDatas, _userData.inventory, CountStack);
			if (_tutorial != null && _tutorial.GetSequence() == ItemSynthesisTutorialMain.SequenceSelectRecipe && data.recipeId == _tutorial.GetRecipeId()) {
				_tutorial.StartSelectComposeButton(_recipeList, _recipeInfo);
			}
		}

		private void OnDecision(LegacyUIRecipeInformation.InfoType type)
		{
			if (_slotIndex < 0) {
				return;
			}
			switch (type) {
			case LegacyUIRecipeInformation.InfoType.CanCreate:
				_fieldContext.sendBuffer.SendComposeStartInventory(_selectedRecipeId, _slotIndex);
				break;
			case LegacyUIRecipeInformation.InfoType.Created:
				_fieldContext.sendBuffer.SendComposeGetInventory(_slotIndex);
				break;
			case LegacyUIRecipeInformation.InfoType.Creating:
				_fieldContext.sendBuffer.SendComposeShorteningInventory(_slotIndex);
				break;
			default:
				return;
			}
			SoundManager.PlaySE(SoundManager.SystemSE.MenuConfirm);
			if (_tutorial != null) {
				_tutorial.StartComposeConnection();
			}
			_fieldContext.connectingIcon.Show();
			_recipeList.SetEnableControl(false);
			_recipeInfo.SetEnableControl(false);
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
