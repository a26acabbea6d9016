/*
 * Builds the request body for the /v1/returnPin call. The base InCommRequest is given the path and
 * supplies the transaction id and time, and this override adds the PIN being returned along with
 * the other values from the request parameters.
 */
namespace Pos.PrepaidItems.InComm
{
    internal class ReturnPinRequest : InCommRequest
    {
        #region Constructors

        public ReturnPinRequest(RequestParameters parameters)
            : base(parameters, "/v1/returnPin")
        {
        }

        #endregion Constructors

        #region Protected Methods

        /// <summary>
        /// The same Parameters.Pin value is sent as both PIN and OriginalPIN, alongside the
        /// formatted amount, UPC, and store and terminal ids.
        /// </summary>
        protected override object GetRetailTransactionRequest()
        {
            return new
            {
                Amount = FormatDollarValue(Parameters.Amount),
                OriginalPIN = Parameters.Pin,
                OrigTransTime = InCommDateTime,
                PIN = Parameters.Pin,
                RetailerName = Parameters.RetailerName,
                StoreID = Parameters.StoreId,
                TerminalID = Parameters.TerminalId,
                TransactionId = TransactionId,
                UPC = Parameters.Upc
            };
        }

        #endregion Protected Methods
    }
}
