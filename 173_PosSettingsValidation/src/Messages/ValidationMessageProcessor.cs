/*
 * Turns validation messages into user-facing text and describes where in a NodeSettings tree a
 * failing object lives. GetUserMessage dispatches on the message's exact runtime type unless a
 * GetUserMessageOverride is set, filling ValidationMessages format strings. For duplicate ids it
 * first resolves the id to an object through NodeSettingsLookup. GetSourceText asks
 * NodeSettingsVisitor for the path from the root to an object and joins one caption per path entry
 * with " | ". Captions come first from CaptionOverrideProvider's per-type overrides, then from
 * named, keyed or owned object rules. Both helpers share one lookup built over the constructor's
 * settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Pos.Settings.Typing;
using Pos.Settings.Utilities;
using Pos.Utilities;

namespace Pos.Settings.Validation.Messages
{
    public class ValidationMessageProcessor
    {
        /// <summary>
        /// Shape shared by caption overrides: the object to caption and whether its type word
        /// starts with a capital.
        /// </summary>
        private delegate string GetCaptionDelegate(object @object, bool capitalizeTypeCaption);

        /// <summary>
        /// Types whose path entries are left out of the source text; filled once by the static
        /// constructor.
        /// </summary>
        private static readonly HashSet<Type> _skippablePathEntryTypes;

        private readonly CaptionOverrideProvider _captionOverrideProvider;

        private readonly NodeSettings _nodeSettings;

        private readonly NodeSettingsLookup _nodeSettingsLookup;

        private readonly NodeSettingsVisitor _nodeSettingsVisitor = new NodeSettingsVisitor();

        static ValidationMessageProcessor()
        {
            _skippablePathEntryTypes = new HashSet<Type>
            {
                typeof(IList<GraphicalDisplayImageItem>)
            };
        }

        /// <summary>
        /// The lookup is built once over the given settings and handed to the caption provider, so
        /// captions and duplicate-id messages resolve ids against the same tree.
        /// </summary>
        public ValidationMessageProcessor(NodeSettings nodeSettings)
        {
            Guard.ArgumentNotNull(nodeSettings, nameof(nodeSettings));

            _nodeSettings = nodeSettings;

            _nodeSettingsLookup = new NodeSettingsLookup(nodeSettings);
            _captionOverrideProvider = new CaptionOverrideProvider(_nodeSettingsLookup);
        }

        /// <summary>
        /// Picks a caption function by exact runtime type, except that GLExportAccount also covers
        /// derived types through IsAssignableFrom. Null means no override applies, and callers then
        /// go on to their named, keyed or owned rules. The GLExportOptions override ignores the
        /// object, while the account, image set and image item overrides ignore the capitalize
        /// flag.
        /// </summary>
        private GetCaptionDelegate GetCaptionOverride(Type type)
        {
            if (type == typeof (Button))
            {
                return (i, j) => _captionOverrideProvider.GetButtonCaption((Button) i, j);
            }

            if (type == typeof (Employee))
            {
                return (i, j) => _captionOverrideProvider.GetEmployeeCaption((Employee) i, j);
            }

            if (type == typeof (GLExportOptions))
            {
                return (i, j) => _captionOverrideProvider.GetGLExportOptionsCaption(j);
            }

            if (typeof (GLExportAccount).IsAssignableFrom(type))
            {
                return (i, j) => _captionOverrideProvider.GetGLExportAccountCaption((GLExportAccount) i);
            }

            if (type == typeof (GraphicalDisplayImageSet))
            {
                return (i, j) => _captionOverrideProvider.GetGraphicalDisplayImageSetCaption((GraphicalDisplayImageSet) i);
            }

            if (type == typeof (GraphicalDisplayImageItem))
            {
                return (i, j) => _captionOverrideProvider.GetGraphicalDisplayImageItem((GraphicalDisplayImageItem) i);
            }

            return null;
        }

        /// <summary>
        /// Example: an object whose runtime type is named Widget with Id 7 gives "Widget [7]".
        /// </summary>
        private string GetKeyedSettingsObjectCaption(KeyedSettingsObject source)
        {
            return String.Format("{0} [{1}]", source.GetType().Name, source.Id);
        }

        /// <summary>
        /// The data type's caption is used when the runtime type maps to a DataType other than None
        /// and that caption is non-null. Otherwise one is derived from the type name. With
        /// capitalizeTypeCaption false the whole caption is lower-cased, not just its first letter,
        /// so "GL Export" becomes "gl export".
        /// </summary>
        private string GetNamedSettingsObjectCaption(NamedSettingsObject source, bool capitalizeTypeCaption)
        {
            var sourceType   =  source.GetType();
            var dataType     =  DataTypeUtilities.GetDataTypeForSettingsType(sourceType);
            var typeCaption  =  default(string);

            if (dataType != DataType.None)
            {
                typeCaption = DataTypeUtilities.GetDataTypeCaption(dataType);
            }

            typeCaption = typeCaption ?? GetTypeCaptionFromType(sourceType);

            if (!capitalizeTypeCaption)
            {
                typeCaption = typeCaption.ToLower();
            }

            return MessageUtilities.FormatSubjectObject(
                subject: source.Name,
                object_type: typeCaption);
        }

        /// <summary>
        /// Captions an object for use inside a sentence, so type words are lower-case. Only
        /// overrides and named objects are handled; any other keyed object yields null.
        /// </summary>
        private string GetObjectCaption(KeyedSettingsObject settingsObject)
        {
            string sourceText = null;

            var captionOverride = GetCaptionOverride(settingsObject.GetType());
            if (captionOverride != null)
            {
                sourceText = captionOverride.Invoke(settingsObject, false);
            }
            else if (settingsObject is NamedSettingsObject)
            {
                sourceText = GetNamedSettingsObjectCaption((NamedSettingsObject) settingsObject, false);
            }

            return sourceText;
        }

        /// <summary>
        /// Example: "PrinterOptions" is cut to "Printer" and then split by camel case. A name that
        /// starts with "Option" (optionIndex &gt; 0 fails) is left whole.
        /// </summary>
        private string GetOwnedSettingsObjectCaption(OwnedSettingsObject source)
        {
            var typeName = source.GetType().Name;
            var optionIndex = typeName.LastIndexOf("Option");
            if (optionIndex > 0)
            {
                typeName = typeName.Substring(0, optionIndex);
            }

            return MessageUtilities.SplitCamelCase(typeName);
        }

        /// <summary>
        /// Walks from the settings root down to the source with the visitor, then renders that
        /// path.
        /// </summary>
        public string GetSourceText(object source)
        {
            Guard.ArgumentNotNull(source, "setting");

            var path = _nodeSettingsVisitor.GetPathToTarget(source, _nodeSettings);
            return GetSourceText(path);
        }

        /// <summary>
        /// The first path entry is always dropped. If exactly one entry remains, the result is its
        /// property name split by camel case. Otherwise the next entry is dropped too, and each
        /// later entry adds a caption followed by " | " unless it is the last. Example: a remaining
        /// path of a Button and then a PrinterOptions object gives the Button override caption, " |
        /// ", then "Printer".
        /// </summary>
        private string GetSourceText(IEnumerable<NodeSettingsPathEntry> path)
        {
            var sourceText = new StringBuilder();
            var relevantPath = path.Skip(1).ToArray();

            if (relevantPath.Length == 1)
            {
                return MessageUtilities.SplitCamelCase(relevantPath[0].PropertyInfo.Name);
            }

            relevantPath = relevantPath.Skip(1).ToArray();

            for (var i = 0; i < relevantPath.Length; i++)
            {
                var pathEntry = relevantPath[i];

                // Some types, such as lists without captions, should not be incorporated
                // in the textual source by themselves.
                if (ShouldSkipPathEntry(pathEntry))
                {
                    // A skipped entry adds no separator, but the entry before it has already added
                    // one. A skipped last entry therefore leaves a trailing " | " that is trimmed
                    // below.
                    continue;
                }

                var propertyValue = pathEntry.PropertyValue;
                string currentText = null;

                // The order of precedence is override, named, keyed, owned, then the property
                // name, then "???" when the entry has no PropertyInfo. Here type words are
                // capitalized, unlike in GetObjectCaption.
                var captionOverride = GetCaptionOverride(pathEntry.PropertyValue.GetType());
                if (captionOverride != null)
                {
                    currentText = captionOverride.Invoke(pathEntry.PropertyValue, true);
                }
                else if (propertyValue is NamedSettingsObject)
                {
                    currentText = GetNamedSettingsObjectCaption((NamedSettingsObject) propertyValue, true);
                }
                else if (propertyValue is KeyedSettingsObject)
                {
                    currentText = GetKeyedSettingsObjectCaption((KeyedSettingsObject) propertyValue);

                    // A bare keyed caption such as "Widget [7]" is dropped when it is the final
                    // entry. Breaking skips the append, and the separator already written by the
                    // previous entry is trimmed below.
                    if (i == relevantPath.Length - 1)
                    {
                        break;
                    }
                }
                else if (propertyValue is OwnedSettingsObject)
                {
                    currentText = GetOwnedSettingsObjectCaption((OwnedSettingsObject) propertyValue);
                }
                else if (pathEntry.PropertyInfo != null)
                {
                    currentText = MessageUtilities.SplitCamelCase(pathEntry.PropertyInfo.Name);
                }
                else
                {
                    currentText = "???";
                }

                sourceText.Append(currentText);

                if (i < relevantPath.Length - 1)
                {
                    sourceText.Append(" | ");
                }
            }

            var result = sourceText.ToString();
            // Trims one separator left behind when the final entries were skipped or a final keyed
            // caption was dropped.
            if (result.EndsWith(" | "))
            {
                result = result.Substring(0, result.Length - 3);
            }

            return result;
        }

        /// <summary>
        /// Every ScheduledEvent subtype is collapsed to ScheduledEvent before the name is split, so
        /// all of them share one caption. For GLExportAccount types, the split form "G L Export" is
        /// rewritten as "GL Export".
        /// </summary>
        private string GetTypeCaptionFromType(Type type)
        {
            if (typeof(ScheduledEvent).IsAssignableFrom(type))
            {
                type = typeof (ScheduledEvent);
            }

            var typeCaption = MessageUtilities.SplitCamelCase(type.Name);

            if (typeof (GLExportAccount).IsAssignableFrom(type))
            {
                typeCaption = typeCaption.Replace("G L Export", "GL Export");
            }

            return typeCaption;
        }

        /// <summary>
        /// Returns null when the exact type is none of the five handled types, including any
        /// subclass of them not listed. A set override wins over every type-based rule.
        /// </summary>
        public string GetUserMessage(ValidationMessage validationMessage)
        {
            Guard.ArgumentNotNull(validationMessage, "validationMessage");

            if (validationMessage.GetUserMessageOverride != null)
            {
                return validationMessage.GetUserMessageOverride();
            }

            string msg = null;
            var messageType = validationMessage.GetType();

            // This check is not part of the else-if chain below. Because types are compared
            // exactly, that chain never matches a DuplicateIdInCollectionError, so msg is not
            // overwritten.
            if (messageType == typeof (DuplicateIdInCollectionError))
            {
                msg = GetUserMessage((DuplicateIdInCollectionError) validationMessage);
            }

            if (messageType == typeof (DuplicateValueInCollectionError))
            {
                msg = GetUserMessage((DuplicateValueInCollectionError) validationMessage);
            }
            else if (messageType == typeof (IdNotFoundError))
            {
                msg = GetUserMessage((IdNotFoundError) validationMessage);
            }
            else if (messageType == typeof (InvalidPropertyValueError))
            {
                msg = GetUserMessage((InvalidPropertyValueError) validationMessage);
            }
            else if (messageType == typeof (SimpleValidationMessage))
            {
                msg = GetUserMessage((SimpleValidationMessage) validationMessage);
            }

            return msg;
        }

        /// <summary>
        /// Only an int PropertyValue is resolved: PropertyDataType selects the settings collection,
        /// and the id finds the object, whose lower-case caption fills ObjectUsedMoreThanOnce. A
        /// non-int value, a data type with no collection, or an id not found falls back to the
        /// duplicate-value text.
        /// </summary>
        private string GetUserMessage(DuplicateIdInCollectionError validationMessage)
        {
            if (validationMessage.PropertyValue is int)
            {
                var collection = _nodeSettingsLookup.GetSettingsCollection(validationMessage.PropertyDataType);
                if (collection != null)
                {
                    var settingsObject = _nodeSettingsLookup.GetKeyedSettingsObject(collection, (int) validationMessage.PropertyValue);
                    if (settingsObject != null)
                    {
                        var caption = GetObjectCaption(settingsObject);

                        return String.Format(ValidationMessages.ObjectUsedMoreThanOnce, caption);
                    }
                }
            }

            return GetUserMessage((DuplicateValueInCollectionError) validationMessage);
        }

        private string GetUserMessage(DuplicateValueInCollectionError validationMessage)
        {
            // Format argument 0 is the value and argument 1 is the property name.
            return String.Format(
                ValidationMessages.PropertyValueUsedMoreThanOnce,
                validationMessage.PropertyValue,
                validationMessage.PropertyName
            );
        }

        /// <summary>
        /// With no caption for the data type, only the raw value is reported. Otherwise an int
        /// value of 0 gives ObjectRequired, and any other value, including a non-int such as a
        /// Guid, gives ObjectWithIdNotFound. Example: caption "Employee" with value 0 passes the
        /// article for "Employee" and then "employee". Every branch ends with " [PropertyName]" and
        /// a line break.
        /// </summary>
        private string GetUserMessage(IdNotFoundError validationMessage)
        {
            var result = new StringBuilder();

            var propDataTypeCaption = DataTypeUtilities.GetDataTypeCaption(validationMessage.PropertyDataType);
            if (propDataTypeCaption == null)
            {
                result.AppendFormat(
                    format: ValidationMessages.IdNotFound,
                    args: validationMessage.PropertyValue
                );
            }
            else
            {
                var noObject = false;

                if (validationMessage.PropertyValue is int)
                {
                    noObject = (int) validationMessage.PropertyValue == 0;
                }

                if (noObject)
                {
                    
                    result.AppendFormat(
                        format: ValidationMessages.ObjectRequired,
                        args: new object[]
                        {
                            MessageUtilities.GetIndefiniteArticle(propDataTypeCaption),
                            propDataTypeCaption.ToLower()
                        }
                    );
                }
                else
                {
                    result.AppendFormat(
                        format: ValidationMessages.ObjectWithIdNotFound,
                        args: new object[]
                        {
                            MessageUtilities.GetIndefiniteArticle(propDataTypeCaption),
                            propDataTypeCaption.ToLower(),
                            validationMessage.PropertyValue
                        }
                    );
                }
            }

            result.AppendFormat(" [{0}]", validationMessage.PropertyName)
                  .AppendLine();

            return result.ToString();
        }

        private string GetUserMessage(InvalidPropertyValueError validationMessage)
        {
            // Here argument 0 is the property name and argument 1 is the value, the reverse of the
            // duplicate-value message.
            return String.Format(
                ValidationMessages.InvalidPropertyValue,
                validationMessage.PropertyName, 
                validationMessage.PropertyValue
            );
        }

        private string GetUserMessage(SimpleValidationMessage validationMessage)
        {
            return validationMessage.Message;
        }

        /// <summary>
        /// A concrete list such as List&lt;GraphicalDisplayImageItem&gt; is matched by the
        /// IsAssignableFrom check against the IList&lt;GraphicalDisplayImageItem&gt; entry.
        /// </summary>
        private bool ShouldSkipPathEntry(NodeSettingsPathEntry entry)
        {
            var valueType = entry.PropertyValue.GetType();

            // Direct match
            if (_skippablePathEntryTypes.Contains(valueType))
            {
                return true;
            }

            // Polymorphism - exists for supporting the above value types
            if (_skippablePathEntryTypes.Any(i => i.IsAssignableFrom(valueType)))
            {
                return true;
            }

            return false;
        }
    }
}
