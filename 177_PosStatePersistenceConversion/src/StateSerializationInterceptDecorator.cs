/*
 * Adapts a StateSerializationIntercept to the serializer's XmlSerializationIntercept. Each hook is
 * forwarded only when the state format version being read is at or below the wrapped intercept's
 * MaxVersion.
 */
using Syrator.Foundation;
using Syrator.Foundation.Serialization.Xml;
using System;

namespace Pos.State.Persistence.Conversion
{
    internal class StateSerializationInterceptDecorator : XmlSerializationIntercept
    {
        private readonly StateSerializationIntercept _underlyingIntercept;

        internal StateSerializationIntercept UnderlyingIntercept
        {
            get
            {
                return _underlyingIntercept;
            }
        }

        internal StateSerializationInterceptDecorator(StateSerializationIntercept underlyingIntercept)
            : base(underlyingIntercept.ObjectType, underlyingIntercept.InterceptTypes)
        {
            _underlyingIntercept = underlyingIntercept;
        }

        protected internal override void OnAfterRead(object readObject, IXmlReader reader)
        {
            if (VerifyStateVersion())
            {
                _underlyingIntercept.OnAfterRead(readObject, reader);
            }
        }

        protected internal override bool OnBeforeRead(Syrator.Foundation.IXmlReader reader, out object readObject)
        {
            if (VerifyStateVersion())
            {
                return _underlyingIntercept.OnBeforeRead(reader, out readObject);
            }
            // When the hook is skipped, it reports false with no object, the same as the base
            // default.
            readObject = null;
            return false;
        }

        protected internal override void OnPropertyRead(string name, ref string value)
        {
            if (VerifyStateVersion())
            {
                _underlyingIntercept.OnPropertyRead(name, ref value);
            }
        }

        private bool VerifyStateVersion()
        {
            decimal currentReadStateVersion = StateConversionManager.CurrentReadStateFormatVersion;
            // A version of 0 means that no read through StateConversionManager is in progress, or
            // that an order header had no Version; in either case the hook fails rather than
            // guessing.
            if (currentReadStateVersion == 0)
            {
                throw new InvalidOperationException();
            }
            // Example: GiftCardPaymentIntercept (max 31.2) runs for an order read at 31.2 but not
            // for one read at 50.0160.
            return currentReadStateVersion <= _underlyingIntercept.MaxVersion;
        }
    }
}
