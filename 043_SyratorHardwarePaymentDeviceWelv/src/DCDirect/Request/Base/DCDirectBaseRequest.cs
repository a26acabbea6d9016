/*
 * Abstract base that marks a type as a DCDirect request.
 */
namespace Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Request.Base
{
    public abstract class DCDirectBaseRequest : BraraVoBaseRequestResponse
    {
        protected DCDirectBaseRequest()
        {
        }
    }
}
