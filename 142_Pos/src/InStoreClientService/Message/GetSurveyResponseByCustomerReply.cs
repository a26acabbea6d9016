using Syrator.Foundation;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// The reply IPosService.GetSurveyResponseByCustomer returns; no caller reads a field of it, so it carries none.
    /// </summary>
    [XmlSerializeIgnore]
    public class GetSurveyResponseByCustomerReply : ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
        }

        void ISerialize.Write(IWriter writer)
        {
        }
    }
}
