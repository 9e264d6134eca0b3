/*
 * Matching outcome where only Success is 0 and both failure codes are nonzero.
 */
namespace Briletro
{
    public enum MatchingResponseCode
    {
        Success = 0,
        FailureOutOfArea,
        FailureUnknown,
    }
}
