/*
 * Declares a helper that looks up a payment's status by reference id, given local request info and
 * the expected success and failure status strings.
 */
using Microsoft.Extensions.Logging;
using Pos.Loyalty.Core;
using Pos.Loyalty.Fenletec2;
using Pos.Loyalty.Fenletec2.Interfaces;

namespace Pos.ExternalPayments.Fenletec2
{
    public interface IPaymentStatusRetryHelper
    {
        PaymentStatusResult GetPaymentStatus(
            string paymentReferenceId,
            LocalRequestInfo localInfo,
            string successStatus,
            string failureStatus
        );
    }
}
