/*
 * Describes one general ledger export: an integer id, a name, an export type and nine account
 * collections (others, discounts, petty accounts, promotions, revenue centers, surcharges, taxes,
 * tenders and e-commerce tenders). The constructor creates every collection. Both serializers walk
 * the fields in the same sequence, with Others placed before Type. The binary reader takes values
 * by position, so its order must match the writer exactly. The XML form names each collection and
 * its item elements instead.
 */
using System;
using Syrator.Settings.Common;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class GLExport : ISerialize, IUniqueKeyInt32, IXmlSerialize
    {
        /// <summary>
        /// Integer id, written first in both formats.
        /// </summary>
        public int Id { get; set; }

        [SerializeNull]
        public string Name { get; set; }

        public GLExportOtherAccounts Others { get; set; }

        [XmlSerializeDefault("GLExportType.Sales")]
        public GLExportType Type { get; set; }

        public GLExportDiscountAccounts Discounts { get; set; }
        public GLExportPettyAccounts PettyAccounts { get; set; }
        public GLExportPromotionAccounts Promotions { get; set; }
        public GLExportRevenueCenterAccounts RevenueCenters { get; set; }
        public GLExportSurchargeAccounts Surcharges { get; set; }
        public GLExportTaxAccounts Taxes { get; set; }
        public GLExportTenderAccounts Tenders { get; set; }
        public GLExportTenderAccounts TendersForEcommerce { get; set; }

        /// <summary>
        /// Every collection is created up front, so a new instance has each one ready to write and
        /// to hand to the XML reader as its current value.
        /// </summary>
        public GLExport()
        {
            Discounts = new GLExportDiscountAccounts();
            Others = new GLExportOtherAccounts();
            PettyAccounts = new GLExportPettyAccounts();
            Promotions = new GLExportPromotionAccounts();
            RevenueCenters = new GLExportRevenueCenterAccounts();
            Surcharges = new GLExportSurchargeAccounts();
            Taxes = new GLExportTaxAccounts();
            Tenders = new GLExportTenderAccounts();
            TendersForEcommerce = new GLExportTenderAccounts();
        }

        void ISerialize.Read(IReader reader)
        {
            Id = reader.ReadInt32();
            Name = reader.ReadStringNull();
            Others = reader.ReadObject<GLExportOtherAccounts>();
            // Type travels as one byte. The cast on write keeps only the low eight bits, so only
            // values 0 to 255 survive a round trip.
            Type = (GLExportType)reader.ReadByte();
            Discounts = reader.ReadObject<GLExportDiscountAccounts>();
            PettyAccounts = reader.ReadObject<GLExportPettyAccounts>();
            Promotions = reader.ReadObject<GLExportPromotionAccounts>();
            RevenueCenters = reader.ReadObject<GLExportRevenueCenterAccounts>();
            Surcharges = reader.ReadObject<GLExportSurchargeAccounts>();
            Taxes = reader.ReadObject<GLExportTaxAccounts>();
            Tenders = reader.ReadObject<GLExportTenderAccounts>();
            // Last value in the binary record. A new field must be added to Read and Write at the
            // same position, or every later value is read from the wrong offset.
            TendersForEcommerce = reader.ReadObject<GLExportTenderAccounts>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Id);
            writer.WriteStringNull(Name);
            writer.WriteObject(Others);
            writer.WriteByte((byte)Type);
            writer.WriteObject(Discounts);
            writer.WriteObject(PettyAccounts);
            writer.WriteObject(Promotions);
            writer.WriteObject(RevenueCenters);
            writer.WriteObject(Surcharges);
            writer.WriteObject(Taxes);
            writer.WriteObject(Tenders);
            writer.WriteObject(TendersForEcommerce);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Id = reader.ReadInt32("Id", Id);
            Name = reader.ReadString("Name", Name);
            // Each collection is read through ReadObjectList with the outer list element name, the
            // per-item element name and the current collection.
            Others = reader.ReadObjectList<GLExportOtherAccounts, GLExportOtherAccount>("Others", "Other", Others);
            // Type is read with Sales as the supplied value rather than the current Type.
            Type = reader.ReadEnum("Type", GLExportType.Sales);
            Discounts = reader.ReadObjectList<GLExportDiscountAccounts, GLExportDiscountAccount>("Discounts", "Discount", Discounts);
            PettyAccounts = reader.ReadObjectList<GLExportPettyAccounts, GLExportPettyAccount>("PettyAccounts", "PettyAccount", PettyAccounts);
            Promotions = reader.ReadObjectList<GLExportPromotionAccounts, GLExportPromotionAccount>("Promotions", "Promotion", Promotions);
            RevenueCenters = reader.ReadObjectList<GLExportRevenueCenterAccounts, GLExportRevenueCenterAccount>("RevenueCenters", "RevenueCenter", RevenueCenters);
            Surcharges = reader.ReadObjectList<GLExportSurchargeAccounts, GLExportSurchargeAccount>("Surcharges", "Surcharge", Surcharges);
            Taxes = reader.ReadObjectList<GLExportTaxAccounts, GLExportTaxAccount>("Taxes", "Tax", Taxes);
            Tenders = reader.ReadObjectList<GLExportTenderAccounts, GLExportTenderAccount>("Tenders", "Tender", Tenders);
            // Items here are named TendersForEcommerceItem rather than Tender, so the two tender
            // lists share a type but stay distinct in XML.
            TendersForEcommerce = reader.ReadObjectList<GLExportTenderAccounts, GLExportTenderAccount>("TendersForEcommerce", "TendersForEcommerceItem", TendersForEcommerce);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", Id);
            writer.WriteString("Name", Name);
            writer.WriteObjectList("Others", "Other", Others);
            // The third argument, Sales, is the same value the reader supplies for Type.
            writer.WriteEnum("Type", Type, GLExportType.Sales);
            writer.WriteObjectList("Discounts", "Discount", Discounts);
            writer.WriteObjectList("PettyAccounts", "PettyAccount", PettyAccounts);
            writer.WriteObjectList("Promotions", "Promotion", Promotions);
            writer.WriteObjectList("RevenueCenters", "RevenueCenter", RevenueCenters);
            writer.WriteObjectList("Surcharges", "Surcharge", Surcharges);
            writer.WriteObjectList("Taxes", "Tax", Taxes);
            writer.WriteObjectList("Tenders", "Tender", Tenders);
            writer.WriteObjectList("TendersForEcommerce", "TendersForEcommerceItem", TendersForEcommerce);
        }
    }
}
