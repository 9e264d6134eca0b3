/*
 * Implicit values 0–4; the default zero is None, and All is 1.
 */
namespace Briletro
{
  public enum ChainResponseSkill
  {
    None,
    All,
    AttackOnly,
    Buff,
    Debuff,
  }
}
