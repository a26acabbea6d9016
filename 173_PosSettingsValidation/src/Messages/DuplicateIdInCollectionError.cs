/*
 * Marks a duplicated id. For an int value, the processor resolves it through PropertyDataType's
 * collection to name the object, else uses duplicate-value text.
 */
using System.Collections;

namespace Pos.Settings.Validation.Messages
{
    public class DuplicateIdInCollectionError : DuplicateValueInCollectionError
    {
        public DuplicateIdInCollectionError(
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
