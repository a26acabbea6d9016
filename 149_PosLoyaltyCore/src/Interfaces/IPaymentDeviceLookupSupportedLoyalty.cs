namespace Pos.Loyalty.Core.Interfaces
{
    /// <summary>
    /// Marks a loyalty provider whose customer can be looked up from the payment device (phone
    /// number or e-mail typed on the pin pad).
    /// </summary>
    public interface IPaymentDeviceLookupSupportedLoyalty
    {
    }
}
