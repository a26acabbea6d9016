/*
 * Abstract base for per-sender SMS settings that records which sender type a subclass belongs to.
 * The type is set once in the constructor and exposed read-only, and the attributes register the
 * EZTexting and Plivo subclasses for serialization.
 */
using Syrator.Foundation;
using Syrator.Settings.Common;
using System.Runtime.Serialization;

namespace Pos.Settings
{
    [DataContract, DerivedTypeAlias(typeof(EZTextingSenderOptions), "EZTextingOptions"), DerivedTypeAlias(typeof(PlivoSenderOptions), "PlivoOptions")]
    [KnownType(typeof(EZTextingSenderOptions)), KnownType(typeof(PlivoSenderOptions)), SerializeDerived(typeof(EZTextingSenderOptions)), SerializeDerived(typeof(PlivoSenderOptions))]
    public abstract class SmsSenderOptions : OwnedSettingsObject
    {
        /// <summary>
        /// Neither Read nor Write of the subclasses here writes this field; it gets its value from
        /// the subclass constructors.
        /// </summary>
        [DataMember]
        internal readonly SmsSenderType _senderType;

        #region Persistent Properties

        public SmsSenderType SenderType
        {
            get { return _senderType; }
        }

        #endregion

        #region Initialization

        public SmsSenderOptions(SmsSenderType senderType)
        {
            _senderType = senderType;
        }

        #endregion
    }
}
