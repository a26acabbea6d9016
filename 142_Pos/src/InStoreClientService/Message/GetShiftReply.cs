using Syrator.Foundation;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// The reply IPosService.GetShift returns; no caller reads a field of it, so it carries none.
    /// </summary>
    [XmlSerializeIgnore]
    public class GetShiftReply : ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
        }

        void ISerialize.Write(IWriter writer)
        {
        }
    }
}
