/*
 * Builds the caption text that ValidationMessageProcessor uses for settings types whose captions
 * need special wording. Button and employee captions pair a subject with a type word, and the
 * caller chooses whether that word is capitalized. GL export and image-set captions are fixed or
 * quoted text. Image-item captions are resolved through the shared NodeSettingsLookup.
 */
using System;
using Pos.Utilities;

namespace Pos.Settings.Validation.Messages
{
    internal class CaptionOverrideProvider
    {
        private readonly NodeSettingsLookup _nodeSettingsLookup;

        internal CaptionOverrideProvider(NodeSettingsLookup nodeSettingsLookup)
        {
            _nodeSettingsLookup = Guard.ArgumentNotNull(nodeSettingsLookup, nameof(nodeSettingsLookup));
        }

        /// <summary>
        /// The processor passes true when captioning a path entry and false when captioning an
        /// object inside a sentence.
        /// </summary>
        public string GetButtonCaption(Button button, bool capitalizeTypeCaption)
        {
            return MessageUtilities.FormatSubjectObject(
                subject: button.Text, 
                object_type: capitalizeTypeCaption ? "Button" : "button"
            );
        }

        public string GetEmployeeCaption(Employee employee, bool capitalizeTypeCaption)
        {
            return MessageUtilities.FormatSubjectObject(
                subject: employee.GetFullName(),
                object_type: capitalizeTypeCaption ? "Employee" : "employee"
            );
        }

        /// <summary>
        /// Only the account name, in single quotes, is returned, with no type word.
        /// </summary>
        public string GetGLExportAccountCaption(GLExportAccount account)
        {
            return String.Format("'{0}'", account.Name);
        }

        public string GetGLExportOptionsCaption(bool capitalizeTypeCaption)
        {
            return capitalizeTypeCaption ? "GL Export" : "GL export";
        }

        /// <summary>
        /// An image item is named after its day part, found by DayPartId among the DayParts
        /// collection. The result is "???" when the lookup returns null.
        /// </summary>
        public string GetGraphicalDisplayImageItem(GraphicalDisplayImageItem item)
        {
            // Search in all day parts
            var dayPart = _nodeSettingsLookup.GetKeyedSettingsObject(x => x.DayParts, item.DayPartId);
            if (dayPart != null)
            {
                return dayPart.Name;
            }

            return "???";
        }

        public string GetGraphicalDisplayImageSetCaption(GraphicalDisplayImageSet set)
        {
            switch (set.Type)
            {
                case GraphicalDisplayImageSetType.Active:
                {
                    return "Active Images";
                }

                case GraphicalDisplayImageSetType.Idle:
                {
                    return "Idle Images";
                }

                // Any set type other than Active or Idle still yields a caption, "??? Images",
                // rather than failing.
                default:
                {
                    return "??? Images";
                }
            }
        }
    }
}
