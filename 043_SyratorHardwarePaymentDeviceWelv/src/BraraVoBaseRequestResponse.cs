/*
 * Base for request and response types; the XML serializer passes its output through
 * GetAuxiliaryFields, which by default returns the text unchanged.
 */
namespace Syrator.Hardware.PaymentDevice.WelvaVio
{
    public abstract class BraraVoBaseRequestResponse
    {
        public virtual string GetAuxiliaryFields(string origXML)
        {
            return origXML;
        }
    }
}
