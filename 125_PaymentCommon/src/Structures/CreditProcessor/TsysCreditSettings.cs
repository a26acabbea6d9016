/*
 * Holds the Tsys device ID plus a separate e-commerce device ID.
 */
namespace Payment.Common.Structures.CreditProcessor
{
    public class TsysCreditSettings
    {
        public string DeviceId { get; set; }

        public string ECommerceDeviceId { get; set; }
    }
}
