/*
 * Carries one deposit identifier, written as a 32-bit integer after the RequestBase fields and
 * read back in the same position.
 */
namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    public class GetDepositHistoryRequest : RequestBase
    {
        /// <summary>
        /// The declared XML default of "0" matches the int default, which is the value left by the
        /// parameterless constructor.
        /// </summary>
        [XmlSerializeDefault("0")]
        public int DepositId { get; set; }

        public GetDepositHistoryRequest()
            : base()
        {
        }

        [JsonConstructor]
        public GetDepositHistoryRequest(int depositId)
        {
            DepositId = depositId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            DepositId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(DepositId);
        }
    }
}
