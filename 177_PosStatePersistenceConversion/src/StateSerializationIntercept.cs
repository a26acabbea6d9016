/*
 * Base class for version-gated hooks into the XML reading of one object type.
 * StateSerializationInterceptDecorator adapts each hook to the serializer and calls it only while
 * the read version is at or below MaxVersion.
 */
using Syrator.Foundation;
using Syrator.Foundation.Serialization.Xml;
using System;

namespace Pos.State.Persistence.Conversion
{
    internal abstract class StateSerializationIntercept
    {
        private readonly XmlSerializationInterceptTypes _interceptTypes;
        private readonly decimal _maxVersion;
        private readonly Type _objectType;

        internal XmlSerializationInterceptTypes InterceptTypes
        {
            get
            {
                return _interceptTypes;
            }
        }

        internal decimal MaxVersion
        {
            get
            {
                return _maxVersion;
            }
        }

        internal Type ObjectType
        {
            get
            {
                return _objectType;
            }
        }

        protected StateSerializationIntercept(Type objectType, decimal maxVersion, XmlSerializationInterceptTypes interceptTypes)
        {
            _objectType = objectType;
            _maxVersion = maxVersion;
            _interceptTypes = interceptTypes;
        }

        protected internal virtual void OnAfterRead(object readObject, IXmlReader reader)
        {
        }

        /// <summary>
        /// The default reads nothing and returns false with a null object. An override returns true
        /// together with a replacement object, as GiftCardPaymentIntercept does.
        /// </summary>
        protected internal virtual bool OnBeforeRead(Syrator.Foundation.IXmlReader reader, out object readObject)
        {
            readObject = null;
            return false;
        }

        /// <summary>
        /// The value is passed by ref, so an override can change the string its caller holds.
        /// </summary>
        protected internal virtual void OnPropertyRead(string name, ref string value)
        {
        }
    }
}
