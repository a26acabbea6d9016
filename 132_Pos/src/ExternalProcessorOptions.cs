/*
 * Base type for processor-specific payment options, registering its two known subclasses for
 * binary and XML serialization. Each explicit interface method forwards to a protected virtual
 * overload. A subclass therefore serializes its own fields by overriding Read and Write rather
 * than re-implementing the interfaces. The base versions do nothing, so a plain base instance
 * carries no data.
 */
using Syrator.Foundation;
using System.Collections.Generic;
using System.ComponentModel;
using System;

namespace Pos
{
    [Serializable]
    [SerializeDerived(typeof(LevelUpExternalOptions))]
    [SerializeDerived(typeof(FenletecExternalPaymentOptions))]
    [XmlSerializeDerived(typeof(LevelUpExternalOptions), "LevelUp")]
    [XmlSerializeDerived(typeof(FenletecExternalPaymentOptions), "FenletecExternalPaymentOptions")]
    public class ExternalProcessorOptions : ISerialize, IXmlSerialize
    {
        void ISerialize.Read(IReader reader)
        {
            Read(reader);
        }

        void ISerialize.Write(IWriter writer)
        {
            Write(writer);
        }

        protected virtual void Read(IReader reader)
        {

        }

        protected virtual void Write(IWriter writer)
        {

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

        }

        protected virtual void Write(IXmlWriter writer)
        {

        }
        /// <summary>
        /// This map and the one below are inverses and must list the same name and type pairs,
        /// matching the XmlSerializeDerived names. ExternalPaymentOptions writes with one map and
        /// reads with the other, so a type restores as itself only when both agree.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly Dictionary<string, Type> _xmlNameTypeMap = new Dictionary<string, Type>
        {
            { "LevelUp", typeof(LevelUpExternalOptions) },
            { "FenletecExternalPaymentOptions", typeof(FenletecExternalPaymentOptions) }
        };
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly Dictionary<Type, string> _xmlTypeNameMap = new Dictionary<Type, string>
        {
            { typeof(LevelUpExternalOptions), "LevelUp" },
            { typeof(FenletecExternalPaymentOptions), "FenletecExternalPaymentOptions" }
        };
        /// <summary>
        /// Returns the shared static dictionary itself, so a change made through this property is
        /// seen by every caller.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<string,Type> XmlNameTypeMap 
        {
            get { return _xmlNameTypeMap; }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<Type, string> XmlTypeNameMap
        {
            get { return _xmlTypeNameMap; }
        }
    }
}
