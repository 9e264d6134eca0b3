/*
 * Exposes camera control to Lua scripts. Commands pairs each script-visible name with a static
 * handler. Each handler reads its arguments from the Lua stack by 1-based index and, where a mode
 * code is taken, turns it into a base position or angle through CameraScriptUtil. It then forwards
 * the values to CameraManager.CameraScript, or to CameraManager itself for enabling and shaking.
 * Every handler except CameraWait returns 0, so it pushes no results back to Lua. Set commands
 * that use a mode take it first; To and By commands take the duration first, then the mode if they
 * use one, then the values.
 */
using KeraLua;
using UnityEngine;

namespace Briletro {
 public static class CameraScriptCommands {
  /// <summary>
  /// The strings are the names scripts call, so changing one changes the script-facing API; a
  /// handler left out of this table is not reachable through it.
  /// </summary>
  public static readonly LuaNativeFunctionEntry[] Commands = new LuaNativeFunctionEntry[] {
   new LuaNativeFunctionEntry("CameraEnable", CameraEnable),
   new LuaNativeFunctionEntry("CameraSetEaseType", CameraSetEaseType),
   new LuaNativeFunctionEntry("CameraSetPosition", CameraSetPosition),
   new LuaNativeFunctionEntry("CameraMoveTo", CameraMoveTo),
   new LuaNativeFunctionEntry("CameraMoveBy", CameraMoveBy),
   new LuaNativeFunctionEntry("CameraSetLookAtPosition", CameraSetLookAtPosition),
   new LuaNativeFunctionEntry("CameraLookAtMoveTo", CameraLookAtMoveTo),
   new LuaNativeFunctionEntry("CameraLookAtMoveBy", CameraLookAtMoveBy),
   new LuaNativeFunctionEntry("CameraSetPan", CameraSetPan),
   new LuaNativeFunctionEntry("CameraPanTo", CameraPanTo),
   new LuaNativeFunctionEntry("CameraPanBy", CameraPanBy),
   new LuaNativeFunctionEntry("CameraSetOrbit", CameraSetOrbit),
   new LuaNativeFunctionEntry("CameraOrbitTo", CameraOrbitTo),
   new LuaNativeFunctionEntry("CameraOrbitBy", CameraOrbitBy),
   new LuaNativeFunctionEntry("CameraSetTruck", CameraSetTruck),
   new LuaNativeFunctionEntry("CameraTruckTo", CameraTruckTo),
   new LuaNativeFunctionEntry("CameraTruckBy", CameraTruckBy),
   new LuaNativeFunctionEntry("CameraSetDistance", CameraSetDistance),
   new LuaNativeFunctionEntry("CameraDistanceTo", CameraDistanceTo),
   new LuaNativeFunctionEntry("CameraDistanceBy", CameraDistanceBy),
   new LuaNativeFunctionEntry("CameraSetRoll", CameraSetRoll),
   new LuaNativeFunctionEntry("CameraRollTo", CameraRollTo),
   new LuaNativeFunctionEntry("CameraRollBy", CameraRollBy),
   new LuaNativeFunctionEntry("CameraSetFov", CameraSetFov),
   new LuaNativeFunctionEntry("CameraFovTo", CameraFovTo),
   new LuaNativeFunctionEntry("CameraFovBy", CameraFovBy),

   new LuaNativeFunctionEntry("CameraWait", CameraWait),

   new LuaNativeFunctionEntry("CameraClearMoveAnimation", CameraClearMoveAnimation),
   new LuaNativeFunctionEntry("CameraAddMoveAnimation", CameraAddMoveAnimation),
   new LuaNativeFunctionEntry("CameraPlayMoveToAnimation", CameraPlayMoveToAnimation),
   new LuaNativeFunctionEntry("CameraPlayMoveByAnimation", CameraPlayMoveByAnimation),
   new LuaNativeFunctionEntry("CameraClearLookAtMoveAnimation", CameraClearLookAtMoveAnimation),
   new LuaNativeFunctionEntry("CameraAddLookAtMoveAnimation", CameraAddLookAtMoveAnimation),
   new LuaNativeFunctionEntry("CameraPlayLookAtMoveToAnimation", CameraPlayLookAtMoveToAnimation),
   new LuaNativeFunctionEntry("CameraPlayLookAtMoveByAnimation", CameraPlayLookAtMoveByAnimation),

   new LuaNativeFunctionEntry("CameraPlayShake", CameraPlayShake),
   new LuaNativeFunctionEntry("CameraStopShake", CameraStopShake),
  };

