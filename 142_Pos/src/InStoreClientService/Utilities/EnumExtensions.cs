using System;
using System.ComponentModel;
using System.Reflection;

namespace Pos.InStoreClientService.Utilities
{
    public static class EnumExtensions
    {
        /// <summary>
        /// Returns the first DescriptionAttribute text on the enum member, falling back to the
        /// member name.
        /// </summary>
        public static string GetDescription<TEnum>(this TEnum value) where TEnum : Enum
        {
            var type = value.GetType();
            if (!type.IsEnum)
            {
                throw new ArgumentException("value must be of Enum type", nameof(value));
            }

            // Tries to find a DescriptionAttribute for a potential friendly name
            // for the enum
            var memberInfo = type.GetMember(value.ToString());

            if (memberInfo.Length > 0)
            {
                var attributes = memberInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);

                if (attributes.Length > 0)
                {
                    // Pull out the description value
                    return ((DescriptionAttribute)attributes[0]).Description;
                }
            }

            // If we have no description attribute, just return the ToString of the enum
            return value.ToString();
        }

    }
}
