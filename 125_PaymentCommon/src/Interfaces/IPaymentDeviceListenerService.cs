/*
 * Declares the requests a payment device listener handles: tip adjustment from an AdjustPayload,
 * voids from a pay-at-table payload, and printing a receipt for an order's payments, plus an
 * Initialize call.
 */
using Payment.Common.Models;
using Payment.Common.Structures.PaymentDevice;
using Pos.State.Ordering;
using System.Collections.Generic;

namespace Payment.Common.Interfaces
{
    public interface IPaymentDeviceListenerService
    {
        PaymentDeviceAdjustResult AdjustTip(AdjustPayload adjustPayload);

        void Initialize();

        bool Void(Syrator.TableService.Dto.PayAtTable.Requests.VoidPayload payload, PaymentType? paymentType);

        void PrintTransactionReceipt(long OrderId, List<IPayment> payments);
    }
}
