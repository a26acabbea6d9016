/*
 * Selects the print transformation that fits a given payment result.
 */
using Payment.Common;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.Print.Interfaces
{
    internal interface IPrintTransformationFactory
    {
        IPrintTransformation GetPrintTransformation(PaymentDeviceBaseResult response);
    }
}
