/*
 * Declares a lookup of a payment's status by reference id, given success and failure status
 * strings.
 */
using Pos.Loyalty.Core;
using Pos.Loyalty.Fenletec;

namespace Pos.ExternalPayments.Fenletec
{
    public interface IPaymentStatusRetryHelper
    {
        PaymentStatusResult GetPaymentStatus(string paymentReferenceId, LocalRequestInfo localInfo, string successStatus, string failureStatus);
    }
}
