namespace Syrator.Hardware.PaymentDevice.Core
{
  /// <summary>
  /// A payment device's manager; each driver's own manager interface adds the maintenance actions
  /// its manage menu offers.
  /// </summary>
  public interface IPaymentDeviceManager
  {
  }
}
