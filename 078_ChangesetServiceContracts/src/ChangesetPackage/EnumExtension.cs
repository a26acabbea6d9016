/*
 * Builds a readable caption for an enum value from its EnumMember attribute Value if present, else
 * from its member name, by putting a space before each capital letter.
 */
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace ChangesetService.Contracts.ChangesetPackage
{
    public static class EnumExtension
    {
        public static string GetCaption<TEnum>(this TEnum value) where TEnum : struct
        {
            var type = value.GetType();

            var fieldName = value.ToString();            
            // A value matching no single named member yields a null field here, and the next line
            // then throws.
            var fi = type.GetField(fieldName);

            var attrs = fi.GetCustomAttributes(typeof(EnumMemberAttribute), false);

            var attr = attrs.SingleOrDefault() as EnumMemberAttribute;

            // For example, CancelPublish becomes " Cancel Publish", and Trim drops the leading
            // space.
            var output = Regex.Replace((attr == null ? fieldName : attr.Value), "[A-Z]", " $0");

            return output.Trim();
        }
    }
}
