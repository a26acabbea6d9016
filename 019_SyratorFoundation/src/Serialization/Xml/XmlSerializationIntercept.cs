using System;
using System.Xml;

namespace Syrator.Foundation.Serialization.Xml
{

    /// <summary>
    /// Base for hooks that run while an object of ObjectType is read from XML.
    /// </summary>
    public abstract class XmlSerializationIntercept
    {

        private readonly XmlSerializationInterceptTypes     _interceptTypes;

        private readonly Type                               _objectType;

        /// <summary> The type(s) of operations this interceptor will be invoked for.  This only controls what operations this interceptor will be
        /// invoked for.  The object passed will never be of this type; it will always be of the type of ObjectType.  This means that if you intercept
        /// the reading of a property of ObjectType (InterceptType == XmlSerializationInterceptTypes.Property), OnPropertyRead will be invoked,
        /// not OnBeforeRead or OnAfterRead. </summary>

        public XmlSerializationInterceptTypes InterceptTypes {
            get {
                return _interceptTypes;
            }
        }

        /// <summary> The object type this intercept will be invoked for. </summary>

        public Type ObjectType {
            get {
                return _objectType;
            }
        }

        /// <summary>
        /// Both values are fixed at construction, so an intercept's registration key never changes.
        /// </summary>
        protected XmlSerializationIntercept( Type objectType, XmlSerializationInterceptTypes interceptTypes )
        {
            _objectType = objectType;
            _interceptTypes = interceptTypes;
        }

        /// <summary> Runs before an object of ObjectType is read (BeforeRead). Returning true hands back readObject in
        /// place of what the reader would read. </summary>

        protected internal virtual bool OnBeforeRead( IXmlReader reader, out object readObject )
        {
            readObject = null;
            return false;
        }

        /// <summary> Runs after an object of ObjectType is read (AfterRead). </summary>

        protected internal virtual void OnAfterRead( object readObject, IXmlReader reader )
        {
        }

        /// <summary> Runs for each property of ObjectType read (Property); it may change or supply the raw text. </summary>

        protected internal virtual void OnPropertyRead( string name, ref string value )
        {
        }

    }

}
