/*
 * Holds which payment device action a button runs, stored as the enum member name in a
 * PaymentDeviceActionType attribute on an ExecutePaymentDeviceAction element.
 */
using System;
using System.Xml.Linq;

namespace Pos.Settings.Layout.Buttons.Parameters
{
    [Serializable]
    public class ExecutePaymentDeviceActionParameters : ButtonBehaviorParameters
    {
        private const string ElementName = "ExecutePaymentDeviceAction";
        private const string PaymentDeviceActionTypeAttribute = "PaymentDeviceActionType";
        public PaymentDeviceActionType PaymentDeviceActionType { get; set; }

        public static ExecutePaymentDeviceActionParameters FromXml(string xml)
        {
            var val = new ExecutePaymentDeviceActionParameters();
            // Null or empty xml returns default(PaymentDeviceActionType).
            if (!string.IsNullOrEmpty(xml))
            {
                var elementAttribute = typeof(PaymentDeviceActionType);
                // ReSharper disable once PossibleNullReferenceException
                var attributeValue = (string)XDocument.Parse(xml).Element(ElementName).Attribute(PaymentDeviceActionTypeAttribute);
                // Case-insensitive, so the member name from ToXml parses back even if its letter
                // case has changed. A null or unknown name makes Enum.Parse throw.
                val.PaymentDeviceActionType = (PaymentDeviceActionType)Enum.Parse(elementAttribute, attributeValue, true);
            }

            return val;
        }

        public override string ToXml()
        {
            var xmlElement = new XElement(ElementName);
            xmlElement.Add(new XAttribute(PaymentDeviceActionTypeAttribute, PaymentDeviceActionType.ToString()));
            return xmlElement.ToString();
        }
    }
}
