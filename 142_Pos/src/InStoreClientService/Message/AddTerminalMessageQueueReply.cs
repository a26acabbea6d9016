/*
 * Reply that returns a single queue address string. It implements ISerialize directly rather than
 * through RequestBase, so its binary form is that one string and nothing else.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    [XmlSerializeIgnore]
    public class AddTerminalMessageQueueReply : ISerialize
    {
        public string QueueAddress { get; set; }

        public AddTerminalMessageQueueReply()
        {
        }

        [JsonConstructor]
        public AddTerminalMessageQueueReply(string queueAddress)
        {
            QueueAddress = queueAddress;
        }

        void ISerialize.Read  (IReader reader)
        {
            QueueAddress = reader.ReadString();
        }

        void ISerialize.Write (IWriter writer)
        {
            writer.WriteString(QueueAddress);
        }
    }
}
