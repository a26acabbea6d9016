/*
 * Abstract base for terminal settings, with subclasses for kitchen, register and kiosk terminals.
 * The two static dictionaries map XML names to terminal classes and back. Each instance holds a
 * terminal type that is fixed when it is built. The binary and XML read/write overrides handle the
 * base fields first, then Active, then Number.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Syrator.Foundation;

namespace Pos.Clients
{
    // Custom XmlSerializer lists
    // to support attributes defaults
    [Serializable]
    [SerializeDerived(typeof(KitchenTerminal))]
    [SerializeDerived(typeof(RegisterTerminal))]
    [SerializeDerived(typeof(KioskTerminal))]
    [XmlSerializeDerived(typeof(KitchenTerminal), "Kitchen")]
    [XmlSerializeDerived(typeof(RegisterTerminal), "Register")]
    [XmlSerializeDerived(typeof(KioskTerminal), "Kiosk")]
    public abstract class Terminal : SettingsObjectBase
    {
        #region Serialization Support

        /// <summary>
        /// Looks up a terminal class by its XML name; it must list the same pairs as the
        /// XmlSerializeDerived attributes above.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly Dictionary<string, Type> _xmlNameTypeMap = new Dictionary<string, Type>()
        {
            { "Kitchen", typeof(KitchenTerminal) },
            { "Register", typeof(RegisterTerminal) },
            { "Kiosk", typeof(KioskTerminal) }
        };
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<string, Type> XmlNameTypeMap
        {
            get { return _xmlNameTypeMap; }
        }

        /// <summary>
        /// The reverse of the name-to-class map; adding a terminal class needs a matching entry in
        /// both maps.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly Dictionary<Type, string> _xmlTypeNameMap = new Dictionary<Type, string>()
        {
            { typeof(KitchenTerminal), "Kitchen" },
            { typeof(RegisterTerminal), "Register" },
            { typeof(KioskTerminal), "Kiosk" }
        };
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<Type, string> XmlTypeNameMap
        {
            get { return _xmlTypeNameMap; }
        }

        #endregion


        #region Construction

        /// <summary>
        /// The type is set only here and is never serialized, so each subclass must pass its own
        /// value.
        /// </summary>
        protected Terminal(TerminalType type)
        {
            _type = type;
        }

        /// <summary>
        /// The XML default is true, but a newly built object starts with the bool default false,
        /// since the constructor does not set Active.
        /// </summary>
        [XmlSerializeDefault("true")]
        public bool Active { get; set; }

        public short Number { get; set; }

        public TerminalType TerminalType
        {
            get
            {
                return _type;
            }
        }

        /// <summary>
        /// The read order must match Write exactly (base, Active, Number), or existing binary data
        /// will be misread.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            Active = reader.ReadBoolean();
            Number = reader.ReadInt16();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean(Active);
            writer.WriteInt16(Number);
        }

        /// <summary>
        /// A missing Active reads as true, and a missing Number keeps its current value.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            Active = reader.ReadBoolean("Active", true);
            Number = reader.ReadInt16("Number", Number);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            // Passes true, the same default the XML reader falls back to for Active.
            writer.WriteBoolean("Active", Active, true);
            writer.WriteInt16("Number", Number);
        }

        private readonly TerminalType _type;

        #endregion
    }
}
