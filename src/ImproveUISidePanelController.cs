/*
 * Runs the left-hand side menu on the field screen: four shortcut buttons with text labels, a
 * stack of menu entries shown in sliding panels, and a field buff window. The stack holds up to
 * ten SidePanelData entries but draws them with only two panel views: view 1 shows the top entry
 * and animates in or out, and view 0 shows the entry beneath it straight away. While the stack is
 * empty, Update polls the shortcut buttons and the back key; once something is pushed, the buttons
 * are hidden and input goes to the current panel. PopPanel shows the buttons again when the stack
 * empties, and SetAllClose makes the next PopPanel clear the whole stack.
 */
using System;
using UnityEngine;

namespace Briletro
{
	public class ImproveUISidePanelController
	{
		/// <summary>
		/// Width of the panel strip; LocateObjects adds the screen's left edge to it to get
		/// CloseOffsetX.
		/// </summary>
		public const int PanelWidth = 160;

		/// <summary>
		/// Number of panel views that draw the stack; _panelList is sized to match.
		/// </summary>
		public const int PanelMax = 2;

		/// <summary>
		/// Limit on stacked entries; PushPanel refuses to push past it.
		/// </summary>
		public const int PanelDataMax = 10;

		private const float PriorityOffset = -10f;

		private const int LowerPanelIndex = 0;

		private const int HigherPanelIndex = 1;

		/// <summary>
		/// Width of the sliding container, recomputed by LocateObjects as PanelWidth plus the left
		/// screen coordinate.
		/// </summary>
		private int CloseOffsetX = PanelWidth;

		private UICanvas _uiCanvas;

		private FieldMessageResource _message;

		private FieldMain _field;

		private UIField _uiField;

		private SaveData _saveData;

		private LegacyUIAnimationObjectNew _animObject;

		private LegacyUIRawImageButton _mainMenuButton;

		private LegacyUIRawImage _mainMenuTextImage;

		private LegacyUIRawImageButton _subMenuButton;

		private LegacyUIRawImage _subMenuTextImage;

		private LegacyUIRawImageButton _courseMenuButton;

		private LegacyUIRawImage _courseMenuTextImage;

		private LegacyUIRawImageButton _naviMenuButton;

		private LegacyUIRawImage _naviMenuTextImage;

		/// <summary>
		/// Number of entries on the stack; zero means no panel is open and the shortcut buttons are
		/// in use.
		/// </summary>
		private int _panelCount;

		/// <summary>
		/// Two reusable views: index 0 shows the entry below the top, index 1 shows the top entry.
		/// </summary>
		private ImproveUISidePanel[] _panelList = new ImproveUISidePanel[2];

		/// <summary>
		/// Stack of entries, filled from index 0 up to _panelCount - 1; slots above the count are
		/// null.
		/// </summary>
		private SidePanelData[] _panelDataList = new SidePanelData[10];

		/// <summary>
		/// These menus are created on first use by Update and kept for later openings.
		/// </summary>
		private ImproveSidePanelMainMenu _mainMenu;

		private ImproveSidePanelNaviMenu _subMenu;

		private ImproveSidePanelCourseMenu _courseMenu;

		private UIFieldBuffMenu _fieldBuffMenu;

		/// <summary>
		/// Records whether the buff window was opened, so SetActive only toggles the window in that
		/// case.
		/// </summary>
		private bool _isOpenBuffMenu;

		/// <summary>
		/// When set, the next PopPanel empties the whole stack instead of removing one entry.
		/// </summary>
		private bool _allClose;

		/// <summary>
		/// Which view in _panelList takes input: 1 right after a push, 0 after a pop.
		/// </summary>
		private int _currentIndex;

