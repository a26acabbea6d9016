/*
 * Empty reply to a delivery order assignment. Its explicit ISerialize members read and write no
 * bytes at all.
 */
namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;

    [XmlSerializeIgnore]
    public class AssignDeliveryOrderReply : ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            // Nothing to read
        }

        void ISerialize.Write(IWriter writer)
        {
            // Nothing to write
        }
    }
}
