/*
 * Numbers result codes; 0 is Success and the default, and every other value is a distinct
 * non-success code.
 */
namespace Briletro
{
  public enum CasinoNumbersResult
  {
    Success = 0,
    Failure = 1,
    NotFoundNumbersId = 2,
    NotHaveCost = 3,
    BuyLimitNumbers = 4,
    OutOfPeriod = 5,
    NotExchangeNumber = 6,
    NotReward = 7,
    BagIsFull = 8,
  }
}
