
/*
 * Preauthorizes through /v1/preAuthorize with the rounded amount, code, upc and identifiers. After
 * parsing, it makes sure ResponseData holds a Upc.
 */
namespace Pos.PrepaidItems.InComm
{
    internal class PreauthorizeRequest : InCommRequest
    {
        public PreauthorizeRequest(RequestParameters parameters)
            : base(parameters, "/v1/preAuthorize")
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

        /// <summary>
        /// When the response omits the UPC, the one that was sent is stored, so callers can read
        /// Upc from ResponseData in either case. A UPC that the response returned is left
        /// unchanged.
        /// </summary>
        protected override void ProcessResponseData()
        {
            var packager = new InCommPackager(ResponseData);

            if (!packager.HasField(InCommField.Upc))
                packager.Pack(InCommField.Upc, Parameters.Upc);
        }
    }
}
