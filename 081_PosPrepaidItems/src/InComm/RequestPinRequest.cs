/*
 * Builds the request body for the /v1/requestPin call. The base InCommRequest is given the path
 * and supplies the transaction id and time, and this override gathers the amount, retailer, store,
 * terminal and UPC from the request parameters.
 */
namespace Pos.PrepaidItems.InComm
{
    internal class RequestPinRequest : InCommRequest
    {
        #region Constructors

        public RequestPinRequest(RequestParameters parameters)
            : base(parameters, "/v1/requestPin")
        {
        }

        #endregion Constructors

        #region Protected Methods

        /// <summary>
        /// Amount goes through the base FormatDollarValue. TerminalType is fixed at 99 here, while
        /// ReturnPinRequest sends no TerminalType.
        /// </summary>
        protected override object GetRetailTransactionRequest()
        {
            return new
            {
                Amount = FormatDollarValue(Parameters.Amount),
                OrigTransTime = InCommDateTime,
                RetailerName = Parameters.RetailerName,
                StoreID = Parameters.StoreId,
                TerminalType = 99,
                TerminalID = Parameters.TerminalId,
                TransactionId = TransactionId,
                UPC = Parameters.Upc
            };
        }

        #endregion Protected Methods
    }
}
