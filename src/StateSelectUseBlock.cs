// Housing edit state: the block list is open to pick the block that later taps place.
namespace Briletro
{
	public class StateSelectUseBlock : EditState
	{
		public StateSelectUseBlock(HousingStateManager owner, HousingGeneralParameter param) : base(owner, param) {}

		public override void InitializeState()
		{
			// The general UI is turned off while the list is open, and FinishState turns it back
			// on.
			SetUiEnabled(false);
			LegacyUIHousingBlockListMenu list = _generalParameter.housingMenu.blockListMenu;
			list.CreateListFromInventory(_generalParameter.aHousingInventoryItem);
			list.SetCurrentSelectData(_generalParameter.selectedBlockData);
			// The list opens on the tab of the current block's category, or on Block when nothing
			// has been picked yet.
			list.SetTabType(_generalParameter.selectedBlockData != null ? _generalParameter.selectedBlockData.blockItemData.objData.category : HousingObjectCategory.Block);
			list.SetActive(true);
			list.Open();
		}

		public override void Update()
		{
			LegacyUIHousingBlockListMenu list = _generalParameter.housingMenu.blockListMenu;
			// Cancel is checked first, so it wins if both flags are set in one frame.
			if (list.GetPushedCancel())
			{
				SoundManager.PlaySE(1001);
				_stateOwner.ChangeState(HousingStateManager.EditStateId.Idle);
			}
			else if (list.GetPushedDecision())
			{
				SoundManager.PlaySE(SoundManager.SE_ID_STEP_OK);
				UIHousingBlockData selected = list.GetSelectedBlock();
				// A decision with nothing selected keeps the previous block but still goes back to
				// Idle.
				if (selected != null)
				{
					_generalParameter.selectedBlockData = selected;
					_generalParameter.housingMenu.currentBlockButton.SetBlockData(selected);
				}
				_stateOwner.ChangeState(HousingStateManager.EditStateId.Idle);
			}
		}

		public override void FinishState()
		{
			_generalParameter.housingMenu.blockListMenu.Close();
			SetUiEnabled(true);
		}

		/// <summary>
		/// Grid taps are ignored while the list is open.
		/// </summary>
		public override void SelectGrid(HousingGridPosition input_pos) {}
	}
}
