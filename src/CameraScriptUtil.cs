/*
 * Turns script mode codes and PositionType values into world-space base points or base angles.
 * GetWorldPosition and GetWorldAngle read field or battle state through CameraManager when the
 * mode needs it. The CalcWorldPosition overloads add an offset to such a base point or to a
 * character's position.
 */
using UnityEngine;

namespace Briletro {
 public class CameraScriptUtil {
  /// <summary>
  /// Inherit has no case in CalcWorldPosition, so it falls to the default and is measured from the
  /// world origin.
  /// </summary>
  public enum PositionType {
   World, 
   Center,
   CPMid,
   Inherit,
  }
  public const int CAMERA_WORLD = 1000; // gets 0, 0, 0
  public const int CAMERA_PLAYER = 1001; // gets player position in field
  public const int CAMERA_BATTLE_CENTER = 1100; // gets encount position in battle
  public const int CAMERA_BATTLE_CPMID = 1101; // gets center between CP in battle
  public const int CAMERA_BATTLE_PIVOT = 1102; // gets the average position of characters in battle
  public const int CAMERA_BATTLE_PLAYER = 1103; // gets the current player position in battle
  public const int CAMERA_BATTLE_TARGET = 1104; // gets the look-at target position of the current player in battle
  public const int CAMERA_BATTLE_AXIS = 1200; // gets the axis rotation from battle encount center to player

  public static Vector3 GetWorldPosition(int mode) {
   switch (mode) {
    case CAMERA_WORLD:
    // Any unrecognised code, including the angle code 1200, yields the origin.
    default:
     return Vector3.zero;
    case CAMERA_PLAYER:
     return CameraManager.CameraField.field.GetLeaderCharacter().Position;
    case CAMERA_BATTLE_PLAYER:
     return CameraManager.CameraBattle.battle.GetCurrentCharacter().Position;
    case CAMERA_BATTLE_CENTER:
     return CameraManager.CameraBattle.GetEncountPosition();
    // Midpoint of the encounter center and the encounter player position; center (0,0,0) and
    // player (4,0,2) give (2,0,1).
    case CAMERA_BATTLE_CPMID: {
     Vector3 center = CameraManager.CameraBattle.GetEncountPosition();
     Vector3 player = CameraManager.CameraBattle.GetEncountPlayerPosition();
     Vector3 mid = (center + player) / 2;
     return mid;
    }
    // Averages every battle character's position; characters at (0,0,0) and (2,0,4) give (1,0,2).
    case CAMERA_BATTLE_PIVOT: {
     int count = 0;
     Vector3 pivot = Vector3.zero;
     for (int i = 0, n = CameraManager.CameraBattle.battle.GetCharacterCount(); i < n; i++) {
      Character chr = CameraManager.CameraBattle.battle.GetCharacterByIndex(i);
      pivot += chr.Position;
      count++;
     }
     return pivot / count;
    }
    // Falls back to the origin while the current character's look-at target is not ready.
    case CAMERA_BATTLE_TARGET: {
     Character chr = CameraManager.CameraBattle.battle.GetCurrentCharacter();
     if (chr.battleContext.IsLookAtReady()) {
      return chr.battleContext.GetLookAtTarget().Position;
     }
     return Vector3.zero;
    }
   }
  }

  public static Vector2 GetWorldAngle(int mode) {
   switch (mode) {
    case CAMERA_WORLD:
    default:
     return Vector2.zero;
    // Casting the Euler angles to Vector2 keeps pitch and yaw and drops roll; a direction along +x
    // gives (0, 90).
    case CAMERA_BATTLE_AXIS: {
     Vector3 center = CameraManager.CameraBattle.GetEncountPosition();
     Vector3 player = CameraManager.CameraBattle.GetEncountPlayerPosition();
     Vector3 dir = player - center;
     Vector3 ang = Quaternion.LookRotation(dir).eulerAngles;
     return (Vector2)ang;
    }
   }
  }

  public static Vector3 CalcWorldPosition(PositionType type, Vector3 offs) {
   switch (type) {
    case PositionType.World:
    default:
     return GetWorldPosition(CAMERA_WORLD) + offs;
    case PositionType.Center:
     return GetWorldPosition(CAMERA_BATTLE_CENTER) + offs;
    case PositionType.CPMid:
     return GetWorldPosition(CAMERA_BATTLE_CPMID) + offs;
   }
  }

  /// <summary>
  /// The offset is turned by the character's Rotation before it is added, so it is relative to the
  /// character's facing rather than to world axes.
  /// </summary>
  public static Vector3 CalcWorldPosition(Character c, Vector3 offs) {
   return c.Position + c.Rotation * offs;
  }
 }
}
