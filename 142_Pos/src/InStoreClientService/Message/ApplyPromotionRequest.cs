/*
 * Request to apply a promotion to an order. It carries an optional code, external offer id and
 * name, a list of id lists, and a processor kind. Two constructors take the same ten values in
 * different parameter orders; the [JsonConstructor] one lists them alphabetically. After the base
 * fields, Write also sends the properties in alphabetical order. IdLists goes as an Int32 count
 * followed by each IdList object, and Read rebuilds the list the same way.
 */
namespace Pos.InStoreClientService.Message
{
    using System;
    using Syrator.Foundation;
    using Newtonsoft.Json;
    using System.Collections.Generic;

    [XmlSerializeIgnore]
    public class ApplyPromotionRequest : RequestBase, IOriginatingTerminalConnectionRequiredSingle
    {
        public decimal Amount { get; set; }
        public int ApproverEmployeeId { get; set; }

        [SerializeNull]
        public string Code { get; set; }
        

        /// <summary>
        /// A nullable int, sent through the nullable Int32 writer and reader rather than
        /// WriteInt32.
        /// </summary>
        [SerializeNull]
        public int? ExternalOfferId { get; set; }
        public List<IdList> IdLists { get; set; }

        [SerializeNull]
        public string Name { get; set; }
        public long OrderId { get; set; }
        public SingleUsePromotionProcessor Processor { get; set; }
        public int PromotionId { get; set; }
        public int TillNumber { get; set; }

        public ApplyPromotionRequest()
        {
            // Starting with an empty list means Write on a parameterless instance sends a count of
            // zero instead of failing on a null list.
            IdLists = new List<IdList>();
        }

        public ApplyPromotionRequest(
            long orderId,
            int promotionId,
            decimal amount,
            List<IdList> vIdLists,
            string name,
            int approverEmployeeId,
            string code,
            SingleUsePromotionProcessor processor,
            int? externalOfferId,
            int tillNumber)
        {
            Amount = amount;
            ApproverEmployeeId = approverEmployeeId;
            Code = code;
            ExternalOfferId = externalOfferId;
            IdLists = vIdLists;
            Name = name;
            OrderId = orderId;
            Processor = processor;
            PromotionId = promotionId;
            TillNumber = tillNumber;
        }

        [JsonConstructor]
        public ApplyPromotionRequest(
            decimal amount,
            int approverEmployeeId,
            string code,
            int? externalOfferId,
            List<IdList> idLists,
            string name,
            long orderId,
            SingleUsePromotionProcessor processor,
            int promotionId,
            int tillNumber)
        {
            Amount = amount;
            ApproverEmployeeId = approverEmployeeId;
            Code = code;
            ExternalOfferId = externalOfferId;
            IdLists = idLists;
            Name = name;
            OrderId = orderId;
            Processor = processor;
            PromotionId = promotionId;
            TillNumber = tillNumber;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            Amount = reader.ReadDecimal();
            ApproverEmployeeId = reader.ReadInt32();
            Code = reader.ReadStringNull();
            ExternalOfferId = reader.ReadInt32Null();

            // The count prefix says how many IdList objects follow and sets the new list's
            // capacity. For example, a count of 2 is followed by two objects, each read with
            // ReadObject. A negative count makes the List constructor throw
            // ArgumentOutOfRangeException.
            var count = reader.ReadInt32();
            IdLists = new List<IdList>(count);
            for (int i = 0; i < count; ++i)
            {
                var idList = reader.ReadObject<IdList>();
                IdLists.Add(idList);
            }

            Name = reader.ReadStringNull();
            OrderId = reader.ReadInt64();
            Processor = (SingleUsePromotionProcessor)reader.ReadByte();
            PromotionId = reader.ReadInt32();
            TillNumber = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteDecimal(Amount);
            writer.WriteInt32(ApproverEmployeeId);
            writer.WriteStringNull(Code);
            writer.WriteInt32Null(ExternalOfferId);

            // Write reads IdLists.Count, so IdLists must not be null here. The count goes first so
            // Read knows how many objects to read.
            writer.WriteInt32(IdLists.Count);
            foreach (var idList in IdLists)
            {
                writer.WriteObject(idList);
            }

            writer.WriteStringNull(Name);
            writer.WriteInt64(OrderId);
            // Processor is narrowed to one byte, so only values 0 to 255 round-trip unchanged.
            writer.WriteByte((byte)Processor);
            writer.WriteInt32(PromotionId);
            writer.WriteInt32(TillNumber);
        }
    }
}
