/*
 * Holds one named custom field with a string value as a keyed settings object, and streams both
 * strings after the base class's data in a fixed order.
 */
using Syrator.Foundation;
using System.Runtime.Serialization;

namespace Pos.Settings
{
    [DataContract]
    public class CustomField : KeyedSettingsObject
    {
        [SerializeNull]
        public string _fieldName;
        [SerializeNull]
        public string _value;

        [DataMember]
        public string FieldName
        {
            get
            {
                return _fieldName;
            }

            set
            {
                SetProperty(ref _fieldName, value, "FieldName");
            }
        }

        [DataMember]
        public string Value
        {
            get
            {
                return _value;
            }

            set
            {
                SetProperty(ref _value, value, "Value");
            }
        }

        /// <summary>
        /// Reads in the same order Write emits: base data, then field name, then value; reordering
        /// either method breaks round-trips.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            _fieldName = reader.ReadString();
            // Value goes through the null-aware string read, matching WriteStringNull below.
            _value = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteString(_fieldName);
            writer.WriteStringNull(_value);
        }
    }
}
