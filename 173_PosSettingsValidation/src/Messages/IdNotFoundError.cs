/*
 * Reports an id with no matching object. The processor treats an int value of 0 as no object
 * chosen and reports it as required rather than missing.
 */
using Pos.Settings.Typing;

namespace Pos.Settings.Validation.Messages
{
    public class IdNotFoundError : InvalidPropertyValueError
    {
        /// <summary>
        /// Takes the property's name and data type from the PropertyInfo.
        /// </summary>
        public IdNotFoundError(object source, int code, object propertyValue, PropertyInfo propertyInfo, string context = null)
            : base(source, code, propertyValue, propertyInfo.Name, propertyInfo.DataType, context)
        {
        }

        public IdNotFoundError(
            object source, 
            int code,
            object propertyValue,
            string propertyName,
            Typing.DataType propertyDataType = Typing.DataType.None,
            string context = null) 
            : base(source, code, propertyValue, propertyName, propertyDataType, context)
        {
        }
    }
}
