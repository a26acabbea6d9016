/*
 * Holds the shared name prefix for payment-device assemblies as one constant.
 */
namespace Syrator.Hardware.PaymentDevice.CoreSdk.Constants
{
  public class PathConstantsSdk
  {
    public const string PaymentDeviceAssemblyPrefix = "Syrator.Hardware.PaymentDevice";
  }
}
