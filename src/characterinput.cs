/*
 * Turns pointer drags, taps and held keys into character movement and camera control, with a
 * separate path for each input type: field, action, battle, snap and mining. EventSystem callbacks
 * (OnDrag, OnEndDrag, OnPointerClick) only record state: the movement drag pointer, two camera
 * touch slots and camera request flags. The per-frame Execute reads that state and applies it to
 * the character or to the matching camera from CameraManager. CalcCameraMoveRange and
 * IsInvertCameraArea split the screen into a movement side and a camera side, so the same gesture
 * moves the character or the camera depending on where it was pressed. SetInputType and
 * SetEnabled(false) both end in ResetAll, which also clears the snap callbacks, so those must be
 * registered after switching to snap input.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro
{
    /// <summary>
    /// A plain class with no base type: its owner must forward EventSystem pointer events to
    /// OnDrag, OnEndDrag and OnPointerClick and call Execute with the controlled character once per
    /// frame, since several steps scale by Time.deltaTime.
    /// </summary>
    public class CharacterInput
    {
        /// <summary>
        /// A tap counts as a hold, and is ignored by every click handler, when Time.unscaledTime
        /// minus eventData.clickTime is at least this many seconds.
        /// </summary>
        private const float HoldThresholdTime = 0.5f;

        //! スワイプ判定として扱う距離
        private const float DragDistance = 50.0f;

        //! ダブルタップ時間 秒
        private const float DoubleTapTime = 0.3f;

        private const float MovePadMargin = 0.0f;

        /// <summary>
        /// Pixels a pointer must travel from its press point before a movement drag is claimed, and
        /// also the dead zone inside which the movement vector stays zero; it is always compared
        /// squared, so 20 becomes 400.
        /// </summary>
        private const float DragMargin = 20.0f;

        /// <summary>
        /// Seconds allowed between the ends of two qualifying upward swipes for OnEndDragField to
        /// start auto-run.
        /// </summary>
        private const float AutoRunMargin = 0.5f;

        /// <summary>
        /// Fractions of the screen's vertical extent used by CalcCameraMoveRange for the look-up
        /// and look-down tap bands: Horizontal values apply in landscape, Vertical values in
        /// portrait. Example: a portrait height of 1000 puts the look-up band above y = 500 and the
        /// look-down band below y = 100.
        /// </summary>
        private const float CameraMoveHorizontalLookUp = 0.3f;
        private const float CameraMoveHorizontalLookDown = 0.2f;
        private const float CameraMoveVerticalLookUp = 0.5f;
        private const float CameraMoveVerticalLookDown = 0.1f;


        /// <summary>
        /// Pitch (Euler X) limits: the stick, free, snap and key paths clamp the added pitch so
        /// that the current pitch plus the addition stays between CameraLookUpAngle and
        /// CameraLookDownAngle.
        /// </summary>
        public const float CameraLookDownAngle = 70f;
        public const float CameraLookUpAngle = -30f;

        /// <summary>
        /// Multipliers applied to the mouse wheel delta or the pinch pixel delta before
        /// MoveDistanceTarget; BattleMouseTranslateSensitivity scales the lock-on look-at offset in
        /// battle.
        /// </summary>
        private const float MouseZoomSensitivity = 4f;
        private const float TouchZoomSensitivity = 0.04f;
        private const float BattleMouseTranslateSensitivity = 0.1f;
        private const float BattleMouseZoomSensitivity = 4f;

		/// <summary>
		/// Shows the on-screen stick during a field movement drag. HideControlStick dereferences
		/// it, so it must be assigned before Init, SetInputType or SetEnabled(false), because each
		/// of them reaches ResetAll.
		/// </summary>
		public UIFieldControlStick uiControlStick = null;

		/// <summary>
		/// Bit flags: MoveDisabled stops field movement and auto-run, and CameraDisabled skips all
		/// camera work in field, action, battle and mining. Snap input checks neither flag.
		/// </summary>
		public CharacterInputFlag flags = 0;

        /// <summary>
        /// -100 means no pointer owns the movement drag. Otherwise it holds the pointer that first
        /// moved past DragMargin on the movement side; OnPointerClick drops clicks from that
        /// pointer.
        /// </summary>
        private int dragPointerId = -100;
        /// <summary>
        /// True while a movement drag is claimed. It stops keyboard input from overwriting
        /// moveVector or snapMoveVec and is required for camera trace.
        /// </summary>
        private bool isDrag = false;
        /// <summary>
        /// Keys give axes of -1, 0 or 1 (times 1000 when running); a touch gives the local-space
        /// offset from the press point, or zero inside the DragMargin dead zone.
        /// </summary>
        public Vector2 moveVector = Vector2.zero;
        /// <summary>
        /// Touch offset placed on the XZ plane. ControlCameraTrace measures its angle from forward
        /// to turn the camera toward the drag direction.
        /// </summary>
        private Vector3 movePlayerTouchVec = Vector3.zero;

        /// <summary>
        /// Only Execute checks this; the pointer event handlers still run while it is false.
        /// </summary>
        private bool enabled = false;

        /// <summary>
        /// Optional callbacks; each is null-checked before it is invoked.
        /// </summary>
        public CallBack OnFinishAutoRun = null;
        public CallBack OnStartAutoRun = null;
        public CallBack OnClickFieldCallBack = null;

        /// <summary>
        /// Selects which Execute, drag and click handlers run; change it only through SetInputType
        /// so the state is reset.
        /// </summary>
        private CharacterInputType _inputType = CharacterInputType.Field;
        /// <summary>
        /// Unscaled time of the last accepted tap, shared by the field, battle and snap click
        /// handlers for double-tap detection.
        /// </summary>
        private float lastTapTime = 0.0f;
        /// <summary>
        /// Unscaled end time of the first swipe of a possible auto-run pair, or 0 when no swipe is
        /// pending.
        /// </summary>
        private float autoRunBeginTime = 0.0f;

        /// <summary>
        /// Latest pointer data for one camera pointer, copied from its most recent drag event; a
        /// pointerId of -100 marks the slot as free.
        /// </summary>
        private class TouchInfo
        {
            public int pointerId = 0;
            public Vector2 pressPosition = Vector2.zero;
            public Vector2 position = Vector2.zero;
            public Vector2 delta = Vector2.zero;
        }

        /// <summary>
        /// Two slots, so at most two pointers control the camera: the first one drags and the
        /// second one pinches.
        /// </summary>
        private TouchInfo [] cameraTouchInfos = new TouchInfo [] { new TouchInfo(), new TouchInfo() };
        /// <summary>
        /// True after one qualifying upward swipe while a second is awaited within AutoRunMargin.
        /// </summary>
        private bool autoRunBeginFlag = false;

        /// <summary>
        /// Auto-run request set by AutoRun. ControlCharacterField copies it onto the character
        /// every frame until ResetCameraStick clears it.
        /// </summary>
        private bool isAutoRun = false;

        /// <summary>
        /// Signature shared by the auto-run start, stop and field-click callbacks.
        /// </summary>
        public delegate void CallBack();
        public void SetCallBackOnStopAutoRunEvent(CallBack callback)
        {
            OnFinishAutoRun = callback;
        }
        public void SetCallBackOnStartAutoRunEvent(CallBack callback)
        {
            OnStartAutoRun = callback;
        }
        /// <summary>
        /// Called whenever auto-run stops, including every frame that field movement is disabled.
        /// </summary>
        private void StopAutoRunCallBack()
        {
            if (OnFinishAutoRun != null) OnFinishAutoRun();
        }
        private void StartAutoRunCallBack()
        {
            if (OnStartAutoRun != null) OnStartAutoRun();
        }

        /// <summary>
        /// None, Drag (one camera pointer) or Pinch (two). UpdateCameraTouchInfo moves it forward,
        /// and the end of any tracked camera pointer's drag resets it to None.
        /// </summary>
        private enum CameraStateId
        {
            None,
            Drag,
            Pinch,
        }
        private CameraStateId cameraState = CameraStateId.None;
        /// <summary>
        /// Slot index of the pointer that started the camera drag; the drag, stick and snap helpers
        /// read this slot.
        /// </summary>
        private int cameraDragTouchIndex = 0;
        /// <summary>
        /// Distance between the two camera pointers at the previous pinch step, in pixels. It is
        /// seeded from the two press points when the pinch starts.
        /// </summary>
        private float cameraPrevZoomDistance = 0.0f;

        /// <summary>
        /// Holds the free-look offset from cameraTouchEulerAngle when set by CameraFree, or a
        /// per-frame yaw step when set by CameraTrace; the isCameraFree and isCameraTrace flags
        /// decide how it is read.
        /// </summary>
        private Vector3 cameraMoveEulerAngle = Vector3.zero;
        /// <summary>
        /// Camera Euler angle captured when free look begins, with pitch mapped into -180..180 so
        /// that it compares correctly with the look limits.
        /// </summary>
        public Vector3 cameraTouchEulerAngle = Vector3.zero;
        /// <summary>
        /// Look-at offset rebuilt from the drag delta on each lock-on battle frame and passed to
        /// AddLookatOffset.
        /// </summary>
        public Vector3 offsetLookAt = Vector3.zero;

        /// <summary>
        /// Camera requests raised by taps and drags and applied by the Execute paths. In this
        /// class, only ResetCameraStick clears them.
        /// </summary>
        public bool isCameraReset = false;
        public bool isCameraXAngleReset = false;
        private bool isCameraLookUp = false;
        private bool isCameraLookDown = false;
        private bool isCameraTrace = false;
        private bool isCameraFreeBegin = false;
        private bool isCameraFree = false;

        /// <summary>
        /// Source of the screen split, rotation angle, axis inversion, trace and auto-run settings;
        /// nearly every handler reads it.
        /// </summary>
        private ConfigData config = null;

        public CharacterInput(ConfigData configData)
        {
            config = configData;
        }

        /// <summary>
        /// Rebuilds both touch slots, clears all state and switches to field input, which also
        /// takes the field camera out of action mode.
        /// </summary>
        public void Init()
        {
            cameraTouchInfos = new TouchInfo [2];
            for (int i = 0; i < cameraTouchInfos.Length; i++)
            {
                cameraTouchInfos [i] = new TouchInfo();
            }

            ResetAll();

            SetInputType(CharacterInputType.Field);
        }

        /// <summary>
        /// Does nothing until SetEnabled(true). The battle, snap and mining paths never read the
        /// character argument.
        /// </summary>
        public void Execute(Character character)
        {
            if (!enabled) return;

            switch (_inputType)
            {
                case CharacterInputType.Field:
                    ExecuteField(character);
                    break;

                case CharacterInputType.Action:
                    ExecuteAction(character);
                    break;

                case CharacterInputType.Battle:
                    ExecuteBattle(character);
                    break;
                
                case CharacterInputType.Snap:
                    ExecuteSnap(character);
                    break;

                case CharacterInputType.Mining:
                    ExecuteMining(character);
                    break;
            }
        }

        private void ResetMoveStick()
        {
            moveVector = Vector2.zero;
        }

        /// <summary>
        /// Clears every pending camera request and the auto-run request. isCameraXAngleReset and
        /// the stored angles keep their values.
        /// </summary>
        public void ResetCameraStick()
        {
            isCameraReset = false;
            isCameraLookDown = false;
            isCameraLookUp = false;
            isCameraFree = false;
            isCameraFreeBegin = false;
            isCameraTrace = false;

            isAutoRun = false;
        }

        /// <summary>
        /// Disabling resets all tracking first, so a pointer held across the toggle cannot keep
        /// driving movement or the camera.
        /// </summary>
        public void SetEnabled(bool flag)
        {
            if (flag == false)
            {
                ResetAll();
            }

            enabled = flag;
        }

        /// <summary>
        /// Action input turns on the field camera's action mode and zeroes the height and focus
        /// offsets that OnDragAction accumulates. Field input turns action mode off, and the other
        /// types leave the field camera untouched.
        /// </summary>
        public void SetInputType(CharacterInputType inputType)
        {
            _inputType = inputType;

            if (_inputType == CharacterInputType.Action)
            {
                CameraField camera = CameraManager.CameraField;
                camera.SetActionMode(true);

                camera.deltaHeight = 0.0f;
                camera.deltaFocus.x = 0.0f;
            }
            else if (_inputType == CharacterInputType.Field)
            {
                CameraField camera = CameraManager.CameraField;
                camera.SetActionMode(false);
            }

            ResetAll();
        }

        public bool IsInputType(CharacterInputType _type)
        {
            return _inputType == _type;
        }

        public bool IsEnabled()
        {
            return enabled;
        }

        /// <summary>
        /// True while one or two camera pointers are tracked.
        /// </summary>
        public bool IsMoveCamera()
        {
            return cameraState != CameraStateId.None;
        }

        public bool IsAutoRun()
        {
            return isAutoRun;
        }


        /// <summary>
        /// Routes a forwarded drag event to the handler for the current input type.
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
            switch (_inputType)
            {
                case CharacterInputType.Field:
                    OnDragField(eventData);
                    break;

                case CharacterInputType.Action:
                    OnDragAction(eventData);
                    break;

                case CharacterInputType.Battle:
                    OnDragBattle(eventData);
                    break;
                
                case CharacterInputType.Snap:
                    OnDragSnap(eventData);
                    break;

                case CharacterInputType.Mining:
                    OnDragMining(eventData);
                    break;
            }
        }

        /// <summary>
        /// Mining ends drags through the field handler, so a mining swipe also goes through the
        /// auto-run double-swipe check.
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            switch (_inputType)
            {
                case CharacterInputType.Field:
                    OnEndDragField(eventData);
                    break;

                case CharacterInputType.Action:
                    OnEndDragAction(eventData);
                    break;

                case CharacterInputType.Battle:
                    OnEndDragBattle(eventData);
                    break;
                
                case CharacterInputType.Snap:
                    OnEndDragSnap(eventData);
                    break;

                case CharacterInputType.Mining:
                    OnEndDragField(eventData);
                    break;
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // A click from the pointer that currently owns the movement drag is dropped, so the
            // drag is not also read as a tap.
            if (dragPointerId != -100 && dragPointerId == eventData.pointerId)
            {
                return;
            }

            // Field, action and mining share the field tap logic and then invoke
            // OnClickFieldCallBack.
            switch (_inputType)
            {
                case CharacterInputType.Field:
                case CharacterInputType.Action:
				case CharacterInputType.Mining:
                    OnPointerClickField(eventData);

                    if (OnClickFieldCallBack != null) OnClickFieldCallBack();
                    break;

                case CharacterInputType.Battle:
                    OnPointerClickBattle(eventData);
                    break;
                
                case CharacterInputType.Snap:
                    OnPointerClickSnap(eventData);
                    break;
                
                default:
                    break;
            }
        }

        /// <summary>
        /// Movement runs first, so the navigation-follow check in ControlCameraField sees this
        /// frame's auto-run state.
        /// </summary>
        private void ExecuteField(Character character)
        {
            ControlCharacterField(character);
            ControlCameraField(character, false);
        }

        /// <summary>
        /// Only the camera is driven; movement keys are not read in action input.
        /// </summary>
        private void ExecuteAction(Character character)
        {
            ControlCameraField(character, true);
        }

        /// <summary>
        /// Exactly one of the drag, pinch, navigation-follow or trace branches runs; free look,
        /// keyboard rotation, zoom and the look and reset requests are then applied on top.
        /// </summary>
        private void ControlCameraField(Character character, bool is_action)
        {
            if ((flags & CharacterInputFlag.CameraDisabled) == 0)
            {
                CameraField camera = CameraManager.CameraField;

                if (cameraState == CameraStateId.Drag)
                {
                    // Free drag type maps the finger offset to an absolute angle applied further
                    // down through isCameraFree. Stick type adds a rate every frame for as long as
                    // the finger stays away from its press point.
                    if (config.GetCameraControlDragType() == CameraControlDragType.Free)
                    {
                        ControlCameraFree(config);
                    }
                    else
                    {
                        Vector3 resultCameraAddAngle;
                        ControlCameraStick(camera.GetNormalEulerAngle(), config, out resultCameraAddAngle);
                        camera.AddCameraPosition(resultCameraAddAngle);
                    }
                }
                else if (cameraState == CameraStateId.Pinch)
                {
                    float resultDeltaDistance;
                    // Pinch zoom. The result is zero on frames where the fingers do not move apart
                    // or together.
                    ControlCameraPinch(out resultDeltaDistance);

                    if (resultDeltaDistance != 0.0f)
                    {
                        camera.MoveDistanceTarget(resultDeltaDistance * TouchZoomSensitivity);
                        // Writes the new distance back, so the zoom persists in the configuration.
                        config.SetCameraDistance(camera.GetDistanceTargetByConfig());
                    }
                }
                else if (camera.field != null && !is_action && config.IsCameraTrace() && character.isAutoRun &&
                         camera.field.fieldContext.navigateManager.isNavigate)
                {
                    // Navigation follow: while the character auto-runs along an active navigation
                    // route with camera trace on, pitch eases toward 10 and yaw toward a chosen
                    // forward direction.
                    Vector3 normalEuler = camera.GetNormalEulerAngle();

                    // Remaining pitch error to the target of 10; it is scaled below by the
                    // per-frame factor.
                    float x_euler_delta = 10f - normalEuler.x;

                    // The direction to face is the character's own facing when navigation is
                    // suspended, when no partner exists, or when the partner is within 1 unit
                    // horizontally; otherwise it is the horizontal direction to the partner.
                    Vector3 forward = Vector3.forward;

                    if (camera.field.fieldContext.navigateManager.isNavigateSuspend)
                    {
                        forward = character.GetTransformForward();
                    }
                    else
                    {
                        Character partner = camera.field.fieldContext.characterManager.GetPartner();

                        if (partner != null)
                        {
                            Vector3 distance = partner.Position - character.Position;
                            // Height is dropped, so only the horizontal distance and direction
                            // count.
                            distance.y = 0;

                            if (distance.sqrMagnitude <= 1)
                            {
                                forward = character.GetTransformForward();
                            }
                            else
                            {
                                forward = distance.normalized;
                            }
                        }
                        else
                        {
                            forward = character.GetTransformForward();
                        }
                    }

                    // Yaw of the chosen direction in degrees, from 0 to 360.
                    float toRotate = Quaternion.LookRotation(forward)
                        .eulerAngles.y;

                    // Yaw error relative to the camera, wrapped into -180..180 so the camera turns
                    // the short way. Example: camera yaw 350 and target 10 give -340, which
                    // becomes 20.
                    toRotate = -normalEuler.y + toRotate;
                    toRotate = toRotate%360f;

                    if (toRotate >= 180f)
                    {
                        toRotate -= 360f;
                    }
                    else if (toRotate <= -180f)
                    {
                        toRotate += 360f;
                    }

                    // Each frame moves min(3 × deltaTime, 1) of the remaining error without
                    // overshooting. At 60 fps the factor is 0.05, so a 20-degree yaw error becomes
                    // a 1-degree step.
                    x_euler_delta *= Mathf.Min(3f*Time.deltaTime, 1f);
                    toRotate *= Mathf.Min(3f*Time.deltaTime, 1f);

                    camera.AddCameraPosition(new Vector3 (x_euler_delta, toRotate, 0f));
                }
                else
                {
                    // With no camera pointer, camera trace may turn the camera toward an active
                    // movement drag.
                    ControlCameraTrace(config);
                }

                // While isCameraFreeBegin is set, the current angle is captured with its pitch
                // mapped from 0..360 into -180..180, and free look starts with a zero offset.
                if (isCameraFreeBegin)
                {
                    cameraTouchEulerAngle = camera.GetNormalEulerAngle();
                    if (cameraTouchEulerAngle.x > 180.0f) cameraTouchEulerAngle.x -= 360.0f;
                    CameraFree(Vector3.zero);
                }
                // Free look sets an absolute angle: the captured start angle plus the offset from
                // ControlCameraFree.
                if (isCameraFree)
                {
                    camera.SetCameraPosition(cameraTouchEulerAngle + cameraMoveEulerAngle);
                }

                // Trace adds its yaw step each frame it is set. Otherwise the camera keys and the
                // mouse wheel apply, and the resulting distance is saved to the config.
                if (isCameraTrace)
                {
                    camera.AddCameraPosition(cameraMoveEulerAngle);
                }
                else
                {
                    Vector3 resultKeyAddAngle;
                    float resultDeltaDistance;
                    ControlCameraKey(camera.GetNormalEulerAngle(), config, out resultKeyAddAngle, out resultDeltaDistance);

                    if (resultKeyAddAngle.x != 0 || resultKeyAddAngle.y != 0)
                    {
                        camera.AddCameraPosition(resultKeyAddAngle);
                    }

                    if (resultDeltaDistance != 0.0f)
                    {
                        camera.MoveDistanceTarget(resultDeltaDistance * MouseZoomSensitivity);
                        config.SetCameraDistance(camera.GetDistanceTargetByConfig());
                    }
                }

                // Double-tap requests; the camera methods run on every Execute while the flags
                // stay set.
                if (isCameraLookDown) camera.SetCameraLookDown();
                if (isCameraLookUp) camera.SetCameraLookUp();
                if (isCameraReset) camera.ResetCameraAngle(isCameraXAngleReset);
            }
        }

        /// <summary>
        /// Reads the movement keys, merges them with touch input and manages the character's
        /// auto-run.
        /// </summary>
        private void ControlCharacterField(Character character)
        {
            if ((flags & CharacterInputFlag.MoveDisabled) == 0)
            {

					Vector2 vec = Vector2.zero;
					// The auto-run key flips the character's auto-run on the frame it is pressed.
					if (KeyConfig.ActionDown (KeyActionType.CharacterAutorun))
					{
						//オートラン
						character.isAutoRun = !character.isAutoRun;
					}

					// Forward beats back and left beats right when both are held, so each axis is
					// -1, 0 or 1.
					if (KeyConfig.ActionHold (KeyActionType.CharacterMovementForward)) {
						vec.y = 1f;
					} else if (KeyConfig.ActionHold (KeyActionType.CharacterMovementBack)) {
						vec.y = -1f;
					}
					if (KeyConfig.ActionHold (KeyActionType.CharacterMovementLeft)) {
						vec.x = -1f;
					}
					else if (KeyConfig.ActionHold (KeyActionType.CharacterMovementRight)) {
						vec.x = 1f;
					}

					// Running, through auto-run or a held left shift, scales the key vector by
					// 1000.
					if (vec.sqrMagnitude > 0) {
						if (character.isAutoRun || InputManager.GetKeyHold (KeyCode.LeftShift)) {
							vec *= 1000f;
						}
					} else {
						vec.x = 0f;
						vec.y = 0f;
						}

					//キー操作時はタッチ時の速度で動かないように調整
					if (!isDrag)
					{
						// While a touch drag owns movement, keys leave moveVector alone.
						moveVector = vec;
					}


					// Any non-zero moveVector, from keys or touch, ends the character's auto-run
					// and fires the stop callback.
					if (character.isAutoRun)
					{
						if (moveVector.x != 0 || moveVector.y != 0)
						{
							character.isAutoRun = false;
							StopAutoRunCallBack();
						}
					}

					// The isAutoRun request is applied after the cancel check, so it switches
					// auto-run back on every frame until ResetCameraStick clears it.
					if (isAutoRun)
					{
						character.isAutoRun = true;
					}
            }
            else
            {
                // Movement disabled: movement and auto-run are cleared and the stop callback fires
                // on every frame this branch runs.
                moveVector = Vector2.zero;
                character.isAutoRun = false;
                StopAutoRunCallBack();
            }
        }

        /// <summary>
        /// Camera-side presses feed the camera slots. A movement-side drag instead nudges the field
        /// camera's height and horizontal focus offsets.
        /// </summary>
        private void OnDragAction(PointerEventData eventData)
        {
            float cameraMoveUp, cameraMoveDown, cameraCenter;
            CalcCameraMoveRange(out cameraMoveUp, out cameraMoveDown, out cameraCenter, config);

            if (IsInvertCameraArea(cameraCenter, eventData, config))
            {
                UpdateCameraTouchInfo(eventData);
                return;
            }

            // A drag is claimed only once the pointer leaves the DragMargin radius around its
            // press point; events before that are ignored.
            if (isDrag == false)
            {
                if (Vector2.SqrMagnitude(eventData.position - eventData.pressPosition) < DragMargin * DragMargin)
                {
                    return;
                }
                isDrag = true;
                dragPointerId = eventData.pointerId;
            }

            // Only the claiming pointer adjusts the camera offsets.
            if (dragPointerId == eventData.pointerId)
            {
                RectTransform parent = eventData.pointerDrag.transform as RectTransform;

                Vector2 localPosPress;
                RectTransformExtension.ScreenPointToLocalPointInRectangle(
                    parent, eventData.pressPosition, eventData.pressEventCamera, out localPosPress);

                Vector2 localPosNow;
                RectTransformExtension.ScreenPointToLocalPointInRectangle(
                    parent, eventData.position, eventData.pressEventCamera, out localPosNow);

				// Each event's delta is shortened to at most deltaTime in length. Example: at 60
				// fps a delta of (30, 40), length 50, becomes about (0.01, 0.0133).
				float moveMaxOrig = Time.deltaTime * 1.0f;

				Vector2 deltaOrig = eventData.delta;

				if (deltaOrig.sqrMagnitude > moveMaxOrig * moveMaxOrig)
				{
					deltaOrig.Normalize ();
					deltaOrig *= moveMaxOrig;
				}

				CameraField cameraField = CameraManager.CameraField;
				// Both offsets accumulate and are clamped to -1..1. Dragging up lowers the height
				// offset and dragging right lowers the focus X, hence the negations.
				cameraField.deltaHeight = Mathf.Clamp(cameraField.deltaHeight + (-deltaOrig.y), -1.0f, 1.0f);
				cameraField.deltaFocus.x = Mathf.Clamp(cameraField.deltaFocus.x + (-deltaOrig.x), -1.0f, 1.0f);
			}
        }

        /// <summary>
        /// Camera-side presses feed the camera slots; a movement-side drag drives moveVector and
        /// the on-screen stick.
        /// </summary>
        private void OnDragField(PointerEventData eventData)
        {
        	float cameraMoveUp, cameraMoveDown, cameraCenter;
        	CalcCameraMoveRange(out cameraMoveUp, out cameraMoveDown, out cameraCenter, config);

            if (IsInvertCameraArea(cameraCenter, eventData, config))
            {
                UpdateCameraTouchInfo(eventData);
                return;
            }

            // The drag is claimed by the first pointer to leave the DragMargin radius; later
            // pointers on the movement side are ignored until it ends.
            if (isDrag == false)
            {
                if (Vector2.SqrMagnitude(eventData.position - eventData.pressPosition) < DragMargin * DragMargin)
                {
                    return;
                }
                isDrag = true;
                dragPointerId = eventData.pointerId;
            }

            if (dragPointerId == eventData.pointerId)
            {
                RectTransform parent = eventData.pointerDrag.transform as RectTransform;

                Vector2 localPosPress;
                RectTransformExtension.ScreenPointToLocalPointInRectangle(
                    parent, eventData.pressPosition, eventData.pressEventCamera, out localPosPress);

                Vector2 localPosNow;
                RectTransformExtension.ScreenPointToLocalPointInRectangle(
                    parent, eventData.position, eventData.pressEventCamera, out localPosNow);

                // Offset from the press point to the current point in the dragged object's local
                // space. Example: an offset of (15, 10) has a squared length of 325, below 400, so
                // moveVector is zero.
                Vector2 localDistance = localPosNow - localPosPress;
                if (localDistance.sqrMagnitude > DragMargin * DragMargin)
                {
                    moveVector = localDistance;
                }
                else
                {
                    moveVector = Vector2.zero;
                }

                // Set even inside the dead zone, so camera trace follows the raw drag direction.
                movePlayerTouchVec = new Vector3(localDistance.x, 0, localDistance.y);

                // The stick UI receives the press and current screen positions truncated to
                // integers.
                uiControlStick.startDrag(
                    (int)eventData.pressPosition.x,
                    (int)eventData.pressPosition.y,
                    (int)eventData.position.x,
                    (int)eventData.position.y);
            }
        }

        /// <summary>
        /// Action input ends drags exactly as field input does, including the auto-run swipe check.
        /// </summary>
        private void OnEndDragAction(PointerEventData eventData)
        {
            OnEndDragField(eventData);
        }

        /// <summary>
        /// Ends the movement drag or frees a camera slot, depending on which pointer finished.
        /// </summary>
        private void OnEndDragField(PointerEventData eventData)
        {
            if (dragPointerId == eventData.pointerId)
            {
                HideControlStick();

                dragPointerId = -100;
                isDrag = false;
                moveVector = Vector2.zero;

                // Two qualifying upward swipes ending within AutoRunMargin start auto-run.
                // Example: ends at 10.0 and 10.3 differ by 0.3, which is under 0.5, so AutoRun
                // runs and the pending state clears, and a third swipe starts a new pair.
                if (config.IsAutoRunControlEnabled())
                {
                    float eventTime = Time.unscaledTime;

                    bool autoRunCheckFlag = IsAutoRunTouch(eventData);

                    if (autoRunBeginFlag && autoRunCheckFlag)
                    {
                        if (eventTime - autoRunBeginTime < AutoRunMargin)
                        {
                            AutoRun();
                            autoRunCheckFlag = false;
                        }
                    }

                    // A qualifying swipe that did not complete a pair becomes the new first swipe;
                    // any other swipe cancels a pending one.
                    autoRunBeginTime = (autoRunCheckFlag) ? eventTime : 0.0f;
                    autoRunBeginFlag = autoRunCheckFlag;
                }
            }
            else
            {
                // A camera pointer frees its slot, and the camera state drops to None even if the
                // other camera pointer is still down.
                foreach (TouchInfo info in cameraTouchInfos)
                {
                    if (info.pointerId == eventData.pointerId)
                    {
                        info.pointerId = -100;
                        this.cameraState = CameraStateId.None;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same request as the double swipe: auto-run starts through the isAutoRun flag on the next
        /// field frame.
        /// </summary>
        public void OnPushedAutoRunButton()
        {
            AutoRun ();
        }

        private void OnPointerClickField(PointerEventData eventData)
        {
            //! press から postion の間に DragDistance 以上差があったら押されても無視する
            float tapTime = Time.unscaledTime;
            // A tap is rejected outright, without touching lastTapTime, when it was held at least
            // HoldThresholdTime or moved DragDistance (50 px) or more from its press point.
            bool isHolded = ((tapTime - eventData.clickTime) >= HoldThresholdTime);
            if (isHolded == false &&
                (DragDistance * DragDistance) >
                Vector2.SqrMagnitude(eventData.position - eventData.pressPosition))
            {
                // A second accepted tap within DoubleTapTime of the previous accepted tap is a
                // double tap.
                if (DoubleTapTime > (tapTime - lastTapTime))
                {
                    float cameraMoveUp, cameraMoveDown, cameraCenter;
                    CalcCameraMoveRange(out cameraMoveUp, out cameraMoveDown, out cameraCenter, config);

                    // One-hand control: a double tap on the camera side starts auto-run and
                    // anywhere else requests a camera reset with the X-angle flag false.
                    if (config.GetCameraControlHandType() == CameraControlHandType.One)
                    {
                        if (IsInvertCameraArea (cameraCenter, eventData, config))
                        {
                            AutoRun();
                        }
                        else
                        {
                            CameraReset(false);
                        }
                    }
                    else
                    {
                        // Screen y grows upward, so below cameraMoveDown is the bottom look-down
                        // band and above cameraMoveUp is the top look-up band.
                        if (eventData.pressPosition.y < cameraMoveDown)
                        {
                            CameraLookDown();
                        }
                        else if (cameraMoveUp < eventData.pressPosition.y)
                        {
                            CameraLookUp();
                        }
                        else
                        {
                            // Between the bands, the reset's X-angle flag is true only when the
                            // press lies right of the center line.
                            CameraReset(cameraCenter < eventData.pressPosition.x);
                        }
                    }
                }

                if (OnClickFieldCallBack != null) OnClickFieldCallBack();

                // Updated after the check, so quick taps chain: taps at 0, 0.2 and 0.35 make both
                // the second and the third a double tap.
                lastTapTime = tapTime;
            }
        }

        /// <summary>
        /// Battle input drives only the battle camera; the character is not moved here.
        /// </summary>
        private void ExecuteBattle(Character character)
        {
            ControlCameraBattle();
        }

        /// <summary>
        /// LockOn drags shift the look-at point, and Free mode follows the field camera logic
        /// without saving the distance. Modes other than LockOn and Free get no camera input here.
        /// </summary>
        private void ControlCameraBattle()
        {
            if ((flags & CharacterInputFlag.CameraDisabled) == 0)
            {
                CameraBattle camera = CameraManager.CameraBattle;

                if (cameraState == CameraStateId.Drag)
                {
                    // In LockOn, the drag marks the battle camera as dragged, and OnEndDragBattle
                    // clears that flag.
                    if (camera.GetBattleCameraMode () == CameraBattle.CameraMode.LockOn) 
                    {
						if(!camera.GetIsDrag ())
							camera.SetIsDrag (true);

                        // The delta is only refreshed by drag events, so the last one is reapplied
                        // each frame until the next event arrives.
                        TouchInfo cameraTouchInfo = this.cameraTouchInfos[cameraDragTouchIndex];

                        Vector2 delta = cameraTouchInfo.delta;
                        // Horizontal motion becomes a Y offset and vertical motion a negated X
                        // offset. Example: a delta of (20, -10) gives y = 2 and x = 1 before any
                        // inversion.
                        offsetLookAt.y = delta.x * BattleMouseTranslateSensitivity;
                        offsetLookAt.x = -(delta.y * BattleMouseTranslateSensitivity);

                        if (config.IsCameraReversalXAxis()) offsetLookAt.y *= -1.0f;
                        if (config.IsCameraReversalYAxis()) offsetLookAt.x *= -1.0f;

                        camera.AddLookatOffset(offsetLookAt);
                    }
                    else if(camera.GetBattleCameraMode () == CameraBattle.CameraMode.Free)
                    {
                        if (config.GetCameraControlDragType() == CameraControlDragType.Free)
                        {
                            ControlCameraFree(config);
                        }
                        else
                        {
                        	Vector3 resultCameraAddAngle;
                            ControlCameraStick(camera.GetNormalEulerAngle(), config, out resultCameraAddAngle);
                            camera.AddCameraPosition(resultCameraAddAngle);
                        }
                    }
                }
                else if (cameraState == CameraStateId.Pinch)
                {
                	// Pinch zoom applies in both LockOn and Free mode, and the distance is not
                	// saved to the config.
                	if(camera.GetBattleCameraMode () == CameraBattle.CameraMode.LockOn ||
						camera.GetBattleCameraMode () == CameraBattle.CameraMode.Free)
					{
						float resultDeltaDistance;
						ControlCameraPinch(out resultDeltaDistance);

						if (resultDeltaDistance != 0.0f)
						{
							camera.MoveDistanceTarget(resultDeltaDistance * TouchZoomSensitivity);
						}
					}
                }
                else if(camera.GetBattleCameraMode () == CameraBattle.CameraMode.Free)
                {
                    // Camera trace toward the movement drag runs only in Free mode.
                    ControlCameraTrace(config);
                }

                // In LockOn the camera keys are read, but only the mouse wheel zoom is applied.
                if(camera.GetBattleCameraMode () == CameraBattle.CameraMode.LockOn)
                {
              		Vector3 resultKeyAddAngle;
					float resultDeltaDistance;
					ControlCameraKey(camera.GetNormalEulerAngle(), config, out resultKeyAddAngle, out resultDeltaDistance);

					if (resultDeltaDistance != 0.0f)
					{
						camera.MoveDistanceTarget(resultDeltaDistance * MouseZoomSensitivity);
					}
				}
                else if(camera.GetBattleCameraMode () == CameraBattle.CameraMode.Free)
                {
					// Free mode repeats the field sequence of free look, trace or keys, but only
					// the reset request is honoured; look-up and look-down requests are not
					// applied.
					if (isCameraFreeBegin)
					{
						cameraTouchEulerAngle = camera.GetNormalEulerAngle();
						if (cameraTouchEulerAngle.x > 180.0f) cameraTouchEulerAngle.x -= 360.0f;
						CameraFree(Vector3.zero);
					}
					if (isCameraFree)
					{
						camera.SetCameraPosition(cameraTouchEulerAngle + cameraMoveEulerAngle);
					}

					if (isCameraTrace)
					{
						camera.AddCameraPosition(cameraMoveEulerAngle);
					}
					else
					{
						Vector3 resultKeyAddAngle;
						float resultDeltaDistance;
						ControlCameraKey(camera.GetNormalEulerAngle(), config, out resultKeyAddAngle, out resultDeltaDistance);

						if (resultKeyAddAngle.x != 0 || resultKeyAddAngle.y != 0)
						{
							camera.AddCameraPosition(resultKeyAddAngle);
						}
						if (resultDeltaDistance != 0.0f)
						{
							camera.MoveDistanceTarget(resultDeltaDistance * MouseZoomSensitivity);
						}
					}

					if (isCameraReset) camera.ResetCameraAngle(isCameraXAngleReset);
				}
            }
        }

        /// <summary>
        /// Every battle drag feeds the camera slots, whatever side of the screen it is on; no
        /// movement stick is used here.
        /// </summary>
        private void OnDragBattle(PointerEventData eventData)
        {
            float cameraMoveUp, cameraMoveDown, cameraCenter;
            CalcCameraMoveRange(out cameraMoveUp, out cameraMoveDown, out cameraCenter, config);
                UpdateCameraTouchInfo(eventData);
        }

        /// <summary>
        /// Clears the battle camera's drag flag for any pointer, then releases either the movement
        /// pointer or the matching camera slot.
        /// </summary>
        private void OnEndDragBattle(PointerEventData eventData)
        {
            CameraManager.CameraBattle.SetIsDrag (false);
            if (dragPointerId == eventData.pointerId)
            {
                HideControlStick();
                dragPointerId = -100;
                isDrag = false;
                moveVector = Vector2.zero;
            }
            else
            {
                foreach (TouchInfo info in cameraTouchInfos)
                {
                    if (info.pointerId == eventData.pointerId)
                    {
                        info.pointerId = -100;
                        this.cameraState = CameraStateId.None;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same hold, distance and double-tap rules as the field handler, applied to the battle
        /// camera.
        /// </summary>
        private void OnPointerClickBattle(PointerEventData eventData)
        {
            //! press から postion の間に DragDistance 以上差があったら押されても無視する
            float tapTime = Time.unscaledTime;
            bool isHolded = ((tapTime - eventData.clickTime) >= HoldThresholdTime);
            if (isHolded == false &&
                (DragDistance * DragDistance) >
                Vector2.SqrMagnitude(eventData.position - eventData.pressPosition))
            {
                if (DoubleTapTime > (tapTime - lastTapTime))
                {
                    float cameraMoveUp, cameraMoveDown, cameraCenter;
                    CalcCameraMoveRange(out cameraMoveUp, out cameraMoveDown, out cameraCenter, config);

                    CameraBattle cameraBattle = CameraManager.CameraBattle;

                    // In Free mode a camera-side double tap calls ChangeBattleCameraMode and any
                    // other double tap requests a reset; in every other mode a double tap calls
                    // ChangeBattleCameraMode.
                    if (cameraBattle.GetBattleCameraMode() == CameraBattle.CameraMode.Free)
                    {
                        if (IsInvertCameraArea(cameraCenter, eventData, config))
                        {

                            cameraBattle.ChangeBattleCameraMode();
                        }
                        else
                        {
                            CameraReset(false);
                        }
                    }
                    else
                    {
                        cameraBattle.ChangeBattleCameraMode();
                    }
                }

                //カメラが操作されたらVRモードは無効にする
                if (CameraManager.VRModeEnabled)
                {
					// This runs for every accepted tap, not only for double taps.
					CameraManager.ChangeVRMode(false, false);
                }
  

                lastTapTime = tapTime;
            }

        }

        /// <summary>
        /// Snap input moves neither the camera nor the character itself. It reports normalized drag
        /// offsets, pinch deltas, double taps and movement vectors to these callbacks, which
        /// ResetAll clears.
        /// </summary>
        public delegate void SnapInputCameraDoubleTapEventDelegate();
        public delegate void SnapInputCameraDragEventDelegate(Vector2 _dtMove);
        public delegate void SnapInputCameraPinchEventDelegate(float _dtMove);
        public delegate void SnapInputCharacterDoubleTapEventDelegate();
        public delegate void SnapInputCharacterMoveEventDelegate(Vector2 _dtMove);
        
        private SnapInputCameraDragEventDelegate     SnapInputCameraDragEvent;
        private SnapInputCameraPinchEventDelegate    SnapInputCameraPinchEvent;
        private SnapInputCameraDoubleTapEventDelegate    SnapInputCameraDoubleTapEvent;
        private SnapInputCharacterMoveEventDelegate  SnapInputCharacterMoveEvent;
        private SnapInputCharacterDoubleTapEventDelegate SnapInputCharacterDoubleTapEvent;
        
        /// <summary>
        /// True while GetSnapInputControlCameraDrag holds an anchor angle; ControlCameraSnap clears
        /// it when no camera drag is active.
        /// </summary>
        bool SnapInputDrag = false;

        /// <summary>
        /// Snap movement vector, with the same key and touch rules as moveVector but without
        /// running.
        /// </summary>
        private Vector2 snapMoveVec = Vector2.zero;
        /// <summary>
        /// Camera angle captured on the first drag call; later calls measure the offset from it.
        /// </summary>
        Vector3 SnapInputDragBeginEuler = Vector3.zero;


        public void SetSnapInputCameraDragEvent(SnapInputCameraDragEventDelegate _event)
        {
            SnapInputCameraDragEvent = _event;
        }

        public void SetSnapInputCameraPinchEvent(SnapInputCameraPinchEventDelegate _event)
        {
            SnapInputCameraPinchEvent = _event;
        }

        public void SetSnapInputCameraDoubleTapEvent(SnapInputCameraDoubleTapEventDelegate _event)
        {
            SnapInputCameraDoubleTapEvent = _event;
        }

        public void SetSnapInputCharacterMoveEvent(SnapInputCharacterMoveEventDelegate _event)
        {
            SnapInputCharacterMoveEvent = _event;
        }

        public void SetSnapInputCharacterDoubleTapEvent(SnapInputCharacterDoubleTapEventDelegate _event)
        {
            SnapInputCharacterDoubleTapEvent = _event;
        }

        /// <summary>
        /// Also called by ResetAll, so snap callbacks do not survive a change of input type.
        /// </summary>
        public void ClearSnapInputEvent()
        {
            SnapInputCameraDragEvent = null;
            SnapInputCameraPinchEvent = null;
            SnapInputCameraDoubleTapEvent = null;
            SnapInputCharacterMoveEvent = null;
            SnapInputCharacterDoubleTapEvent = null;
        }


        /// <summary>
        /// Helper for snap callbacks: returns the angle to add this frame for the current camera
        /// drag, in free or stick style according to the config. It reads slot
        /// cameraDragTouchIndex, so it is meaningful only during a camera drag.
        /// </summary>
        public Vector3 GetSnapInputControlCamera( Vector3 _eulerAngle, ConfigData _config )
        {
            Vector3 returnVector = Vector3.zero;

            CameraControlDragType dragType = _config.GetCameraControlDragType();

            if( dragType == CameraControlDragType.Free )
            {
                returnVector = GetSnapInputControlCameraDrag( _eulerAngle, _config );
            }
            else
            {
                returnVector = GetSnapInputControlCameraStick( _eulerAngle, _config );
            }

            return returnVector;
        }

        private Vector3 GetSnapInputControlCameraStick( Vector3 _eulerAngle, ConfigData _config )
        {
            TouchInfo cameraTouchInfo = this.cameraTouchInfos[cameraDragTouchIndex];

            // Rotation angle divided by 22.5 gives the stick rate multiplier; an angle of 45 gives
            // 2.
            float mul = _config.GetCameraRotationAngle() / 22.5f;

            Vector2 diff = cameraTouchInfo.position - cameraTouchInfo.pressPosition;

            // The offset is divided by half the screen size, using integer division. Example: a
            // 270 px upward offset on a 1080-tall screen with mul 2 gives x = -1 per call.
            Vector3 resultCameraAddAngle = new Vector3(-diff.y / (Screen.height / 2) * mul, diff.x / (Screen.width / 2) * mul, 0);

            //反転
            if( _config.IsCameraReversalXAxis() )
            {
                resultCameraAddAngle.x *= -1f;
            }
            if( _config.IsCameraReversalYAxis() )
            {
                resultCameraAddAngle.y *= -1f;
            }

            // Clamps so that the pitch after the addition stays within the look limits. Example:
            // pitch 65 plus 8 would exceed 70, so the addition becomes 5.
            float resultCameraEuler = resultCameraAddAngle.x + _eulerAngle.x;
            if (resultCameraEuler > CameraLookDownAngle)
            {
                resultCameraAddAngle.x = CameraLookDownAngle - _eulerAngle.x;
            }
            else if (resultCameraEuler < CameraLookUpAngle)
            {
                resultCameraAddAngle.x = CameraLookUpAngle - _eulerAngle.x;
            }

            return resultCameraAddAngle;
        }

        /// <summary>
        /// Absolute style: the offset maps to an angle relative to the drag's start angle, and the
        /// return value is the difference from the current angle, so adding it once reaches start
        /// plus offset.
        /// </summary>
        private Vector3 GetSnapInputControlCameraDrag( Vector3 _eulerAngle, ConfigData _config )
        {
            TouchInfo cameraTouchInfo = this.cameraTouchInfos[cameraDragTouchIndex];

            // The full rotation angle is used here, not divided by 22.5 as in the stick style.
            float range = _config.GetCameraRotationAngle();

            Vector2 diff = cameraTouchInfo.position - cameraTouchInfo.pressPosition;

            Vector3 resultCameraAddAngle = new Vector3(-diff.y / (Screen.height / 2) * range, diff.x / (Screen.width / 2) * range, 0);
            
            //反転
            if( _config.IsCameraReversalXAxis() )
            {
                resultCameraAddAngle.x *= -1f;
            }
            if( _config.IsCameraReversalYAxis() )
            {
                resultCameraAddAngle.y *= -1f;
            }

            // The first call of each drag anchors the start angle.
            if( !SnapInputDrag )
            {
                SnapInputDragBeginEuler = _eulerAngle;
                SnapInputDrag = true;
            }

            float resultCameraEuler = resultCameraAddAngle.x + SnapInputDragBeginEuler.x;
            if (resultCameraEuler > CameraLookDownAngle)
            {
                resultCameraAddAngle.x = CameraLookDownAngle - SnapInputDragBeginEuler.x;
            }
            else if (resultCameraEuler < CameraLookUpAngle)
            {
                resultCameraAddAngle.x = CameraLookUpAngle - SnapInputDragBeginEuler.x;
            }

            // Example: start yaw 30, yaw offset 10 and current yaw 35 return 5, which brings the
            // camera to 40.
            return SnapInputDragBeginEuler + resultCameraAddAngle - _eulerAngle;
        }

        /// <summary>
        /// The camera callbacks run before the movement callback each frame.
        /// </summary>
        private void ExecuteSnap(Character _character)
        {
            ControlCameraSnap();
            ControlCharacterSnap();
        }

        private void ControlCameraSnap()
        {
            switch( cameraState )
            {
                case CameraStateId.None:
                {
                    // With no drag, the anchor is dropped so the next drag captures a fresh start
                    // angle.
                    SnapInputDrag = false;
                    break;
                }
                case CameraStateId.Drag:
                {
                    ControlCameraSnapDrag();
                    break;
                }
                case CameraStateId.Pinch:
                {
                    SnapInputDrag = false;
                    ControlCameraSnapPinch();
                    break;
                }
                default:
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Reports the total offset from the press point as a fraction of half the screen on each
        /// axis.
        /// </summary>
        private void ControlCameraSnapDrag()
        {
            if( SnapInputCameraDragEvent != null )
            {
                TouchInfo cameraTouchInfo = this.cameraTouchInfos[cameraDragTouchIndex];

                Vector2 diff = cameraTouchInfo.position - cameraTouchInfo.pressPosition;

                // Example: 540 px to the right on a 1080-wide screen gives x = 1.
                diff.x = diff.x / (Screen.width * 0.5f);
                diff.y = diff.y / (Screen.height * 0.5f);

                SnapInputCameraDragEvent( diff );
            }
        }

        /// <summary>
        /// Same pinch measure as ControlCameraPinch, reported to the snap callback. Without a
        /// callback the previous distance is not updated.
        /// </summary>
        private void ControlCameraSnapPinch()
        {
            if( SnapInputCameraPinchEvent != null )
            {
                float resultDeltaDistance = 0.0f;
                TouchInfo p1 = this.cameraTouchInfos[0];
                TouchInfo p2 = this.cameraTouchInfos[1];
                // When the dot product of the two deltas is above -0.3, as when one finger is
                // still or both move the same way, no zoom is reported.
                float dot = Vector2.Dot(p1.delta, p2.delta);
                float distance = Vector2.Distance(p1.position, p2.position);
        
                if (dot > -0.3f)
                {
                    resultDeltaDistance = 0.0f;
                }
                else
                {
                    resultDeltaDistance = distance - cameraPrevZoomDistance;
                }
        
                // The previous distance is updated even on frames without zoom, so a later pinch
                // does not jump.
                cameraPrevZoomDistance = distance;

                if( Mathf.Abs(resultDeltaDistance) > 0.0f )
                {
                    SnapInputCameraPinchEvent( resultDeltaDistance );
                }
            }
        }

        /// <summary>
        /// Like field movement but without running or auto-run. The callback receives snapMoveVec
        /// every frame, even when it is zero.
        /// </summary>
        private void ControlCharacterSnap()
        {
            if( SnapInputCharacterMoveEvent != null )
            {
                Vector2 vec = Vector2.zero;

                if( KeyConfig.ActionHold (KeyActionType.CharacterMovementForward) ) 
                { 
                    vec.y = 1f;
                }
                else if( KeyConfig.ActionHold (KeyActionType.CharacterMovementBack) ) 
                { 
                    vec.y = -1f;
                }
                if( KeyConfig.ActionHold (KeyActionType.CharacterMovementLeft) )
                {
                    vec.x = -1f;
                }
                else if( KeyConfig.ActionHold (KeyActionType.CharacterMovementRight) )
                {
                    vec.x = 1f;
                }

                if (vec.sqrMagnitude > 0) 
                {
                }
                else
                {
                    vec.x = 0f;
                    vec.y = 0f;
                }

                //キー操作時はタッチ時の速度で動かないように調整
                if (!isDrag)
                {
                    // While a touch drag is active, the touch vector from OnDragSnap is kept
                    // instead.
                    snapMoveVec = vec;
                }

                SnapInputCharacterMoveEvent( snapMoveVec );
            }
        }

        /// <summary>
        /// Camera-side presses feed the camera slots; a movement-side drag sets snapMoveVec with
        /// the same claim and dead-zone rules as field input.
        /// </summary>
        private void OnDragSnap(PointerEventData eventData)
        {
            float cameraMoveUp, cameraMoveDown, cameraCenter;
            CalcCameraMoveRange(out cameraMoveUp, out cameraMoveDown, out cameraCenter, config);

            bool invert = IsInvertCameraArea(cameraCenter, eventData, config);

            if( invert )
            {
                UpdateCameraTouchInfo(eventData);
            }
            else
            {
                if (isDrag == false)
                {
                    if (Vector2.SqrMagnitude(eventData.position - eventData.pressPosition) < DragMargin * DragMargin)
                    {
                        return;
                    }
                    isDrag = true;
                    dragPointerId = eventData.pointerId;
                }
                
                if (dragPointerId == eventData.pointerId)
                {
                    RectTransform parent = eventData.pointerDrag.transform as RectTransform;
                    
                    Vector2 localPosPress;
                    RectTransformExtension.ScreenPointToLocalPointInRectangle(
                        parent, eventData.pressPosition, eventData.pressEventCamera, out localPosPress);
                    
                    Vector2 localPosNow;
                    RectTransformExtension.ScreenPointToLocalPointInRectangle(
                        parent, eventData.position, eventData.pressEventCamera, out localPosNow);
                    
                    // Inside the DragMargin dead zone the vector is zero.
                    Vector2 localDistance = localPosNow - localPosPress;
                    if (localDistance.sqrMagnitude > DragMargin * DragMargin)
                    {
                        snapMoveVec = localDistance;
                    }
                    else
                    {
                        snapMoveVec = Vector2.zero;
                    }
                }
            }

        }

        /// <summary>
        /// Ends the snap movement drag or frees a camera slot; there is no auto-run check here.
        /// </summary>
        private void OnEndDragSnap(PointerEventData eventData)
        {
            if (dragPointerId == eventData.pointerId)
            {
                HideControlStick();
                
                dragPointerId = -100;
                isDrag = false;
                snapMoveVec = Vector2.zero;
            }
            else
            {
                foreach (TouchInfo info in cameraTouchInfos)
                {
                    if (info.pointerId == eventData.pointerId)
                    {
                        info.pointerId = -100;
                        this.cameraState = CameraStateId.None;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Double taps are routed by screen side to the camera or character callback; no look or
        /// reset requests are raised.
        /// </summary>
        private void OnPointerClickSnap(PointerEventData eventData)
        {
            //! press から postion の間に DragDistance 以上差があったら押されても無視する
            float tapTime = Time.unscaledTime;
            bool isHolded = ((tapTime - eventData.clickTime) >= HoldThresholdTime);
            if (isHolded == false &&
                (DragDistance * DragDistance) >
                Vector2.SqrMagnitude(eventData.position - eventData.pressPosition))
            {
                if (DoubleTapTime > (tapTime - lastTapTime))
                {
                    float cameraMoveUp, cameraMoveDown, cameraCenter;
                    CalcCameraMoveRange(out cameraMoveUp, out cameraMoveDown, out cameraCenter, config);

                    if (IsInvertCameraArea(cameraCenter, eventData, config))
                    {
                        if( SnapInputCameraDoubleTapEvent != null )
                        {
                            SnapInputCameraDoubleTapEvent.Invoke();
                        }
                    }
                    else
                    {
                        if( SnapInputCharacterDoubleTapEvent != null )
                        {
                            SnapInputCharacterDoubleTapEvent.Invoke();
                        }
                    }
                }
                lastTapTime = tapTime;
            }
        }


		#region 掘削

		/// <summary>
		/// Same camera sequence as field input, without navigation follow and without saving the
		/// zoom distance to the config.
		/// </summary>
		private void ExecuteMining(Character character)
		{
			if ((flags & CharacterInputFlag.CameraDisabled) == 0)
			{
				CameraMining camera = CameraManager.CameraMining;

				if (cameraState == CameraStateId.Drag)
				{
					if (config.GetCameraControlDragType() == CameraControlDragType.Free)
					{
						ControlCameraFree(config);
					}
					else
					{
						Vector3 resultCameraAddAngle;
						ControlCameraStick(camera.GetNormalEulerAngle(), config, out resultCameraAddAngle);
						camera.AddCameraPosition(resultCameraAddAngle);
					}
				}
				else if (cameraState == CameraStateId.Pinch)
				{
					float resultDeltaDistance;
					ControlCameraPinch(out resultDeltaDistance);

					if (resultDeltaDistance != 0.0f)
					{
						camera.MoveDistanceTarget(resultDeltaDistance * TouchZoomSensitivity);
					}

				}
				else
				{
					ControlCameraTrace(config);
				}

				if (isCameraFreeBegin)
				{
					cameraTouchEulerAngle = camera.GetNormalEulerAngle();
					if (cameraTouchEulerAngle.x > 180.0f) cameraTouchEulerAngle.x -= 360.0f;
					CameraFree(Vector3.zero);
				}
				if (isCameraFree)
				{
					camera.SetCameraPosition(cameraTouchEulerAngle + cameraMoveEulerAngle);
				}

				if (isCameraTrace)
				{
					camera.AddCameraPosition(cameraMoveEulerAngle);
				}
				else
				{
					Vector3 resultKeyAddAngle;
					float resultDeltaDistance;
					ControlCameraKey(camera.GetNormalEulerAngle(), config, out resultKeyAddAngle, out resultDeltaDistance);

					if (resultKeyAddAngle.x != 0 || resultKeyAddAngle.y != 0)
					{
						camera.AddCameraPosition(resultKeyAddAngle);
					}
					if (resultDeltaDistance != 0.0f)
					{
						camera.MoveDistanceTarget(resultDeltaDistance * MouseZoomSensitivity);
					}
				}

				if (isCameraLookDown) camera.SetCameraLookDown();
				if (isCameraLookUp) camera.SetCameraLookUp();
				if (isCameraReset) camera.ResetCameraAngle(isCameraXAngleReset);
			}
		}


		/// <summary>
		/// Only camera-side drags are tracked; movement-side drags do nothing in mining.
		/// </summary>
		private void OnDragMining(PointerEventData eventData)
		{
			float cameraMoveUp, cameraMoveDown, cameraCenter;
			CalcCameraMoveRange(out cameraMoveUp, out cameraMoveDown, out cameraCenter, config);
			if (IsInvertCameraArea(cameraCenter, eventData, config))
			{
				UpdateCameraTouchInfo(eventData);
			}
		}

		#endregion

		/// <summary>
		/// Stops the character's auto-run at once but leaves the isAutoRun request alone;
		/// ResetCameraStick is what clears it.
		/// </summary>
		public void StopAutoRun (Character _character) {
			moveVector = Vector2.zero;
			_character.isAutoRun = false;

			StopAutoRunCallBack ();
		}

		/// <summary>
		/// Requests auto-run and drops any pending double-swipe state.
		/// </summary>
		private void AutoRun()
		{
			isAutoRun = true;
			autoRunBeginTime = 0.0f;
			autoRunBeginFlag = false;
			StartAutoRunCallBack ();
		}

		/// <summary>
		/// Releases every pointer, clears movement and camera requests, hides the stick and removes
		/// the snap callbacks.
		/// </summary>
		private void ResetAll()
        {
            dragPointerId = -100;
            isDrag = false;
            foreach (TouchInfo info in cameraTouchInfos)
            {
                info.pointerId = -100;
            }
            cameraState = CameraStateId.None;
            cameraDragTouchIndex = 0;
            cameraPrevZoomDistance = 0.0f;
            ResetMoveStick();
            ResetCameraStick();
            HideControlStick();
            ClearSnapInputEvent();
        }

        private void HideControlStick()
        {
            uiControlStick.endDrag();
        }

        /// <summary>
        /// The flag controls whether the reset also covers the X angle.
        /// </summary>
        private void CameraReset(bool cameraXAngleResetFlag)
        {
            this.isCameraReset = true;
            this.isCameraXAngleReset = cameraXAngleResetFlag;
        }

        private void CameraLookDown()
        {
            this.isCameraLookDown = true;
        }

        private void CameraLookUp()
        {
            this.isCameraLookUp = true;
        }

        /// <summary>
        /// Raised when the first camera pointer is claimed; the Execute paths then capture the
        /// start angle.
        /// </summary>
        private void CameraFreeBegin()
        {
            this.isCameraFreeBegin = true;
        }

        /// <summary>
        /// Free look: the angle is an offset from cameraTouchEulerAngle.
        /// </summary>
        private void CameraFree(Vector3 angle)
        {
            this.isCameraFree = true;
            this.cameraMoveEulerAngle = angle;
        }

        /// <summary>
        /// Trace: a yaw-only step added each frame while the flag stays set.
        /// </summary>
        private void CameraTrace(float angle)
        {
            this.isCameraTrace = true;
            this.cameraMoveEulerAngle = new Vector3(0, angle, 0);
        }

        /// <summary>
        /// Refreshes the slot this pointer already owns; otherwise it claims the first free slot. A
        /// pointer arriving when both slots are taken is ignored.
        /// </summary>
        private void UpdateCameraTouchInfo(PointerEventData eventData)
        {
            for (int i = 0; i < cameraTouchInfos.Length; i++)
            {
                TouchInfo info = cameraTouchInfos[i];
                if (info.pointerId == eventData.pointerId)
                {
                    info.pressPosition = eventData.pressPosition;
                    info.position = eventData.position;
                    info.delta = eventData.delta;
                    return;
                }
            }
            for (int i = 0; i < cameraTouchInfos.Length; i++)
            {
                TouchInfo info = cameraTouchInfos[i];
                if (info.pointerId == -100)
                {
                    info.pointerId = eventData.pointerId;
                    info.pressPosition = eventData.pressPosition;
                    info.position = eventData.position;
                    info.delta = eventData.delta;

                    // The first slot claimed starts a drag and free look; a second starts a pinch,
                    // seeded with the distance between the two press points.
                    if(cameraState == CameraStateId.None)
                    {
                        CameraFreeBegin();
                        this.cameraDragTouchIndex = i;
                        this.cameraState = CameraStateId.Drag;
                    }
                    else if(cameraState == CameraStateId.Drag)
                    {
                        //! pinch 頭開始
                        this.cameraPrevZoomDistance =
                            Vector2.Distance(cameraTouchInfos[0].pressPosition, cameraTouchInfos[1].pressPosition);
                        this.cameraState = CameraStateId.Pinch;
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Turns the drag offset into an absolute angle offset from cameraTouchEulerAngle and hands
        /// it to CameraFree.
        /// </summary>
        private void ControlCameraFree(ConfigData config)
        {
            TouchInfo cameraTouchInfo = this.cameraTouchInfos[cameraDragTouchIndex];

            float range = config.GetCameraRotationAngle();

            Vector2 diff = cameraTouchInfo.position - cameraTouchInfo.pressPosition;

            Vector3 oldCameraEuler = cameraTouchEulerAngle;

            // Example: a rotation angle of 90 and a rightward offset of half the screen width give
            // +90 yaw.
            Vector3 resultCameraAddAngle = new Vector3(-diff.y / (Screen.height / 2) * range, diff.x / (Screen.width / 2) * range, 0);
            
            //反転
            if (config.IsCameraReversalXAxis()) resultCameraAddAngle.x *= -1f;
            if (config.IsCameraReversalYAxis()) resultCameraAddAngle.y *= -1f;

            // The clamp uses the captured start pitch, so start plus offset stays within the look
            // limits.
            float resultCameraEuler = resultCameraAddAngle.x + oldCameraEuler.x;
            if (resultCameraEuler > CameraLookDownAngle)
            {
                resultCameraAddAngle.x = CameraLookDownAngle - oldCameraEuler.x;
            }
            else if (resultCameraEuler < CameraLookUpAngle)
            {
                resultCameraAddAngle.x = CameraLookUpAngle - oldCameraEuler.x;
            }

            CameraFree(resultCameraAddAngle);
        }

        /// <summary>
        /// Returns the change in distance between the two pointers since the last pinch step, in
        /// pixels, positive when the fingers spread.
        /// </summary>
        private void ControlCameraPinch(out float resultDeltaDistance)
        {
            TouchInfo p1 = this.cameraTouchInfos[0];
            TouchInfo p2 = this.cameraTouchInfos[1];
            // Example: 300 px last step and 320 px now give 20, which becomes 0.8 after
            // TouchZoomSensitivity.
            float dot = Vector2.Dot(p1.delta, p2.delta);
            float distance = Vector2.Distance(p1.position, p2.position);

            if (dot > -0.3f)
            {
                resultDeltaDistance = 0.0f;
            }
            else
            {
                resultDeltaDistance = distance - cameraPrevZoomDistance;
            }

            cameraPrevZoomDistance = distance;
        }

        /// <summary>
        /// Rate style: the offset from the press point, as a fraction of half the screen, times
        /// rotation angle / 22.5, is returned as an addition for every frame.
        /// </summary>
        private void ControlCameraStick(Vector3 cameraEuler, ConfigData config, out Vector3 resultCameraAddAngle)
        {
            TouchInfo cameraTouchInfo = this.cameraTouchInfos[cameraDragTouchIndex];

            float mul = (float)config.GetCameraRotationAngle() / 22.5f;

            Vector2 diff = cameraTouchInfo.position - cameraTouchInfo.pressPosition;

            resultCameraAddAngle = new Vector3(-diff.y / (Screen.height / 2) * mul, diff.x / (Screen.width / 2) * mul, 0);
            //反転
            if (config.IsCameraReversalXAxis()) resultCameraAddAngle.x *= -1f;
            if (config.IsCameraReversalYAxis()) resultCameraAddAngle.y *= -1f;

            float resultCameraEuler = resultCameraAddAngle.x + cameraEuler.x;
            if (resultCameraEuler > CameraLookDownAngle)
            {
                resultCameraAddAngle.x = CameraLookDownAngle - cameraEuler.x;
            }
            else if (resultCameraEuler < CameraLookUpAngle)
            {
                resultCameraAddAngle.x = CameraLookUpAngle - cameraEuler.x;
            }
        }
        /// <summary>
        /// During a movement drag with trace enabled, turns the camera toward the drag direction
        /// once its angle from screen-up exceeds the trace threshold.
        /// </summary>
        private void ControlCameraTrace(ConfigData config)
        {
            if (config.IsCameraTrace() && this.isDrag == true)
            {
                float cameraDot = Vector3.Dot(movePlayerTouchVec.normalized, Vector3.forward);
                float cameraRadian = Mathf.Acos(cameraDot);
                // Mathf.Acos returns NaN for inputs outside -1..1. A zero touch vector gives a dot
                // of 0, so an angle of 90 degrees.
                if (float.IsNaN(cameraRadian)) return;

                float cameraAngle = MathHelper.Abs(cameraRadian);
                if (cameraAngle > config.GetCameraTraceAngle() * Mathf.Deg2Rad)
                {
                    // Acos is unsigned (0..π), so a leftward touch makes the angle negative.
                    if (movePlayerTouchVec.x < 0)
                    {
                        cameraRadian *= -1;
                    }

                    float cameraMaxAngle = config.GetCameraTraceMaxAngle() * Mathf.Deg2Rad;
                    cameraRadian *= config.GetCameraTraceSpeed();
                    // The step is angle times speed, but when the unscaled angle exceeds the
                    // maximum it becomes plus or minus that maximum.
                    if (cameraAngle > cameraMaxAngle)
                    {
                        cameraRadian = cameraRadian < 0 ? -cameraMaxAngle : cameraMaxAngle;
                    }

                    CameraTrace(cameraRadian);
                }
            }
        }

        /// <summary>
        /// Camera keys give a unit step per axis, scaled by rotation angle / 22.5 and inverted per
        /// the config, with pitch clamped to the look limits.
        /// </summary>
        private void ControlCameraKey(Vector3 cameraEuler, ConfigData config, out Vector3 resultCameraAddAngle, out float resultDeltaDistance)
        {
            Vector3 euler = Vector3.zero;
            
            if ( KeyConfig.ActionHold (KeyActionType.CameraMovementUp) )
            {
                euler.x = -1f;
            }
            else if ( KeyConfig.ActionHold (KeyActionType.CameraMovementDown) )
            {
                euler.x = 1f;
            }
            if (KeyConfig.ActionHold (KeyActionType.CameraMovementLeft) )
            {
                euler.y = -1f;
            }
            else if (KeyConfig.ActionHold (KeyActionType.CameraMovementRight) )
            {
                euler.y = 1f;
            }

            if( euler.x != 0 || euler.y != 0 )
            {
                float mul = (float)config.GetCameraRotationAngle() / 22.5f;
                euler *= mul;
                
                //反転
                if ( config.IsCameraReversalXAxis() ) euler.x *= -1f;
                if ( config.IsCameraReversalYAxis() ) euler.y *= -1f;

                // Example: pitch 350 becomes -10 before the clamp, so the limits are compared
                // against a signed pitch.
                if( cameraEuler.x > 180.0f )
                {
                    cameraEuler.x -= 360.0f;
                }
                
                float resultCameraEuler = euler.x + cameraEuler.x;
                if (resultCameraEuler > CameraLookDownAngle)
                {
                    euler.x = CameraLookDownAngle - cameraEuler.x;
                }
                else if (resultCameraEuler < CameraLookUpAngle)
                {
                    euler.x = CameraLookUpAngle - cameraEuler.x;
                }
            }

            resultCameraAddAngle = euler;

            // The wheel delta is returned every time, even when no camera key is held.
            resultDeltaDistance = InputManager.GetMouseDeltaWheel();
        }

        /// <summary>
        /// Computes screen y bands for look-up and look-down taps and the line separating the
        /// movement and camera areas.
        /// </summary>
        private static void CalcCameraMoveRange(out float upRange, out float downRange, out float centerLine, ConfigData config)
        {
            int centerLineWidth = Screen.width;
            int centerLineHeight = Screen.height;
            // When the config splits along the other axis, width and height swap, so the bands use
            // the width and the center line runs along y.
            if (Hardware.IsLandscape() == false)
            {
                if (config.IsSplitMoveAndCameraPortrait())
                {
                    int temp = centerLineWidth;
                    centerLineWidth = centerLineHeight;
                    centerLineHeight = temp;
                }

                upRange = centerLineHeight - (centerLineHeight * CameraMoveVerticalLookUp);
                downRange = centerLineHeight * CameraMoveVerticalLookDown;
            }
            else
            {
                if (config.IsSplitMoveAndCameraLandscape())
                {
                    int temp = centerLineWidth;
                    centerLineWidth = centerLineHeight;
                    centerLineHeight = temp;
                }
                upRange = centerLineHeight - (centerLineHeight * CameraMoveHorizontalLookUp);
                downRange = centerLineHeight * CameraMoveHorizontalLookDown;
            }

            // Example: landscape 1920 wide with an area value of 40, not inverted, gives 1 - 0.4 =
            // 0.6 and a center line at 1152, so the camera takes the right 40%.
            float leftLimit = config.GetCameraAreaValue() / 100.0f;
            if (config.IsInvertMoveAndCamera() == false)
            {
                leftLimit = 1f - leftLimit;
            }

            centerLine = centerLineWidth * leftLimit;
        }

        private static bool IsInvertCameraArea(float centerLine, PointerEventData eventData, ConfigData config)
        {
            const bool Camera = true;

            //! カメラが左の場合もある
            if (config.GetCameraAreaValue() <= 0)
            {
                // An area value of 0 or less means no camera area, and 100 or more makes the whole
                // screen the camera area.
                return false;
            }
            if (config.GetCameraAreaValue() >= 100)
            {
                return true;
            }

            // The press position is compared, not the current position, so a drag keeps the side
            // on which it began.
            float x = eventData.pressPosition.x;
            bool inv = config.IsInvertMoveAndCamera();
            if (Hardware.IsLandscape() == false)
            {
                if (config.IsSplitMoveAndCameraPortrait())
                {
                    x = eventData.pressPosition.y;
                }
            }
            else
            {
                if (config.IsSplitMoveAndCameraLandscape())
                {
                    x = eventData.pressPosition.y;
                }
            }

            // The camera side is right of the line when not inverted and left of it when inverted;
            // a press exactly on the line is never the camera side.
            return (centerLine < x && inv == false) || (centerLine > x && inv == Camera);
        }

        /// <summary>
        /// A swipe qualifies for auto-run when it ends no lower than it started and within a tenth
        /// of the screen width horizontally of its press point.
        /// </summary>
        private static bool IsAutoRunTouch(PointerEventData eventData)
        {
            if (eventData.pressPosition.y > eventData.position.y) return false;

            // Example: a width of 1080 gives 540 / 5 = 108, so the release x may differ from the
            // press x by up to 108 px.
            float margin = Screen.width / 2 / 5.0f; //離す余裕幅
            if(eventData.pressPosition.x + margin < eventData.position.x || eventData.position.x < eventData.pressPosition.x - margin) return false;

            return true;
        }
    }
}
