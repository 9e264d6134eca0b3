/*
 * Ground 1 and Wall 2 OR together to 3, the value of GroundAndWall.
 */
namespace Briletro
{
  // 対応する物理レイヤーを持つオブジェクトと当たり判定を行う
  public enum CharacterCollisionMaskType
  {
    None,
    Ground,
    Wall,
    GroundAndWall,
  }
}