  /// <summary>
  /// Passes false to SetScriptCamera (isInherit), so the script camera takes over without inheriting
  /// the current camera's posture, as the skill camera commands do.
  /// </summary>
  private static int CameraEnable(LuaState vm) {
   CameraManager.SetScriptCamera(false);
   return 0;
  }

  /// <summary>
  /// The integer is cast straight to EaseType with no range check, so scripts must pass the enum's
  /// numeric values.
  /// </summary>
  private static int CameraSetEaseType(LuaState vm) {
   int type;
   LuaHelper.FromStack(vm, out type, 1);
   CameraManager.CameraScript.SetEaseType((EaseType)type);
   return 0;
  }

  /// <summary>
  /// Stack layout is (mode, x, y, z); the offset is added to the base point for mode, so mode 1000,
  /// or any code GetWorldPosition does not know, makes x, y, z absolute world coordinates.
  /// </summary>
  private static int CameraSetPosition(LuaState vm) {
   int mode;
   float x, y, z;
   LuaHelper.FromStack(vm, out mode, 1);
   LuaHelper.FromStack(vm, out x, 2);
   LuaHelper.FromStack(vm, out y, 3);
   LuaHelper.FromStack(vm, out z, 4);
   CameraManager.CameraScript.SetPosition(CameraScriptUtil.GetWorldPosition(mode) + new Vector3(x, y, z));
   return 0;
  }

  /// <summary>
  /// Stack layout is (time, mode, x, y, z). For example, CameraMoveTo(1.5, 1001, 0, 2, -3) targets
  /// the field leader's position plus (0, 2, -3) with a duration of 1.5.
  /// </summary>
  private static int CameraMoveTo(LuaState vm) {
   int mode;
   float time;
   LuaHelper.FromStack(vm, out time, 1);
   LuaHelper.FromStack(vm, out mode, 2);
   float x, y, z;
   LuaHelper.FromStack(vm, out x, 3);
   LuaHelper.FromStack(vm, out y, 4);
   LuaHelper.FromStack(vm, out z, 5);
   CameraManager.CameraScript.MoveTo(time, CameraScriptUtil.GetWorldPosition(mode) + new Vector3(x, y, z));
   return 0;
  }

  /// <summary>
  /// Builds its argument exactly like CameraMoveTo, including the mode's base position, so only
  /// CameraScript.MoveBy decides how the vector is treated as a relative move.
  /// </summary>
  private static int CameraMoveBy(LuaState vm) {
   int mode;
   float time;
   LuaHelper.FromStack(vm, out time, 1);
   LuaHelper.FromStack(vm, out mode, 2);
   float x, y, z;
   LuaHelper.FromStack(vm, out x, 3);
   LuaHelper.FromStack(vm, out y, 4);
   LuaHelper.FromStack(vm, out z, 5);
   CameraManager.CameraScript.MoveBy(time, CameraScriptUtil.GetWorldPosition(mode) + new Vector3(x, y, z));
   return 0;
  }

  /// <summary>
  /// Same (mode, x, y, z) layout and base-plus-offset rule as CameraSetPosition, applied to the
  /// look-at point instead of the camera position.
  /// </summary>
  private static int CameraSetLookAtPosition(LuaState vm) {
   int mode;
   float x, y, z;
   LuaHelper.FromStack(vm, out mode, 1);
   LuaHelper.FromStack(vm, out x, 2);
   LuaHelper.FromStack(vm, out y, 3);
   LuaHelper.FromStack(vm, out z, 4);
   CameraManager.CameraScript.SetLookAtPosition(CameraScriptUtil.GetWorldPosition(mode) + new Vector3(x, y, z));
   return 0;
  }

  private static int CameraLookAtMoveTo(LuaState vm) {
   int mode;
   float time;
   LuaHelper.FromStack(vm, out time, 1);
   LuaHelper.FromStack(vm, out mode, 2);
   float x, y, z;
   LuaHelper.FromStack(vm, out x, 3);
   LuaHelper.FromStack(vm, out y, 4);
   LuaHelper.FromStack(vm, out z, 5);
   CameraManager.CameraScript.LookAtMoveTo(time, CameraScriptUtil.GetWorldPosition(mode) + new Vector3(x, y, z));
   return 0;
  }

