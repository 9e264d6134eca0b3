/*
 * Numbers request codes start at 1, so a default zero matches no member.
 */
namespace Briletro
{
  public enum CasinoNumbersOperationCode
  {
    GetBuyNumberList = 1,
    BuyNumber = 2,
    GetReward = 3,
    GetExchangeNumberList = 4,
    NumbersInfomation = 5,
  }
}
