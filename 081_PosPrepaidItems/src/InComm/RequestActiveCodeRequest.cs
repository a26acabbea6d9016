
/*
 * Builds the body for /v1/requestActiveCode: the amount rounded to cents, upc and identifiers,
 * with no code member but with tcVersion set from the base class's TCVersion constant.
 */
namespace Pos.PrepaidItems.InComm
{
    internal class RequestActiveCodeRequest : InCommRequest
    {
        public RequestActiveCodeRequest(RequestParameters parameters)
            : base(parameters, "/v1/requestActiveCode")
        {
        }

        protected override object GetRetailTransactionRequest()
        {
            return new
            {
                amount = FormatDollarValue(Parameters.Amount),
                dateTime = InCommDateTime,
                retailerName = Parameters.RetailerName,
                storeID = Parameters.StoreId,
                tcVersion = TCVersion,
                termID = Parameters.TerminalId,
                transactionID = TransactionId,
                upc = Parameters.Upc
            };
        }
    }
}
