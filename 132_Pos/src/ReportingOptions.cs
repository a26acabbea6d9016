/*
 * Holds five on/off choices for how reports treat tips, discounts, promotions, voids and tax.
 * Every choice defaults to true. The values are written to a binary stream as five booleans in a
 * fixed order, and to XML as named elements with true as the default.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	public class ReportingOptions: ISerialize, IXmlSerialize
	{
        [XmlSerializeDefault("true")]
        public bool DeductTipsFromCash { get; set; }

        [XmlSerializeDefault("true")]
        public bool IncludeDiscountsInNetSales { get; set; }

        [XmlSerializeDefault("true")]
        public bool IncludePromotionsInNetSales { get; set; }

        [XmlSerializeDefault("true")]
        public bool IncludeVoidsInGrossSales { get; set; }

        [XmlSerializeDefault("true")]
        public bool IncludeTaxInGrossSales { get; set; }

        /// <summary>
        /// These constructor defaults match the XmlSerializeDefault attributes and the fallbacks in
        /// the XML Read.
        /// </summary>
        public ReportingOptions()
		{
            DeductTipsFromCash = true;
            IncludeDiscountsInNetSales = true;
            IncludePromotionsInNetSales = true;
            IncludeVoidsInGrossSales = true;
            IncludeTaxInGrossSales = true;
        }

		#region ISerialize implementation

		/// <summary>
		/// The five booleans are read positionally, so their order must match the binary Write.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
            DeductTipsFromCash = reader.ReadBoolean();
            IncludeDiscountsInNetSales = reader.ReadBoolean();
            IncludePromotionsInNetSales = reader.ReadBoolean();
            IncludeVoidsInGrossSales = reader.ReadBoolean();
            IncludeTaxInGrossSales = reader.ReadBoolean();
        }

		void ISerialize.Write(IWriter writer)
		{
            writer.WriteBoolean(DeductTipsFromCash);
            writer.WriteBoolean(IncludeDiscountsInNetSales);
            writer.WriteBoolean(IncludePromotionsInNetSales);
            writer.WriteBoolean(IncludeVoidsInGrossSales);
            writer.WriteBoolean(IncludeTaxInGrossSales);
        }

		#endregion

		#region IXmlSerialize implementation

		void IXmlSerialize.Read(IXmlReader reader)
		{
            // A missing element gives true, not the property's current value.
            DeductTipsFromCash = reader.ReadBoolean("DeductTipsFromCash", true);
            IncludeDiscountsInNetSales = reader.ReadBoolean("IncludeDiscountsInNetSales", true);
            IncludePromotionsInNetSales = reader.ReadBoolean("IncludePromotionsInNetSales", true);
            IncludeVoidsInGrossSales = reader.ReadBoolean("IncludeVoidsInGrossSales", true);
            IncludeTaxInGrossSales = reader.ReadBoolean("IncludeTaxInGrossSales", true);
        }

		void IXmlSerialize.Write(IXmlWriter writer)
		{
            // The third argument is the default, and it is the same true the XML Read falls back
            // to.
            writer.WriteBoolean("DeductTipsFromCash", DeductTipsFromCash, true);
            writer.WriteBoolean("IncludeDiscountsInNetSales", IncludeDiscountsInNetSales, true);
            writer.WriteBoolean("IncludePromotionsInNetSales", IncludePromotionsInNetSales, true);
            writer.WriteBoolean("IncludeVoidsInGrossSales", IncludeVoidsInGrossSales, true);
            writer.WriteBoolean("IncludeTaxInGrossSales", IncludeTaxInGrossSales, true);
        }

		#endregion
	}
}
