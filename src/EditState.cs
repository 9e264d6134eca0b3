// Base of the housing edit mode's states: the per-state hooks HousingStateManager calls, and the edit
// helpers the states share (selection, popups, commands with undo and redo, block visibility).
using UnityEngine;

namespace Briletro
{
	public abstract class EditState
	{
		protected HousingStateManager _stateOwner;
		protected HousingGeneralParameter _generalParameter;

		/// <summary>Whether a drag in this state moves the camera (otherwise it acts as taps on the grid).</summary>
		public bool enableControlDraggingCamera = true;

		protected EditState(HousingStateManager owner, HousingGeneralParameter param)
		{
			_stateOwner = owner;
			_generalParameter = param;
		}

		public abstract void InitializeState();
		public abstract void Update();
		public abstract void FinishState();
		public abstract void SelectGrid(HousingGridPosition input_pos);

		public virtual void OnRecvHousingCreateRoomEvent(HousingCreateRoomEvent packet) {}
		public virtual void OnRecvHousingFixEditRoomEvent(HousingFixEditRoomEvent packet) {}
		public virtual void OnRecvHousingFlagUnLockEvent(HousingFlagUnLockEvent packet) {}

		protected void SetUiEnabled(bool b)
		{
			_generalParameter.housingMenu.SetEnableControl(b);
			_generalParameter.gesture.SetEnableControl(b);
			if (b)
			{
				RefreshUndoRedoButton();
			}
		}

		protected void SetSelectGrid(HousingGridPosition pos)
		{
			_generalParameter.selectedGrid = pos;
		}

		/// <summary>The management number of the block on a cell; false when the cell is empty.</summary>
		protected bool TryGetBlockListId(HousingGridPosition pos, out int block_management_id)
		{
			block_management_id = -1;
			if (pos.IsInvalidValue())
			{
				return false;
			}
			block_management_id = _generalParameter.editChecker.FindBlockManagementId(pos);
			return block_management_id != -1;
		}

		protected void InvokeCommand(IHousingEditCommand command)
		{
			_stateOwner.commandList.Invoke(command);
			RefreshUndoRedoButton();
		}

		protected void UndoCommand()
		{
			_stateOwner.commandList.Undo();
			RefreshUndoRedoButton();
		}

		protected void RedoCommand()
		{
			_stateOwner.commandList.Redo();
			RefreshUndoRedoButton();
		}

		private void RefreshUndoRedoButton()
		{
			_generalParameter.housingMenu.undoRedoButton.SetUndoRedoButtonState(_stateOwner.commandList.CanUndo(), _stateOwner.commandList.CanRedo());
		}

		/// <summary>Places a new block, numbered from blockCounter, as one undoable step.</summary>
		protected void CreateBlock(int objectId, HousingGridPosition pos, int rotY)
		{
			InvokeCommand(new HousingEditCommand_AddBlock(_generalParameter, objectId, _generalParameter.blockCounter++, pos, rotY));
		}

		protected void DeleteBlock(int block_management_id)
		{
			InvokeCommand(new HousingEditCommand_RemoveBlock(_generalParameter, block_management_id));
		}

		/// <summary>A block is selected in the block list and some of it is left in stock.</summary>
		protected bool CanLocateSelectedBlock()
		{
			return _generalParameter.selectedBlockData != null && _generalParameter.selectedBlockData.blockItemData.stack > 0;
		}

		/// <summary>The placed count is under the category's limit (blocks 2000, furniture 100, as the counter shows).</summary>
		protected bool CheckLocateLimit(HousingObjectCategory category)
		{
			switch (category)
			{
				case HousingObjectCategory.Block:
					return _generalParameter.currentLocateNumBlock < 2000 && _generalParameter.dicLocatedBlockType.Count <= 100;
				case HousingObjectCategory.Furniture:
					return _generalParameter.currentLocateNumFurniture < 100 && _generalParameter.dicLocatedFurnitureType.Count <= 50;
			}
			return true;
		}

		/// <summary>Puts the select menu beside the block on screen.</summary>
		protected void SetSelectMenuPosition(HousingBlock block)
		{
			if (block == null)
			{
				return;
			}
			Vector3 screen = CameraManager.Camera.WorldToScreenPoint(block.CalcUiTargetPoint());
			UICoordinateSystem coords = _generalParameter.uiCanvas.getCoords();
			_generalParameter.housingMenu.selectMenu.SetPosition(coords.convertFromActualScreenX((int)screen.x), coords.convertFromActualScreenY((int)screen.y));
		}

