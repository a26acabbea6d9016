/*
 * Holds the checkout printing switches and two nested lists, and converts them to and from a
 * positional binary stream and a named XML form. The constructor creates both lists so the XML
 * reader is handed existing instances as fallback values. Binary Read and Write walk the same
 * eleven fields in the same sequence. XML Read and Write name each field, and each boolean's
 * default matches its XmlSerializeDefault attribute.
 */
using Syrator.Foundation;

namespace Pos
{
	/// <summary>Options for checkout.</summary>
	[System.Serializable]
	public class CheckoutOptions : ISerialize, IXmlSerialize
	{
		/// <summary>Constructor.</summary>
		public CheckoutOptions()
		{
			// Created here so an object that is never deserialized still has non-null lists, and
			// so XML Read can pass these instances to ReadObjectList as the value to fall back on.
			PrintTipOptionLines = new PrintTipOptionLines();
			PrintContestItemGroups = new PrintContestItemGroups();
		}

		#region Properties .........................

		/// <summary>Exclude zero amounts.</summary>
		[XmlSerializeDefault("false")]
		public bool ExcludeZeroAmounts { get; set; }

		/// <summary>Print checkout slip.</summary>
		[XmlSerializeDefault("true")]
		public bool PrintCheckoutSlip { get; set; }

		/// <summary>Use alternate drawer checkout.</summary>
		[XmlSerializeDefault("false")]
		public bool UseAlternateDrawerCheckout { get; set; }

		/// <summary>Print tips received.</summary>
		[XmlSerializeDefault("true")]
		public bool PrintTipsReceived { get; set; }

		/// <summary>Print total clears.</summary>
		[XmlSerializeDefault("false")]
		public bool PrintTotalClears { get; set; }

		/// <summary>Print total no sales.</summary>
		[XmlSerializeDefault("false")]
		public bool PrintTotalNoSales { get; set; }

		/// <summary>Print total voids.</summary>
		[XmlSerializeDefault("false")]
		public bool PrintTotalVoids { get; set; }

		/// <summary>Print tip percentage.</summary>
		[XmlSerializeDefault("false")]
		public bool PrintTipPercentage { get; set; }

		/// <summary>Print contest item sales.</summary>
		[XmlSerializeDefault("false")]
		public bool PrintContestItemSales { get; set; }

		/// <summary>List of tip option lines.</summary>
		public PrintTipOptionLines PrintTipOptionLines { get; set; }

		/// <summary>List of contest item groups.</summary>
		public PrintContestItemGroups PrintContestItemGroups { get; set; }
		
		#endregion

        #region isUSBE Memory Methods ...................

        void ISerialize.Read(IReader reader)
        {
            // The binary form carries no names, so the nine booleans and then the two lists must
            // be read in exactly the order Write emits them; otherwise every later field shifts
            // into the wrong property.
            ExcludeZeroAmounts = reader.ReadBoolean();
            PrintCheckoutSlip = reader.ReadBoolean();
            UseAlternateDrawerCheckout = reader.ReadBoolean();
            PrintTipsReceived = reader.ReadBoolean();
            PrintTotalClears = reader.ReadBoolean();
            PrintTotalNoSales = reader.ReadBoolean();
            PrintTotalVoids = reader.ReadBoolean();
            PrintTipPercentage = reader.ReadBoolean();
            PrintContestItemSales = reader.ReadBoolean();
            // ReadObject replaces the list created by the constructor with the instance read from
            // the stream.
            PrintTipOptionLines = reader.ReadObject<PrintTipOptionLines>();
            PrintContestItemGroups = reader.ReadObject<PrintContestItemGroups>();
        }

        void ISerialize.Write(IWriter writer)
        {
            // Mirror of the binary Read: adding, removing or reordering a field here needs the
            // same change there.
            writer.WriteBoolean(ExcludeZeroAmounts);
            writer.WriteBoolean(PrintCheckoutSlip);
            writer.WriteBoolean(UseAlternateDrawerCheckout);
            writer.WriteBoolean(PrintTipsReceived);
            writer.WriteBoolean(PrintTotalClears);
            writer.WriteBoolean(PrintTotalNoSales);
            writer.WriteBoolean(PrintTotalVoids);
            writer.WriteBoolean(PrintTipPercentage);
            writer.WriteBoolean(PrintContestItemSales);
            writer.WriteObject(PrintTipOptionLines);
            writer.WriteObject(PrintContestItemGroups);
        }

        #endregion

        #region Xml Methods ...............................

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // The second argument is the default handed to the reader. Each one matches the
            // property's XmlSerializeDefault attribute and the default Write passes for the same
            // name.
            ExcludeZeroAmounts = reader.ReadBoolean("ExcludeZeroAmounts", false);
            PrintCheckoutSlip = reader.ReadBoolean("PrintCheckoutSlip", true);
            UseAlternateDrawerCheckout = reader.ReadBoolean("UseAlternateDrawerCheckout", false);
            PrintTipsReceived = reader.ReadBoolean("PrintTipsReceived", true);
            PrintTotalClears = reader.ReadBoolean("PrintTotalClears", false);
            PrintTotalNoSales = reader.ReadBoolean("PrintTotalNoSales", false);
            PrintTotalVoids = reader.ReadBoolean("PrintTotalVoids", false);
            PrintTipPercentage = reader.ReadBoolean("PrintTipPercentage", false);
            PrintContestItemSales = reader.ReadBoolean("PrintContestItemSales", false);
            // The current list is passed as the fallback, so the constructor-created list is what
            // remains if the reader falls back.
            PrintTipOptionLines = reader.ReadObjectList<PrintTipOptionLines, PrintTipOptionLine>("PrintTipOptionLines", "PrintTipOptionLine", PrintTipOptionLines);
            // The child element name is "ItemGroup", not the item type name; Write uses the same
            // name, and both must change together.
            PrintContestItemGroups = reader.ReadObjectList<PrintContestItemGroups, PrintContestItemGroup>("PrintContestItemGroups", "ItemGroup", PrintContestItemGroups);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            // Each call passes the same default the matching Read uses, so written and read values
            // agree.
            writer.WriteBoolean("ExcludeZeroAmounts", ExcludeZeroAmounts, false);
            writer.WriteBoolean("PrintCheckoutSlip", PrintCheckoutSlip, true);
            writer.WriteBoolean("UseAlternateDrawerCheckout", UseAlternateDrawerCheckout, false);
            writer.WriteBoolean("PrintTipsReceived", PrintTipsReceived, true);
            writer.WriteBoolean("PrintTotalClears", PrintTotalClears, false);
            writer.WriteBoolean("PrintTotalNoSales", PrintTotalNoSales, false);
            writer.WriteBoolean("PrintTotalVoids", PrintTotalVoids, false);
            writer.WriteBoolean("PrintTipPercentage", PrintTipPercentage, false);
            writer.WriteBoolean("PrintContestItemSales", PrintContestItemSales, false);
            writer.WriteObjectList("PrintTipOptionLines", "PrintTipOptionLine", PrintTipOptionLines);
            writer.WriteObjectList("PrintContestItemGroups", "ItemGroup", PrintContestItemGroups);
        }
        
        #endregion
	}
}
