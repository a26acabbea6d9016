/*
 * Marks a value that appears more than once. The collection itself is passed as the message source
 * and formatted with value and property name.
 */
using System.Collections;

namespace Pos.Settings.Validation.Messages
{
    public class DuplicateValueInCollectionError : InvalidPropertyValueError
    {
        public DuplicateValueInCollectionError(
            IEnumerable collection, 
            int code,
            object propertyValue, 
            string propertyName, 
            Typing.DataType propertyDataType, 
            string context = null) 
            : base(collection, code, propertyValue, propertyName, propertyDataType, context)
        {
        }
    }
}