		protected void SetActiveCharacter(bool b)
		{
			for (int i = 0, size = _generalParameter.characterManager.GetCharacterCount(); i < size; ++i)
			{
				_generalParameter.characterManager.GetCharacterByIndex(i).SetActive(b);
			}
		}

		/// <summary>With culling on, blocks beyond the edit plane are hidden; off, every block shows.</summary>
		protected void SetActiveGridCulling(bool b)
		{
			if (b)
			{
				SetActiveBlocksOnGrid();
				return;
			}
			var itr = _generalParameter.dicBlockInstance.GetEnumerator();
			while (itr.MoveNext())
			{
				itr.Current.Value.SetActive(true);
			}
		}

		protected void SetActiveBlocksOnGrid()
		{
			var itr = _generalParameter.dicBlockInstance.GetEnumerator();
			while (itr.MoveNext())
			{
				HousingBlock block = itr.Current.Value;
				HousingGridPosition pos = block.gridPos;
				bool visible = true;
				switch (_generalParameter.gridType)
				{
					case HousingEditGridType.Y: visible = pos.Y <= _generalParameter.baseGridPos.Y; break;
					case HousingEditGridType.Z: visible = pos.Z <= _generalParameter.baseGridPos.Z; break;
					case HousingEditGridType.X: visible = pos.X <= _generalParameter.baseGridPos.X; break;
				}
				block.SetActive(visible);
			}
		}

		/// <summary>Replaces the placed objects (warp points stay) with a blueprint's, as one undoable step.</summary>
		protected void ApplyRoomBlueprint(HousingRoomBlueprintCacheData cacheData)
		{
			if (cacheData == null)
			{
				return;
			}
			var remove = new HousingEditCommand_RemoveBlockBundle(_generalParameter);
			var itr = _generalParameter.dicBlockInstance.GetEnumerator();
			while (itr.MoveNext())
			{
				if (!HousingUtility.IsWarpPointObject(itr.Current.Value.objectId))
				{
					remove.RegisterData(itr.Current.Key, itr.Current.Value);
				}
			}
			var add = new HousingEditCommand_AddBlockBundle(_generalParameter);
			for (int i = 0; i < cacheData.objectDatas.Length; ++i)
			{
				if (!HousingUtility.IsWarpPointObject(cacheData.objectDatas[i].objId))
				{
					add.RegisterData(_generalParameter.blockCounter++, cacheData.objectDatas[i]);
				}
			}
			var container = new HousingEditCommand_Container();
			if (remove.IsValid()) container.RegisterData(remove);
			if (add.IsValid()) container.RegisterData(add);
			if (container.IsValid())
			{
				InvokeCommand(container);
			}
		}

		/// <summary>The current room as a room packet; callers change what they send differently.</summary>
		protected HousingEditRoomParameter CreateEditRoomPacket()
		{
			HousingData home = _generalParameter.housingData;
			HousingEditRoomParameter param = new HousingEditRoomParameter();
			param.RoomId = home.currentRoomId;
			param.RoomName = home.roomName;
			param.RoomGrade = HousingUtility.HousingRoomSizeFlagToGrade(home.roomSize);
			param.UnlockRoomSizeFlag = home.roomSize;
			param.WallTypeId = home.roomId.wallId;
			param.FloorTypeId = home.roomId.floorId;
			param.CeilingTypeId = home.roomId.ceilingId;
			param.LandscapeTypeId = home.roomId.landscapeId;
			return param;
		}

		protected void CreatePopup(string title, string message, string noTitle, string yesTitle)
		{
			_generalParameter.housingMenu.popupWindow = UIPopupWindow.createNewPopupWindowWithNoYes(title, message, noTitle, yesTitle);
			UIGlobal.uiManager.instantiateAndAdd(_generalParameter.housingMenu.popupWindow);
		}

		protected void CreatePopupOk(string title, string message)
		{
			_generalParameter.housingMenu.popupWindow = UIPopupWindow.createNewPopupWindowWithOK(title, message, CommonMessage(101));
			UIGlobal.uiManager.instantiateAndAdd(_generalParameter.housingMenu.popupWindow);
		}

		protected void CreatePopupNoYes(string title, string message)
		{
			CreatePopup(title, message, CommonMessage(103), CommonMessage(102));
		}

		protected void CreatePopupCancelEnter(string title, string message)
		{
			CreatePopup(title, message, CommonMessage(105), CommonMessage(104));
		}

		private string CommonMessage(int id)
		{
			return _generalParameter.fieldMessage.commonMessage.GetMessage(id);
		}
	}
}
