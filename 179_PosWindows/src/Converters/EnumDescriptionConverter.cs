/*
 * Shows enum values as the text of their DescriptionAttribute and turns such text back into enum
 * values. Convert finds the enum's field by the value's name and returns its description, or the
 * name itself when no description is set, or an empty string when the field or the input is not an
 * enum. ConvertBack returns enum inputs unchanged and otherwise scans the fields of the target
 * type for an exact description match, then parses that field's name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Data;

namespace Pos.Windows.Converters
{
    public class EnumDescriptionConverter : IValueConverter
    {
        /// <summary>
        /// Shared instance; the converter holds no state, so every call depends only on its
        /// arguments.
        /// </summary>
        public static EnumDescriptionConverter Default = new EnumDescriptionConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and non-enum inputs give an empty string rather than an exception.
            if (!(value is Enum))
            {
                return string.Empty;
            }

            return GetEnumDescription((Enum)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Enum)
            {
                return value;
            }

            // A non-string value becomes null through the as cast, which matches no description,
            // so the result is null.
            return GetEnumValueFromDescription(value as string, targetType);
        }

        private string GetEnumDescription(Enum enumObj)
        {
            // ToString of a combined or undefined value names no field, for example (SomeEnum)99
            // gives "99", so GetField returns null and the result is empty.
            var fieldInfo = enumObj.GetType().GetField(enumObj.ToString());

            if (fieldInfo == null)
            {
                return string.Empty;
            }

            var attribArray = fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);
            var attrib = attribArray.OfType<DescriptionAttribute>().FirstOrDefault();

            // Members without a DescriptionAttribute show their declared name.
            if (attrib == null)
            {
                return enumObj.ToString();
            }

            return attrib.Description;
        }

        private List<string> GetEnumDescriptions(Type type)
        {
            var descriptions = type.GetFields().ToList().Select(f => f.GetCustomAttributes(typeof(DescriptionAttribute), false).OfType<DescriptionAttribute>().FirstOrDefault()).ToArray();

            if (!descriptions.Any())
            {
                return new List<string>();
            }

            return descriptions.Select(a => a.Description).ToList();
        }

        private Enum GetEnumValueFromDescription(string description, Type type)
        {
            var fieldInfo = type.GetFields().ToList().Where(f =>
            {
                var attr = f.GetCustomAttributes(typeof(DescriptionAttribute), false).OfType<DescriptionAttribute>().FirstOrDefault();

                if (attr == null)
                {
                    return false;
                }

                // Ordinal comparison, so case and culture matter; if two members share a
                // description, the first one GetFields returns wins.
                return string.Compare(attr.Description, description, StringComparison.Ordinal) == 0;
            }).FirstOrDefault();

            if (fieldInfo == null)
            {
                return null;
            }

            // Parsing the field name turns the matched field back into a boxed value of the target
            // enum type.
            return (Enum)Enum.Parse(type, fieldInfo.Name);
        }
    }
}
