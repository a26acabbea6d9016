namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    /// <summary>
    /// This class has no members.
    /// </summary>
    public class PaymentNotificationGenerator
    {
    }
}
