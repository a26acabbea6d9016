/*
 * Wraps the rounding routines in Pos.State.Ordering.PaymentHelper and computes order payment
 * amounts using the location's rounding settings. Each public method catches any exception, logs
 * it under the calling method's name, and returns 0 instead of throwing.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.Logging;
using Pos.Settings;
using Pos.State.Ordering;
using Pos.Utilities;
using Pos.Windows;

namespace Payment.Common
{
    internal class PaymentHelper : IPaymentHelper
    {
        private readonly LocationSettings _locationSettings;
        private readonly ILogger _logger;

        internal PaymentHelper(LocationSettings locationSettings)
        {
            _locationSettings = Guard.ArgumentNotNull(locationSettings, nameof(locationSettings));
            // The logger comes from OrderingPaymentClient.Instance, so that client must exist when
            // this helper is constructed.
            _logger = OrderingPaymentClient.Instance.LoggerFactory.CreateLogger<PaymentHelper>();
        }

        public decimal CalculateRoundingAmount(decimal value)
        {
            try
            {
                return Pos.State.Ordering.PaymentHelper.CalculateRoundingAmount(value, _locationSettings.Options.Payment.Rounding);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return 0;
            }
        }

        public decimal GetCalculatedPaymentAmount(Pos.State.Order order, bool isFutureDateOrder, int requiredDepositPercent)
        {
            try
            {
                if (isFutureDateOrder && !order.Sent)
                {
                    // The percent is cast to decimal before dividing, so that 25 / 100 does not
                    // truncate to 0 in integer math. For example, a future-date order that is not
                    // yet sent, at 25 percent of an 80 balance, gives 20.
                    return (decimal)requiredDepositPercent / 100.0m * order.Balance;
                }
                return order.Balance;
            }
            catch (Exception ex)
            {
                LogError(ex);
                return 0;
            }
        }

        public decimal GetDefaultPaymentAmount(Pos.Tender tender, Pos.State.Order order)
        {
            try
            {
                // A positive default amount is returned as-is. The values -1 and -2 select
                // balance-based defaults, and any other non-positive value gives 0.
                if (tender.DefaultAmount > 0)
                {
                    return tender.DefaultAmount;
                }

                if (tender.DefaultAmount == -1.0m)
                {
                    // -1 takes the balance up to the next whole unit first; for example, 12.30
                    // becomes 13, which is then rounded if rounding is enabled.
                    var balanceRoundedUp = Math.Ceiling(order.Balance);
                    // Whether rounding is enabled is read from the client options, while
                    // RoundValue applies the rounding settings held in _locationSettings.
                    return PosWindowsClient.ClientInterface.Options.Payment.Rounding.IsEnabled ? RoundValue(balanceRoundedUp) : balanceRoundedUp;
                }

                if (tender.DefaultAmount == -2.0m)
                {
                    // -2 uses the exact balance, rounded only when rounding is enabled.
                    var balance = order.Balance;
                    return PosWindowsClient.ClientInterface.Options.Payment.Rounding.IsEnabled ? RoundValue(balance) : balance;
                }
                return 0;
            }
            catch (Exception ex)
            {
                LogError(ex);
                return 0;
            }
        }

        /// <summary>
        /// CallerMemberName fills callingMethod with the name of the public method that caught the
        /// exception.
        /// </summary>
        private void LogError(Exception exception, [CallerMemberName] string callingMethod = "")
        {
            _logger?.LogError(exception, "PaymentHelper error in " + callingMethod);
        }

        public decimal RoundValue(decimal value)
        {
            try
            {
                return Pos.State.Ordering.PaymentHelper.RoundValue(value, _locationSettings.Options.Payment.Rounding);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return 0;
            }
        }
    }
}
