/*
 * Carries a labor cost report as a list of per-job rows through the IReader/IWriter stream. The
 * report writes its base fields and then the list, the list writes its count and then each row,
 * and each row writes its fields in a fixed order that Read mirrors.
 */
using System.Collections.Generic;
using Syrator.Foundation;
using Pos.Security;

namespace Pos.Reports
{
    public class LaborCostByJobData : ReportData
    {
        public LaborCostByJobDetails Details { get; set; }
        
        /// <summary>
        /// Starts with an empty list; the other constructor stores the list reference it is given.
        /// </summary>
        public LaborCostByJobData()
        {
            Details = new LaborCostByJobDetails();
        }
        
        public LaborCostByJobData(LaborCostByJobDetails details)
        {
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Details = reader.ReadObject<LaborCostByJobDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }
    }

    [XmlSerializeIgnore]
    public class LaborCostByJobDetail : ISerialize
    {
        public string JobName { get; set; }

		public int RegularMinutes { get; set; }
		
		public decimal RegularCost { get; set; }
		
		public int OvertimeMinutes { get; set; }
		
		public decimal OvertimeCost { get; set; }
		
		public int DoubleTimeMinutes { get; set; }
		
		public decimal DoubleTimeCost { get; set; }
		
		public decimal LaborCost { get; set; }
		
		public decimal PercentOfTotal { get; set; }

        /// <summary>
        /// Each minute count is read just before its matching cost (regular, then overtime, then
        /// double time), followed by LaborCost and PercentOfTotal; these last two are stored as
        /// supplied and nothing here derives them from the other fields.
        /// </summary>
        void ISerialize.Read(IReader reader)
        { 
            JobName = reader.ReadString();
            RegularMinutes = reader.ReadInt32();
            RegularCost = reader.ReadDecimal();
            OvertimeMinutes = reader.ReadInt32();
            OvertimeCost = reader.ReadDecimal();
            DoubleTimeMinutes = reader.ReadInt32();
            DoubleTimeCost = reader.ReadDecimal();
            LaborCost = reader.ReadDecimal();
            PercentOfTotal = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        { 
            writer.WriteString(JobName);
            writer.WriteInt32(RegularMinutes);
            writer.WriteDecimal(RegularCost);
            writer.WriteInt32(OvertimeMinutes);
            writer.WriteDecimal(OvertimeCost);
            writer.WriteInt32(DoubleTimeMinutes);
            writer.WriteDecimal(DoubleTimeCost);
            writer.WriteDecimal(LaborCost);
            writer.WriteDecimal(PercentOfTotal);
        }
    }

    public sealed class LaborCostByJobDetails : List<LaborCostByJobDetail>, ISerialize
    {
        /// <summary>
        /// Reads the count, presizes the list and reads that many rows; a count of 0 gives an empty
        /// list.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            Capacity = count;
            for (var i = 0; i < count; i++)
            {
                var item = reader.ReadObject<LaborCostByJobDetail>();
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (LaborCostByJobDetail item in this)
            {
                writer.WriteObject(item);
            }
        }
    }
}
