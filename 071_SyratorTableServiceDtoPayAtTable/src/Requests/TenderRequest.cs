using Syrator.TableService.Dto.PayAtTable.Enums;
using System;

namespace Syrator.TableService.Dto.PayAtTable.Requests
{
    public class TenderRequest
    {
        public TenderRequest()
        {
            // A new Guid per instance, so every tender request gets its own log id even when all
            // other fields match.
            LogTransactionId = Guid.NewGuid();
        }

        /// <summary>
        /// Identifies the employee on the point of sale who is taking this tender.
        /// </summary>
        public int PosEmployeeId { get; set; }
        /// <summary>
        /// The order being paid; several tender requests may share it when a check is split.
        /// </summary>
        public long PosOrderId { get; set; }

        /// <summary>
        /// Each tender request will have a unique tender id associated with it. We cannot use the pos tender id at this point
        /// because it is not yet created by the system. Therefore this property is here to identify that tender throughout the
        /// payment process. The payment process logs all the transactions and information associated with each payment made.
        /// Please note that the log transaction id is not public set in order to enforce a singleton per payment.
        /// </summary>
        public Guid LogTransactionId { get; }

        /// <summary>
        /// This is based on pos POSTender.ReferenceNumber. The pos uses this value to identify a single tender. In regards
        /// to CreditCard, GiftCard, Etc tenders the processor assigns this reference number, in other cases such as cash, we
        /// assign a unique string guid. This property must be unique for every payment including splits and refunds or the tenders
        /// cannot be identified.
        /// </summary>
        public string ReferenceNumber { get; set; }

        /// <summary>
        /// The TenderType to use for this tender request.
        /// </summary>
        public TenderType Tender { get; set; }

        /// <summary>
        /// This value represents the amount of this specific tender including Tip and Change (change cannot exceed the original tender amount value).
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// This is a workaround. The issue is that we have multiple Tender types and not all implement IConvertible
        /// We cannot pass a generic class as parameter because this DTO is used in the CefSharp Library
        /// So the use or "as" is better than dynamic (declined due to parsing errors inside the CefSharp dll)
        /// </summary>
        public object PaymentData { get; set; }
    }
}
