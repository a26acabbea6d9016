/*
 * Lists the ways a customer can be identified.
 */
namespace Pos.State.Ordering
{
    public enum CustomerIdentificationMethod
    {
        Query = 0,
        MagneticCard = 1,
        BarCode = 2,
        QRCode = 3,
        AccountNumber = 4,
        Manual = 5,
        /// <summary>
        /// Alias for BarCode: both names are 2, so ToString of 2 may show either name.
        /// </summary>
        ScannedBarcode = BarCode,
        Unknown = 6,
        LoyaltyId = 7,
    }
}
