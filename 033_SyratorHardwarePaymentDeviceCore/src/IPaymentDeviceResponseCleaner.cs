namespace Syrator.Hardware.PaymentDevice.Core
{
    /// <summary>
    /// Rewrites the casing of device message text; separator marks where the segments split.
    /// </summary>
    public interface IPaymentDeviceResponseCleaner
    {
        string NormalizeMessageTextCasing(string inputText, char separator);
    }
}
