/*
 * Runs a menu scene that lists raid results page by page and lets the player claim a raid's
 * rewards. Start sends a list-count request, and the count reply sends a first-page ranking
 * request. The ranking reply sets _recvRaidListCount, which moves Load on to Init, where the UI is
 * built and either the chosen raid's rewards or the raid list is opened. Page buttons re-request a
 * page and wait in Reload. A reward claim waits for its reply, then closes with the PresentBox
 * result. Update must run each frame; IsFinished is true once Release completes.
 */
using UnityEngine;

namespace Briletro
{
	public class RaidRewardMenuMain : UIControllableObserverListner, IPostUpdateable, IScene
	{
		public enum MenuResult
		{
			Default,
			PresentBox,
		}

		private enum StateId
		{
			Null,
			Load,
			Init,
			RaidList,
			Reload,
			RaidRewardList,
			WaitRaidReward,
			Release,
		};

		/// <summary>
		/// Rows per ranking page, and also the divisor for the page count in UpdatePages.
		/// </summary>
		const int ViewPageItemMax = 20;

		/// <summary>
		/// Null both before Start and after StateRelease, so IsFinished also reports true before
		/// Start.
		/// </summary>
		StateId _state = StateId.Null;

		FieldMessageResource _message;
		MasterDatas _masterDatas;
		LegacyUICreator _uiCreator;
		bool _bootSystemMenu;

		FieldContext _fieldContext;
		RaidRewardAnnounceList _raidRewardAnnounceList;

		UIControllableObserver _uiObserver;
		LegacyUIRaidItemList _uiRaidItemList;
		LegacyUIRaidRewardItemList _uiRaidRewardItemList;

		/// <summary>
		/// Set by the ranking reply, not the count reply; both Load and Reload poll it.
		/// </summary>
		bool _recvRaidListCount;
		int _raidListCount;
		RaidRankingParameter[] _raidList;
		MenuResult _menuResult;
		/// <summary>
		/// Nonzero when the menu is opened for a particular raid or a raid row is picked; reset to
		/// 0 once its reward is received.
		/// </summary>
		long _selectedRaidRewardId;

		public RaidRewardMenuMain()
		{
			DebugGCWatcher.Register(this);
		}

		public void Start(
			bool bootSystemMenu,
			long raidRewardId,
			RaidRewardAnnounceList raidRewardAnnounceList,
			FieldContext fieldContext,
			MasterDatas masterDatas,
			LegacyUICreator uiCreator)
		{
			_bootSystemMenu = bootSystemMenu;
			_selectedRaidRewardId = raidRewardId;
			_raidRewardAnnounceList = raidRewardAnnounceList;
			_fieldContext = fieldContext;
			_message = fieldContext.messageResource;
			_masterDatas = masterDatas;
			_uiCreator = uiCreator;

			SetState(StateId.Load);
		}

		public void Destroy()
		{
			Release();
		}

		public void Update()
		{
			switch (_state)
			{
				case StateId.Load:
					StateLoad();
					break;
				case StateId.Init:
					StateInit();
					break;
				case StateId.RaidList:
					StateRaidList();
					break;
				case StateId.Reload:
					StateReload();
					break;
				case StateId.RaidRewardList:
					StateRaidRewardList();
					break;
				case StateId.WaitRaidReward:
					StateWaitRaidReward();
					break;
				case StateId.Release:
					StateRelease();
					break;
			}
		}

		public bool IsFinished()
		{
			return (_state == StateId.Null);
		}

		public bool IsBootSystemMenu()
		{
			return _bootSystemMenu;
		}

		public void GetResult(out MenuResult result)
		{
			result = _menuResult;
		}

		/// <summary>
		/// Relies on both lists, which exist only from Init until Release.
		/// </summary>
		public void TotalizedEnableStatedChanged(bool enable)
		{
			_uiRaidItemList.TotalizedEnableStatedChanged(enable);
			_uiRaidRewardItemList.TotalizedEnableStatedChanged(enable);
		}

		public void CalledChangedScreenSize()
		{
			// In Load and Init the lists are not built yet, so there is nothing to position.
			switch (_state)
			{
				case StateId.Load:
				case StateId.Init:
				case StateId.Release:
					break;
				default:
					LocateObjects();
					break;
			}
		}

		public void PostUpdate()
		{
			_uiRaidItemList.UpdateAnimation();
			_uiRaidRewardItemList.UpdateAnimation();
		}

		public void OnRecvRaidListCountEvent(RaidListCountEvent packet)
		{
			_fieldContext.connectingIcon.Hide();

			// UpdatePages in Init uses this count to size the page control.
			_raidListCount = packet.ListCount;

			// Always page 1 here, which matches the page control being set to 1 in Init.
			SendRaidRanking(1);
		}

		public void OnRecvRaidRankingEvent(RaidRankingEvent packet)
		{
			_fieldContext.connectingIcon.Hide();

			_raidList = packet.RaidList;
			// Serves both the first-page request and later reloads.
			_recvRaidListCount = true;
		}

