using Syrator.Foundation;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Base of the in-store POS service's replies that carry their own fields: derived replies
    /// read and write theirs after the base's, which has none of its own.
    /// </summary>
    [XmlSerializeIgnore]
    public abstract class InStoreClientServiceReply : ISerialize
    {
        protected virtual void Read(IReader reader)
        {
        }

        protected virtual void Write(IWriter writer)
        {
        }

        void ISerialize.Read(IReader reader)
        {
            Read(reader);
        }

        void ISerialize.Write(IWriter writer)
        {
            Write(writer);
        }
    }
}
