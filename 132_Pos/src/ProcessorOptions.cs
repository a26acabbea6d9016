/*
 * Base class for processor-specific settings, and also usable as a concrete options object with no
 * fields of its own. It lists the known subclasses in SerializeDerived and XmlSerializeDerived
 * attributes. It also exposes two static maps, from name to type and from type to name, which
 * CreditCardOptions passes to the XML typed-object calls so that the runtime class survives a
 * round trip. Its explicit interface methods forward to protected virtual Read and Write overloads
 * that do nothing in this class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    [SerializeDerived(typeof(DrameMexOptions))]
    [SerializeDerived(typeof(HeartlandOptions))]
    [SerializeDerived(typeof(HypercomOptions))]
    [SerializeDerived(typeof(MercuryOptions))]
    [SerializeDerived(typeof(TsysOptions))]
    [SerializeDerived(typeof(VantivOptions))]
    [SerializeDerived(typeof(WorldPayOptions))]
    [SerializeDerived(typeof(ProcessorOptions))]
    [XmlSerializeDerived(typeof(DrameMexOptions), nameof(DrameMexOptions))]
    [XmlSerializeDerived(typeof(HeartlandOptions), nameof(HeartlandOptions))]
    [XmlSerializeDerived(typeof(HypercomOptions), nameof(HypercomOptions))]
    [XmlSerializeDerived(typeof(MercuryOptions), nameof(MercuryOptions))]
    [XmlSerializeDerived(typeof(TsysOptions), nameof(TsysOptions))]
    [XmlSerializeDerived(typeof(VantivOptions), nameof(VantivOptions))]
    [XmlSerializeDerived(typeof(WorldPayOptions), nameof(WorldPayOptions))]
    [XmlSerializeDerived(typeof(ProcessorOptions), nameof(ProcessorOptions))]
    public class ProcessorOptions : ISerialize, IXmlSerialize
    {
        #region Properties used for serialization of derived objects

        /// <summary>
        /// Keyed by the unqualified class name produced by nameof; XML Read uses it to choose the
        /// class to create for a ProcessorOptions element.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<string, System.Type> XmlNameTypeMap { get { return _xmlNameTypeMap; } }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly Dictionary<string, System.Type> _xmlNameTypeMap = new Dictionary<string, System.Type>
        {
            { nameof(DrameMexOptions), typeof(DrameMexOptions) },
            { nameof(HeartlandOptions), typeof(HeartlandOptions) },
            { nameof(HypercomOptions), typeof(HypercomOptions) },
            { nameof(MercuryOptions), typeof(MercuryOptions) },
            { nameof(TsysOptions), typeof(TsysOptions) },
            { nameof(VantivOptions), typeof(VantivOptions) },
            { nameof(WorldPayOptions), typeof(WorldPayOptions) },
            { nameof(ProcessorOptions), typeof(ProcessorOptions) },
        };

        /// <summary>
        /// Inverse of XmlNameTypeMap. Both maps must list the same classes under the same names, or
        /// a name written through this map has no class in the one Read uses.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<System.Type, string> XmlTypeNameMap { get { return _xmlTypeNameMap; } }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly Dictionary<System.Type, string> _xmlTypeNameMap = new Dictionary<System.Type, string>
        {
            { typeof(DrameMexOptions), nameof(DrameMexOptions) },
            { typeof(HeartlandOptions), nameof(HeartlandOptions) },
            { typeof(HypercomOptions), nameof(HypercomOptions) },
            { typeof(MercuryOptions), nameof(MercuryOptions) },
            { typeof(TsysOptions), nameof(TsysOptions) },
            { typeof(VantivOptions), nameof(VantivOptions) },
            { typeof(WorldPayOptions), nameof(WorldPayOptions) },
            { typeof(ProcessorOptions), nameof(ProcessorOptions) },
        };

        #endregion

        /// <summary>
        /// The explicit implementation forwards to the protected virtual overload, so a subclass
        /// can supply its fields by overriding Read instead of re-implementing the interface.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Read(reader);
        }

        void ISerialize.Write(IWriter writer)
        {
            Write(writer);
        }

        /// <summary>
        /// Empty in the base, so a bare ProcessorOptions, written with binary tag 7, carries no
        /// payload.
        /// </summary>
        protected virtual void Read(IReader reader)
        {
        }

        protected virtual void Write(IWriter writer)
        {
        }

        /// <summary>
        /// The same forwarding applies to the XML form; the base class reads and writes no
        /// elements.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            Read(reader);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            Write(writer);
        }

        protected virtual void Read(IXmlReader reader)
        { }
        protected virtual void Write(IXmlWriter writer)
        { }
    }
}
