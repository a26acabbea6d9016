/*
 * Declares a listener that is initialized, handles raw request strings returning string replies,
 * and adjusts tips through typed requests.
 */
using Syrator.Hardware.PaymentDevice.Core.Structures;

namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    /// <summary>
    /// IPaymentDeviceListener interface defining all opertaions
    /// </summary>
    public interface IBraraVoPaymentDeviceListener
    {
        BraraVoTransResponse AdjustTip(BraraVoAdjustTipRequest request);
        PaymentDeviceListenerResult Initialize();
        string ProcessRequest(string requestString);
    }
}
