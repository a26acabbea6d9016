using System;
using System.Xml.Linq;

namespace Pos
{
    /// <summary>
    /// Button parameters for closing an order, stored as attributes on one CloseOrder element.
    /// </summary>
    [Serializable]
    public class CloseOrderParameters : ButtonBehaviorParameters
    {
        #region Constants

        private const string ElementName = "CloseOrder";
        private const string PromptReceiptAttribute = "PromptReceipt";
        private const string PrintReceiptAttribute = "PrintReceipt";
        private const string ElectronicReceiptAttribute = "ElectronicReceipt";
        private const string ShowChangeDueAttribute = "ShowChangeDue";

        #endregion

        #region Public Properties

        /// <summary>
        /// Determines if the change should be shown as a confirmation before closing the order.
        /// </summary>
        public bool ShowChangeDue { get; set; }

        /// <summary>
        /// Determines if prompt for receipt is shown to user before closing the order.
        /// </summary>
        public bool PromptReceipt { get; set; }

        /// <summary>
        /// Determines if a receipt should be printed when the order is closed.
        /// </summary>
        public bool PrintReceipt { get; set; }

        /// <summary>
        /// Determines if a receipt should be electronically sent when the order is closed.
        /// </summary>
        public bool ElectronicReceipt { get; set; }

        #endregion

        #region Constructors and Factories

        /// <summary>
        /// Null or empty XML leaves all four flags false, including PrintReceipt. This differs from
        /// XML that merely lacks a PrintReceipt attribute, which defaults it to true.
        /// </summary>
        public static CloseOrderParameters FromXml(string xml)
        {
            var parameters = new CloseOrderParameters();

            if (!string.IsNullOrEmpty(xml))
            {
                var root = XDocument.Parse(xml, LoadOptions.None).Element(ElementName);

                // ShowChangeDue has no fallback; if it is missing, the bool cast throws.
                parameters.ShowChangeDue = (bool)root.Attribute(ShowChangeDueAttribute);

                // To ensure legacy configurations continue to function as expected, any config without the Attribute should default to false 
                var promptReceiptAttribute = root.Attribute(PromptReceiptAttribute);
                if (promptReceiptAttribute == null)
                {
                    parameters.PromptReceipt = false;
                }
                else
                {
                    parameters.PromptReceipt = (bool)promptReceiptAttribute;
                }

                // To ensure legacy configurations continue to function as expected, any config without the Attribute should default to true
                var printReceiptAttribute = root.Attribute(PrintReceiptAttribute);
                if (printReceiptAttribute == null)
                {
                    parameters.PrintReceipt = true;
                }
                else
                {
                    parameters.PrintReceipt = (bool)printReceiptAttribute;
                }

                // To ensure legacy configurations continue to function as expected, any config without the Attribute should default to false
                var electronicReceiptAttribute = root.Attribute(ElectronicReceiptAttribute);
                if (electronicReceiptAttribute == null)
                {
                    parameters.ElectronicReceipt = false;
                }
                else
                {
                    parameters.ElectronicReceipt = (bool)electronicReceiptAttribute;
                }
            }

            return parameters;
        }

        #endregion

        #region Public Methods

        public override string ToXml()
        {
            var element = new XElement(ElementName);
            // All four attributes are always written, so the fallbacks in FromXml apply only to
            // XML produced elsewhere.
            element.Add(new XAttribute(PromptReceiptAttribute, PromptReceipt));
            element.Add(new XAttribute(PrintReceiptAttribute, PrintReceipt));
            element.Add(new XAttribute(ElectronicReceiptAttribute, ElectronicReceipt));
            element.Add(new XAttribute(ShowChangeDueAttribute, ShowChangeDue));

            return element.ToString();
        }

        #endregion
    }
}
