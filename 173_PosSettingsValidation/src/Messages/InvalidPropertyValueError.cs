/*
 * Reports a property whose value failed validation, always with Error severity. It carries the
 * offending value, the property name and the property's DataType. The processor uses these, and
 * subclasses reuse this state for duplicate and missing-id errors.
 */
using Pos.Settings.Typing;

namespace Pos.Settings.Validation.Messages
{
    public class InvalidPropertyValueError : ValidationMessage
    {
        private readonly DataType _propertyDataType;
        private readonly string _propertyName;
        private readonly object _propertyValue;

        public DataType PropertyDataType
        {
            get { return _propertyDataType; }
        }

        public string PropertyName
        {
            get { return _propertyName; }
        }

        public object PropertyValue
        {
            get { return _propertyValue; }
        }

        /// <summary>
        /// Forwards the PropertyInfo's name and data type to the other constructor, so both
        /// overloads store the same three fields.
        /// </summary>
        public InvalidPropertyValueError(
            object source, 
            int code,
            object propertyValue, 
            PropertyInfo propertyInfo, 
            string context = null)
            : this(source, code, propertyValue, propertyInfo.Name, propertyInfo.DataType, context)
        {
        }

        /// <summary>
        /// Severity is fixed to Error here. The data type defaults to DataType.None when the caller
        /// has no typed property.
        /// </summary>
        public InvalidPropertyValueError(
            object source, 
            int code,
            object propertyValue, 
            string propertyName, 
            DataType propertyDataType = DataType.None,
            string context = null) 
            : base(source, code, ValidationMessageSeverity.Error, context)
        {
            _propertyDataType = propertyDataType;
            _propertyName = propertyName;
            _propertyValue = propertyValue;
        }
    }
}
