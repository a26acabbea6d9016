/*
 * Settings for listening to payment devices: a pay-at-table mode and an optional port.
 */
namespace Syrator.Integration.Settings.Interfaces
{
    public interface IPaymentDeviceListenerSettings
    {
        Pos.PayAtTableType PayAtTableType { get; set; }

        /// <summary>
        /// Null leaves the port unspecified.
        /// </summary>
        int? PortNumber { get; set; }
    }
}
