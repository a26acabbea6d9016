
/*
 * Builds the body for the /v1/cancel call. Unlike the other requests it uses an ExpandoObject, so
 * code, pin and upc become JSON members only when they are non-empty. The amount goes out as
 * passed, without rounding.
 */
namespace Pos.PrepaidItems.InComm
{
    internal class CancelRequest : InCommRequest
    {
        public CancelRequest(RequestParameters parameters)
            : base(parameters, "/v1/cancel")
        {
        }

        protected override object GetRetailTransactionRequest()
        {
            dynamic request = new System.Dynamic.ExpandoObject();

            request.amount = Parameters.Amount;
            request.dateTime = InCommDateTime;
            request.retailerName = Parameters.RetailerName;
            request.storeID = Parameters.StoreId;
            request.termID = Parameters.TerminalId;
            request.transactionID = TransactionId;

            // A null or empty value leaves the member out of the JSON altogether rather than
            // sending null or "".
            if (!string.IsNullOrEmpty(Parameters.Code))
                request.code = Parameters.Code;

            if (!string.IsNullOrEmpty(Parameters.Pin))
                request.pin = Parameters.Pin;

            if (!string.IsNullOrEmpty(Parameters.Upc))
                request.upc = Parameters.Upc;

            return request;
        }
    }
}
