/*
 * Runs the status-menu mode in which an equipped part is picked and then adjusted in its own
 * window. Start opens the parts and status menus, builds the adjust window on first use, and hooks
 * part clicks to OnPointerUpEquipParts, which opens the window for the clicked part. Update
 * forwards to StateUpdate only between Start and End, and End closes all three menus again.
 */
using UnityEngine;

namespace Briletro
{
	public class StatusMenuStateAdjust : IStatusMenuState
	{
		const int EditMaxLength = 20;
		UICanvas _uiCanvas = null;
		LegacyUICreator _uiCreator = null;
		StatusMenuMain _menuMain = null;
		StatusMenuContext _menuContext = null;
		StatusMenuUI _menuUi = null;

		enum StateId
		{
			Null,
			Update,
		};
		
		/// <summary>
		/// Set to Update by Start and back to Null by End, so the adjust window is polled only
		/// while this state is active.
		/// </summary>
		StateId _stateId = StateId.Null;
		
		public StatusMenuStateAdjust(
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
		}

		public void Start()
		{
			_stateId = StateId.Update;

			_menuMain.OpenEquipPartsMenu();
			_menuMain.OpenEquipStatusMenu(false);

			OpenEquipAdjustMenu();

			_menuUi.uiEquipPartsMenu.pointerUpButtonCallBack = OnPointerUpEquipParts;
		}


		public void End()
		{
			_stateId = StateId.Null;

			_menuMain.CloseEquipPartsMenu();
			_menuMain.CloseEquipStatusMenu();
			
			CloseEquipAdjustMenu();
		}


		public void ChangeCharacter()
		{
			if (_menuUi.uiEquipAdjustWindow != null && _menuUi.uiEquipAdjustWindow.IsActive())
			{
				// The window is restored before closing, as in OpenEquipItemAdjust, whenever its
				// target changes.
				_menuUi.uiEquipAdjustWindow.RestoreAcceAdjust();
				_menuUi.uiEquipAdjustWindow.Close();
			}
			
			if (_menuUi.uiEquipPartsMenu != null && _menuUi.uiEquipPartsMenu.IsActive())
			{
				_menuMain.UpdateEquipPartsMenu();
			}
			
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


		public void StateUpdate()
		{
			if (_menuUi.uiEquipAdjustWindow != null && _menuUi.uiEquipAdjustWindow.IsActive())
			{
				_menuUi.uiEquipAdjustWindow.Update();

				// Confirming closes the window and deselects the part, so another click on a part
				// is needed to reopen it.
				if (_menuUi.uiEquipAdjustWindow.GetPushedFlagDecisionButton())
				{
					SoundManager.PlaySE((int)SoundSeNo.SeNo_Decide);
					
					_menuUi.uiEquipAdjustWindow.Close();
					_menuUi.uiEquipPartsMenu.DeselectionParts();
				}
			}
		}


		void OpenEquipItemAdjust(UIEquipPartsMenuItemData itemListData)
		{
			// Restoring comes first, so an empty slot still leaves the window restored as well as
			// closed.
			_menuUi.uiEquipAdjustWindow.RestoreAcceAdjust();

			if (itemListData.uniqueItemData == null)
			{
				_menuUi.uiEquipAdjustWindow.Close();
				return;
			}

			_menuUi.uiEquipStatusMenu.SetEquipItemName(itemListData.masterItemData.name);
			_menuContext.selectPartsIndex = itemListData.equipIndex;
			_menuUi.uiEquipAdjustWindow.Open(_menuContext.currentCharacter, itemListData);			
		}


		void OpenEquipAdjustMenu()
		{
			if (_menuUi.uiEquipAdjustWindow == null)
			{
				// Built once and kept in the shared StatusMenuUI, after which LocateObjects runs
				// again for the new window.
				_menuUi.uiEquipAdjustWindow = new UIEquipAdjustWindow(
					_uiCanvas.canvasTransform, _menuContext, _uiCreator);
				
				_menuUi.LocateObjects();
			}

			_menuUi.uiEquipAdjustWindow.Close();
			
			if ( ! _menuUi.uiEquipAdjustWindow.IsActive())
			{
				_menuUi.uiEquipAdjustWindow.StartOpenAnimation();
			}
		}


		void CloseEquipAdjustMenu()
		{
			if (_menuUi.uiEquipAdjustWindow != null && _menuUi.uiEquipAdjustWindow.IsActive())
			{
				_menuUi.uiEquipAdjustWindow.StartCloseAnimation();
			}
		}


		void OnPointerUpEquipParts(int equipIndex, UIEquipPartsMenuItemData itemData)
		{
			// The name is cleared first, so an empty slot shows no stale item name.
			_menuUi.uiEquipStatusMenu.SetEquipItemName(string.Empty);
			OpenEquipItemAdjust(itemData);
		}
	}
}
