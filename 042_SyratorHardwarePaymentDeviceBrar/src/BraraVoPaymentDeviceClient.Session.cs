/*
 * Forwards the client's session, batch, registration and gift-card calls to the device that a
 * request names. HandOn is the shared path: it checks the request, copies AdditionalData into a
 * new PropertyBag, calls the device through one delegate and builds the typed result through a
 * second. Unsuccessful results go to ProcessUnsuccessfulResult. The remaining helpers pass
 * card-type, tip-line and receipt-width work on to other members of the class.
 */
using System;
using System.Collections.Generic;
using Payment.Common;
using Syrator.Hardware.PaymentDevice.Core;

namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    /// <summary>
    /// The members PaymentDeviceClient and IGiftCardPaymentDeviceClient require that no copy of
    /// this client holds: each hands the request's data on to the BraraVo device.
    /// </summary>
    public partial class BraraVoPaymentDeviceClient
    {
        /// <summary>
        /// T is the concrete result type, and create receives the result code and the data string,
        /// so each public method needs only two lambdas. On failure, create is handed to
        /// ProcessUnsuccessfulResult, and whatever that returns is returned as is.
        /// </summary>
        private T HandOn<T>(PaymentDeviceBaseRequest request, Func<IPaymentDevice, IDictionary<string, object>, PaymentDeviceResult> call, Func<PaymentDeviceResultCode, string, T> create) where T : PaymentDeviceBaseResult
        {
            // Both guards run before the bag is built or the device is called.
            Pos.Utilities.Guard.ArgumentNotNull(request, "request");
            Pos.Utilities.Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
            var packager = new PaymentDevicePackager();
            // Pairs are copied in order through the indexer, so a name given twice keeps its last
            // value. A null AdditionalData gives the device an empty bag.
            if (request.AdditionalData != null)
                foreach (var pair in request.AdditionalData)
                    packager.PropertyBag[pair.Name] = pair.Value;
            var result = call(request.PaymentDevice, packager.PropertyBag);
            // Only Success counts; every other code goes down the failure path.
            if (result.ResultCode != PaymentDeviceResultCode.Success)
                return ProcessUnsuccessfulResult(request.PaymentDevice, result, create);
            // On success the device's ResultData is not passed on: create gets null, so callers
            // see only the code.
            return create(result.ResultCode, null);
        }

        /// <summary>
        /// Each override differs only in the device method it calls and the result it constructs.
        /// All of them share HandOn's checks and failure handling.
        /// </summary>
        public override PaymentDeviceBeginSessionResult BeginSession(PaymentDeviceBeginSessionRequest request)
            => HandOn(request, (d, bag) => d.BeginSession(bag), (i, j) => new PaymentDeviceBeginSessionResult(i, j));

        public override PaymentDeviceCancelResult Cancel(PaymentDeviceCancelRequest request)
            => HandOn(request, (d, bag) => d.Cancel(bag), (i, j) => new PaymentDeviceCancelResult(i, j));

        public override PaymentDeviceCloseBatchResult CloseBatch(PaymentDeviceCloseBatchRequest request)
            => HandOn(request, (d, bag) => d.CloseBatch(bag), (i, j) => new PaymentDeviceCloseBatchResult(i, j));

        public override PaymentDeviceGetCustomerEmailAddressResult GetCustomerEmailAddress(PaymentDeviceGetCustomerEmailAddressRequest request)
            => HandOn(request, (d, bag) => d.GetCustomerEmailAddress(bag), (i, j) => new PaymentDeviceGetCustomerEmailAddressResult(i, j));

        public override PaymentDeviceRegisterResult Register(PaymentDeviceRegisterRequest request)
            => HandOn(request, (d, bag) => d.Register(bag), (i, j) => new PaymentDeviceRegisterResult(i, j));

        // The BraraVo device has no manager (no maintenance actions).
        public override PaymentDeviceManageResult Manage(PaymentDeviceManageRequest request)
        {
            // This answers with an exception, not a result code, so any caller must catch it.
            throw new NotSupportedException();
        }

        public PaymentDeviceGiftCardResult Adjust(PaymentDeviceGiftCardRequest request)
        {
            // Unlike the HandOn methods, this sends a new, empty property bag to the request's
            // GiftPaymentDevice, forwards none of its AdditionalData, and keeps only the result
            // code.
            var result = request.GiftPaymentDevice.GiftCardAdjust(new PaymentDevicePackager().PropertyBag);
            return new PaymentDeviceGiftCardResult(result.ResultCode, null);
        }

        /// <summary>
        /// Delegates to BraraVoPaymentDeviceListenerClient.GetCardType, so both classes map a card
        /// type code to the same three values.
        /// </summary>
        private static void GetCardType(string cardTypeCode, out Syrator.Credit.CardType cardType, out PaymentDevicePaymentType paymentDevicePaymentType, out Pos.State.Ordering.PaymentType? paymentType)
            => BraraVoPaymentDeviceListenerClient.GetCardType(cardTypeCode, out cardType, out paymentDevicePaymentType, out paymentType);

        // The suggested tips and the total line (DetermineAdditionalTipAmount), and the same with an additional tip line.
        private static string GetSuggestedTipLines(decimal totalApprovedAmount, dynamic fill, object percent1, object percent2, object percent3)
        {
            // The fill and the three percents are wrapped in two anonymous objects. One has a
            // property named fill; the other has suggestedTipPercent1 to suggestedTipPercent3.
            // Both are passed by ref as dynamic to DetermineAdditionalTipAmount, and its string is
            // returned.
            dynamic a = new { fill }, i = new { suggestedTipPercent1 = percent1, suggestedTipPercent2 = percent2, suggestedTipPercent3 = percent3 };
            return DetermineAdditionalTipAmount(totalApprovedAmount, ref a, ref i);
        }

        private static string GetSuggestedAdditionalTipLines(decimal totalApprovedAmount, dynamic fill, object percent1, object percent2, object percent3)
        {
            // Uses the same packing as GetSuggestedTipLines but hands it to
            // DetermineOptionalAdditionalTipAmount.
            dynamic a = new { fill }, i = new { suggestedTipPercent1 = percent1, suggestedTipPercent2 = percent2, suggestedTipPercent3 = percent3 };
            return DetermineOptionalAdditionalTipAmount(totalApprovedAmount, ref a, ref i);
        }

        // Each line of the draft text cut into pieces of the receipt's width.
        private static List<string> EnsureDraftLinesFitInWidth(string text)
        {
            var lines = new List<string>();
            // Null text becomes a single empty line. Environment.NewLine is tried before the bare
            // newline, so both line-ending styles split cleanly. Adjacent separators produce empty
            // lines, which are kept.
            foreach (var line in (text ?? string.Empty).Split(new[] { Environment.NewLine, "\n" }, StringSplitOptions.None))
            {
                // The start == 0 test makes an empty line still add one empty piece. Example with
                // a width of 40: a 90-character line yields pieces at 0, 40 and 80, of lengths 40,
                // 40 and 10. A line of exactly 40 characters yields one piece.
                for (int start = 0; start == 0 || start < line.Length; start += RECEIPT_WIDTH)
                    lines.Add(line.Length - start > RECEIPT_WIDTH ? line.Substring(start, RECEIPT_WIDTH) : line.Substring(start));
            }
            return lines;
        }
    }
}
