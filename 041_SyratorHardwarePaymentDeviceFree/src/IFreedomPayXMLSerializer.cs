/*
 * Serializes request objects to XML strings, formatted by default, and deserializes XML strings
 * into response objects.
 */
namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    public interface IFreedomPayXmlSerializer
    {
        string SerializeRequest<T>(T value, bool formatOutput = true) where T : FreedomPayBaseRequest;
        T DeserializeResponse<T>(string xmlString);
    }
}
