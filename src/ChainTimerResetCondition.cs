/*
 * Two conditions: None 0 is the default, UseSkillOrChangeTarget is 1.
 */
namespace Briletro
{
  public enum ChainTimerResetCondition
  {
    None,
    UseSkillOrChangeTarget,
  }
}
