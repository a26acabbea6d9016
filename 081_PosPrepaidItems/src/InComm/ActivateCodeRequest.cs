/*
 * Builds the activate-code call: the endpoint path is fixed at construction, and the request body
 * is an anonymous object filled from the shared RequestParameters and from base-class values.
 */
namespace Pos.PrepaidItems.InComm
{
    internal class ActivateCodeRequest : InCommRequest
    {
        public ActivateCodeRequest(RequestParameters parameters) : base(parameters, "/v1/activateCode")
        {
        }

        protected override object GetRetailTransactionRequest()
        {
            // Amount goes through FormatDollarValue rather than being sent as a raw decimal, and
            // terminalGroupID is a fixed 99 rather than a parameter.
            return new
            {
                amount          = FormatDollarValue(Parameters.Amount),
                code            = Parameters.Code,
                dateTime        = InCommDateTime,
                retailerName    = Parameters.RetailerName,
                storeId         = Parameters.StoreId,
                terminalGroupID = 99,
                terminalId      = Parameters.TerminalId,
                transactionId   = TransactionId,
                upc             = Parameters.Upc
            };
        }
    }
}
