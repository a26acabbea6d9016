/*
 * Wraps a Deposits collection and serializes it as one nested object. The explicit ISerialize
 * members forward to protected virtual methods, which a subclass may override to extend the
 * format.
 */
namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    public class GetDepositsReply : ISerialize
    {
        public Deposits Deposits { get; set; }
        
        [JsonConstructor]
        public GetDepositsReply()
        {
            // Starting with an empty collection instead of null lets callers use Deposits on a new
            // reply without a null check.
            Deposits = new Deposits();
        }

        protected virtual void Write(IWriter writer)
        {
            writer.WriteObject(Deposits);
        }

        void ISerialize.Read(IReader reader)
        {
            Read(reader);
        }

        void ISerialize.Write(IWriter writer)
        {
            Write(writer);
        }

        protected virtual void Read(IReader reader)
        {
            Deposits = reader.ReadObject<Deposits>();
        }
    }
}
