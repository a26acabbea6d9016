/*
 * Shared abstract base for the device request classes; it adds no members of its own.
 */
namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    public abstract class BraraVoBaseRequest : BraraVoBaseRequestResponse {}
}