		public void OnRecvRaidRewardEvent(RaidRewardEvent packet)
		{
			_fieldContext.connectingIcon.Hide();
			_uiObserver.setEnableControl(true);

			// Drops the claimed raid from the announce list before the menu closes with
			// PresentBox.
			_raidRewardAnnounceList.RemoveRaidRewardAnnounce(_selectedRaidRewardId);
			_selectedRaidRewardId = 0;
			BackPresentBoxMenu();
		}

		/// <summary>
		/// Only Load has an entry action; every other state just runs its per-frame handler from
		/// Update.
		/// </summary>
		private void SetState(StateId state)
		{
			_state = state;

			switch (_state)
			{
				case StateId.Load:
					Load();
					break;
			}
		}

		private void Load()
		{
			SendRaidListCount();
		}

		private void Init()
		{
			// Registers PostUpdate for list animations; Release removes the registration.
			GameMain.Instance.AddPostUpdatable(this);

			UICanvas canvas = UICanvasManager.getInstance().getCanvas(UICanvasManager.CanvasType.CANVAS_TYPE_NORMAL2D_UI_CANVAS);
			_uiObserver = new UIControllableObserver(canvas, this);
			UIGlobal.uiManager.instantiateAndAdd(_uiObserver);

			_uiRaidItemList = new LegacyUIRaidItemList(canvas, _message, _uiCreator);
			_uiRaidItemList.pointerUpCallBack = OnPointerUpRaidItem;

			_uiRaidRewardItemList = new LegacyUIRaidRewardItemList(canvas, _message, _uiCreator);
			_uiRaidRewardItemList.pointerUpReceiveCallBack = OnPointerUpRaidRewardItem;

			LocateObjects();

			UpdatePages();
			_uiRaidItemList.pageControl.SetCurrentPage(1);

			// When opened for a raid on the fetched first page, the menu goes straight to that
			// raid's rewards. If the id is not on that page, it falls back to the raid list.
			RaidRankingParameter raidRanking = (_selectedRaidRewardId != 0) ? GetRaidRanking(_selectedRaidRewardId) : null;
			if (raidRanking != null)
			{
				_uiRaidItemList.SetActive(false);
				_uiRaidRewardItemList.UpdateItemList(raidRanking.RewardStatus, _masterDatas);
				_uiRaidRewardItemList.StartOpenAnimation();

				SetState(StateId.RaidRewardList);
			}
			else
			{
				_uiRaidRewardItemList.SetActive(false);
				UpdateList();
				_uiRaidItemList.StartOpenAnimation();

				SetState(StateId.RaidList);
			}
		}

		private void Release()
		{
			GameMain.Instance.RemovePostUpdatable(this);

			if (_uiObserver != null)
			{
				_uiObserver.setDestroyImmediately();
				_uiObserver = null;
			}

			if (_uiRaidItemList != null)
			{
				_uiRaidItemList.Destroy();
				_uiRaidItemList = null;
			}

			if (_uiRaidRewardItemList != null)
			{
				_uiRaidRewardItemList.Destroy();
				_uiRaidRewardItemList = null;
			}
		}

		private void StateLoad()
		{
			if (_recvRaidListCount)
			{
				SetState(StateId.Init);
			}
		}

		private void StateInit()
		{
			Init();
		}

		private void StateRaidList()
		{
			if (_uiRaidItemList.GetPushedFlagCloseButton())
			{
				SoundManager.PlaySE(1001);
				BackRootMenu();
			}
			else if (_uiRaidItemList.pageControl.GetTopPagePushedFlag())
			{
				SoundManager.PlaySE(1004);
				// Top and last step ten pages; MovePage clamps the result to the range 1..page
				// count.
				MoveToReloadPage(-10);
			}
			else if (_uiRaidItemList.pageControl.GetPrevPagePushedFlag())
			{
				SoundManager.PlaySE(1004);
				MoveToReloadPage(-1);
			}
			else if (_uiRaidItemList.pageControl.GetNextPagePushedFlag())
			{
				SoundManager.PlaySE(1004);
				MoveToReloadPage(1);
			}
			else if (_uiRaidItemList.pageControl.GetLastPagePushedFlag())
			{
				SoundManager.PlaySE(1004);
				MoveToReloadPage(10);
			}
			else
			{
				// List input is handled only on frames with no close or page button press.
				_uiRaidItemList.Update();
			}
		}

		private void StateReload()
		{
			if (_recvRaidListCount)
			{
				// Re-enables the input that ReloadPage disabled while the page was awaited.
				_uiObserver.setEnableControl(true);
				UpdateList();
				SetState(StateId.RaidList);
			}
		}

