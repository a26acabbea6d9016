/*
 * Pad reset transaction carrying only the shared base fields.
 */
using Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Request.Base;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Request
{
    public class PadResetRequestTransaction : TransactionRequestBase
    {

    }
}
