/*
 * Holds hourly labor figures keyed by a string, with each value recording hour, labor group, cost
 * and minutes. The report writes its base fields, then a count, then key/value pairs, and each
 * detail writes its own five fields. Reading rebuilds a new dictionary from that stream in the
 * same order, so each key must come just before its detail.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Syrator.Foundation;

namespace Pos.Reports
{
	[XmlSerializeIgnore]
    public class HourlyLaborByLaborGroupData : ReportData
    {
        /// <summary>
        /// The key format is set by the code that fills the dictionary; serialization only
        /// round-trips it as a string.
        /// </summary>
        public Dictionary<string, HourlyLaborByLaborGroupDetail> Details { get; set; }

        public HourlyLaborByLaborGroupData()
        {
            this.Details = new Dictionary<string, HourlyLaborByLaborGroupDetail>();
        }

        public HourlyLaborByLaborGroupData(Dictionary<string, HourlyLaborByLaborGroupDetail> details)
        {
            this.Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            //Read the details.
            int count = reader.ReadInt32();
			// The dictionary is presized from the stream count and replaces the previous one. A
			// negative count makes the constructor throw, and a repeated key in the stream makes
			// Add throw.
			this.Details = new Dictionary<string, HourlyLaborByLaborGroupDetail>(count);

            //For each detail...
            for (int i = 0; i < count; i++)
            {
                //Read the key...
                string key = reader.ReadString();

                //Read the detail...
                HourlyLaborByLaborGroupDetail detail = reader.ReadObject<HourlyLaborByLaborGroupDetail>();

                //Add the detail to the dictionary.
                this.Details.Add(key, detail);
            }
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            //Write the count.
            writer.WriteInt32(this.Details.Count);

            //For each detail...
            foreach (KeyValuePair<string, HourlyLaborByLaborGroupDetail> detail in this.Details)
            {
                //Write the key...
                string key = detail.Key;
                // The key goes first so Read can pair it with the detail that follows. Dictionary
                // enumeration order is not fixed, which is harmless because Read rebuilds the
                // entries by key.
                writer.WriteString(key);

                //Write the detail...
                HourlyLaborByLaborGroupDetail value = detail.Value;
                writer.WriteObject(value);
            }
        }
    }

	[XmlSerializeIgnore]
	public class HourlyLaborByLaborGroupDetail : ISerialize
	{
        public int Hour { get; set; }
        public int LaborGroupId { get; set; }
        public string LaborGroupName { get; set; }
        public decimal LaborCost { get; set; }
        public int LaborMinutes { get; set; }

        public HourlyLaborByLaborGroupDetail()
		{
		}

		/// <summary>
		/// Mirrors Write by position: hour, group id, group name, cost as a decimal, then minutes
		/// as an int32.
		/// </summary>
		void ISerialize.Read(IReader reader)
        {
			//Read the data.
			this.Hour = reader.ReadInt32();
            this.LaborGroupId = reader.ReadInt32();
            this.LaborGroupName = reader.ReadString();
            this.LaborCost = reader.ReadDecimal();
            this.LaborMinutes = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
			//Write the data.
            writer.WriteInt32(this.Hour);
            writer.WriteInt32(this.LaborGroupId);
            writer.WriteString(this.LaborGroupName);
            writer.WriteDecimal(this.LaborCost);
            writer.WriteInt32(this.LaborMinutes);

        }
	}

}
