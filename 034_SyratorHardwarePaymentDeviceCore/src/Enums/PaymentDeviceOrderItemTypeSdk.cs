namespace Syrator.Hardware.PaymentDevice.CoreSdk.Enums
{
    /// <summary>
    /// MenuItem is zero, so an unset item type reads as a menu item.
    /// </summary>
    public enum PaymentDeviceOrderItemTypeSdk
    {
        MenuItem = 0,
        Discount,
        Deposit,
        Donation,
        Promotion,
        Surcharge,
        Payment,
        // not shown on the device (FakePay scrolling lines)
        Hidden
    }
}
