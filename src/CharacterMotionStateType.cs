/*
 * Explicit motion states: None is −1, Idle through AriaEnd take 0–28, and Max, 29, counts that
 * run.
 */
namespace Briletro
{
  public enum CharacterMotionStateType
  {
    None = -1,
    Idle = 0,
    Walk = 1,
    Run = 2,
    Dash =3,
    SitStart = 4,
    SitLoop = 5,
    SitEnd = 6,
    IdleBattle = 7,
    RunBattle = 8,
    StepBack = 9,
    StepRight = 10,
    StepLeft= 11,
    Damage = 12,
    DamageBig = 13,
    DefenseStart = 14,
    DefenseLoop = 15,
    DefenseSuccess = 16,
    DefenseEnd = 17,
    AvoidStart = 18,
    AvoidLoop = 19,
    AvoidSuccess = 20,
    AvoidEnd = 21,
    Dead = 22,
    DeadLoop = 23,
    DeadEnd = 24,
    Attack = 25,
    AriaStart = 26,
    AriaLoop = 27,
    AriaEnd = 28,
    Max = 29,
    /// <summary>
    /// Emotion shares 29 with Max, so converting 29 to a name may yield either.
    /// </summary>
    Emotion = 29,
    ActionEvent = 30,
    Fishing = 31,
  }
}
