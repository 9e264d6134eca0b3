// Housing edit state: walking through the room as it is built; the menu offers edit, save, exit and help.
namespace Briletro
{
	public class StateWalkThrough : EditState
	{
		public StateWalkThrough(HousingStateManager owner, HousingGeneralParameter param) : base(owner, param) {}

		public override void InitializeState()
		{
			// Shows the character, hides the edit collider, switches the menu to walk mode and
			// turns off room-name changes and housing gestures.
			SetActiveCharacter(true);
			_generalParameter.editCollider.SetActive(false);
			_generalParameter.housingMenu.SetMenuType(LegacyUIHousingMenu.HousingMode.Walk);
			_generalParameter.uiRoomName.SetChangeButtonActive(false);
			_generalParameter.gesture.SetEnableHousingGesture(false);
			// Clears the cursor, the selected-grid effect and the selected grid, so no edit
			// selection carries into walking.
			_generalParameter.cursorController.Deselect();
			_generalParameter.selectedGridEffect.SetDeactive();
			SetSelectGrid(HousingGridPosition.invalidPosition);

			// Every placed block instance is switched to walk-through mode before the room
			// controller is told of the change.
			var itr = _generalParameter.dicBlockInstance.GetEnumerator();
			while (itr.MoveNext())
			{
				itr.Current.Value.SetMode(HousingBlock.GameMode.WalkThrough);
			}
			_generalParameter.housingData.roomController.OnChangeWalkThrough();
			CameraManager.SetFieldCamera(false);
		}

		public override void Update()
		{
			LegacyUIHousingMenuButtons buttons = _generalParameter.housingMenu.buttons;
			// At most one button is handled per frame, in the order ChangeMode, Help, Save, Exit.
			if (buttons.GetPushedFlag(LegacyUIHousingMenuButtons.MenuButton.ChangeMode))
			{
				SoundManager.PlaySE(SoundManager.SE_ID_STEP_OK);
				_stateOwner.ChangeState(HousingStateManager.EditStateId.ChangeModeToEditMode);
			}
			else if (buttons.GetPushedFlag(LegacyUIHousingMenuButtons.MenuButton.Help))
			{
				SoundManager.PlaySE(SoundManager.SE_ID_STEP_OK);
				_stateOwner.ChangeState(HousingStateManager.EditStateId.Help);
			}
			else if (buttons.GetPushedFlag(LegacyUIHousingMenuButtons.MenuButton.Save))
			{
				SoundManager.PlaySE(SoundManager.SE_ID_STEP_OK);
				_stateOwner.ChangeState(HousingStateManager.EditStateId.Save);
			}
			else if (buttons.GetPushedFlag(LegacyUIHousingMenuButtons.MenuButton.Exit))
			{
				SoundManager.PlaySE(SoundManager.SE_ID_STEP_OK);
				// Exit leads to the FixEdit state rather than leaving housing directly.
				_stateOwner.ChangeState(HousingStateManager.EditStateId.FixEdit);
			}
		}

		/// <summary>
		/// Nothing set in InitializeState is undone here.
		/// </summary>
		public override void FinishState() {}

		public override void SelectGrid(HousingGridPosition input_pos) {}
	}
}
