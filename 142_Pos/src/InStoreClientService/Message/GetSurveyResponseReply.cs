using Syrator.Foundation;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// The reply IPosService.GetSurveyResponse returns; no caller reads a field of it, so it carries none.
    /// </summary>
    [XmlSerializeIgnore]
    public class GetSurveyResponseReply : ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
        }

        void ISerialize.Write(IWriter writer)
        {
        }
    }
}
