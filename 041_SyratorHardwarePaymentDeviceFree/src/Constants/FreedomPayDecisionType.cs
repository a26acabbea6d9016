/*
 * Single-letter decision codes: A for accepted, R rejected, E error, F failure.
 */
namespace Syrator.Hardware.PaymentDevice.FreedomPay.Constants
{
    public static class FreedomPayDecisionType
    {
        public const string Accepted = "A";
        public const string Rejected = "R";
        public const string Error = "E";
        public const string Failure = "F";
    }
}
