/*
 * Lists jobs in a scrolling table that slides in from the left and reuses ten row buttons.
 * UpdateJobList or UpdateJobQuestList replaces the data and resets the list. The scroll area then
 * calls UpdateItem to bind a data entry to a row, setting its button kind, equipped mark, enabled
 * state and highlight. Pointer releases are matched against the visible rows, which updates
 * _selectedData and reports through the three callbacks. SetSelectable must be on before a tap or
 * SelectFirstItem can select anything.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro
{
	/// <summary>
	/// 転職メニューのジョブ一覧 (ランク別の就職可能ジョブ、またはジョブクエスト)。行を選ぶと選択状態になる
	/// </summary>
	public class LegacyUIJobList : IUIAnimationLoop, LegacyUITableViewListener
	{
		public enum ListType
		{
			JobSkillList,
			JobQuestList,
		}

		public delegate void OnPointerUpSelectedCallBack(UIJobListData jobData, bool selectFirst);
		public delegate void OnPointerUpDeselectionCallBack(UIJobListData jobData, bool selected);
		public delegate void OnPointerUpCallBack(UIJobListData jobData, LegacyUIJobButton.PushedButtonType pushedButtonType);

		public const int ScrollAreaWidth = 512;
		public const int ScrollAreaHeight = 505;

		public OnPointerUpSelectedCallBack pointerUpSelectedCallBack;
		public OnPointerUpDeselectionCallBack pointerUpDeselectionCallBack;
		public OnPointerUpCallBack pointerUpCallBack;

		private FieldMessageResource _message;
		private MasterDatas _masterDatas;
		private SaveData _saveData;
		/// <summary>
		/// All rows share this manager for the resources they load in SetJobData, and Destroy
		/// releases them together.
		/// </summary>
		private UIResourceManager _uiResourceManager = new UIResourceManager(10);
		private LegacyUIAnimationObjectNew _animObject;
		private LegacyUIMenuWindow _window;
		private LegacyUIListBase<UIJobListData, LegacyUIJobButton> _scrollArea;
		private ListType _listType = ListType.JobSkillList;
		private bool _selectable;
		/// <summary>
		/// The selection is held by data reference, not by row, so it follows its entry when rows
		/// are rebound during scrolling.
		/// </summary>
		private UIJobListData _selectedData;

		public LegacyUIJobList(UICanvas uiCanvas, FieldMessageResource message, MasterDatas masterDatas, SaveData saveData, LegacyUICreator uiCreator)
		{
			_message = message;
			_masterDatas = masterDatas;
			_saveData = saveData;

			_animObject = new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform, "JobList");
			_animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft);
			_animObject.SetAnchor(RectTransformAnchor.Center);
			_animObject.SetActive(false);
			_animObject.SetLoopObject(this);

			RectTransform trans = _animObject.GetTransform();
			_window = new LegacyUIMenuWindow(trans, uiCreator);

			_scrollArea = new LegacyUIListBase<UIJobListData, LegacyUIJobButton>(trans, "JobTable");
			_scrollArea.CreateScrollAreaObject(ScrollAreaWidth, LegacyUIJobButton.Height, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator);
			_scrollArea.updateItemCallBack = UpdateItem;
			_scrollArea.SetPosition(0.0f, -2.0f);

			_scrollArea.CreateMenuItems(10);
			RectTransform contentArea = _scrollArea.GetContentRectTransform();
			// Only the first row is built from scratch. The other nine clone its GameObject and
			// rebind through Duplicate, so the first row must be complete before the clones are
			// made.
			for (int i = 0; i < 10; ++i)
			{
				LegacyUIJobButton jobButton;
				if (i < 1)
				{
					jobButton = new LegacyUIJobButton(contentArea, _message);
					jobButton.CreateObjects(uiCreator);
				}
				else
				{
					GameObject jobButtonObj = GameObject.Instantiate(_scrollArea.GetItem(0).gameObject);
					jobButton = new LegacyUIJobButton(_message);
					jobButton.Duplicate(contentArea, jobButtonObj);
				}
				_scrollArea.AddScrollItem(jobButton);
			}
		}

		public void Destroy()
		{
			if (_scrollArea != null)
			{
				_scrollArea.Destroy();
				_scrollArea = null;
			}
			if (_animObject != null)
			{
				_animObject.Destroy();
				_animObject = null;
			}
			_uiResourceManager.deleteAll();
		}

		public void Update()
		{
			_scrollArea.Update();
			for (int i = 0; i < _scrollArea.GetItemCount(); i++)
			{
				if (_scrollArea.GetItem(i).IsActive()) _scrollArea.GetItem(i).UpdateJobIcon();
			}
		}

		/// <summary>ランク rank の就職可能ジョブを並べる</summary>
		public void UpdateJobList(CharacterJob jobData, int rank)
		{
			_listType = ListType.JobSkillList;
			_scrollArea.ClearData();
			for (int i = 0; i < jobData.jobList.Length; i++)
			{
				JobData masterJob = _masterDatas.masterJobData.GetById(jobData.jobList[i].jobId);
				// Jobs missing from the master data or of another rank are skipped. allIndex is
				// the count before adding, so kept entries are numbered 0, 1, 2 with no gaps.
				if (masterJob == null || masterJob.rank != rank) continue;
				UIJobListData data = new UIJobListData(jobData.jobList[i].jobLv, masterJob);
				data.allIndex = _scrollArea.GetDataCount();
				_scrollArea.AddData(data);
			}
			ResetList();
		}

		/// <summary>受注できるジョブクエストを並べる</summary>
		public void UpdateJobQuestList(PossibleJobQuestListEvent packet)
		{
			_listType = ListType.JobQuestList;
			_scrollArea.ClearData();
			for (int i = 0; i < packet.QuestList.Length; i++)
			{
				JobData masterJob = _masterDatas.masterJobData.GetById(packet.QuestList[i].JobId);
				if (masterJob == null) continue;
				// Quest entries carry level 0, plus the quest id in place of a job level.
				UIJobListData data = new UIJobListData(0, masterJob);
				data.qusetId = packet.QuestList[i].QuestId;
				data.allIndex = _scrollArea.GetDataCount();
				_scrollArea.AddData(data);
			}
			ResetList();
		}

		private void ResetList()
		{
			// The selection is cleared before the list restarts, so no row stays highlighted for
			// an entry from the replaced data.
			_selectedData = null;
			_scrollArea.InitList();
		}

		public void SetSelectable(bool b)
		{
			_selectable = b;
		}

		/// <summary>先頭の行を選ぶ (空なら何もしない)</summary>
		public void SelectFirstItem()
		{
			// The callback gets selectFirst true here and false for a tap in OnPointerUp.
			if (!_selectable || _scrollArea.GetDataCount() == 0) return;
			Select(_scrollArea.GetData(0), true);
		}

		private void Select(UIJobListData data, bool selectFirst)
		{
			_selectedData = data;
			RefreshSelected();
			if (pointerUpSelectedCallBack != null) pointerUpSelectedCallBack(data, selectFirst);
		}

		private void RefreshSelected()
		{
			for (int i = 0; i < _scrollArea.GetItemCount(); i++)
			{
				LegacyUIJobButton button = _scrollArea.GetItem(i);
				button.SetSelected(button.jobData != null && button.jobData == _selectedData);
			}
		}

		public void UpdateItem(int startIndex, int allIndex)
		{
			// startIndex picks the row and allIndex the data entry it now shows. With no character
			// status, no row is marked equipped and every row stays enabled.
			LegacyUIJobButton jobButton = _scrollArea.GetItem(startIndex);
			UIJobListData data = _scrollArea.GetData(allIndex);
			jobButton.SetJobData(data, _listType, _masterDatas, _uiResourceManager);
			jobButton.SetButtonType(_listType == ListType.JobQuestList ? LegacyUIJobButton.ButtonType.Offer : LegacyUIJobButton.ButtonType.Change);
			CharacterStatus status = _saveData.GetCharacterStatus(_saveData.GetPlayer().id);
			jobButton.SetEquipType(status != null && status.growth.jobId == data.masterData.id ? UIJobListData.EquipType.My : UIJobListData.EquipType.None);
			// 今のジョブには転職できない (受注ボタンはどの行も押せる)
			jobButton.SetEnabled(_listType == ListType.JobQuestList || status == null || status.growth.jobId != data.masterData.id);
			jobButton.SetSelected(data == _selectedData);
		}

		public void OnPointerDown(PointerEventData e, int viewIndex)
		{
		}

		/// <summary>行を押すと選択 (選択中の行なら解除)、使うボタンは呼び出し元へ</summary>
		public void OnPointerUp(PointerEventData e, int viewIndex)
		{
			// Only the first active row whose hit test reports a part is handled. A Base press
			// toggles selection only when selectable. pointerUpCallBack fires for every hit kind,
			// even Base while selection is off.
			for (int i = 0; i < _scrollArea.GetItemCount(); i++)
			{
				LegacyUIJobButton button = _scrollArea.GetItem(i);
				if (!button.IsActive()) continue;
				LegacyUIJobButton.PushedButtonType pushed = button.GetPushedButtonType(e);
				if (pushed == LegacyUIJobButton.PushedButtonType.None) continue;
				if (pushed == LegacyUIJobButton.PushedButtonType.Base && _selectable)
				{
					// Tapping the selected row again clears the selection and reports it with
					// selected false.
					if (_selectedData == button.jobData)
					{
						_selectedData = null;
						RefreshSelected();
						if (pointerUpDeselectionCallBack != null) pointerUpDeselectionCallBack(button.jobData, false);
					}
					else
					{
						Select(button.jobData, false);
					}
				}
				if (pointerUpCallBack != null) pointerUpCallBack(button.jobData, pushed);
				break;
			}
		}

		public void SetSize(float width, float height)
		{
			_animObject.SetSize(width, height);
			_window.SetSize(width, height);
		}

		public Vector2 GetSize()
		{
			return _animObject.GetSize();
		}

		public void SetPosition(float x, float y)
		{
			_animObject.SetPosition(x, y);
		}

		public bool IsActive()
		{
			return _animObject.IsActive();
		}

		public bool IsAnimation()
		{
			return _animObject.IsAnimation();
		}

		public void SetEnableControl(bool b)
		{
			_scrollArea.SetEnableControl(b);
			_window.SetEnableControlReserve(b);
		}

		public void StartOpenAnimation()
		{
			_animObject.StartOpenAnimation();
		}

		public void StartCloseAnimation()
		{
			_animObject.StartCloseAnimation();
		}

		/// <summary>
		/// The constructor registered this object through SetLoopObject, so the animation object
		/// drives the scroll area's loop animation through this call.
		/// </summary>
		public void UpdateLoopAnimation(float t)
		{
			_scrollArea.UpdateLoopAnimation(t);
		}
	}
}
