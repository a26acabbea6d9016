using Microsoft.Extensions.Logging;
using Pos.Loyalty.Core;
using Pos.State;

namespace Pos.ExternalPayments.Fenletec.Helpers
{
    /// <summary>
    /// Logs a message of the external payment provider with the ids of the order it is about.
    /// </summary>
    public static class LoggerExtension
    {
        public static void LogInformationWithOrderId(this ILogger logger, Order order, string message, params object[] args)
        {
            logger?.LogInformation($"OrderId: {LoyaltyProviderHelper.GetOrderIds(order)} {message}", args);
        }
    }
}
