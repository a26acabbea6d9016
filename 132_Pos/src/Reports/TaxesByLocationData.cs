/*
 * Carries a taxes-by-location report as nested maps: location id to location detail, and inside
 * each location, tax id to tax detail. Write emits the base fields, then a location count, then
 * each location's Guid key followed by its detail object. Each detail writes its own id and name,
 * a tax count, and pairs of an int key and a tax detail. Read rebuilds fresh dictionaries sized
 * from the counts.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    public class TaxesByLocationData : ReportData
    {
        public Dictionary<Guid, TaxesByLocationLocationDetail> Locations { get; set; }

        public TaxesByLocationData()
        {
            Locations = new Dictionary<Guid, TaxesByLocationLocationDetail>();
        }

        /// <summary>
        /// Keeps the caller's dictionary instance rather than copying it.
        /// </summary>
        public TaxesByLocationData(Dictionary<Guid, TaxesByLocationLocationDetail> locations)
        {
            Locations = locations;
        }
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            var locationCount = reader.ReadInt32();
            Locations = new Dictionary<Guid, TaxesByLocationLocationDetail>(locationCount);

            for (var i = 0; i < locationCount; i++)
            {
                var guid = reader.ReadGuid();
                var locationDetail = reader.ReadObject<TaxesByLocationLocationDetail>();

                // Dictionary.Add throws on a repeated Guid, so a stream with the same key twice
                // fails to load.
                Locations.Add(guid, locationDetail);
            }
        }
        
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(Locations.Count);
            foreach (var location in Locations)
            {
                // The key is written apart from the detail, which also writes its own LocationId,
                // so the stream does not tie the two together.
                var guid = location.Key;
                writer.WriteGuid(guid);

                TaxesByLocationLocationDetail locationDetail = location.Value;
                writer.WriteObject(locationDetail);
            }
        }
    }

    [XmlSerializeIgnore]
    public class TaxesByLocationLocationDetail : ISerialize
    {
        public Dictionary<int, TaxesByLocationTaxDetail> Taxes { get; set; } = new Dictionary<int, TaxesByLocationTaxDetail>();

        public Guid LocationId { get; set; }

        public string LocationName { get; set; }
        
        public void Read(IReader reader)
        {
            LocationId = reader.ReadGuid();
            LocationName = reader.ReadString();

            var taxCount = reader.ReadInt32();
            Taxes = new Dictionary<int, TaxesByLocationTaxDetail>(taxCount);

            for (var i = 0; i < taxCount; i++)
            {
                // As with locations, tax ids are map keys stored apart from each detail's own
                // TaxId.
                var taxId = reader.ReadInt32();
                var taxDetail = reader.ReadObject<TaxesByLocationTaxDetail>();

                Taxes.Add(taxId, taxDetail);
            }
        }
        public void Write(IWriter writer)
        {
            writer.WriteGuid(LocationId);
            writer.WriteString(LocationName);

            writer.WriteInt32(Taxes.Count);
            foreach (var tax in Taxes)
            {
                int taxId = tax.Key;
                writer.WriteInt32(taxId);

                TaxesByLocationTaxDetail taxDetail = tax.Value;
                writer.WriteObject(taxDetail);
            }
        }
    }

    [XmlSerializeIgnore]
    public class TaxesByLocationTaxDetail : ISerialize
    {
        public decimal  TaxAmount { get; set; }

        public int TaxId { get; set; }

        public string TaxName { get; set; }

        public TaxType TaxType { get; set; }

        public void Read(IReader reader)
        {
            TaxAmount = reader.ReadDecimal();
            TaxId = reader.ReadInt32();
            TaxName = reader.ReadString();
            // TaxType travels as one signed byte, so only values from -128 to 127 come back
            // unchanged.
            TaxType = (TaxType)reader.ReadSByte();
        }
        public void Write(IWriter writer)
        {
            writer.WriteDecimal(TaxAmount);
            writer.WriteInt32(TaxId);
            writer.WriteString(TaxName);
            writer.WriteSByte((SByte)TaxType);
        }
    }
}
