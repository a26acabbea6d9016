/*
 * Inquiry about an earlier sale. Building it runs Sale's parameterless constructor, which sets
 * type "02" and partial authorization 1; then the type becomes "22", and the amount, reference
 * number, terminal, location and chain are copied from the given sale.
 */
namespace Syrator.Hardware.PaymentDevice.Elavon.RequestResponse
{
    internal class SaleInquiry : Sale
    {
        #region Methods

		public SaleInquiry(Sale saleRequest)
        {
            TransactionType = "22";
            TransactionAmount = saleRequest.TransactionAmount;
            TransactionReferenceNumber = saleRequest.TransactionReferenceNumber;
            UserData = "035Y";
            TerminalId = saleRequest.TerminalId;
			LocationName = saleRequest.LocationName;
			ChainCode = saleRequest.ChainCode;
        }
        #endregion Methods
    }
}
