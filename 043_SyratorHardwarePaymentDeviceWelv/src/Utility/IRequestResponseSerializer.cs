/*
 * Serializes requests to XML strings and deserializes responses; formatOutput defaults to true.
 */
namespace Syrator.Hardware.PaymentDevice.WelvaVio.Utility
{
    internal interface IRequestResponseSerializer
    {
        T DeserializeResponse<T>(string xmlStr);
        string SerializeRequest<T>(T value, bool formatOutput = true) where T : BraraVoBaseRequestResponse;
    }
}