  private static int CameraLookAtMoveBy(LuaState vm) {
   int mode;
   float time;
   LuaHelper.FromStack(vm, out time, 1);
   LuaHelper.FromStack(vm, out mode, 2);
   float x, y, z;
   LuaHelper.FromStack(vm, out x, 3);
   LuaHelper.FromStack(vm, out y, 4);
   LuaHelper.FromStack(vm, out z, 5);
   CameraManager.CameraScript.LookAtMoveBy(time, CameraScriptUtil.GetWorldPosition(mode) + new Vector3(x, y, z));
   return 0;
  }

  /// <summary>
  /// Stack layout is (mode, x, y, distance). The angle base comes from GetWorldAngle, which is
  /// non-zero only for 1200 (the battle axis); for any other mode, x and y are absolute angles.
  /// Distance is passed unchanged and never offset by the mode.
  /// </summary>
  private static int CameraSetPan(LuaState vm) {
   int mode;
   float x, y, distance;
   LuaHelper.FromStack(vm, out mode, 1);
   LuaHelper.FromStack(vm, out x, 2);
   LuaHelper.FromStack(vm, out y, 3);
   LuaHelper.FromStack(vm, out distance, 4);
   CameraManager.CameraScript.SetPan(CameraScriptUtil.GetWorldAngle(mode) + new Vector2(x, y), distance);
   return 0;
  }

  /// <summary>
  /// Adds the duration at index 1 and shifts the pan values to indices 3 to 5; the angle base works
  /// as in CameraSetPan.
  /// </summary>
  private static int CameraPanTo(LuaState vm) {
   float time, x, y, distance;
   int mode;
   LuaHelper.FromStack(vm, out time, 1);
   LuaHelper.FromStack(vm, out mode, 2);
   LuaHelper.FromStack(vm, out x, 3);
   LuaHelper.FromStack(vm, out y, 4);
   LuaHelper.FromStack(vm, out distance, 5);
   CameraManager.CameraScript.PanTo(time, CameraScriptUtil.GetWorldAngle(mode) + new Vector2(x, y), distance);
   return 0;
  }

  private static int CameraPanBy(LuaState vm) {
   float time, x, y, distance;
   int mode;
   LuaHelper.FromStack(vm, out time, 1);
   LuaHelper.FromStack(vm, out mode, 2);
   LuaHelper.FromStack(vm, out x, 3);
   LuaHelper.FromStack(vm, out y, 4);
   LuaHelper.FromStack(vm, out distance, 5);
   CameraManager.CameraScript.PanBy(time, CameraScriptUtil.GetWorldAngle(mode) + new Vector2(x, y), distance);
   return 0;
  }

  /// <summary>
  /// Reads x at 2, y at 3 and distance at 4, regardless of the order of the local declarations
  /// above.
  /// </summary>
  private static int CameraSetOrbit(LuaState vm) {
   int mode;
   float distance, x, y;
   LuaHelper.FromStack(vm, out mode, 1);
   LuaHelper.FromStack(vm, out x, 2);
   LuaHelper.FromStack(vm, out y, 3);
   LuaHelper.FromStack(vm, out distance, 4);
   CameraManager.CameraScript.SetOrbit(CameraScriptUtil.GetWorldAngle(mode) + new Vector2(x, y), distance);
   return 0;
  }

  /// <summary>
  /// Layout is (time, mode, x, y, distance), matching CameraPanTo.
  /// </summary>
  private static int CameraOrbitTo(LuaState vm) {
   float time;
   int mode;
   LuaHelper.FromStack(vm, out time, 1);
   LuaHelper.FromStack(vm, out mode, 2);
   float distance, x, y;
   LuaHelper.FromStack(vm, out x, 3);
   LuaHelper.FromStack(vm, out y, 4);
   LuaHelper.FromStack(vm, out distance, 5);
   CameraManager.CameraScript.OrbitTo(time, CameraScriptUtil.GetWorldAngle(mode) + new Vector2(x, y), distance);
   return 0;
  }

  private static int CameraOrbitBy(LuaState vm) {
   float time;
   int mode;
   LuaHelper.FromStack(vm, out time, 1);
   LuaHelper.FromStack(vm, out mode, 2);
   float distance, x, y;
   LuaHelper.FromStack(vm, out x, 3);
   LuaHelper.FromStack(vm, out y, 4);
   LuaHelper.FromStack(vm, out distance, 5);
   CameraManager.CameraScript.OrbitBy(time, CameraScriptUtil.GetWorldAngle(mode) + new Vector2(x, y), distance);
   return 0;
  }

