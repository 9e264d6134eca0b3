/*
 * Shows one yes/no popup built from messages 6330 and 6331, with the given place name substituted,
 * and keeps the answer for the caller. Start sets Load, and Update then moves one state per frame
 * through Init, Update and Release to None. At that point IsFinished is true and GetResult returns
 * the popup's answer.
 */
using System;
using UnityEngine;

namespace Briletro
{
	public class PvPExitMenuMain : IScene
	{
		private enum StateId
		{
			None,
			Load,
			Init,
			Update,
			Release
		}

		private PvPExitMenuMain.StateId stateId;

		private FieldMessageResource messageResource;

		private UIPopupWindow uiPopup;

		private string mapPlaceName;

		/// <summary>
		/// Stays -1 until the popup answers, so reading it before the scene finishes, or after an
		/// early Destroy, gives -1.
		/// </summary>
		private int selectResult = -1;

		public void Start(FieldContext inFieldContext, string inMapPlaceName)
		{
			this.messageResource = inFieldContext.messageResource;
			this.mapPlaceName = inMapPlaceName;
			this.SetState(PvPExitMenuMain.StateId.Load);
		}

		public virtual void Update()
		{
			switch (this.stateId)
			{
			case PvPExitMenuMain.StateId.Load:
				this.StateLoad();
				break;
			case PvPExitMenuMain.StateId.Init:
				this.StateInit();
				break;
			case PvPExitMenuMain.StateId.Update:
				this.StateUpdate();
				break;
			case PvPExitMenuMain.StateId.Release:
				this.StateRelease();
				break;
			}
		}

		public virtual void Destroy()
		{
			this.Release();
		}

		public virtual bool IsFinished()
		{
			return this.stateId == PvPExitMenuMain.StateId.None;
		}

		public int GetResult()
		{
			return this.selectResult;
		}

		private void SetState(PvPExitMenuMain.StateId newState)
		{
			this.stateId = newState;
			PvPExitMenuMain.StateId stateId = this.stateId;
			if (stateId == PvPExitMenuMain.StateId.Load)
			{
				this.Load();
			}
		}

		/// <summary>
		/// Empty; the Load state only spends one frame before Init.
		/// </summary>
		private void Load()
		{
		}

		private void StateLoad()
		{
			this.SetState(PvPExitMenuMain.StateId.Init);
		}

		private void StateInit()
		{
			this.Init();
		}

		private void Init()
		{
			string message = this.messageResource.fieldMessage.GetMessage(6330);
			string message2 = this.messageResource.fieldMessage.GetMessage(6331);
			string messageText = TextUtil.Replace(message2, this.mapPlaceName);
			this.uiPopup = UIPopupWindow.createNewPopupWindowWithNoYes(message, messageText.ToString(), this.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_NO), this.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_YES));
			UIGlobal.uiManager.instantiateAndAdd(this.uiPopup);
			this.SetState(PvPExitMenuMain.StateId.Update);
		}

		private void StateUpdate()
		{
			// -1 means the popup is still open. Any other value is stored, and the popup is closed
			// before Release.
			int result = this.uiPopup.getResult();
			if (result != -1)
			{
				this.uiPopup.setDestroyImmediately();
				this.uiPopup = null;
				this.selectResult = result;
				this.SetState(PvPExitMenuMain.StateId.Release);
			}
		}

		private void StateRelease()
		{
			this.Release();
			this.SetState(PvPExitMenuMain.StateId.None);
		}

		private void Release()
		{
			if (this.uiPopup != null)
			{
				this.uiPopup.setDestroyImmediately();
				this.uiPopup = null;
			}
		}
	}
}
