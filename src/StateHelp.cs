/*
 * Shows a help page in a web view while the housing editor's regular UI is disabled, and returns
 * to the idle edit state once the view's close button is pressed.
 */
using UnityEngine;

namespace Briletro
{
    public class StateHelp : EditState
	{

		public StateHelp(HousingStateManager owner, HousingGeneralParameter param) : base(owner, param)
		{
		}

		public override void InitializeState()
        {
			SetUiEnabled(false);

			// The web view lives on the shared housing menu, so it is created only on first entry;
			// later entries just retitle, reload and resume it.
			if (_generalParameter.housingMenu.webView == null)
			{
				_generalParameter.housingMenu.webView = new UIWebView(UICanvasManager.getInstance().getCanvas(25));
				UIGlobal.uiManager.instantiateAndAdd(_generalParameter.housingMenu.webView);
				_generalParameter.housingMenu.webView.setSuspendImmediately();
				_generalParameter.housingMenu.webView.setVisible(true);
				_generalParameter.housingMenu.webView.setOpenCloseAnimation(UIBase.OPEN_CLOSE_ANIMATION.FADE);
			}

			_generalParameter.housingMenu.webView.setTitle(_generalParameter.fieldMessage.housingNpcuiMessage.GetMessage(10006));
			_generalParameter.housingMenu.webView.loadURL(GlobalData.gameConfigData.GetHousingHelpURL());
			_generalParameter.housingMenu.webView.resume();
		}

		public override void Update()
		{
			if (_generalParameter.housingMenu.webView.getPushedCloseButton())
			{
				// Suspended rather than destroyed, so the same view is reused on the next visit.
				_generalParameter.housingMenu.webView.setSuspendImmediately();
				_stateOwner.ChangeState(HousingStateManager.EditStateId.Idle);
			}
		}

		public override void FinishState()
        {
			SetUiEnabled(true);
		}

		public override void SelectGrid(HousingGridPosition input_pos)
        {

        }
    }
}