		public ImproveUISidePanelController(UICanvas uiCanvas, UIField uiField, FieldMessageResource message, FieldMain field, SaveData saveData, LegacyUICreator uiCreator)
		{
			_uiCanvas = uiCanvas;
			_uiField = uiField;
			_message = message;
			_field = field;
			_saveData = saveData;

			// All four buttons take their images from the first resource and all four labels from
			// the second.
			UnityEngine.Object resource = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);
			UnityEngine.Object resource2 = UIResource.getResource(UIResource.NUM.LOGO_BISHAMON);
			_mainMenuButton = new LegacyUIRawImageButton(uiCreator);
			_mainMenuButton.SetParent(uiCanvas.canvasTransform);
			_mainMenuButton.SetAnchor(RectTransformAnchor.BottomLeft);
			_mainMenuButton.baseImage.SetImage(resource);
			_mainMenuButton.baseImage.SetUVPixel(95, 57, 44, 44);
			// LocateObjects at the end of the constructor replaces these positions with ones
			// measured from the screen's left and bottom edges.
			_mainMenuButton.SetPosition(44f, 216f + 192f);
			_mainMenuButton.SetSize(44f, 44f);
			_mainMenuButton.SetColliderSize(100f, 100f);
			_subMenuButton = new LegacyUIRawImageButton(uiCreator);
			_subMenuButton.SetParent(uiCanvas.canvasTransform);
			_subMenuButton.SetAnchor(RectTransformAnchor.BottomLeft);
			_subMenuButton.baseImage.SetImage(resource);
			_subMenuButton.baseImage.SetUVPixel(574, 58, 44, 44);
			_subMenuButton.SetPosition(48f, 120f + 192f);
			_subMenuButton.SetSize(44f, 44f);
			_subMenuButton.SetColliderSize(100f, 100f);
			_courseMenuButton = new LegacyUIRawImageButton(uiCreator);
			_courseMenuButton.SetParent(uiCanvas.canvasTransform);
			_courseMenuButton.SetAnchor(RectTransformAnchor.BottomLeft);
			_courseMenuButton.baseImage.SetImage(resource);
			_courseMenuButton.baseImage.SetUVPixel(528, 58, 44, 44);
			_courseMenuButton.SetPosition(50f, 312f + 192f);
			_courseMenuButton.SetSize(44f, 44f);
			_courseMenuButton.SetColliderSize(100f, 100f);
			_naviMenuButton = new LegacyUIRawImageButton(uiCreator);
			_naviMenuButton.SetParent(uiCanvas.canvasTransform);
			_naviMenuButton.SetAnchor(RectTransformAnchor.BottomLeft);
			_naviMenuButton.baseImage.SetImage(resource);
			_naviMenuButton.baseImage.SetUVPixel(139, 57, 44, 44);
			_naviMenuButton.SetPosition(44f, 24f + 192f);
			_naviMenuButton.SetSize(44f, 44f);
			_naviMenuButton.SetColliderSize(100f, 100f);
			_mainMenuTextImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
			_mainMenuTextImage.SetParent(uiCanvas.canvasTransform);
			_mainMenuTextImage.SetAnchor(RectTransformAnchor.BottomLeft);
			_mainMenuTextImage.SetImage(resource2);
			_mainMenuTextImage.SetUVPixel(440, 72, 72, 24);
			_mainMenuTextImage.SetSize(72f, 24f);
			_mainMenuTextImage.SetPosition(44f, 384f);
			_subMenuTextImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
			_subMenuTextImage.SetParent(uiCanvas.canvasTransform);
			_subMenuTextImage.SetAnchor(RectTransformAnchor.BottomLeft);
			_subMenuTextImage.SetImage(resource2);
			_subMenuTextImage.SetUVPixel(440, 96, 72, 24);
			_subMenuTextImage.SetSize(72f, 24f);
			_subMenuTextImage.SetPosition(46f, 284f);
			_courseMenuTextImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
			_courseMenuTextImage.SetParent(uiCanvas.canvasTransform);
			_courseMenuTextImage.SetAnchor(RectTransformAnchor.BottomLeft);
			_courseMenuTextImage.SetImage(resource2);
			_courseMenuTextImage.SetUVPixel(440, 144, 72, 24);
			_courseMenuTextImage.SetSize(72f, 24f);
			_courseMenuTextImage.SetPosition(48f, 90f);
			_naviMenuTextImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
			_naviMenuTextImage.SetParent(uiCanvas.canvasTransform);
			_naviMenuTextImage.SetAnchor(RectTransformAnchor.BottomLeft);
			_naviMenuTextImage.SetImage(resource2);
			_naviMenuTextImage.SetUVPixel(440, 120, 72, 24);
			_naviMenuTextImage.SetSize(72f, 24f);
			_naviMenuTextImage.SetPosition(44f, 190f);
			// Both panel views are children of this container, so sliding it moves the whole panel
			// strip.
			_animObject = new LegacyUIAnimationObjectNew(_uiCanvas.canvasTransform, "SidePanelController");
			_animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft);
			_animObject.SetAnchor(RectTransformAnchor.Left);
			_animObject.SetPosition(80f, 0f);
			for (int i = 0; i < _panelList.Length; i++)
			{
				_panelList[i] = new ImproveUISidePanel(_animObject.GetTransform(), message, saveData, field.fieldContext.characterManager, uiCreator, this);
				// Panel 0 gets priority 0 and panel 1 gets -10, the same step as PriorityOffset.
				_panelList[i].SetPriority((float)i * -10f);
			}
			// The buff window goes on the window-layer canvas, not on the canvas that holds the
			// buttons.
			_fieldBuffMenu = new UIFieldBuffMenu(UICanvasManager.getInstance().getCanvas(UICanvasManager.eCanvasType.WINDOW_LAYER), this, message, uiCreator);
			LocateObjects();
		}

		/// <summary>
		/// Each object is null-checked and then nulled, so calling Destroy a second time does
		/// nothing. The container is destroyed last, after the panels that sit inside it.
		/// </summary>
		public void Destroy()
		{
			if (_mainMenuButton != null)
			{
				_mainMenuButton.Destroy();
				_mainMenuButton = null;
			}
			if (_subMenuButton != null)
			{
				_subMenuButton.Destroy();
				_subMenuButton = null;
			}
			if (_courseMenuButton != null)
			{
				_courseMenuButton.Destroy();
				_courseMenuButton = null;
			}
			if (_naviMenuButton != null)
			{
				_naviMenuButton.Destroy();
				_naviMenuButton = null;
			}
			if (_mainMenuTextImage != null)
			{
				_mainMenuTextImage.Destroy();
				_mainMenuTextImage = null;
			}
			if (_subMenuTextImage != null)
			{
				_subMenuTextImage.Destroy();
				_subMenuTextImage = null;
			}
			if (_courseMenuTextImage != null)
			{
				_courseMenuTextImage.Destroy();
				_courseMenuTextImage = null;
			}
			if (_naviMenuTextImage != null)
			{
				_naviMenuTextImage.Destroy();
				_naviMenuTextImage = null;
			}
			for (int i = 0; i < _panelList.Length; i++)
			{
				if (_panelList[i] != null)
				{
					_panelList[i].Destroy();
					_panelList[i] = null;
				}
			}
			if (_fieldBuffMenu != null)
			{
				_fieldBuffMenu.Destroy();
				_fieldBuffMenu = null;
			}
			if (_animObject != null)
			{
				_animObject.Destroy();
				_animObject = null;
			}
		}

		public void Update()
		{
			// With panels open, the back button on the buff window takes priority: the window
			// closes, the top entry is told it is uncovered, and the rest of the frame is skipped.
			if (_panelCount > 0)
			{
				if (_fieldBuffMenu.GetPushedFlagBackButton())
				{
					SoundManager.PlaySE(1001);
					_fieldBuffMenu.StartCloseAnimation();
					_isOpenBuffMenu = false;
					_panelDataList[_panelCount - 1].PopOverPanel();
					return;
				}
				// The current panel only gets input once the container and both views have stopped
				// animating.
				if (!IsAnimation())
				{
					_panelList[_currentIndex].Update();
				}
			}
			else
			{
				// The buttons are checked in an else-if chain, so at most one of them acts per
				// frame.
				if (_mainMenuButton.GetPushedFlag())
				{
					SoundManager.PlaySE(1004);
					if (_mainMenu == null)
					{
						_mainMenu = new ImproveSidePanelMainMenu(_field, _uiField, _message);
					}
					_mainMenu.Open(this);
				}
				else if (_subMenuButton.GetPushedFlag())
				{
					SoundManager.PlaySE(1004);
					if (_subMenu == null)
					{
						_subMenu = new ImproveSidePanelNaviMenu(_field, _uiField, _message);
					}
					_subMenu.Open(this);
				}
				else if (_courseMenuButton.GetPushedFlag() && _field.GetState() == FieldState.WalkNormal)
				{
					if (_field.userData.courseManager.isAnyCourse())
					{
						SoundManager.PlaySE(1004);
						if (_courseMenu == null)
						{
							_courseMenu = new ImproveSidePanelCourseMenu(_field, _uiField, _message);
						}
						_courseMenu.Open(this);
					}
				}
				else if (_naviMenuButton.GetPushedFlag())
				{
					// Returning here also skips the back-key check and the buff window update for
					// this frame.
					if (!_field.IsUIFieldControlEnabled())
					{
						return;
					}
					SoundManager.PlaySE(1004);
					_field.sceneDirector.TransitionQuestMenuMode(true);
				}
				// The back key opens the logout menu only if no group battle is running, no logout
				// menu is already shown, field control is on and the main button is enabled.
				if (!_field.fieldContext.groupBattleInfo.IsActive() && _field.sceneList.logoutMenu == null && _field.IsUIFieldControlEnabled() && _mainMenuButton.GetEnableControl() && KeyConfig.ActionBackDown())
				{
					_field.sceneDirector.TransitionLogoutMenuMode(false);
					return;
				}
			}
			// Runs whether or not panels are open, except on the early returns above.
			if (_fieldBuffMenu.IsActive())
			{
				_fieldBuffMenu.Update();
			}
		}

		/// <summary>
		/// While panels are open the shortcut buttons stay hidden even if b is true; they reappear
		/// through SetActiveMenuButton once the stack is empty.
		/// </summary>
		public void SetActive(bool b)
		{
			_animObject.SetActive(b);
			if (_isOpenBuffMenu)
			{
				_fieldBuffMenu.SetActive(b);
			}
			if (_panelCount > 0)
			{
				_mainMenuButton.SetActive(false);
				_mainMenuTextImage.SetActive(false);
				_subMenuButton.SetActive(false);
				_subMenuTextImage.SetActive(false);
				_courseMenuButton.SetActive(false);
				_courseMenuTextImage.SetActive(false);
				_naviMenuButton.SetActive(false);
				_naviMenuTextImage.SetActive(false);
			}
			else
			{
				SetActiveMenuButton(b);
			}
		}

		public bool IsActive()
		{
			return _animObject.IsActive();
		}

		/// <summary>
		/// The course button and its label are shown only when a course manager exists and reports
		/// at least one course; otherwise they stay hidden whatever b is.
		/// </summary>
		public void SetActiveMenuButton(bool b)
		{
			_mainMenuButton.SetActive(b);
			_mainMenuTextImage.SetActive(b);
			_subMenuButton.SetActive(b);
			_subMenuTextImage.SetActive(b);
			_naviMenuButton.SetActive(b);
			_naviMenuTextImage.SetActive(b);

			if (_field.userData.courseManager != null)
			{
				if (_field.userData.courseManager.isAnyCourse())
				{
					_courseMenuButton.SetActive(b);
					_courseMenuTextImage.SetActive(b);
				}
				else
				{
					_courseMenuButton.SetActive(false);
					_courseMenuTextImage.SetActive(false);
				}
			}
			else
			{
				_courseMenuButton.SetActive(false);
				_courseMenuTextImage.SetActive(false);
			}
		}

		/// <summary>
		/// Also passes the state to both panel views. The course button is left out here and keeps
		/// its current enable state.
		/// </summary>
		public void TotalizedEnableStatedChanged(bool b)
		{
			for (int i = 0; i < _panelList.Length; i++)
			{
				_panelList[i].TotalizedEnableStatedChanged(b);
			}
			_mainMenuButton.SetEnableControl(b);
			_subMenuButton.SetEnableControl(b);
			_naviMenuButton.SetEnableControl(b);
		}

		public void SetEnableControl(bool b)
		{
			for (int i = 0; i < _panelList.Length; i++)
			{
				_panelList[i].SetEnableControl(b);
			}
		}

		public void SetEnableControlMenuButton(bool b)
		{
			SetEnableMainMenuButton(b);
			SetEnableSubMenuButton(b);
			SetEnableCourseMenuButton(b);
			SetEnableNaviMenuButton(b);
		}

		/// <summary>
		/// Copying the button's colour to its label makes the text dim or brighten together with
		/// the button.
		/// </summary>
		public void SetEnableMainMenuButton(bool b)
		{
			_mainMenuButton.SetEnableControlReserve(b);
			_mainMenuButton.SetEnableControlColor(b);
			_mainMenuTextImage.SetColor(_mainMenuButton.baseImage.GetColor());
		}

		/// <summary>
		/// During a group battle, this button is always disabled, whatever b is.
		/// </summary>
		public void SetEnableSubMenuButton(bool b)
		{
			if (_field.fieldContext.groupBattleInfo.IsActive())
			{
				b = false;
			}
			_subMenuButton.SetEnableControlReserve(b);
			_subMenuButton.SetEnableControlColor(b);
			_subMenuTextImage.SetColor(_subMenuButton.baseImage.GetColor());
		}

		/// <summary>
		/// With no course, nothing changes and the button keeps its earlier state.
		/// </summary>
		public void SetEnableCourseMenuButton(bool b)
		{
			if (_field.userData.courseManager.isAnyCourse())
			{
				_courseMenuButton.SetEnableControlReserve(b);
				_courseMenuButton.SetEnableControlColor(b);
				_courseMenuTextImage.SetColor(_courseMenuButton.baseImage.GetColor());
			}
		}

		public void SetEnableNaviMenuButton(bool b)
		{
			if (_field.fieldContext.groupBattleInfo.IsActive())
			{
				b = false;
			}
			_naviMenuButton.SetEnableControlReserve(b);
			_naviMenuButton.SetEnableControlColor(b);
			_naviMenuTextImage.SetColor(_naviMenuButton.baseImage.GetColor());
		}

		/// <summary>
		/// Returns the view that shows the new entry, or null when ten entries are already stacked;
		/// in that case nothing changes. Example with one entry on the stack: that entry is told it
		/// is covered, the new entry goes into slot 1, view 0 shows slot 0 without animation, view
		/// 1 animates the new entry in, and the count becomes 2.
		/// </summary>
		public ImproveUISidePanel PushPanel(SidePanelData data)
		{
			ImproveUISidePanel result = null;
			if (_panelCount < PanelDataMax)
			{
				// Only the entry pushed onto an empty stack is marked as root.
				data.SetIsRoot(_panelCount == 0);
				if (_panelCount > 0)
				{
					_panelDataList[_panelCount - 1].PushOverPanel();
				}
				_panelDataList[_panelCount] = data;
				if (_panelCount > 0)
				{
					_panelList[0].SetPanelData(_panelDataList[_panelCount - 1]);
					_panelList[0].OpenImmediate();
				}
				result = _panelList[1];
				result.SetPanelData(data);
				result.SetEnableControl(true);
				result.StartOpenAnimation();
				_currentIndex = 1;
				_panelCount++;
				_mainMenuButton.SetActive(false);
				_mainMenuTextImage.SetActive(false);
				_subMenuButton.SetActive(false);
				_subMenuTextImage.SetActive(false);
				_courseMenuButton.SetActive(false);
				_courseMenuTextImage.SetActive(false);
				_naviMenuButton.SetActive(false);
				_naviMenuTextImage.SetActive(false);
				_uiField.HideAutoRunButton();
				_uiField.uiShopIcon.StartCloseAnimation();
				// Opening a panel closes any open buff window.
				if (_fieldBuffMenu.IsActive())
				{
					_fieldBuffMenu.StartCloseAnimation();
					_isOpenBuffMenu = false;
				}
			}
			return result;
		}

		/// <summary>
		/// Example with two entries: the count drops to 1, view 1 is given slot 1 so it animates
		/// out with that entry's content, slot 1 is cleared, and view 0 shows slot 0. Entry 0 is
		/// then told it is uncovered.
		/// </summary>
		public void PopPanel()
		{
			if (_panelCount > 0)
			{
				// Close-all path: clears every entry, animates out whichever views are visible,
				// and resets the flag so later pops remove one entry again. The entries are not
				// told they are uncovered on this path.
				if (_allClose)
				{
					for (int i = 0; i < _panelCount; i++)
					{
						_panelDataList[i] = null;
					}
					for (int i = 0; i < _panelList.Length; i++)
					{
						if (_panelList[i].IsActive())
						{
							_panelList[i].StartCloseAnimation();
						}
					}
					_panelCount = 0;
					_allClose = false;
					_uiField.uiShopBanner.StartCloseAnimation();
				}
				else
				{
					_panelCount--;
					_panelList[1].SetPanelData(_panelDataList[_panelCount]);
					_panelList[1].StartCloseAnimation();
					_panelDataList[_panelCount] = null;
					if (_panelCount > 0)
					{
						_panelList[0].SetPanelData(_panelDataList[_panelCount - 1]);
						_panelList[0].OpenImmediate();
					}
					else
					{
						// When the last entry is popped, view 0 closes without animation while
						// view 1 animates out.
						_panelList[0].CloseImmediate();
					}
				}
				// The new top entry, if any, is now shown in view 0, so input goes there.
				_currentIndex = 0;
				if (_panelCount == 0)
				{
					SetActiveMenuButton(true);
					_field.CheckAutoButtonView();
					// The shop icon returns only outside a group battle and only if the config
					// allows it.
					if (!_field.fieldContext.groupBattleInfo.IsActive() && _saveData.configData.IsShopIconVisible())
					{
						_uiField.uiShopIcon.StartOpenAnimation();
					}
				}
				else
				{
					_panelDataList[_panelCount - 1].PopOverPanel();
					_uiField.HideAutoRunButton();
				}
				if (_fieldBuffMenu.IsActive())
				{
					_fieldBuffMenu.StartCloseAnimation();
					_isOpenBuffMenu = false;
				}
			}
			else
			{
				// Clears a SetAllClose made while the stack was empty, so it cannot affect a later
				// pop.
				_allClose = false;
			}
		}

		/// <summary>
		/// Returns null while the stack is empty.
		/// </summary>
		public ImproveUISidePanel GetCurrentSidePanel()
		{
			if (_panelCount > 0)
			{
				return _panelList[_currentIndex];
			}
			return null;
		}

		/// <summary>
		/// Compares by reference against the entry shown in the view that has input; false when
		/// nothing is open.
		/// </summary>
		public bool IsCurrentPanel(SidePanelData data)
		{
			ImproveUISidePanel currentSidePanel = GetCurrentSidePanel();
			if (currentSidePanel != null && data == currentSidePanel.GetPanelData())
			{
				return true;
			}
			return false;
		}

		public void CalledChangedScreenSize()
		{
			LocateObjects();
			_fieldBuffMenu.CalledChangedScreenSize();
		}

		public void SetAllClose()
		{
			_allClose = true;
		}

		/// <summary>
		/// Sets the flag first, so this single PopPanel call empties the whole stack.
		/// </summary>
		public void PopAll()
		{
			SetAllClose();
			PopPanel();
		}

		public int GetPanelCount()
		{
			return _panelCount;
		}

		public void SetBuff(ActiveFieldBuff fieldBuff, ActiveBondBuff bondBuff, MasterDatas masterDatas)
		{
			_fieldBuffMenu.UpdateItemList(fieldBuff, bondBuff, masterDatas);
		}

		/// <summary>
		/// Expects at least one entry on the stack, because it tells the top entry it is now
		/// covered by the buff window.
		/// </summary>
		public void OpenFieldBuff()
		{
			_isOpenBuffMenu = true;
			_fieldBuffMenu.StartOpenAnimation();
			_fieldBuffMenu.CalledChangedScreenSize();
			_panelDataList[_panelCount - 1].PushOverPanel();
		}

		/// <summary>
		/// Does nothing if the buff window is not active, so the top entry is not told it is
		/// uncovered twice.
		/// </summary>
		public void CloseFieldBuff()
		{
			if (_fieldBuffMenu.IsActive())
			{
				_isOpenBuffMenu = false;
				_fieldBuffMenu.StartCloseAnimation();
				_panelDataList[_panelCount - 1].PopOverPanel();
			}
		}

		public LegacyUIRawImageButton GetMainMenuButton()
		{
			return _mainMenuButton;
		}

		public LegacyUIRawImageButton GetSubMenuButton()
		{
			return _subMenuButton;
		}

		public void OnWalkStart()
		{
			if (_courseMenu != null)
			{
				_courseMenu.DisableMenuCheck();
			}
		}

		/// <summary>
		/// True if the container or either panel view is animating; Update holds panel input until
		/// this is false.
		/// </summary>
		public bool IsAnimation()
		{
			bool result = false;
			if (_animObject.IsAnimation())
			{
				result = true;
			}
			if (!result)
			{
				for (int i = 0; i < _panelList.Length; i++)
				{
					result = _panelList[i].IsAnimation();
					if (result)
					{
						break;
					}
				}
			}
			return result;
		}

		public void StartOpenAnimation()
		{
		}

		public void UpdateOpenAnimation(float t)
		{
		}

		public void EndOpenAnimation()
		{
		}

		/// <summary>
		/// Moves the container to x = -80 before closing it.
		/// </summary>
		public void StartCloseAnimation()
		{
			_animObject.SetPosition(-80f, 0f);
			_animObject.StartCloseAnimation();
		}

		public void UpdateCloseAnimation(float t)
		{
		}

		/// <summary>
		/// Places every button and label relative to the screen's left and bottom edges. Each label
		/// sits below its button by half their combined heights, plus a small offset. For the main
		/// label: 408 + bottom - (44 + 24) × 0.5 + 10 = 384 + bottom.
		/// </summary>
		private void LocateObjects()
		{
			float leftX = UIGlobal.uiScreen.coords.getLeftX();
			float bottomY = UIGlobal.uiScreen.coords.getBottomY();
			CloseOffsetX = PanelWidth + (int)leftX;
			_mainMenuButton.SetPosition(leftX + 44f, 408f + bottomY);
			_mainMenuTextImage.SetPosition(leftX + 44f, 408f + bottomY - (_mainMenuButton.GetSize().y + _mainMenuTextImage.GetSize().y) * 0.5f + 10f);
			_subMenuButton.SetPosition(leftX + 48f, 312f + bottomY);
			_subMenuTextImage.SetPosition(leftX + 48f - 2f, 312f + bottomY - (_subMenuButton.GetSize().y + _subMenuTextImage.GetSize().y) * 0.5f + 6f);
			_naviMenuButton.SetPosition(leftX + 44f, 216f + bottomY);
			_naviMenuTextImage.SetPosition(leftX + 44f, 216f + bottomY - (_naviMenuButton.GetSize().y + _naviMenuTextImage.GetSize().y) * 0.5f + 8f);
			_courseMenuButton.SetPosition(leftX + 50f, 120f + bottomY);
			_courseMenuTextImage.SetPosition(leftX + 50f - 2f, 120f + bottomY - (_courseMenuButton.GetSize().y + _courseMenuTextImage.GetSize().y) * 0.5f + 4f);
			// The container is as wide as CloseOffsetX and one unit taller than the screen, and it
			// is centred at half its width so its left side lines up with x = 0.
			_animObject.SetSize((float)CloseOffsetX, UIGlobal.uiScreen.getHeight() + 1);
			_animObject.SetPosition((float)CloseOffsetX * 0.5f, 0f);
			for (int i = 0; i < _panelList.Length; i++)
			{
				_panelList[i].CalledChangedScreenSize();
			}
		}
	}
}
