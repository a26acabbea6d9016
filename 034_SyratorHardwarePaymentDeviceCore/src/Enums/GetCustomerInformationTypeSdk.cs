/*
 * Which customer detail to request; None (0) is the default value.
 */
namespace Syrator.Hardware.PaymentDevice.CoreSdk.Enums
{
    public enum GetCustomerInformationTypeSdk : byte
    {
        None = 0,
        EmailAddress,
        PhoneNumber
    }
}
