using System.Threading;
using Microsoft.Extensions.Logging;

namespace Pos.Loyalty.Core
{
    /// <summary>
    /// Logger of one provider request: lines are prefixed with the class and the order it runs for,
    /// and GetRequestId numbers the requests ("P1", "P2", ... for tag "P") so a request's lines can
    /// be matched.
    /// </summary>
    public class LoyaltyLogger : LoggerBase
    {
        private static int _lastRequestId;
        private readonly string _tag;

        public LoyaltyLogger(ILogger logger, string className, string orderId, string tag)
            : base(logger, string.IsNullOrEmpty(orderId) ? className : className + " " + orderId)
        {
            _tag = tag;
        }

        public string GetRequestId()
        {
            return _tag + Interlocked.Increment(ref _lastRequestId);
        }
    }
}
