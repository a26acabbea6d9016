using Payment.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrator.Hardware.PaymentDevice.Core
{
    using Syrator.Hardware.PaymentDevice.Core.Resources;

    /// <summary>
    /// Stores values of any type under field names so different device layers can exchange data
    /// without shared types.
    /// </summary>
    public class PaymentDevicePackager
    {
        private readonly IDictionary<string, object> _propertyBag; // Allows us to pack any object and discover it later

        public IDictionary<string, object> PropertyBag => _propertyBag;

        public PaymentDevicePackager() : this(null)
        { }

        /// <summary>
        /// A supplied dictionary is used as is, not copied, so packs are visible to its owner.
        /// </summary>
        public PaymentDevicePackager(IDictionary<string, object> propertyBag)
        {
            if (propertyBag == null)
                _propertyBag = new Dictionary<string, object>();
            else
                _propertyBag = propertyBag;
        }

        /// <summary>
        /// Case-sensitive.
        /// </summary>
        /// <param name="field"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public PaymentDevicePackager Pack(PaymentDeviceField field, object value)
        {
            // Keys come from the enum name; packing the same field twice keeps only the latest
            // value.
            _propertyBag[field.ToString()] = value;
            // Returns itself so calls can be chained.
            return this;
        }

        /// <summary>
        /// Casts the packed value of the field to T.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="field"></param>
        /// <returns></returns>
        public T Unpack<T>(PaymentDeviceField field)
        {
            string key = field.ToString();
            object o = null;
            // A missing field throws instead of returning a default, so callers notice absent
            // data.
            if (!_propertyBag.TryGetValue(key, out o))
            {
                throw new KeyNotFoundException(string.Format(Messages.KeyNotFound, field.ToString()));
            }
            // A value of the wrong type throws InvalidCastException; a boxed value must be
            // unpacked as its exact type.
            return (T)o; // Cast/convert from Object type
        }
    }
}
