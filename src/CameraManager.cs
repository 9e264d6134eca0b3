/*
 * Holds a main and a sub Unity camera plus a stereo helper, and drives them each frame from one of
 * several camera behaviour objects. The behaviours sit in a two-slot layer array: slot 1 takes
 * priority over slot 0 whenever its Type is not NoProcess, and setActiveCamera swaps behaviours
 * while handing the previous posture to the next one. Initialize must run before Update or any
 * setter, because it creates the behaviours, the layers and the stereo helper; Update does nothing
 * while active is false. Each Update takes the chosen posture, then applies shake, roll, the
 * portrait pull-back and distance clipping around the battle encounter point, and writes
 * transform, FOV and near clip to the cameras, placing one eye on each camera in stereo or solid
 * mode. The gyro helpers keep a calibration quaternion that is resampled for CalibrationTime
 * seconds and then used to turn device attitude into camera angles.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Briletro

{
    public static class CameraManager
    {
        #region static
        /// <summary>
        /// 16:9 reference aspect used by CalculateFovByAspect, CalculateOrthographicSizeByAspect
        /// and the landscape Right talk case; SetViewportByAspect writes its inverse, 9/16 =
        /// 0.5625, as a literal.
        /// </summary>
        private const float BaseAspect = (16.0f / 9.0f);
        public const float DefaultFov = 40.0f;
        public const float DefaultNearClipPlane = 0.3f;
        public const float DefaultFarClipPlane = 3800.0f;
        /// <summary>
        /// Seconds that calibrateTime counts down from after SetGyroCalibration(true); during that
        /// window every active Update resamples gyroCalibration.
        /// </summary>
        public const float CalibrationTime = 5.0f;
        #endregion

        #region variable
        /// <summary>
        /// Set by Initialize and cleared by Terminate. The sub camera's transform is only written
        /// by Update in solid or stereoscopic mode, where it renders the right eye; the culling
        /// helpers always change both cameras together.
        /// </summary>
        private static Camera mainCamera = null;
        private static Camera subCamera = null;

        private static StereoCamera stereoCamera = null;

        /// <summary>
        /// Shared placeholder put into empty layer slots; getCurrentCamera and setActiveCamera test
        /// its Type, not its reference.
        /// </summary>
        private static CameraNoProcess nop = null;

        private static CameraField field = null;
        private static CameraBattle battle = null;
        private static CameraScript script = null;
        private static CameraMotion motion = null;
        private static CameraCutscene cutscene = null;
        /// <summary>
        /// A second CameraScript kept apart from script and never placed in layers; calculateShake
        /// uses its posture only as an offset added on top of whichever camera is active.
        /// </summary>
        private static CameraScript shake = null;
        private static CameraHousingEdit edit = null;
        private static CameraRoulette roulette = null;
        private static CameraBlackjack blackjack = null;
        private static CameraSnap snap = null;
        private static CameraMining mining = null;

        /// <summary>
        /// Slot 0 holds the base camera (field, battle, housing edit, roulette, blackjack, snap,
        /// mining) and slot 1 an overlay (script, motion, cutscene); slot 1 wins whenever its Type
        /// is not NoProcess.
        /// </summary>
        private static CameraBase[] layers = null;
        /// <summary>
        /// Last posture copied from the active camera. While the active camera is the placeholder,
        /// Update keeps reusing this value, so the view stays where it was.
        /// </summary>
        private static CameraBase.CameraPosture current = new CameraBase.CameraPosture();

        /// <summary>
        /// Final position after shake, portrait pull-back and clipping; read by CameraPos and
        /// GetCameraPosition. cameraLookAt includes the shake offset, and cameraRot is the matching
        /// final rotation.
        /// </summary>
        private static Vector3 cameraPos = Vector3.zero;
        private static Vector3 cameraLookAt = Vector3.zero;
        private static Quaternion cameraRot = Quaternion.identity;

        /// <summary>
        /// Radius of the sphere around the battle encounter position that the camera is pulled into
        /// while clipEnabled is set; Initialize sets it to 6.
        /// </summary>
        private static float clipDistance = 0.0f;
        private static bool clipEnabled = false;
        /// <summary>
        /// When true and the device is not landscape, Update moves the camera back along its view
        /// direction by an amount based on the screen aspect.
        /// </summary>
        private static bool adjustEnabled = false;
        /// <summary>
        /// When false, Update forces current.Roll to 0 for every camera except Motion;
        /// SetVRModeEnabled sets it to the VR flag.
        /// </summary>
        public static bool rollEnabled = false;
        public static bool active = false;

        public static Vector3 defaultAttitude = Vector3.zero;

        /// <summary>
        /// Adds 20 degrees to the FOV given to the cameras in Update; the stored posture FOV is
        /// left unchanged.
        /// </summary>
        public static bool VRModeEnabled = false;
        public static bool SolidModeEnabled = false;

        /// <summary>
        /// Half the eye separation: the left eye sits at -EyesOffset and the right at +EyesOffset
        /// on the camera's local x axis. Initialize sets it to 0.08.
        /// </summary>
        public static float EyesOffset = 0.0f;

        /// <summary>
        /// Eye offsets in camera-local space, rotated by the final rotation in Update.
        /// SetEyesOffset rewrites their x only in solid or stereoscopic mode, and SetStereo3DType
        /// passes both by ref to the stereo helper.
        /// </summary>
        private static Vector3 leftEyeOffset = new Vector3(-0.08f, 0.0f, 0.0f);
        private static Vector3 rightEyeOffset = new Vector3(0.08f, 0.0f, 0.0f);

        /// <summary>
        /// Reference device attitude. CalculateGyroCamera measures the gyro relative to all of it,
        /// while CalculateVRCamera uses only its Euler y and z.
        /// </summary>
        private static Quaternion gyroCalibration = Quaternion.identity;
        /// <summary>
        /// Seconds left in the calibration window; Update calls CalibrateGyro while this is above
        /// 0.
        /// </summary>
        public static float calibrateTime = 0.0f;
        #endregion

        #region Property
        /// <summary>
        /// Main camera; null before Initialize and after Terminate.
        /// </summary>
        public static Camera Camera
        {
            get { return CameraManager.mainCamera; }
        }
        public static Vector3 CameraPos
        {
            get { return CameraManager.cameraPos; }
        }
        public static Quaternion CameraRot
        {
            get { return CameraManager.cameraRot; }
        }
        public static CameraField CameraField
        {
            get { return CameraManager.field; }
        }
        public static CameraBattle CameraBattle
        {
            get { return CameraManager.battle; }
        }
        public static CameraScript CameraScript
        {
            get { return CameraManager.script; }
        }
        public static CameraMotion CameraMotion
        {
            get { return CameraManager.motion; }
        }
        public static CameraCutscene CameraCutscene
        {
            get { return CameraManager.cutscene; }
        }
        public static CameraHousingEdit CameraHousingEdit
        {
            get { return CameraManager.edit; }
        }
        public static CameraRoulette CameraRoulette
        {
            get { return CameraManager.roulette; }
        }
        public static CameraBlackjack CameraBlackjack
        {
            get { return CameraManager.blackjack; }
        }
        public static CameraSnap CameraSnap
        {
            get { return CameraManager.snap; }
        }
        public static CameraMining CameraMining
        {
            get { return CameraManager.mining; }
        }
        #endregion

        //-------------------------------------------------------------
        // static method
        //-------------------------------------------------------------
        #region static method
        public static Camera CreateCamera(GameObject go)
        {
            // Occlusion culling is turned off, and an eventMask of 0 stops this camera from
            // sending mouse events to the objects it sees.
            Camera camera = go.AddComponent<Camera>();
            camera.useOcclusionCulling = false;
            camera.eventMask = 0;
            return camera;
        }

        /// <summary>
        /// Builds a camera that persists across scene loads. It clears only depth, so cameras with
        /// a lower depth show through beneath it, and its culling mask of 0 draws nothing until the
        /// caller sets layers on the returned camera.
        /// </summary>
        public static Camera CreateCamera(string cameraName, string tag, int depth)
        {
            GameObject go = new GameObject(cameraName);
            go.tag = tag;
            Camera camera = CameraManager.CreateCamera(go);
            camera.backgroundColor = Color.clear;
            camera.fieldOfView = DefaultFov;
            camera.nearClipPlane = DefaultNearClipPlane;
            camera.farClipPlane = DefaultFarClipPlane;
            camera.clearFlags = CameraClearFlags.Depth;
            camera.cullingMask = 0;
            camera.depth = depth;
            go.AddComponent<FlareLayer>();
            UnityEngine.Object.DontDestroyOnLoad(go);
            return camera;
        }

        /// <summary>
        /// 基準アスペクト比外側の空白を排除
        /// </summary>
        public static void SetViewportByAspect()
        {
            // Here aspect is height/width and is compared with 9/16 = 0.5625. A wider screen, e.g.
            // 2340x1080 (0.4615), gets width 0.4615/0.5625 ≈ 0.8205 at x ≈ 0.0897, which adds side
            // bars. A taller screen, e.g. 1024x768 (0.75), gets height 0.75 at y = 0.125, which
            // adds top and bottom bars. Both cameras receive the same rect.
            var aspect = Screen.height / (float)Screen.width;

            Rect rect;

            if (0.5625f > aspect)
            {
                var width = aspect / 0.5625f;
                rect = new UnityEngine.Rect((1.0f - width) * 0.5f, 0.0f, width, 1.0f);
            }
            else
            {
                var height = 0.5625f / aspect;
                rect = new UnityEngine.Rect(0.0f, (1.0f - height) * 0.5f, 1.0f, height);
            }

            mainCamera.rect = rect;
            subCamera.rect = rect;
        }
        /// <summary>
        /// 基準アスペクト比上下を排除するため調整
        /// </summary>
        /// <returns></returns>
        public static float CalculateFovByAspect()
        {
            // The ratio (height·16/9)/width is 1 at exactly 16:9. For 1024x768 it is 1.3333,
            // giving FOV 53.33; for 2340x1080 it is 0.8205, giving FOV ≈ 32.8.
            var aspect = Screen.height * BaseAspect / Screen.width;
            return DefaultFov * aspect;
        }
        public static float CalculateOrthographicSizeByAspect()
        {
            // Returns the same height·(16/9)/width ratio as an orthographic size, which is 1.0 on
            // a 16:9 screen.
            var aspect = Screen.height * BaseAspect / Screen.width;
            return aspect;
        }



        #endregion


        //-------------------------------------------------------------
        // instance Method
        //-------------------------------------------------------------
        #region instance method
        public static void Initialize(Camera mainCam, Camera subCam, Camera stereoCam)
        {
            // Each call builds new behaviour objects, so any state held by earlier instances is
            // dropped. Both layers start on the placeholder, so Update shows current (looking
            // along +Z at the default FOV) until a Set*Camera call.
            mainCamera = mainCam;
            mainCamera.fieldOfView = DefaultFov;
            subCamera = subCam;
            subCamera.fieldOfView = DefaultFov;

            // The stereo helper must exist before the SetEyesOffset call at the end, because that
            // call asks it whether stereoscopic rendering is on.
            CameraManager.stereoCamera = new StereoCamera();
            CameraManager.stereoCamera.Init(mainCam, subCam, stereoCam);

            CameraManager.nop = new CameraNoProcess();

            CameraManager.field = new CameraField();
            CameraManager.battle = new CameraBattle();
            CameraManager.script = new CameraScript();
            CameraManager.motion = new CameraMotion();
            CameraManager.cutscene = new CameraCutscene();
            CameraManager.shake = new CameraScript();
            CameraManager.edit = new CameraHousingEdit();
            CameraManager.roulette = new CameraRoulette();
            CameraManager.blackjack = new CameraBlackjack();
            CameraManager.snap = new CameraSnap();
            CameraManager.mining = new CameraMining();

            CameraManager.layers = new CameraBase[2];
            CameraManager.layers[0] = CameraManager.nop;
            CameraManager.layers[1] = CameraManager.nop;

            CameraManager.clipDistance = 6.0f;
            CameraManager.clipEnabled = false;

            CameraManager.current.LookAt = Vector3.forward;
            CameraManager.current.Fov = CameraManager.DefaultFov;

            CameraManager.cameraPos = Vector3.zero;
            CameraManager.cameraRot = Quaternion.identity;

            // Resets the eye separation to ±0.08. The eye vectors are rewritten only if solid or
            // stereoscopic mode is already on.
            CameraManager.SetEyesOffset(0.08f);
        }

        /// <summary>
        /// Destroys the stereo helper and drops both camera references; the behaviours and layers
        /// stay in place. Update must not run with active set until Initialize runs again, because
        /// it dereferences the cameras and the stereo helper.
        /// </summary>
        public static void Terminate()
        {
            if (CameraManager.stereoCamera != null)
            {
                CameraManager.stereoCamera.Destroy();
                CameraManager.stereoCamera = null;
            }

            CameraManager.mainCamera = null;
            CameraManager.subCamera = null;
        }

        /// <summary>
        /// Per-frame pipeline, in this order: calibration countdown, posture from the active layer,
        /// shake, roll, rotation, portrait pull-back, clipping, FOV, then eye placement and the
        /// stereo helper update.
        /// </summary>
        public static void Update()
        {
            if (!CameraManager.active) { return; }

            if(CameraManager.calibrateTime > 0.0f)
            {
                CameraManager.CalibrateGyro();
            }

            // A NoProcess camera is never calculated, and current keeps the previous frame's
            // posture.
            CameraBase camera = CameraManager.getCurrentCamera();
            if (camera.Type != CameraBase.CameraType.NoProcess)
            {
                camera.Calculate();
                CameraManager.current = camera.Posture;
            }

            // Shake is added to these copies, not to current, so its offset does not build up
            // across frames.
            CameraManager.cameraPos = CameraManager.current.Position;
            CameraManager.cameraLookAt = CameraManager.current.LookAt;

            CameraManager.calculateShake(ref CameraManager.cameraPos, ref CameraManager.cameraLookAt);

            // This writes into current itself, so a zeroed roll also persists in the posture kept
            // for later frames.
            if( !CameraManager.rollEnabled && camera.Type != CameraBase.CameraType.Motion)
            {
                CameraManager.current.Roll = 0.0f;
            }

            CameraManager.cameraRot = Quaternion.LookRotation(CameraManager.cameraLookAt - CameraManager.cameraPos) * Quaternion.Euler(0.0f, 0.0f, CameraManager.current.Roll);
            // The pull-back is 0.8/aspect. In portrait 1080x1920 the aspect is 0.5625, giving
            // 1.422 units backwards. Because the move is along the view line, cameraRot computed
            // above stays valid.
            if (CameraManager.adjustEnabled && !Hardware.IsLandscape())
            {
                var baseSize = 1.0f / mainCamera.aspect;
                var offset = 0.8f * baseSize;
                CameraManager.cameraPos += Quaternion.LookRotation(CameraManager.cameraLookAt - CameraManager.cameraPos) * new Vector3(0.0f, 0.0f, -offset);
            }

            Vector3 pos = CameraManager.cameraPos;
            Quaternion rot = CameraManager.cameraRot;
            // The Motion camera is exempt. Example: encounter point at the origin, pos (0,0,10)
            // and clipDistance 6 give pos (0,0,6), and the rotation is recomputed so the camera
            // still faces cameraLookAt.
            if (CameraManager.clipEnabled && camera.Type != CameraBase.CameraType.Motion)
            {
                Vector3 encount = CameraManager.battle.GetEncountPosition();
                if (Vector3.SqrMagnitude(pos - encount) > CameraManager.clipDistance * CameraManager.clipDistance)
                {
                    pos = encount + (Vector3.Normalize(pos - encount) * CameraManager.clipDistance);
                    rot = Quaternion.LookRotation(CameraManager.cameraLookAt - pos) * Quaternion.Euler(0.0f, 0.0f, camera.Posture.Roll);
                }
            }
            // The clipped values are written back so the position and rotation getters report what
            // the camera actually uses.
            CameraManager.cameraPos = pos;
            CameraManager.cameraRot = rot;

            float fov = CameraManager.current.Fov;
            float nearClip = CameraManager.current.NearClipPlane;

            if(CameraManager.VRModeEnabled)
            {
                fov += 20.0f;
            }

            CameraManager.mainCamera.transform.localRotation = rot;
            CameraManager.mainCamera.fieldOfView = fov;
            CameraManager.mainCamera.nearClipPlane = nearClip;

            // In these modes the main camera becomes the left eye and the sub camera the right.
            // With EyesOffset 0.08 and identity rotation they sit at pos.x - 0.08 and pos.x +
            // 0.08.
            if(CameraManager.SolidModeEnabled || CameraManager.IsRenderingStereoscopic())
            {
                CameraManager.mainCamera.transform.localPosition = pos + (rot * CameraManager.leftEyeOffset);
                CameraManager.subCamera.transform.localPosition = pos + (rot * CameraManager.rightEyeOffset);
                CameraManager.subCamera.transform.localRotation = rot;
                CameraManager.subCamera.fieldOfView = fov;
                CameraManager.subCamera.nearClipPlane = nearClip;
            }
            else
            {
                CameraManager.mainCamera.transform.localPosition = pos;
            }

            // Runs after both camera transforms are set for this frame.
            CameraManager.stereoCamera.Update();
        }

        /// <summary>
        /// Field, battle, housing edit, roulette, blackjack, snap and mining setters go to slot 0;
        /// script, motion and cutscene setters go to slot 1. isInherit is passed on to
        /// setActiveCamera.
        /// </summary>
        public static void SetFieldCamera(bool isInherit)
        {
            CameraManager.setActiveCamera(isInherit, 0, CameraManager.field);
        }

        public static void SetBattleCamera(bool isInherit)
        {
            CameraManager.setActiveCamera(isInherit, 0, CameraManager.battle);
        }

        public static void SetScriptCamera(bool isInherit)
        {
            CameraManager.setActiveCamera(isInherit, 1, CameraManager.script);
        }

        public static void SetMotionCamera(bool isInherit)
        {
            CameraManager.setActiveCamera(isInherit, 1, CameraManager.motion);
        }

        public static void SetCutsceneCamera(bool isInherit)
        {
            CameraManager.setActiveCamera(isInherit, 1, CameraManager.cutscene);
        }

        public static void SetHousingEditCamera(bool isInherit)
        {
            CameraManager.setActiveCamera(isInherit, 0, CameraManager.edit);
        }

        public static void SetRouletteCamera(bool isInherit)
        {
            CameraManager.setActiveCamera(isInherit, 0, CameraManager.roulette);
        }

        public static void SetBlackjackCamera(bool isInherit)
        {
            CameraManager.setActiveCamera(isInherit, 0, CameraManager.blackjack);
        }

        public static void SetSnapCamera(bool isInherit)
        {
            CameraManager.setActiveCamera(isInherit, 0, CameraManager.snap);
        }

        public static void SetMiningCamera(bool isInherit)
        {
            CameraManager.setActiveCamera(isInherit, 0, CameraManager.mining);
        }

        /// <summary>
        /// Any active overlay is removed, with slot 1 reset to the placeholder, even when next goes
        /// into slot 0; the posture handed on then comes from that overlay. Example: with a
        /// cutscene over the field camera, SetBattleCamera deactivates the cutscene and starts
        /// battle from the cutscene's posture.
        /// </summary>
        private static void setActiveCamera(bool isInherit, int lidx, CameraBase next)
        {
            CameraBase prev = null;
            if (CameraManager.layers[1].Type != CameraBase.CameraType.NoProcess)
            {
                prev = CameraManager.layers[1];
                CameraManager.layers[1] = CameraManager.nop;
            }
            else
            {
                prev = CameraManager.layers[0];
            }

            prev.OnDeactive();
            // If the outgoing camera is the placeholder, as on the first switch after Initialize,
            // inheritance is forced off whatever isInherit says.
            bool inherit = ( prev.Type != CameraBase.CameraType.NoProcess ) ? isInherit : false;
            CameraBase.CameraPosture posture;
            // The handed-over position is clamped into the clip sphere, so the new camera starts
            // inside it.
            CameraManager.revisePosture(out posture, ref prev.Posture);
            CameraManager.layers[lidx] = next;
            CameraManager.layers[lidx].OnActive(inherit, ref posture);
        }

        /// <summary>
        /// Only Position is changed; LookAt, FOV and roll are copied as they are. Example: with
        /// encounter point (2,0,0), distance 6 and source position (2,0,10), dst.Position becomes
        /// (2,0,6).
        /// </summary>
        private static void revisePosture(out CameraBase.CameraPosture dst, ref CameraBase.CameraPosture src)
        {
            dst = src;
            if (CameraManager.clipEnabled)
            {
                Vector3 encount = CameraManager.battle.GetEncountPosition();
                if (Vector3.SqrMagnitude(dst.Position - encount) > CameraManager.clipDistance * CameraManager.clipDistance)
                {
                    dst.Position = encount + (Vector3.Normalize(dst.Position - encount) * CameraManager.clipDistance);
                }
            }
        }

        private static CameraBase getCurrentCamera()
        {
            return CameraManager.layers[1].Type != CameraBase.CameraType.NoProcess ? CameraManager.layers[1] : CameraManager.layers[0];
        }

        /// <summary>
        /// Switches to the battle camera, inheriting the posture, only when it is not already
        /// active, so repeated calls just retarget it. If either character is null, nothing
        /// happens.
        /// </summary>
        public static void SetBattleCameraTarget(Character from, Character to)
        {
            if (from != null && to != null)
            {
                if (!CameraManager.IsBattleCamera())
                {
                    CameraManager.SetBattleCamera(true);
                }
                CameraManager.battle.SetCharacter(from, to);
            }
        }

        /// <summary>
        /// These getters return the values from the last Update, not a live read of the camera
        /// transform.
        /// </summary>
        public static void GetCameraPosition(out Vector3 dst)
        {
            dst = CameraManager.cameraPos;
        }

        public static void GetCameraRotation(out Quaternion dst)
        {
            dst = CameraManager.cameraRot;
        }

        public static void GetCameraForward(out Vector3 dst)
        {
            dst = CameraManager.cameraRot * Vector3.forward;
        }

        public static bool IsBattleCamera()
        {
            return CameraManager.getCurrentCamera().Type == CameraBase.CameraType.Battle;
        }

        public static bool IsSnapCamera()
        {
            return CameraManager.getCurrentCamera().Type == CameraBase.CameraType.Snap;
        }

        public static bool IsMiningCamera()
        {
            return CameraManager.getCurrentCamera().Type == CameraBase.CameraType.Mining;
        }

        /// <summary>
        /// True only when the current camera is a CameraScript whose IsRun reports true; the shake
        /// instance is never in layers, so it never counts.
        /// </summary>
        public static bool IsScriptCameraProcess()
        {
            CameraScript script = CameraManager.getCurrentCamera() as CameraScript;
            return script != null ? script.IsRun() : false;
        }

        /// <summary>
        /// Converts a layer number to its bit, e.g. 5 becomes 32, and ORs it into both cameras,
        /// leaving the other bits set.
        /// </summary>
        public static void SetCullingNum(int num)
        {
            CameraManager.SetCullingMask( 1 << num );
        }

        public static void SetCullingMask(int mask)
        {
            mainCamera.cullingMask = mainCamera.cullingMask | mask;
            subCamera.cullingMask = subCamera.cullingMask | mask;
        }

        public static void ClearCullingNum(int num)
        {
            CameraManager.ClearCullingMask( 1 << num );
        }

        public static void ClearCullingMask(int mask)
        {
            mainCamera.cullingMask = mainCamera.cullingMask & ~mask;
            subCamera.cullingMask = subCamera.cullingMask & ~mask;
        }

        /// <summary>
        /// Both cameras then render no layers until bits are added again.
        /// </summary>
        public static void ClearCullingMask()
        {
            mainCamera.cullingMask = 0;
            subCamera.cullingMask = 0;
        }

        public static bool IsCullingNum(int num)
        {
            return CameraManager.IsCullingMask( 1 << num );
        }

        /// <summary>
        /// Checks only the main camera, and returns true if any bit of mask is set, not all of
        /// them.
        /// </summary>
        public static bool IsCullingMask(int mask)
        {
            return !((mainCamera.cullingMask & mask) == 0);
        }

        /// <summary>
        /// The main camera's array is copied, changed and applied to both cameras, so any different
        /// distances on the sub camera are replaced. num must be 0–31, the length of Unity's array.
        /// </summary>
        public static void SetCullingDistance(int num, float distance)
        {
            var distances = mainCamera.layerCullDistances;
            distances[num] = distance;
            mainCamera.layerCullDistances = distances;
            subCamera.layerCullDistances = distances;
        }

        /// <summary>
        /// The absolute value is stored, so -6 behaves like 6.
        /// </summary>
        public static void SetClipDistance(float dist)
        {
            CameraManager.clipDistance = MathHelper.Abs(dist);
        }

        public static float GetClipDistance()
        {
            return CameraManager.clipDistance;
        }

        public static void SetClipEnabled(bool enabled)
        {
            CameraManager.clipEnabled = enabled;
        }

        public static void SetAdjustEnabled(bool enabled)
        {
            CameraManager.adjustEnabled = enabled;
        }

        /// <summary>
        /// The stereo helper receives the current EyesOffset and may rewrite both eye vectors
        /// through the refs.
        /// </summary>
        public static void SetStereo3DType(Stereo3DType type)
        {
            CameraManager.stereoCamera.SetStereo3DType(type, CameraManager.EyesOffset, ref CameraManager.leftEyeOffset, ref CameraManager.rightEyeOffset);
        }

        public static Stereo3DType GetStereo3DType()
        {
            return CameraManager.stereoCamera.GetStereo3DType();
        }

        public static bool IsRenderingStereoscopic()
        {
            return CameraManager.stereoCamera.IsRenderingStereoscopic();
        }

        /// <summary>
        /// The shake runs on its own instance outside the layers, so it overlays whichever camera
        /// is active.
        /// </summary>
        public static void PlayShake(float duration, float amplitudeX, float frequencyX, float amplitudeY, float frequencyY, bool repeat, bool decay)
        {
            CameraManager.shake.PlayShakeOffs(duration, amplitudeX, frequencyX, amplitudeY, frequencyY, repeat, decay);
        }

        public static void StopShake()
        {
            CameraManager.shake.Stop();
        }

        /// <summary>
        /// Preset: 0.25 s, vertical only with amplitude 0.2 at frequency 2, not repeating,
        /// decaying.
        /// </summary>
        public static void RequestShake()
        {
            CameraManager.PlayShake(0.25f, 0.0f, 0.0f, 0.2f, 2.0f, false, true);
        }

        /// <summary>
        /// Calculate runs every frame; the offsets are added only while the shake reports it is
        /// running.
        /// </summary>
        private static void calculateShake(ref Vector3 ref_pos, ref Vector3 ref_lookat)
        {
            CameraManager.shake.Calculate();

            if (CameraManager.shake.IsRun())
            {
                ref_pos = ref_pos + CameraManager.shake.Posture.Position;
                ref_lookat = ref_lookat + CameraManager.shake.Posture.LookAt;
            }
        }

        /// <summary>
        /// The value is always stored, but the eye vectors change only when solid or stereoscopic
        /// mode is already on; otherwise they stay as they were until SetStereo3DType receives
        /// EyesOffset.
        /// </summary>
        public static void SetEyesOffset(float offset)
        {
            CameraManager.EyesOffset = offset;
            if (CameraManager.SolidModeEnabled || CameraManager.IsRenderingStereoscopic())
            {
                CameraManager.leftEyeOffset.x = -CameraManager.EyesOffset;
                CameraManager.rightEyeOffset.x = CameraManager.EyesOffset;
            }
        }

        /// <summary>
        /// Starts the cutscene camera without inheritance, marks it to take the inherited position
        /// and look-at, then gives its portrait and landscape sub-cameras the same eased moves over
        /// duration.
        /// </summary>
        public static void CameraToFight(float duration, CameraTalkType talkType, Character target, Quaternion targetRot,  Vector3 FightPos)
        {
            SetCutsceneCamera(false);
            CameraCutscene.SetInheritPosition();
            CameraCutscene.SetInheritLookAtPosition();

            Vector3 headPos;

            // Without a ready model, the head is estimated as the root position at height 1.
            if (target.IsModelAndMotionReady())
            {
                headPos = target.modelObject.GetHeadPositionFromRoot();
            }
            else
            {
                headPos = target.Position;
                headPos.y = 1.0f;
            }

            Vector3 lookPos;
            Vector3 pos;
            switch (talkType)
            {
                // Example: head (0,1.5,0), FightPos (0,0,10) and identity rotation give lookPos
                // (0,0.75,5), halfway between head and fight point, and pos (0,5.5,-8), above and
                // behind the target.
                case CameraTalkType.FishingWait:
                    lookPos = (FightPos + headPos) * 0.5f;
                    pos = headPos + targetRot * new Vector3(0.0f, 4.0f, -8.0f);
                    break;
                case CameraTalkType.FishingFight:
                    lookPos = (FightPos + headPos) * 0.5f;
                    pos = headPos + targetRot * new Vector3(0.0f, 1.2f, -4.5f);
                    break;
                // Any other type puts the camera 1 unit in front of the head, looking back at it.
                default://center
                    lookPos = headPos;
                    pos = headPos + targetRot * new Vector3(0.0f, 0.0f, 1.0f);
                    break;
            }
            CameraCutscene.cameraPortrait.SetEaseType(EaseType.QuadEaseOut);
            CameraCutscene.cameraPortrait.LookAtMoveTo(duration, lookPos);
            CameraCutscene.cameraPortrait.MoveTo(duration, pos);

            // The landscape sub-camera receives the same look and position values as the portrait
            // one.
            switch (talkType)
            {
                case CameraTalkType.FishingWait:
                    lookPos = (FightPos + headPos) * 0.5f;
                    pos = headPos + targetRot * new Vector3(0.0f, 4.0f, -8.0f);
                    break;
                case CameraTalkType.FishingFight:
                    lookPos = (FightPos + headPos) * 0.5f;
                    pos = headPos + targetRot * new Vector3(0.0f, 1.2f, -4.5f);
                    break;
                default://center
                    lookPos = headPos;
                    pos = headPos + targetRot * new Vector3(0.0f, 0.0f, 1.0f);
                    break;
            }
            CameraCutscene.cameraLandscape.SetEaseType(EaseType.QuadEaseOut);
            CameraCutscene.cameraLandscape.LookAtMoveTo(duration, lookPos);
            CameraCutscene.cameraLandscape.MoveTo(duration, pos);

        }

        /// <summary>
        /// Same setup as CameraToFight, but the portrait and landscape sub-cameras get different
        /// offsets per talk type; offsets are in the target's frame, so positive z is in front of
        /// its face.
        /// </summary>
        public static void CameraToTalk(float duration, CameraTalkType talkType, Character target, Quaternion targetRot)
        {
            SetCutsceneCamera(false);
            CameraCutscene.SetInheritPosition();
            CameraCutscene.SetInheritLookAtPosition();

            Vector3 headPos;

            if (target.IsModelAndMotionReady())
            {
                headPos = target.modelObject.GetHeadPositionFromRoot();
            }
            else
            {
                headPos = target.Position;
                headPos.y = 1.0f;
            }

            Vector3 lookPos;
            Vector3 pos;
            switch (talkType)
            {
                // Example: head (0,1.6,0) with identity rotation gives pos (0,1.6,1), one unit in
                // front, facing the head.
                case CameraTalkType.Center:
                default:
                    lookPos = headPos;
                    pos = headPos + targetRot * new Vector3(0.0f, 0.0f, 1.0f);
                    break;
                case CameraTalkType.FishingWait:
                case CameraTalkType.FishingFight:
                case CameraTalkType.FishingMiddle:
                case CameraTalkType.FishingSmall:
                case CameraTalkType.FishingTreasure:
                    lookPos = headPos;
                    pos = headPos + targetRot * new Vector3(0.0f, -0.2f, 2.6f);
                    break;
                case CameraTalkType.FishingLarge:
                    lookPos = headPos;
                    pos = headPos + targetRot * new Vector3(0.0f, -0.2f, 3.6f);
                    break;
                case CameraTalkType.FishingExtraLarge:
                    lookPos = headPos + targetRot * new Vector3(0.0f, -0.5f, 1.0f);
                    pos = headPos + targetRot * new Vector3(0.0f, 1.5f, 5.0f);
                    break;
                case CameraTalkType.Right:
                    // The rotated zero vector adds nothing, so the look point is just the head
                    // lowered by 0.3.
                    lookPos = headPos + new Vector3(0.0f, -0.3f, 0.0f) + targetRot * new Vector3(0.0f, 0f, 0f);
                    pos = headPos + targetRot * new Vector3(0.0f, -0.3f, 2.0f);
                    break;
            }
            CameraCutscene.cameraPortrait.SetEaseType(EaseType.QuadEaseOut);
            CameraCutscene.cameraPortrait.LookAtMoveTo(duration, lookPos);
            CameraCutscene.cameraPortrait.MoveTo(duration, pos);

            switch (talkType)
            {
                case CameraTalkType.Center:
                default:
                    lookPos = headPos;
                    pos = headPos + targetRot * new Vector3(0.0f, 0.0f, 1.0f);
                    break;
                // In landscape the FishingWait and FishingFight cameras sit above and behind the
                // target (negative z) instead of in front.
                case CameraTalkType.FishingWait:
                    lookPos = headPos;
                    pos = headPos + targetRot * new Vector3(0.0f, 1.5f, -1.6f);
                    break;
                case CameraTalkType.FishingFight:
                    lookPos = headPos;
                    pos = headPos + targetRot * new Vector3(0.0f, 0.7f, -0.6f);
                    break;
                case CameraTalkType.FishingMiddle:
                case CameraTalkType.FishingSmall:
                case CameraTalkType.FishingTreasure:
                    lookPos = headPos;
                    pos = headPos + targetRot * new Vector3(0.0f, -0.1f, 1.6f);
                    break;
                case CameraTalkType.FishingLarge:
                    lookPos = headPos;
                    pos = headPos + targetRot * new Vector3(0.0f, -0.1f, 2.6f);
                    break;
                case CameraTalkType.FishingExtraLarge:
                    lookPos = headPos + targetRot * new Vector3(0.0f, -0.5f, 1.0f);
                    pos = headPos + targetRot * new Vector3(0.0f, 1.4f, 4.3f);
                    break;
                // mul is long side over short side in either orientation, and f scales it against
                // 16:9. At 2340x1080, mul = 2.1667 and f = 1.21875, so the look point moves 0.731
                // to the target's right; at 16:9 it moves 0.6.
                case CameraTalkType.Right:
                    float a = Screen.width;
                    float b = Screen.height;
                    float mul;
                    if(a < b)
                    {
                        mul = b / a;
                    }
                    else
                    {
                        mul = a / b;
                    }
                    float f = mul / BaseAspect;
                    lookPos = headPos + targetRot * new Vector3(0.6f * f, 0f, 0f);
                    pos = headPos + targetRot * new Vector3(0.0f, 0.0f, 1.5f);
                    break;
            }
            CameraCutscene.cameraLandscape.SetEaseType(EaseType.QuadEaseOut);
            CameraCutscene.cameraLandscape.LookAtMoveTo(duration, lookPos);
            CameraCutscene.cameraLandscape.MoveTo(duration, pos);
        }


        /// <summary>
        /// Uses the target's own rotation as the frame for the offsets; the overload below does the
        /// same for CameraToFight.
        /// </summary>
        public static void CameraToTalk(float duration, CameraTalkType talkType, Character target)
        {
            CameraToTalk(duration, talkType, target, target.Rotation);
        }

        public static void CameraToFight(float duration, CameraTalkType talkType, Character target, Vector3 FightPos)
        {
            CameraToFight(duration, talkType, target, target.Rotation, FightPos);
        }

        public static void CameraToNormal()
        {
            // The angles are read before the switch and applied once the field camera is active in
            // slot 0.
            Vector3 defaultEuler = CameraManager.CameraField.GetNormalEulerAngle();
            CameraManager.SetFieldCamera(true);
            CameraManager.CameraField.SetCameraPosition(defaultEuler); // SetLookAtPositionは引き継げないため、引き継ぎで戻せるように無理やりLookAtにVectorを与える
        }

        /// <summary>
        /// CalibrateGyro also calls this with the final calibration angles when its countdown ends.
        /// </summary>
        public static void SetDefaultAngles(Vector3 angles)
        {
            CameraManager.CameraField.field.vrUIManager.defaultRotation = Quaternion.Euler(angles);
        }

        /// <summary>
        /// On selects side-by-side output and off selects none; the flag is stored first, so later
        /// calls like SetEyesOffset see the new mode.
        /// </summary>
        public static void SetSolidModeEnabled(bool flag)
        {
            CameraManager.SolidModeEnabled = flag;
            if(CameraManager.SolidModeEnabled)
            {
                CameraManager.SetStereo3DType(Stereo3DType.SideBySide);
            }
            else
            {
                CameraManager.SetStereo3DType(Stereo3DType.None);
            }
        }

        /// <summary>
        /// Roll follows the VR flag. Outside battle, the player is hidden in VR and shown
        /// otherwise; entering VR also calls SetHeadPosition on the field camera.
        /// </summary>
        public static void SetVRModeEnabled(bool flag)
        {
            CameraManager.VRModeEnabled = flag;

            CameraManager.rollEnabled = CameraManager.VRModeEnabled;

            if(!CameraManager.CameraField.field.sceneList.IsBattleRun())
            {
                var player = CameraManager.CameraField.field.fieldContext.characterManager.GetPlayer();
                if (!Character.IsNullOrDestroy(player))
                {
                    player.SetVisible(!CameraManager.VRModeEnabled);
                }
            }

            if(CameraManager.VRModeEnabled)
            {
                CameraManager.CameraField.SetHeadPosition();
            }
        }

        public static void SetDefaultAttitude()
        {
            CameraManager.defaultAttitude = CameraManager.GetGyroAngles();
        }

        public static Quaternion GetGyroQuaternion()
        {
            var att = InputManager.GetGyroAttitude();
            // The attitude's x and y are negated, switching the device gyro's handedness to
            // Unity's, and the result is then rotated 90° about the x axis.
            return (Quaternion.AngleAxis(90.0f, Vector3.right) * new Quaternion(-att.x, -att.y, att.z, att.w));
        }

        public static Vector3 GetGyroAngles()
        {
            var att = CameraManager.GetGyroQuaternion();
            return att.eulerAngles;
        }

        public static void CalculateGyroCamera(Quaternion angle, out Quaternion resAngle, out float resRoll)
        {
            CalculateGyroCamera(angle.eulerAngles, out resAngle, out resRoll);
        }

        /// <summary>
        /// The pitch of the base angle plus the gyro offset from calibration is clamped to [-30,
        /// 70]. Example: base 60 and offset 20 give 80, so offset.x becomes 10 and the pitch is 70.
        /// Base 350 becomes -10; with offset 330 (-30) the sum is -40, so offset.x becomes -20. The
        /// roll is the absolute gyro z, not relative to calibration.
        /// </summary>
        public static void CalculateGyroCamera(Vector3 baseAngle, out Quaternion resAngle, out float resRoll)
        {
            Quaternion gyroInvQ = Quaternion.Inverse(CameraManager.gyroCalibration);
            Quaternion gyroQ = CameraManager.GetGyroQuaternion();
            Quaternion offsetQ = gyroInvQ * gyroQ;
            Vector3 offset = offsetQ.eulerAngles;
            if(baseAngle.x > 180.0f)
            {
                baseAngle.x -= 360.0f;
            }
            if(offset.x > 180.0f)
            {
                offset.x -= 360.0f;
            }
            var srcX = baseAngle.x + offset.x;
            if(srcX > 70.0f)
            {
                offset.x = 70.0f - baseAngle.x;
            }
            else if(srcX < -30.0f)
            {
                offset.x = -30.0f - baseAngle.x;
            }

            resAngle = Quaternion.Euler(baseAngle + offset);
            resRoll = gyroQ.eulerAngles.z;
        }

        public static void CalculateVRCamera(Quaternion angle, out Quaternion resAngle, out float resRoll)
        {
            // Only the calibration's y and z are removed, then the full live gyro rotation is
            // applied to angle, so pitch is never recentred here.
            Vector3 gyroOffset = CameraManager.gyroCalibration.eulerAngles;
            gyroOffset.x = 0.0f;
            Quaternion gyroInvRotZ = Quaternion.Inverse(Quaternion.Euler(gyroOffset));
            Quaternion gyroQ = CameraManager.GetGyroQuaternion();
            resAngle = angle * gyroInvRotZ * gyroQ;
            resRoll = gyroQ.eulerAngles.z;
        }

        /// <summary>
        /// The gyro is switched first, so calibration starts from a fresh sample. The canvas camera
        /// and bloom are off in VR and on otherwise; the result is always true.
        /// </summary>
        public static bool ChangeVRMode(bool vr, bool solid)
        {
            CameraManager.ChangeGyroMode(vr);

            GameMain.Instance.CanvasCamera.enabled = !vr;
            MapManager.GetInstance().SetBloomEnabled(!vr);
            CameraManager.SetVRModeEnabled(vr);
            CameraManager.SetSolidModeEnabled(solid);
            CameraManager.CameraField.field.vrUIManager.SetActive(vr);

            return true;
        }

        public static void ChangeGyroMode(bool enable)
        {
            InputManager.SetGyroEnabled(enable);
            CameraManager.SetGyroCalibration(enable);
        }

        /// <summary>
        /// Turning it on restarts the 5-second window and takes a sample at once; turning it off
        /// stops the window and keeps the last calibration.
        /// </summary>
        public static void SetGyroCalibration(bool gyro)
        {
            if(gyro)
            {
                CameraManager.calibrateTime = CameraManager.CalibrationTime;
                CameraManager.gyroCalibration = CameraManager.GetGyroQuaternion();
            }
            else
            {
                CameraManager.calibrateTime = 0.0f;
            }
        }

        /// <summary>
        /// The calibration is resampled each frame, so it ends as the attitude at the last frame of
        /// the window. When the countdown reaches 0 the default VR angles are written, and Update
        /// stops calling this method.
        /// </summary>
        private static void CalibrateGyro()
        {
            CameraManager.calibrateTime -= Time.deltaTime;
            CameraManager.gyroCalibration = CameraManager.GetGyroQuaternion();
            if(CameraManager.calibrateTime <= 0.0f)
            {
                CameraManager.SetDefaultAngles(CameraManager.gyroCalibration.eulerAngles);
            }
        }

        /// <summary>
        /// Uses the main camera's viewport, where 0–1 is on screen and z &lt; 0 is behind the
        /// camera. viewPos is filled even when false is returned, and the input position is not
        /// changed.
        /// </summary>
        public static bool GetViewPosition(ref Vector3 worldPosition, out Vector3 viewPos)
        {
            viewPos = Camera.WorldToViewportPoint(worldPosition);
            if (viewPos.x < 0f || viewPos.x > 1f || viewPos.y < 0f || viewPos.y > 1f || viewPos.z < 0f)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The offsets are added on the world x and y axes, not relative to the character's facing;
        /// the short overload uses 0.5 upward.
        /// </summary>
        public static bool GetHeadViewPosition(Character character, float offsetX, float offsetY, out Vector3 viewPos)
        {
            Vector3 position = character.GetHeadPosition();
            position.x += offsetX;
            position.y += offsetY;

            return CameraManager.GetViewPosition(ref position, out viewPos);
        }


        public static bool GetHeadViewPosition(Character character, out Vector3 viewPos)
        {
            return CameraManager.GetHeadViewPosition(character, 0f, 0.5f, out viewPos);
        }

        public static bool GetHipViewPosition(Character character, float offsetX, float offsetY, out Vector3 viewPos)
        {
            // Without a model object, the character's root position stands in for the hips.
            Vector3 position = character.Position;
            if (character.modelObject != null)
            {
                position = character.modelObject.GetHipsPosition();
            }
            position.x += offsetX;
            position.y += offsetY;
            return CameraManager.GetViewPosition(ref position, out viewPos);
        }
        #endregion
    }
}
