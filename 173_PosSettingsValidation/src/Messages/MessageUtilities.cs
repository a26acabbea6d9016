namespace Pos.Settings.Validation.Messages
{
    using System;
    using System.Text.RegularExpressions;
    using Pos.Settings.Typing;

    /// <summary>
    /// Wording shared by the validators and the message processor: how a setting is named in a
    /// message ("discount 'Happy Hour'"), the article before a caption, and captions made from
    /// type or property names.
    /// </summary>
    public static class MessageUtilities
    {
        /// <summary>
        /// The object type comes first, as in "button 'Pay'"; the caller decides its case.
        /// </summary>
        public static string FormatSubjectObject(string subject, string object_type)
        {
            return string.Format("{0} '{1}'", object_type, subject);
        }

        /// <summary>
        /// The data type's caption, in lower case as inside a sentence.
        /// </summary>
        public static string FormatSubjectObject(string subject, DataType dataType)
        {
            return FormatSubjectObject(subject, (DataTypeUtilities.GetDataTypeCaption(dataType) ?? SplitCamelCase(dataType.ToString())).ToLower());
        }

        public static string FormatSubjectObject(NamedSettingsObject setting, DataType dataType)
        {
            string caption = DataTypeUtilities.GetDataTypeCaption(dataType) ?? SplitCamelCase(setting.GetType().Name);
            return FormatSubjectObject(setting.Name, caption.ToLower());
        }

        public static string GetSettingIsInactiveMessage(NamedSettingsObject setting, DataType dataType)
        {
            return string.Format("The {0} is inactive.", FormatSubjectObject(setting, dataType));
        }

        /// <summary>
        /// "an" before a vowel, else "a"; the caption's first letter decides.
        /// </summary>
        public static string GetIndefiniteArticle(string caption)
        {
            return !string.IsNullOrEmpty(caption) && "aeiouAEIOU".IndexOf(caption[0]) >= 0 ? "an" : "a";
        }

        /// <summary>
        /// "KitchenQueue" gives "Kitchen Queue"; a run of capitals stays one word ("GLExport" gives
        /// "GL Export").
        /// </summary>
        public static string SplitCamelCase(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return s;
            }

            return Regex.Replace(s, "(?<=[a-z0-9])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])", " ");
        }
    }
}
