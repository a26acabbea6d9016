/*
 * Holds the settings for a checkout button: the checkout type plus flags for confirming, printing
 * the report and opening the cash drawer, converted to and from attributes of a Checkout element.
 * Defaults differ by path: the constructor sets the type to Employee and confirmation on but
 * leaves the print and drawer flags false, while FromXml with null or empty input turns all three
 * flags on. ToXml writes every attribute, so its output always parses back through FromXml.
 */
using System;
using System.Xml.Linq;

namespace Pos
{
    [Serializable]
    public class CheckoutParameters : ButtonBehaviorParameters
    {
        #region Constants
        private const string CheckoutTypeAttribute = "CheckoutType";
        private const string ConfirmCheckoutAttribute = "ConfirmCheckout";
        private const string ElementName = "Checkout";
        private const string PrintReportAttribute = "PrintReport";
        private const string OpenCashDrawerAttribute = "OpenCashDrawer";
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets whether to print the TillReport on checkout.
        /// </summary>
        public bool PrintReport { get; set; }

        /// <summary>
        /// Gets or sets whether to open the CashDrawer on checkout.
        /// </summary>
        public bool OpenCashDrawer { get; set; }

        /// <summary>
        /// Gets or sets whether to confirm the checkout.
        /// </summary>
        public bool ConfirmCheckout { get; set; }

        /// <summary>
        /// Gets or sets the CheckoutType.
        /// </summary>
        public CheckoutType CheckoutType { get; set; }
        
        #endregion

        #region Constructors and Factories

        public CheckoutParameters()
        {
            // These two defaults apply to any instance built with new; FromXml overwrites every
            // property in both of its branches.
            this.CheckoutType = CheckoutType.Employee;
            this.ConfirmCheckout = true;
        }

        public static CheckoutParameters FromXml(string xml)
        {
            var parameters = new CheckoutParameters();

            if (!string.IsNullOrEmpty(xml))
            {
                var checkoutElement = XDocument.Parse(xml, LoadOptions.None).Element(ElementName);
                parameters.CheckoutType = (CheckoutType)Enum.Parse(typeof(CheckoutType), (string)checkoutElement.Attribute(CheckoutTypeAttribute), true);
                var confirmCheckoutAttribute = checkoutElement.Attribute(ConfirmCheckoutAttribute);
                // ConfirmCheckout alone is optional: a missing attribute counts as true, so a
                // Checkout element carrying only CheckoutType, PrintReport and OpenCashDrawer
                // gives ConfirmCheckout true. The other three attributes are required and throw
                // when absent.
                parameters.ConfirmCheckout = confirmCheckoutAttribute == null || (bool)confirmCheckoutAttribute;
                parameters.PrintReport = (bool)checkoutElement.Attribute(PrintReportAttribute);
                parameters.OpenCashDrawer = (bool)checkoutElement.Attribute(OpenCashDrawerAttribute);
            }
            else
            {
                // Empty input enables confirmation, report printing and the cash drawer, unlike a
                // freshly constructed instance.
                parameters.CheckoutType = CheckoutType.Employee;
                parameters.ConfirmCheckout = true;
                parameters.PrintReport = true;
                parameters.OpenCashDrawer = true;
            }

            return parameters;
        }

        #endregion

        #region Public Methods

        public override string ToXml()
        {
            var element = new XElement(ElementName);
            element.Add(new XAttribute(CheckoutTypeAttribute, CheckoutType));
            element.Add(new XAttribute(ConfirmCheckoutAttribute, ConfirmCheckout));
            element.Add(new XAttribute(PrintReportAttribute, PrintReport));
            element.Add(new XAttribute(OpenCashDrawerAttribute, OpenCashDrawer));
        
            return element.ToString();
        }

        #endregion
    }
}
