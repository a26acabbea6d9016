/*
 * Lower-case code-type strings for requests, and response code types with explicit values, where
 * no member uses 3.
 */
namespace Pos.Loyalty.Relevant.Entity
{
    public class RequestCodeType
    {
        public const string UserCode = "usercode";
        public const string RewardCode = "rewardcode";
    }

    public enum ResponseCodeTypes
    {
        InvalidCode = 0,
        UserCode = 1,
        PayCode = 2,
        RewardCode = 4,
        CommunicationError = 5
    }
}