  /// <summary>
  /// Uses a position base like CameraSetPosition, not an angle base like pan and orbit.
  /// </summary>
  private static int CameraSetTruck(LuaState vm) {
   int mode;
   float x, y, z;
   LuaHelper.FromStack(vm, out mode, 1);
   LuaHelper.FromStack(vm, out x, 2);
   LuaHelper.FromStack(vm, out y, 3);
   LuaHelper.FromStack(vm, out z, 4);
   CameraManager.CameraScript.SetTruck(CameraScriptUtil.GetWorldPosition(mode) + new Vector3(x, y, z));
   return 0;
  }

  private static int CameraTruckTo(LuaState vm) {
   int mode;
   float time;
   LuaHelper.FromStack(vm, out time, 1);
   LuaHelper.FromStack(vm, out mode, 2);
   float x, y, z;
   LuaHelper.FromStack(vm, out x, 3);
   LuaHelper.FromStack(vm, out y, 4);
   LuaHelper.FromStack(vm, out z, 5);
   CameraManager.CameraScript.TruckTo(time, CameraScriptUtil.GetWorldPosition(mode) + new Vector3(x, y, z));
   return 0;
  }

  private static int CameraTruckBy(LuaState vm) {
   int mode;
   float time;
   LuaHelper.FromStack(vm, out time, 1);
   LuaHelper.FromStack(vm, out mode, 2);
   float x, y, z;
   LuaHelper.FromStack(vm, out x, 3);
   LuaHelper.FromStack(vm, out y, 4);
   LuaHelper.FromStack(vm, out z, 5);
   CameraManager.CameraScript.TruckBy(time, CameraScriptUtil.GetWorldPosition(mode) + new Vector3(x, y, z));
   return 0;
  }

  /// <summary>
  /// Takes no mode; the single number at index 1 is passed as is.
  /// </summary>
  private static int CameraSetDistance(LuaState vm) {
   float distance;
   LuaHelper.FromStack(vm, out distance, 1);
   CameraManager.CameraScript.SetDistance(distance);
   return 0;
  }

  private static int CameraDistanceTo(LuaState vm) {
   float time;
   LuaHelper.FromStack(vm, out time, 1);
   float distance;
   LuaHelper.FromStack(vm, out distance, 2);
   CameraManager.CameraScript.DistanceTo(time, distance);
   return 0;
  }

  /// <summary>
  /// Layout is (time, distance) with no mode or base applied, the same as the roll and FOV To and
  /// By commands.
  /// </summary>
  private static int CameraDistanceBy(LuaState vm) {
   float time;
   LuaHelper.FromStack(vm, out time, 1);
   float distance;
   LuaHelper.FromStack(vm, out distance, 2);
   CameraManager.CameraScript.DistanceBy(time, distance);
   return 0;
  }

  /// <summary>
  /// Roll takes one raw number with no mode.
  /// </summary>
  private static int CameraSetRoll(LuaState vm) {
   float roll;
   LuaHelper.FromStack(vm, out roll, 1);
   CameraManager.CameraScript.SetRoll(roll);
   return 0;
  }

  private static int CameraRollTo(LuaState vm) {
   float time;
   LuaHelper.FromStack(vm, out time, 1);
   float roll;
   LuaHelper.FromStack(vm, out roll, 2);
   CameraManager.CameraScript.RollTo(time, roll);
   return 0;
  }

  private static int CameraRollBy(LuaState vm) {
   float time;
   LuaHelper.FromStack(vm, out time, 1);
   float roll;
   LuaHelper.FromStack(vm, out roll, 2);
   CameraManager.CameraScript.RollBy(time, roll);
   return 0;
  }

  /// <summary>
  /// FOV takes one raw number with no mode.
  /// </summary>
  private static int CameraSetFov(LuaState vm) {
   float fov;
   LuaHelper.FromStack(vm, out fov, 1);
   CameraManager.CameraScript.SetFov(fov);
   return 0;
  }

  private static int CameraFovTo(LuaState vm) {
   float time;
   LuaHelper.FromStack(vm, out time, 1);
   float fov;
   LuaHelper.FromStack(vm, out fov, 2);
   CameraManager.CameraScript.FovTo(time, fov);
   return 0;
  }

