/*
 * Keeps a customer attribute option together with the attribute it belongs to and the values
 * chosen for it. A WPF multi-value converter checks whether one string is among those chosen
 * values, so a binding can mark that choice as selected.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Pos.Windows.Ordering
{
    public class CustomerAttributeOptionMetaData : CustomerAttributeOption
    {
        public CustomerAttribute CustomerAttribute { get; set; }
        public string SelectedValue { get; set; }
        public List<string> SelectedValues { get; set; }

        /// <summary>
        /// The attribute must be non-null, because its Id is copied into CustomerAttributeId here.
        /// </summary>
        public CustomerAttributeOptionMetaData(CustomerAttribute customerAttribute, bool required)
        {
            this.CustomerAttribute = customerAttribute;

            this.SelectedValues = new List<string>();
            
            this.CustomerAttributeId = this.CustomerAttribute.Id;
            this.Required = required;
        }
    }

    public class AttributeSelectionConverter : IMultiValueConverter
    {
        public object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture)
        {
            // This needs at least two bound values. For example, "Red" together with an option
            // whose SelectedValues are ["Red", "Blue"] gives true, and any other pair of types
            // gives false.
            if ((values[0] is string) && (values[1] is CustomerAttributeOptionMetaData) && ((CustomerAttributeOptionMetaData)values[1]).SelectedValues.Contains((string)values[0]))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The binding is one-way, so the selection is never written back.
        /// </summary>
        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
