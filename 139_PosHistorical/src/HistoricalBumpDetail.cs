/*
 * Pairs a kitchen queue id with a count of seconds. The pair can be read and written as two
 * positional Int32 values in binary or as two named XML elements.
 */
using Syrator.Foundation;

namespace Pos.Historical
{
    public class HistoricalBumpDetail : ISerialize, IXmlSerialize
    {
        public int KitchenQueueId { get; set; }
        public int Seconds { get; set; }
       
        void ISerialize.Read(IReader reader)
        {
            this.KitchenQueueId = reader.ReadInt32();
            this.Seconds = reader.ReadInt32();
        }
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.KitchenQueueId);
            writer.WriteInt32(this.Seconds);
        }
        /// <summary>
        /// The XML names KitchenQueueId and Seconds must match between Read and Write, just as the
        /// binary order must.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            this.KitchenQueueId = reader.ReadInt32("KitchenQueueId", this.KitchenQueueId);
            this.Seconds = reader.ReadInt32("Seconds", this.Seconds);
        }
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("KitchenQueueId", this.KitchenQueueId);
            writer.WriteInt32("Seconds", this.Seconds);
        }
    }
}