  private static int CameraFovBy(LuaState vm) {
   float time;
   LuaHelper.FromStack(vm, out time, 1);
   float fov;
   LuaHelper.FromStack(vm, out fov, 2);
   CameraManager.CameraScript.FovBy(time, fov);
   return 0;
  }

  /// <summary>
  /// Pushes 0 and a command string, then returns LuaHelper.Yield with a count of 2. In the Lua C
  /// API convention this suspends the calling coroutine and hands those two pushed values to
  /// whatever resumes it. This is the only handler whose return value is not 0.
  /// </summary>
  private static int CameraWait(LuaState vm) {
   LuaHelper.Push(vm, 0);
   LuaHelper.Push(vm, "rCMD_CamWait");
   return LuaHelper.Yield(vm, 2);
  }

  private static int CameraClearMoveAnimation(LuaState vm) {
   CameraManager.CameraScript.ClearMoveAnimation();
   return 0;
  }

  /// <summary>
  /// Stack layout is (time, x, y, z). Unlike CameraMoveTo there is no mode, so the point is passed
  /// as raw components with no base position added.
  /// </summary>
  private static int CameraAddMoveAnimation(LuaState vm) {
   float time;
   LuaHelper.FromStack(vm, out time, 1);
   float x, y, z;
   LuaHelper.FromStack(vm, out x, 2);
   LuaHelper.FromStack(vm, out y, 3);
   LuaHelper.FromStack(vm, out z, 4);
   CameraManager.CameraScript.AddMoveAnimation(time, x, y, z);
   return 0;
  }

  /// <summary>
  /// Takes no arguments; playback uses whatever points CameraAddMoveAnimation has added to
  /// CameraScript.
  /// </summary>
  private static int CameraPlayMoveToAnimation(LuaState vm) {
   CameraManager.CameraScript.PlayMoveToAnimation();
   return 0;
  }

  private static int CameraPlayMoveByAnimation(LuaState vm) {
   CameraManager.CameraScript.PlayMoveByAnimation();
   return 0;
  }

  private static int CameraClearLookAtMoveAnimation(LuaState vm) {
   CameraManager.CameraScript.ClearLookAtMoveAnimation();
   return 0;
  }

  /// <summary>
  /// Same (time, x, y, z) layout as CameraAddMoveAnimation, with no mode base, for the look-at
  /// path.
  /// </summary>
  private static int CameraAddLookAtMoveAnimation(LuaState vm) {
   float time;
   LuaHelper.FromStack(vm, out time, 1);
   float x, y, z;
   LuaHelper.FromStack(vm, out x, 2);
   LuaHelper.FromStack(vm, out y, 3);
   LuaHelper.FromStack(vm, out z, 4);
   CameraManager.CameraScript.AddLookAtMoveAnimation(time, x, y, z);
   return 0;
  }

  /// <summary>
  /// Takes no arguments; plays the points added through CameraAddLookAtMoveAnimation.
  /// </summary>
  private static int CameraPlayLookAtMoveToAnimation(LuaState vm) {
   CameraManager.CameraScript.PlayLookAtMoveToAnimation();
   return 0;
  }

  private static int CameraPlayLookAtMoveByAnimation(LuaState vm) {
   CameraManager.CameraScript.PlayLookAtMoveByAnimation();
   return 0;
  }

  /// <summary>
  /// Seven arguments in fixed order: horizontal strength, vertical strength, time, magX, magY, then
  /// the two booleans at indices 6 and 7. They go to CameraManager.PlayShake rather than
  /// CameraScript.
  /// </summary>
  private static int CameraPlayShake(LuaState vm) {
   float strengthHorz, strengthVert, time, magX, magY;
   bool inRange, platform;
   LuaHelper.FromStack(vm, out strengthHorz, 1);
   LuaHelper.FromStack(vm, out strengthVert, 2);
   LuaHelper.FromStack(vm, out time, 3);
   LuaHelper.FromStack(vm, out magX, 4);
   LuaHelper.FromStack(vm, out magY, 5);
   LuaHelper.FromStack(vm, out inRange, 6);
   LuaHelper.FromStack(vm, out platform, 7);
   CameraManager.PlayShake(strengthHorz, strengthVert, time, magX, magY, inRange, platform);
   return 0;
  }

  /// <summary>
  /// Takes no arguments and calls CameraManager directly, like CameraPlayShake.
  /// </summary>
  private static int CameraStopShake(LuaState vm) {
   CameraManager.StopShake();
   return 0;
  }
 }
}
