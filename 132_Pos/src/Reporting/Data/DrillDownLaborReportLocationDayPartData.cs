/*
 * Carries one day part's labor and sales figures for a location, current year against prior year,
 * and turns them into a stream and back through the ISerialize Read and Write pair.
 */
using Syrator.Foundation;

namespace Pos.Reporting.Data
{
    public class DrillDownLaborReportLocationDayPartData : ISerialize
    {
        public decimal CurrentYearGrossSales { get; set; }
        public decimal CurrentYearLaborCost { get; set; }
        public decimal CurrentYearLaborHours { get; set; }
        public decimal CurrentYearNetSales { get; set; }
        public int DayPartId { get; set; }
        public decimal PriorYearLaborCost { get; set; }
        public decimal PriorYearLaborHours { get; set; }

        /// <summary>
        /// Reads fields in exactly the order Write emits them, with no tags or count, so adding,
        /// removing or reordering a property must change both methods together or later values are
        /// read from the wrong bytes.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            CurrentYearGrossSales = reader.ReadDecimal();
            CurrentYearLaborCost = reader.ReadDecimal();
            CurrentYearLaborHours = reader.ReadDecimal();
            CurrentYearNetSales = reader.ReadDecimal();
            DayPartId = reader.ReadInt32();
            PriorYearLaborCost = reader.ReadDecimal();
            PriorYearLaborHours = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDecimal(CurrentYearGrossSales);
            writer.WriteDecimal(CurrentYearLaborCost);
            writer.WriteDecimal(CurrentYearLaborHours);
            writer.WriteDecimal(CurrentYearNetSales);
            writer.WriteInt32(DayPartId);
            writer.WriteDecimal(PriorYearLaborCost);
            writer.WriteDecimal(PriorYearLaborHours);
        }
    }
}
