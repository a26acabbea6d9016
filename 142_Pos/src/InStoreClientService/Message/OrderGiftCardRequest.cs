/*
 * Carries the data for selling one gift card on an order, fourteen fields in all: ids, an account
 * type, authorization strings, the card object, pricing and extra name-value data. Write emits
 * them after the base request fields, and Read takes them back in the same order with matching
 * types. The JsonConstructor sets all fourteen at once for the JSON form.
 */
using Syrator.Foundation;
using Newtonsoft.Json;
using Syrator;
using Syrator.Credit;
using Pos.State.Ordering;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Sells a gift card on an order; the register answers with the entry id it gave it.
    /// </summary>
    [XmlSerializeIgnore]
    public class OrderGiftCardRequest : RequestBase
    {
        public long OrderId { get; private set; }

        public int ItemId { get; private set; }

        public MerchantAccountType AccountType { get; private set; }

        public string AuthCode { get; private set; }

        public string RefNo { get; private set; }

        public GiftCard Card { get; private set; }

        public string Cvv { get; private set; }

        public string SecurityCode { get; private set; }

        public string Description { get; private set; }

        public decimal Price { get; private set; }

        public int Quantity { get; private set; }

        public sbyte Person { get; private set; }

        public short TerminalTransactionNumber { get; private set; }

        public NameValuePairs AdditionalData { get; private set; }

        public OrderGiftCardRequest()
        {
        }

        [JsonConstructor]
        public OrderGiftCardRequest(long orderId, int itemId, MerchantAccountType accountType, string authCode, string refNo, GiftCard card, string cvv, string securityCode, string description, decimal price, int quantity, sbyte person, short terminalTransactionNumber, NameValuePairs additionalData)
        {
            OrderId = orderId;
            ItemId = itemId;
            AccountType = accountType;
            AuthCode = authCode;
            RefNo = refNo;
            Card = card;
            Cvv = cvv;
            SecurityCode = securityCode;
            Description = description;
            Price = price;
            Quantity = quantity;
            Person = person;
            TerminalTransactionNumber = terminalTransactionNumber;
            AdditionalData = additionalData;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            OrderId = reader.ReadInt64();
            ItemId = reader.ReadInt32();
            // AccountType is cast to one byte on write and back on read, so only enum values 0 to
            // 255 round-trip.
            AccountType = (MerchantAccountType)reader.ReadByte();
            AuthCode = reader.ReadStringNull();
            RefNo = reader.ReadStringNull();
            // Card goes through the Null object pair, between the two reference strings and Cvv,
            // and its place in the sequence must match Write exactly.
            Card = reader.ReadObjectNull<GiftCard>();
            Cvv = reader.ReadStringNull();
            SecurityCode = reader.ReadStringNull();
            Description = reader.ReadStringNull();
            // Price stays a decimal on both sides, and this code never converts it through a
            // floating-point type.
            Price = reader.ReadDecimal();
            Quantity = reader.ReadInt32();
            // Person is a signed byte, from -128 to 127, and TerminalTransactionNumber is a 16-bit
            // short, from -32768 to 32767, so wider values cannot reach these properties.
            Person = reader.ReadSByte();
            TerminalTransactionNumber = reader.ReadInt16();
            // AdditionalData uses its own NameValuePairs Null pair and is last in the stream, so
            // any new field must go after it on both sides.
            AdditionalData = reader.ReadNameValuePairsNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(OrderId);
            writer.WriteInt32(ItemId);
            writer.WriteByte((byte)AccountType);
            writer.WriteStringNull(AuthCode);
            writer.WriteStringNull(RefNo);
            writer.WriteObjectNull(Card);
            writer.WriteStringNull(Cvv);
            writer.WriteStringNull(SecurityCode);
            writer.WriteStringNull(Description);
            writer.WriteDecimal(Price);
            writer.WriteInt32(Quantity);
            writer.WriteSByte(Person);
            writer.WriteInt16(TerminalTransactionNumber);
            writer.WriteNameValuePairsNull(AdditionalData);
        }
    }
}
