/*
 * Base type for loyalty provider settings; it carries no data of its own. Its explicit ISerialize
 * and IXmlSerialize methods forward to protected virtual Read and Write methods that do nothing
 * here. A derived type that overrides those virtuals therefore has its fields handled through this
 * class's interface methods. The attributes name ten derived types, with an XML name for each, and
 * two static maps hold the same ten name/type pairs in both directions. A derived type that lists
 * the interfaces again and implements them explicitly, as SyratorLoyaltyOptions does, takes over
 * the interface calls itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Syrator.Foundation;

namespace Pos
{
    // Each derived type appears once in SerializeDerived and once in XmlSerializeDerived. Each XML
    // name given here is the type's own name and matches the entries in both maps below.
    [Serializable]
    [SerializeDerived(typeof(BeanstalkLoyaltyProviderOptions))]
    [SerializeDerived(typeof(SyratorLoyaltyOptions))]
    [SerializeDerived(typeof(GivexLoyaltyProviderOptions))]
    [SerializeDerived(typeof(HeartlandLoyaltyProviderOptions))]
    [SerializeDerived(typeof(PaytronixLoyaltyOptions))]
    [SerializeDerived(typeof(FenletecLoyaltyProviderOptions))]
    [SerializeDerived(typeof(RelevantLoyaltyProviderOptions))]
    [SerializeDerived(typeof(GardatraLoyaltyProviderOptions))]
    [SerializeDerived(typeof(SessionMLoyaltyProviderOptions))]
    [SerializeDerived(typeof(FenviviaLoyaltyProviderOptions))]
    [XmlSerializeDerived(typeof(BeanstalkLoyaltyProviderOptions), "BeanstalkLoyaltyProviderOptions")]
    [XmlSerializeDerived(typeof(SyratorLoyaltyOptions), "SyratorLoyaltyOptions")]
    [XmlSerializeDerived(typeof(GivexLoyaltyProviderOptions), "GivexLoyaltyProviderOptions")]
    [XmlSerializeDerived(typeof(HeartlandLoyaltyProviderOptions), "HeartlandLoyaltyProviderOptions")]
    [XmlSerializeDerived(typeof(PaytronixLoyaltyOptions), "PaytronixLoyaltyOptions")]
    [XmlSerializeDerived(typeof(FenletecLoyaltyProviderOptions), "FenletecLoyaltyProviderOptions")]
    [XmlSerializeDerived(typeof(RelevantLoyaltyProviderOptions), "RelevantLoyaltyProviderOptions")]
    [XmlSerializeDerived(typeof(GardatraLoyaltyProviderOptions), "GardatraLoyaltyProviderOptions")]
    [XmlSerializeDerived(typeof(SessionMLoyaltyProviderOptions), "SessionMLoyaltyProviderOptions")]
    [XmlSerializeDerived(typeof(FenviviaLoyaltyProviderOptions), "FenviviaLoyaltyProviderOptions")]
    [XmlSerialize]
    public class LoyaltyProviderOptions : ISerialize, IXmlSerialize
    {
        // Maps an XML name to its derived type, using the same strings as the XmlSerializeDerived
        // attributes. For a name not in the map, the indexer throws KeyNotFoundException and
        // TryGetValue returns false.
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly Dictionary<string, Type> _xmlNameTypeMap = new Dictionary<string, Type>()
        {
            { "BeanstalkLoyaltyProviderOptions", typeof(BeanstalkLoyaltyProviderOptions) },
            { "SyratorLoyaltyOptions", typeof(SyratorLoyaltyOptions) },
            { "GivexLoyaltyProviderOptions", typeof(GivexLoyaltyProviderOptions) },
            { "HeartlandLoyaltyProviderOptions", typeof(HeartlandLoyaltyProviderOptions) },
            { "PaytronixLoyaltyOptions", typeof(PaytronixLoyaltyOptions) },
            { "FenletecLoyaltyProviderOptions", typeof(FenletecLoyaltyProviderOptions) },
            { "RelevantLoyaltyProviderOptions", typeof(RelevantLoyaltyProviderOptions) },
            { "GardatraLoyaltyProviderOptions", typeof(GardatraLoyaltyProviderOptions) },
            { "SessionMLoyaltyProviderOptions", typeof(SessionMLoyaltyProviderOptions) },
            { "FenviviaLoyaltyProviderOptions", typeof(FenviviaLoyaltyProviderOptions) }
        };

        // Inverse of the name-to-type map, keyed by Type. The two agree only while both hold the
        // same ten pairs, so an added derived type needs an entry in each map as well as both
        // attributes.
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly Dictionary<Type, string> _xmlTypeNameMap = new Dictionary<Type, string>()
        {
            { typeof(BeanstalkLoyaltyProviderOptions), "BeanstalkLoyaltyProviderOptions" },
            { typeof(SyratorLoyaltyOptions), "SyratorLoyaltyOptions" },
            { typeof(GivexLoyaltyProviderOptions), "GivexLoyaltyProviderOptions" },
            { typeof(HeartlandLoyaltyProviderOptions), "HeartlandLoyaltyProviderOptions" },
            { typeof(PaytronixLoyaltyOptions),"PaytronixLoyaltyOptions"},
            { typeof(FenletecLoyaltyProviderOptions),"FenletecLoyaltyProviderOptions"},
            { typeof(RelevantLoyaltyProviderOptions),"RelevantLoyaltyProviderOptions"},
            { typeof(GardatraLoyaltyProviderOptions), "GardatraLoyaltyProviderOptions" },
            { typeof(SessionMLoyaltyProviderOptions),"SessionMLoyaltyProviderOptions"},
            { typeof(FenviviaLoyaltyProviderOptions), "FenviviaLoyaltyProviderOptions" }
        };

        // Returns the private static dictionary itself rather than a copy, so every caller works
        // on the one shared instance.
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<string, Type> XmlNameTypeMap => _xmlNameTypeMap;

        // Same sharing as above: the returned dictionary is the single static type-to-name map.
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<Type, string> XmlTypeNameMap => _xmlTypeNameMap;

        // Binary entry point. Read resolves virtually, so a derived override runs here unless the
        // derived type re-implements ISerialize.
        void ISerialize.Read(IReader reader)
        {
            Read(reader);
        }

        // Binary counterpart for writing, dispatched the same way to the most derived Write
        // override.
        void ISerialize.Write(IWriter writer)
        {
            Write(writer);
        }

        /// <summary>
        /// Deserializes an object.
        /// </summary>
        /// <param name="reader">The extensible data reader.</param>
        protected virtual void Read(IReader reader) { }

        /// <summary>
        /// Serializes an object.
        /// </summary>
        /// <param name="writer">The extensible data writer.</param>
        protected virtual void Write(IWriter writer) { }


        // XML entry point. It reaches a derived override of the XML Read only when the derived
        // type does not re-implement IXmlSerialize.
        void IXmlSerialize.Read(IXmlReader reader)
        {
            Read(reader);
        }

        // XML counterpart for writing, with the same dispatch as the XML read above.
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            Write(writer);
        }

        /// <summary>
        /// Deserializes an object.
        /// </summary>
        /// <param name="reader">The XML data reader.</param>
        protected virtual void Read(IXmlReader reader) { }

        /// <summary>
        /// Serializes an object.
        /// </summary>
        /// <param name="writer">The XML data writer.</param>
        protected virtual void Write(IXmlWriter writer) { }
    }
}
