/*
 * Holds the settings for one terminal as an abstract base for kitchen and register terminals,
 * which are registered for both the data-contract serializer and the settings library's own
 * reader/writer path. Property setters route through SetProperty, while the terminal type is fixed
 * by the constructor and has no setter.
 */
using System;

using Syrator.Foundation;

using Syrator.Settings.Common;

using System.Runtime.Serialization;

namespace Pos.Settings
{
    /// <summary>
    /// Each derived kind is declared once per serialization mechanism, and the aliases map the
    /// short names "Kitchen" and "Register" to the two classes.
    /// </summary>
    [DataContract]
    [SerializeDerived(typeof(KitchenTerminal))]
    [SerializeDerived(typeof(RegisterTerminal))]
    [KnownType(typeof(KitchenTerminal))]
    [KnownType(typeof(RegisterTerminal))]
    [DerivedTypeAlias(typeof(KitchenTerminal), "Kitchen")]
    [DerivedTypeAlias(typeof(RegisterTerminal), "Register")]
    public abstract class Terminal : NamedSettingsObject, IActiveStatus
    {
        #region Constructor
        public Terminal(TerminalType type)
        {
            _type = type;
        }
        #endregion
        #region Local Values
        bool _isActive;
        [DataMember]
        public bool IsActive
        {
            get { return _isActive; }
            set { SetProperty(ref _isActive, value, "IsActive"); }
        }

        short _number;
        [DataMember]
        public short Number
        {
            get { return _number; }
            set { SetProperty(ref _number, value, "Number"); }
        }
        [DataMember]
        internal readonly TerminalType _type;
        public TerminalType Type
        {
            get
            {
                return _type;
            }
        }
        #endregion
        #region Read/Write
        /// <summary>
        /// Read consumes the base fields, then the active flag, then the number, matching the order
        /// Write emits them, so reordering one side without the other would misalign every later
        /// value.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Assigning the backing fields directly means loading does not go through SetProperty.
            _isActive = reader.ReadBoolean();
            _number = reader.ReadInt16();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteBoolean(_isActive);
            writer.WriteInt16(_number);
        }
        #endregion
    }
}
