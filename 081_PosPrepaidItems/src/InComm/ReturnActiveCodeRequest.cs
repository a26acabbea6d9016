
/*
 * Posts to /v1/returnActiveCode with the rounded amount, code and upc, plus the retailer, store,
 * terminal and transaction identifiers. These are the same members as the deactivate and
 * preauthorize bodies.
 */
namespace Pos.PrepaidItems.InComm
{
    internal class ReturnActiveCodeRequest : InCommRequest
    {
        public ReturnActiveCodeRequest(RequestParameters parameters)
            : base(parameters, "/v1/returnActiveCode")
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
