/*
 * Implicit values 0–7; the default zero is None, and Script is last at 7.
 */
namespace Briletro
{
  public enum CharacterStateId
  {
    None,
    Field,
    LoadBattleModel,
    LoadBattleMotion,
    BattleReady,
    Battle,
    BattleResultDead,
    Script,
  }
}
