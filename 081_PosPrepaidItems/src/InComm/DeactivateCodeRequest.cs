
/*
 * Supplies the body for /v1/deactivateCode: the amount rounded to cents, plus code, upc and the
 * retailer, store, terminal and transaction identifiers. Every member is serialized even when its
 * value is null.
 */
namespace Pos.PrepaidItems.InComm
{
    internal class DeactivateCodeRequest : InCommRequest
    {
        public DeactivateCodeRequest(RequestParameters parameters)
            : base(parameters, "/v1/deactivateCode")
        {
        }

        protected override object GetRetailTransactionRequest()
        {
            return new
            {
                amount = FormatDollarValue(Parameters.Amount),
                code = Parameters.Code,
                dateTime = InCommDateTime,
                retailerName = Parameters.RetailerName,
                storeID = Parameters.StoreId,
                termID = Parameters.TerminalId,
                transactionID = TransactionId,
                upc = Parameters.Upc
            };
        }
    }
}
