/*
 * An empty reply: its Read and Write touch no data, so the message carries no fields.
 */
namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;

    [XmlSerializeIgnore]
    public class AssociateCharityReply : ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
        }

        void ISerialize.Write(IWriter writer)
        {
        }
    }
}
