/*
 * Edits a three-axis adjust position with sliders in a window anchored to the lower right and
 * animated with SlideInFromRight. Open stores the starting position and the per-axis limits; each
 * Update polls the sliders, copies any change into the current position, and shows a Reset button
 * only while that position differs from the starting one. Reset returns to the starting position
 * and All Reset returns to zero, both by writing values back into the sliders. Per-slider sync
 * buttons toggle their own state and texture region, and callers read the result through
 * currentSliderValue.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro
{
		public class LegacyUIHousingBlockSettingsAdjustWindow : LegacyUIAnimationObject
		{
    private const int SliderNum = 3;

    private const int DefaultSyncButtonIndex = -1;

				LegacyUIHousingAdjustSlider[] _sliders = new LegacyUIHousingAdjustSlider[SliderNum];
				LegacyUIRawImageButton[] _buttons = new LegacyUIRawImageButton[SliderNum];
				const int WindowButtonMax = 3;
				const int WindowButtonClose = 0;
				const int WindowButtonReset = 1;
				const int WindowButtonAllReset = 2;

				private LegacyUIMenuWindow _window;
        /// <summary>
        /// Position given to Open; Reset restores it, and UpdateAdjust compares against it.
        /// </summary>
        private Vector3 _prevAdjustPos;
        private Vector3 _currentAdjustPos;
        private Vector3 _defaultAdjustPos = Vector3.zero;
        /// <summary>
        /// Last values read from the sliders, kept separately so UpdateAdjust can tell which axis
        /// changed.
        /// </summary>
        private Vector3 _currentAdjustPosSlider = Vector3.zero;
				/// <summary>
				/// Toggle state of each sync button, cleared by InitSyncButton on every Open.
				/// </summary>
				private bool[] _isSyncs =  new bool[SliderNum];
		private Message _message;

	public LegacyUIHousingBlockSettingsAdjustWindow (UICanvas uiCanvas, LegacyUICreator uiCreator, FieldMessageResource message) : base (uiCanvas.canvasTransform, "BlockAdjustWindow")
				{
					_message = message.housingNpcuiMessage;
					SetAnimationType (AnimationType.SlideInFromRight);
				SetAnchor (RectTransformAnchor.RightDown);
				_window = new LegacyUIMenuWindow (_rectTransform, uiCreator);
		_window.SetTitle (_message.GetMessage (10046));

				CreateWidnowButtons ();
				CreateSliders (uiCreator);
				CreateButtons (uiCreator);

				LocateObjects ();

				SetSize (552, 568);
		}

		public Vector3 currentSliderValue {
				get{ return _currentAdjustPosSlider; }
		}

		private void CreateWidnowButtons ()
		{
				_window.CreateButtons (WindowButtonMax);//buttonの数
		_window.SetButton (WindowButtonReset, LegacyUIMenuWindow.ButtonType.Normal, _message.GetMessage (10048));
				_window.SetButtonSize (WindowButtonReset, 152);
				_window.SetButtonPosition (WindowButtonReset, 10);
				// Reset starts hidden and appears only once the position differs from the one
				// given to Open, or after All Reset.
				_window.GetButton (WindowButtonReset).gameObject.SetActive (false);
		_window.SetButton (WindowButtonAllReset, LegacyUIMenuWindow.ButtonType.Normal, _message.GetMessage (10049));
				_window.SetButtonSize (WindowButtonAllReset, 152);
				_window.SetButtonPosition (WindowButtonAllReset, 170);
				_window.GetButton (WindowButtonAllReset).gameObject.SetActive (true);
				_window.SetButton (WindowButtonClose, LegacyUIMenuWindow.ButtonType.Cancel, _message.GetMessage (10045));
				_window.GetButton (WindowButtonClose).gameObject.SetActive (true);
				_window.SetButtonSize (WindowButtonClose, 152);
				_window.SetButtonPosition (WindowButtonClose, -170);
		}

		void CreateSliders (LegacyUICreator uiCreator)
		{
				for (int i = 0; i < _sliders.Length; ++i) {
						LegacyUIHousingAdjustSlider slider = new LegacyUIHousingAdjustSlider (_rectTransform, uiCreator);
						_sliders [i] = slider;
						slider.SetValueScale (1/1.0f);
			slider.SetFormat (_message.GetMessage (10050));
				}
		}

		void CreateButtons (LegacyUICreator uiCreator)
		{
				Object texture = UIResource.getResource (UIPreset.GetCommonTexture ());
				for (int i = 0; i < _buttons.Length; ++i) {
						LegacyUIRawImageButton button = new LegacyUIRawImageButton (uiCreator);
						_buttons [i] = button;
						button.SetParent (_rectTransform);
						button.SetAnchor (RectTransformAnchor.Top);
						
						button.baseImage.SetImage (texture);
						button.baseImage.SetUVPixel (512, 88, 56, 56);
						button.baseImage.SetNinePatchBorder (24, 24, 24, 24);
            			button.SetSize (150,50);
						button.SetColliderSize (150,50);
            			button.SetText ("sync");
				}
		}

		public void Update ()
		{
				// Runs before the sliders' own Update calls, so it reads the values they held
				// after their previous Update.
				UpdateAdjust ();

				for (int i = 0; i < _sliders.Length; ++i) {
						_sliders [i].Update ();
				}

				for (int i = 0; i < _buttons.Length; ++i) {
					// Only visible sync buttons are checked, and the break handles at most one
					// toggle per frame.
					if (_buttons [i].gameObject.activeSelf && _buttons[i].GetPushedFlag ()) {
						if (!_isSyncs[i]) {
								SoundManager.PlaySE (1004);
								_buttons [i].baseImage.SetUVPixel (568, 88, 56, 56);
            	_isSyncs[i] = true;
						} else {
							SoundManager.PlaySE (1001);
							_buttons [i].baseImage.SetUVPixel (512, 88, 56, 56);
            	_isSyncs[i] = false;
						}
						break;
					}
		    }

				// Reset and All Reset are exclusive within a frame. All Reset always reveals
				// Reset, even when the starting position was already zero, so the user can return
				// to the position given to Open.
				if (_window.GetButton (WindowButtonReset).GetPushedFlag ()) {
					SoundManager.PlaySE (1004);
					SetToInit ();
					_window.GetButton (WindowButtonReset).SetEnableControl(false);
					_window.GetButton (WindowButtonReset).gameObject.SetActive(false);
				} else if (_window.GetButton (WindowButtonAllReset).GetPushedFlag ()) {
					SoundManager.PlaySE (1004);
					SetToDefault ();
					_window.GetButton (WindowButtonReset).SetEnableControl(true);
					_window.GetButton (WindowButtonReset).gameObject.SetActive(true);
				} 
		}

		public bool GetPushedFlagCloseButton ()
		{
				return _window.GetButton (WindowButtonClose).GetPushedFlag ();
		}

		public void Close ()
		{
				SoundManager.PlaySE (1004);
				StartCloseAnimation ();
		}

    private void SyncSlider(int syncIndex)
    {
        for (int i = 0; i < _sliders.Length; ++i)
        {
            if(syncIndex >= 0)
            {
                _sliders [i].slider.SetValue (_sliders [syncIndex].slider.GetValue ());
            }
        }
    }

		public override void SetSize (float width, float height)
		{
				base.SetSize (width, height);
				_window.SetSize (width, height);
		}

		public override void SetPosition (float x, float y)
		{
				base.SetPosition (x, y);
				// Re-lays out the sliders and buttons after the window moves.
				LocateObjects ();
		}

		private void LocateObjects ()
		{
		// Rows are 136 apart, starting 176 down and raised by 20, so the slider y values are -156,
		// -292 and -428; each sync button sits 65 lower, at -221 for the first.
		float OffsetY = 20;
				for (int i = 0; i < _sliders.Length; ++i) {
			_sliders [i].SetPosition2 (0, -(176 + i * 136) + OffsetY);
				}
				for (int i = 0; i < _buttons.Length; ++i) {
			_buttons [i].SetPosition (150, -(176 + i * 136 + 130 / 2) + OffsetY);
				}
		}

		public void SetEnabled (bool b)
		{
				_window.SetEnableControl (b);
		}

    /// <summary>
    /// Resets the sync state, sets the slider ranges and hides Reset before moving the sliders to
    /// the given position.
    /// </summary>
    public void Open(int current_x, int current_y, int current_z, int limit_x, int limit_y, int limit_z)
    {
        _prevAdjustPos = new Vector3(current_x, current_y, current_z);
        _currentAdjustPos = _prevAdjustPos;
				_window.GetButton (WindowButtonReset).SetEnableControl (false);
				_window.GetButton (WindowButtonReset).gameObject.SetActive (false);
        
        InitSlider(limit_x, limit_y, limit_z);
        RestoreAdjustSlider();
    }

		void InitSyncButton ()
		{
		    for (int i = 0; i < _buttons.Length; ++i) {
				_buttons[i].baseImage.SetUVPixel (512, 88, 56, 56);
				_isSyncs[i] = false;
			}
		}

    void InitSlider(int limit_x, int limit_y, int limit_z)
    {
			InitSyncButton ();
		SetSlider (0, _message.GetMessage (10051), -limit_x, limit_x);
		// The vertical axis runs from 0 to limit_y only, while x and z are symmetric; for example,
		// a limit of 3 gives -3 to 3.
		SetSlider (1, _message.GetMessage (10052), 0, limit_y);
		SetSlider (2, _message.GetMessage (10053), -limit_z, limit_z);
            // Sync buttons are hidden on every open, and Update ignores hidden buttons.
            SetButtonsActive(false);
    }

		void SetButtonsActive (bool b)
		{
		    for (int i = 0; i < _buttons.Length; ++i) {
			_buttons[i].gameObject.SetActive(b);
		    }
		}

    private void UpdateAdjust()
    {
			bool sliderChanged = false;
				float xAmount = GetSliderValue (0);
				// Each axis is compared on its own, and one change flag covers all three; any
				// change also plays a sound and re-evaluates whether Reset is shown.
				if (_currentAdjustPosSlider.x != xAmount) { 
            	_currentAdjustPosSlider.x = xAmount;
						sliderChanged = true;
				}
				float yAmount = GetSliderValue (1);
				if (_currentAdjustPosSlider.y != yAmount) { 
            		_currentAdjustPosSlider.y = yAmount;
									sliderChanged = true;
				}
				float zAmount = GetSliderValue (2);
				if (_currentAdjustPosSlider.z != zAmount) { 
            		_currentAdjustPosSlider.z = zAmount;
									sliderChanged = true;
				}
				if (sliderChanged) {
              _currentAdjustPos.x = _currentAdjustPosSlider.x;
              _currentAdjustPos.y = _currentAdjustPosSlider.y;
              _currentAdjustPos.z = _currentAdjustPosSlider.z;
				}
				if (sliderChanged) {
						bool flag = false;
						// Unity's Vector3 inequality is approximate, so tiny float differences
						// from the starting position do not reveal Reset.
						if (_prevAdjustPos != _currentAdjustPos) {
								flag = true;
						}
						_window.GetButton (WindowButtonReset).SetEnableControl (flag);
				    _window.GetButton (WindowButtonReset).gameObject.SetActive (flag);
				    SoundManager.PlaySE (1003);
				}
    }


   void SetToInit()
   {
       _currentAdjustPos = _prevAdjustPos;
       RestoreAdjustSlider();
   }

   void SetToDefault()
   {
       _currentAdjustPos = _defaultAdjustPos;
       RestoreAdjustSlider();
   }

   void RestoreAdjustSlider()
   {
       // The stored slider values are set before the sliders themselves, so the next UpdateAdjust
       // compares against exactly what was written here.
       _currentAdjustPosSlider.x = _currentAdjustPos.x;
       _currentAdjustPosSlider.y = _currentAdjustPos.y;
       _currentAdjustPosSlider.z = _currentAdjustPos.z;
       SetCurrentValueSlider();
   }

   void SetCurrentValueSlider()
   {
		// Values are rounded to integers before being given to the sliders, whose step SetSlider
		// sets to 1.
		_sliders[0].SetValue(MathHelper.RoundToInt(_currentAdjustPosSlider.x));
		_sliders[1].SetValue(MathHelper.RoundToInt(_currentAdjustPosSlider.y));
		_sliders[2].SetValue(MathHelper.RoundToInt(_currentAdjustPosSlider.z));
   }

   void SetSlider(int index, string title, int min, int max)
   {
		_sliders[index].SetTitle(title);
		_sliders[index].slider.SetRange(min, max);
		_sliders[index].slider.SetStep(1);
		_sliders[index].SetUnit(LegacyUIHousingAdjustSlider.UnitType.None);
   }

   float GetSliderValue(int index)
   {
       return _sliders[index].slider.GetValue();
   }
	}
}
