/*
 * Request message with the declared cash amount and till number. Both are serialized after the
 * base fields, as a decimal then an Int32.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Changes the cash declared at checkout for a till.
    /// </summary>
    [XmlSerializeIgnore]
    public class EditCheckoutRequest : RequestBase
    {
        /// <summary>
        /// A decimal holds the amount exactly in base ten, so 19.99 stays 19.99 rather than
        /// becoming a binary approximation.
        /// </summary>
        public decimal DeclaredCash { get; private set; }

        public int TillNumber { get; private set; }

        public EditCheckoutRequest()
        {
        }

        [JsonConstructor]
        public EditCheckoutRequest(decimal declaredCash, int tillNumber)
        {
            DeclaredCash = declaredCash;
            TillNumber = tillNumber;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            DeclaredCash = reader.ReadDecimal();
            TillNumber = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteDecimal(DeclaredCash);
            writer.WriteInt32(TillNumber);
        }
    }
}
