/*
 * Two trigger methods with implicit values: ChainIncrease 0 (default), ChainStop 1.
 */
namespace Briletro
{
  public enum ChainEffectInvokeTriggerMethod
  {
    ChainIncrease,
    ChainStop,
  }
}
