/*
 * Describes one custom field of the sales-by-location summary by its id, name and display flag,
 * and serialises the three in that order; Read must keep the same order.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    public class SalesSummaryByLocationCustomFieldInfo : ISerialize
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool ShouldDisplay { get; set; }

        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            Id = reader.ReadInt32();
            Name = reader.ReadString();
            ShouldDisplay = reader.ReadBoolean();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Id);
            writer.WriteString(Name);
            writer.WriteBoolean(ShouldDisplay);
        }

        #endregion
    }
}
