/*
 * Serializes how an employee discount is prompted for, and which discounts it draws on, as enum
 * names in an EmployeeDiscount element. The constructor's defaults, card swipe and all employee
 * discounts, stand only when FromXml gets empty input. With any XML, both attributes must parse.
 */
using System;
using System.Xml.Linq;

namespace Pos
{
    [Serializable]
    public class EmployeeDiscountParameters : ButtonBehaviorParameters
    {
        private const string ElementName = "EmployeeDiscount";

        private const string PromptTypeAttribute = "PromptType";
        private const string DiscountSourceAttribute = "DiscountSource";

        public EmployeeDiscountPromptType PromptType { get; set; }

        public EmployeeDiscountSource DiscountSource { get; set; }

        public EmployeeDiscountParameters()
        {
            PromptType = EmployeeDiscountPromptType.SwipeEmployeeCard;
            DiscountSource = EmployeeDiscountSource.AllEmployeeDiscounts; 
        }

        public static EmployeeDiscountParameters FromXml(string xml)
        {
            var parameters = new EmployeeDiscountParameters();

            if (!string.IsNullOrEmpty(xml))
            {
                var employeeDiscountElement = XDocument.Parse(xml).Element(ElementName);
                // Enum.Parse ignores case and also accepts a numeric string. A missing attribute
                // reaches it as null and throws ArgumentNullException, and an unknown name throws
                // ArgumentException.
                parameters.PromptType = (EmployeeDiscountPromptType)Enum.Parse(typeof(EmployeeDiscountPromptType),
                    (string)employeeDiscountElement.Attribute(PromptTypeAttribute), true);

                parameters.DiscountSource = (EmployeeDiscountSource)Enum.Parse(typeof(EmployeeDiscountSource),
                    (string)employeeDiscountElement.Attribute(DiscountSourceAttribute), true);
            }
            return parameters;
        }

        public override string ToXml()
        {
            XElement element = new XElement(ElementName);
            // The enum value is written by its name, which is the form the case-insensitive parse
            // above expects.
            element.Add(new XAttribute(PromptTypeAttribute, PromptType));
            element.Add(new XAttribute(DiscountSourceAttribute, DiscountSource));
            return element.ToString();
        }
    }
}
