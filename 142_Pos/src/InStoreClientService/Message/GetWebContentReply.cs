using Syrator.Foundation;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// The reply IPosService.GetWebContent returns; no caller reads a field of it, so it carries none.
    /// </summary>
    [XmlSerializeIgnore]
    public class GetWebContentReply : ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
        }

        void ISerialize.Write(IWriter writer)
        {
        }
    }
}
