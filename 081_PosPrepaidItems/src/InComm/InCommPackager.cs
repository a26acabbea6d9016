/*
 * Wraps a string-keyed dictionary so that values are stored and read by InCommField, with the enum
 * member's name as the key. The wrapped dictionary is held by reference and not copied, so packing
 * writes straight into the caller's bag.
 */
using System.Collections.Generic;

namespace Pos.PrepaidItems.InComm
{
    public class InCommPackager
    {
        private readonly IDictionary<string, object> _propertyBag;

        public IDictionary<string, object> PropertyBag
        {
            get { return _propertyBag; }
        }

        public InCommPackager()
            : this(new Dictionary<string, object>())
        {
        }

        public InCommPackager(IDictionary<string, object> propertyBag)
        {
            _propertyBag = propertyBag;
        }

        public bool HasField(InCommField field)
        {
            return _propertyBag.ContainsKey(field.ToString());
        }

        /// <summary>
        /// Overwrites any value already under the key and returns this, so several Pack calls can
        /// be chained.
        /// </summary>
        public InCommPackager Pack(InCommField field, object value)
        {
            _propertyBag[field.ToString()] = value;

            return this;
        }

        /// <summary>
        /// The value is cast directly, so T must match the stored type exactly: a boxed long comes
        /// out only as long. A missing key throws KeyNotFoundException.
        /// </summary>
        public T Unpack<T>(InCommField field)
        {
            var fieldName = field.ToString();
            object fieldValue = null;

            if (!_propertyBag.TryGetValue(fieldName, out fieldValue))
                throw new KeyNotFoundException();

            return (T)fieldValue;
        }
    }
}