		private void StateRaidRewardList()
		{
			if (_uiRaidRewardItemList.GetPushedFlagCloseButton())
			{
				SoundManager.PlaySE(1001);
				// Returning from rewards rebuilds the list from the cached page and restores its
				// earlier scroll position.
				_uiRaidRewardItemList.StartCloseBackAnimation();
				UpdateList();
				_uiRaidItemList.SetPrevScrollPosition();
				_uiRaidItemList.StartOpenAnimation();

				SetState(StateId.RaidList);
			}
			else
			{
				_uiRaidRewardItemList.Update();
			}
		}

		/// <summary>
		/// No per-frame work; OnRecvRaidRewardEvent moves on from this state.
		/// </summary>
		private void StateWaitRaidReward()
		{

		}

		private void StateRelease()
		{
			// Waits until both close animations end before destroying the UI and finishing.
			if (_uiRaidItemList.IsAnimation() || _uiRaidRewardItemList.IsAnimation())
			{
				return;
			}

			Release();
			SetState(StateId.Null);
		}

		private void SendRaidListCount()
		{
			_recvRaidListCount = false;
			_fieldContext.sendBuffer.SendRaidListCount();
			_fieldContext.connectingIcon.Show();
		}

		private void SendRaidRanking(int page)
		{
			// Page 3 gives start 40 and last 59, so 20 rows are requested starting at 40.
			int start = (page - 1) * ViewPageItemMax;
			int last = start + ViewPageItemMax - 1;
			_fieldContext.sendBuffer.SendRaidRanking(start, last - start + 1, -1, 1);
			_fieldContext.connectingIcon.Show();
		}

		private void SendRaidReward(long raidId)
		{
			_fieldContext.sendBuffer.SendRaidReward(raidId);
			_fieldContext.connectingIcon.Show();
		}

		private void BackPresentBoxMenu()
		{
			// Set before closing so GetResult reports PresentBox afterwards; the other close paths
			// keep Default.
			_menuResult = MenuResult.PresentBox;
			BackRootMenu();
		}

		private void BackRootMenu()
		{
			// Blocks input so no further presses register during the close animations.
			_uiObserver.setEnableControl(false);

			_uiRaidItemList.StartCloseAnimation();
			_uiRaidRewardItemList.StartCloseAnimation();

			SetState(StateId.Release);
		}

		private void LocateObjects()
		{
			_uiRaidItemList.SetPosition(0, 0);
			_uiRaidRewardItemList.SetPosition(0, 0);
		}

		private void UpdateList()
		{
			_uiRaidItemList.UpdateItemList(_raidList, _raidListCount, _masterDatas);
		}

		private void MovePage(int page)
		{
			int currentPage = _uiRaidItemList.pageControl.GetCurrentPage();
			int lastPage = _uiRaidItemList.pageControl.GetPages();
			currentPage = Mathf.Clamp(currentPage + page, 1, lastPage);
			_uiRaidItemList.pageControl.SetCurrentPage(currentPage);
		}

		private void UpdatePages()
		{
			// Ceiling division: 41 raids give (41 + 19) / 20 = 3 pages, and zero raids give 0,
			// which is raised to 1.
			int pages = (_raidListCount + ViewPageItemMax - 1) / ViewPageItemMax;
			if (pages <= 0)
			{
				pages = 1;
			}
			_uiRaidItemList.pageControl.SetPages(pages);
		}

		private void ReloadPage()
		{
			// Cleared so Reload waits for this new ranking reply, not an earlier one.
			_recvRaidListCount = false;
			int currentPage = _uiRaidItemList.pageControl.GetCurrentPage();
			SendRaidRanking(currentPage);
			_uiObserver.setEnableControl(false);
			SetState(StateId.Reload);
		}

		private void MoveToReloadPage(int page)
		{
			// The clamped page is stored first, and ReloadPage reads it back to build the request.
			MovePage(page);
			ReloadPage();
		}

		private RaidRankingParameter GetRaidRanking(long raidId)
		{
			// Searches only the currently loaded page and returns null when the id is absent.
			for (int i = 0; i < _raidList.Length; i++)
			{
				RaidRankingParameter raidRanking = _raidList[i];
				if (raidRanking.RaidId == raidId)
				{
					return raidRanking;
				}
			}

			return null;
		}

		private void OnPointerUpRaidItem(UIRaidItemData data)
		{
			SoundManager.PlaySE(1004);

			// Remembered so a later reward claim sends this raid's id.
			_selectedRaidRewardId = data.raidId;
			_uiRaidItemList.StartCloseBackAnimation();
			_uiRaidRewardItemList.UpdateItemList(data.rewardStatus, _masterDatas);
			_uiRaidRewardItemList.StartOpenAnimation();

			SetState(StateId.RaidRewardList);
		}

		private void OnPointerUpRaidRewardItem()
		{
			SoundManager.PlaySE(1004);

			SendRaidReward(_selectedRaidRewardId);
			_uiObserver.setEnableControl(false);

			// Input stays disabled until OnRecvRaidRewardEvent re-enables it.
			SetState(StateId.WaitRaidReward);
		}
	}
}
