using System;
using System.Collections.Generic;
using System.ComponentModel;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// Base for processor-specific options. A new subclass must be added to these attributes, to
    /// both maps, and to the byte tags in PrepaidItemOptions.
    /// </summary>
    [SerializeDerived(typeof(InCommPrepaidItemOptions))]
    [Serializable]
    [XmlSerializeDerived(typeof(InCommPrepaidItemOptions), "InComm")]
    public abstract class PrepaidItemProcessorOptions : ISerialize, IXmlSerialize
    {
        void ISerialize.Read(IReader reader)
        {
            // The explicit interface calls forward to protected virtuals so subclasses can
            // override serialization.
            Read(reader);
        }

        void ISerialize.Write(IWriter writer)
        {
            Write(writer);
        }

        protected virtual void Read(IReader reader)
        {
            // Default implementation.  Do nothing.
        }

        protected virtual void Write(IWriter writer)
        {
            // Default implementation.  Do nothing.
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Read(reader);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            Write(writer);
        }

        protected virtual void Read(IXmlReader reader)
        {
            // Default implementation.  Do nothing.
        }

        protected virtual void Write(IXmlWriter writer)
        {
            // Default implementation.  Do nothing.
        }

        /// <summary>
        /// Maps the XML name to its type. It must stay the inverse of _xmlTypeNameMap, with
        /// "InComm" in both.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        static readonly Dictionary<string, Type> _xmlNameTypeMap = new Dictionary<string, Type> { { "InComm", typeof(InCommPrepaidItemOptions) } };

        /// <summary>
        /// For framework use.  Do not directly use (auto generated file only).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<string, Type> XmlNameTypeMap => _xmlNameTypeMap;

        [EditorBrowsable(EditorBrowsableState.Never)]
        static readonly Dictionary<Type, string> _xmlTypeNameMap = new Dictionary<Type, string> { { typeof(InCommPrepaidItemOptions), "InComm" } };

        /// <summary>
        /// For framework use.  Do not directly use (auto generated file only).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<Type, string> XmlTypeNameMap => _xmlTypeNameMap;
    }
}
