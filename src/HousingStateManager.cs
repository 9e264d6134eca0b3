// The housing edit mode's state machine: one state object per EditStateId, the undo history they share,
// and whether the room is being edited or walked through.
using System.Collections.Generic;

namespace Briletro
{
	public class HousingStateManager
	{
		public enum EditStateId
		{
			Invalid,
			Idle,
			SelectUseBlock,
			SelectNewBlock,
			SelectLocatedBlock,
			MoveLocatedBlock,
			BlockSettingMenu,
			BlockAdjustMenu,
			BlockDeleteMenu,
			BlueprintMenu,
			ExteriorSettingMenu,
			RoomSizeSettingMenu,
			RoomNameChangeMenu,
			ChangeModeToWalkthroughMode,
			ChangeModeToEditMode,
			WalkThrough,
			Help,
			Save,
			FixEdit,
			Finish,
		}

		private Dictionary<EditStateId, EditState> _states = new Dictionary<EditStateId, EditState>();
		private EditState _state;
		private EditStateId _currentState = EditStateId.Invalid;

		/// <summary>The undo and redo history of this edit session.</summary>
		public HousingEditCommandList commandList = new HousingEditCommandList();

		/// <summary>False while walking through the room; Idle and WalkThrough set it.</summary>
		public bool isEditMode = true;

		private bool _uiEnabled = true;
		private HousingGeneralParameter _param;

		public HousingStateManager(HousingGeneralParameter param)
		{
			_param = param;
			_states.Add(EditStateId.Idle, new StateIdle(this, param));
			_states.Add(EditStateId.SelectUseBlock, new StateSelectUseBlock(this, param));
			_states.Add(EditStateId.SelectNewBlock, new StateSelectNewBlock(this, param));
			_states.Add(EditStateId.SelectLocatedBlock, new StateSelectLocatedBlock(this, param));
			_states.Add(EditStateId.MoveLocatedBlock, new StateMoveLocatedBlock(this, param));
			_states.Add(EditStateId.BlockSettingMenu, new StateBlockSettingMenu(this, param));
			_states.Add(EditStateId.BlockAdjustMenu, new StateBlockAdjustSettings(this, param));
			_states.Add(EditStateId.BlockDeleteMenu, new StateBlockDeleteMenu(this, param));
			_states.Add(EditStateId.BlueprintMenu, new StateBlueprintMenu(this, param));
			_states.Add(EditStateId.ExteriorSettingMenu, new StateExteriorSettingMenu(this, param));
			_states.Add(EditStateId.RoomSizeSettingMenu, new StateRoomSizeSettingMenu(this, param));
			_states.Add(EditStateId.RoomNameChangeMenu, new StateRoomNameChangeMenu(this, param));
			_states.Add(EditStateId.ChangeModeToWalkthroughMode, new StateChangeModeToWalkthroughMode(this, param));
			_states.Add(EditStateId.ChangeModeToEditMode, new StateChangeModeToEditMode(this, param));
			_states.Add(EditStateId.WalkThrough, new StateWalkThrough(this, param));
			_states.Add(EditStateId.Help, new StateHelp(this, param));
			// Save and exit share one state, which tells them apart by currentState.
			StateFixEdit fixEdit = new StateFixEdit(this, param);
			_states.Add(EditStateId.Save, fixEdit);
			_states.Add(EditStateId.FixEdit, fixEdit);
			_states.Add(EditStateId.Finish, new StateFinish(this, param));
		}

		public EditStateId currentState
		{
			get { return _currentState; }
		}

		/// <summary>Ends the current state, then starts the next; Invalid leaves no state running.</summary>
		public void ChangeState(EditStateId next)
		{
			if (_state != null)
			{
				_state.FinishState();
			}
			_currentState = next;
			if (next == EditStateId.Idle)
			{
				isEditMode = true;
			}
			else if (next == EditStateId.WalkThrough)
			{
				isEditMode = false;
			}
			_states.TryGetValue(next, out _state);
			if (_state != null)
			{
				_state.InitializeState();
			}
		}

		public void Update()
		{
			// 画面の部品 (高さの矢印の長押しなど) を先に回して、状態がその押下を読む
			_param.housingMenu.Update();
			if (_state != null)
			{
				_state.Update();
			}
		}

		public void SetGridPosition(HousingGridPosition pos)
		{
			if (_state != null)
			{
				_state.SelectGrid(pos);
			}
		}

		/// <summary>The whole screen's input was turned on or off (a popup above it opened or closed).</summary>
		public void SetUiEnabled(bool b)
		{
			_uiEnabled = b;
		}

		public bool EnableControlCamera()
		{
			return _uiEnabled && _state != null && _state.enableControlDraggingCamera;
		}

		public void OnRecvHousingCreateRoomEvent(HousingCreateRoomEvent packet)
		{
			if (_state != null) _state.OnRecvHousingCreateRoomEvent(packet);
		}

		public void OnRecvHousingFixEditRoomEvent(HousingFixEditRoomEvent packet)
		{
			if (_state != null) _state.OnRecvHousingFixEditRoomEvent(packet);
		}

		public void OnRecvHousingFlagUnLockEvent(HousingFlagUnLockEvent packet)
		{
			if (_state != null) _state.OnRecvHousingFlagUnLockEvent(packet);
		}
	}
}
