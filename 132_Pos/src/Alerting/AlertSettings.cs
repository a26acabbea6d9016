/*
 * Defines the abstract base for alert settings objects that can be saved to a positional binary
 * stream or to named XML elements. The explicit ISerialize and IXmlSerialize members only forward
 * to protected virtual Read and Write overloads. Each subclass overrides those, calls the base
 * first and then handles its own fields. The class attributes and the two static maps list the
 * same nine subclasses under the same XML names, so a new subclass must be added in all four
 * places.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Pos.Alerting
{
    /// <summary>
    /// Several XML names drop the Settings suffix: CashInDrawerAlertSettings is written as
    /// CashInDrawerAlert, and DiscountAmountAlertSettings and PaidInOutAlertSettings likewise, so
    /// an XML name cannot be derived from its class name.
    /// </summary>
    [XmlSerializeDerived(typeof(AutoClockOutAlertSettings), "AutoClockOutAlertSettings")]
    [XmlSerializeDerived(typeof(CashInDrawerAlertSettings), "CashInDrawerAlert")]
    [XmlSerializeDerived(typeof(CustomerAssignedAlertSettings), "CustomerAssignedAlertSettings")]
    [XmlSerializeDerived(typeof(DiscountAmountAlertSettings), "DiscountAmountAlert")]
    [XmlSerializeDerived(typeof(OvertimeAlertSettings), "OvertimeAlertSettings")]
    [XmlSerializeDerived(typeof(PaidInOutAlertSettings), "PaidInOutAlert")]
    [XmlSerializeDerived(typeof(PromotionAmountAlertSettings), "PromotionAmountAlertSettings")]
    [XmlSerializeDerived(typeof(ShiftExceedsScheduledAlertSettings), "ShiftExceedsScheduledAlertSettings")]
    [XmlSerializeDerived(typeof(VoidAmountAlertSettings), "VoidAmountAlertSettings")]
    [Serializable]
    [SerializeDerived(typeof(AutoClockOutAlertSettings))]
    [SerializeDerived(typeof(CashInDrawerAlertSettings))]
    [SerializeDerived(typeof(CustomerAssignedAlertSettings))]
    [SerializeDerived(typeof(DiscountAmountAlertSettings))]
    [SerializeDerived(typeof(OvertimeAlertSettings))]
    [SerializeDerived(typeof(PaidInOutAlertSettings))]
    [SerializeDerived(typeof(PromotionAmountAlertSettings))]
    [SerializeDerived(typeof(ShiftExceedsScheduledAlertSettings))]
    [SerializeDerived(typeof(VoidAmountAlertSettings))]
    public abstract class AlertSettings : ISerialize, IXmlSerialize
    {
        public int AlertInterval
        {
            get;
            set;
        }

        public bool EnforceMaximumNotificationCount
        {
            get;
            set;
        }

        public int MaximumNotificationCount
        {
            get;
            set;
        }

        /// <summary>
        /// The explicit implementations keep Read and Write off the public surface and route to the
        /// virtual overloads, so subclass overrides take part in every read and write.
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
        /// The shared binary layout is an Int32, a Boolean and an Int32, in that order; subclasses
        /// append their fields after these, so reordering or inserting here shifts every subclass's
        /// data.
        /// </summary>
        protected virtual void Read(IReader reader)
        {
            AlertInterval = reader.ReadInt32();
            EnforceMaximumNotificationCount = reader.ReadBoolean();
            MaximumNotificationCount = reader.ReadInt32();
        }

        protected virtual void Write(IWriter writer)
        {
            writer.WriteInt32(AlertInterval);
            writer.WriteBoolean(EnforceMaximumNotificationCount);
            writer.WriteInt32(MaximumNotificationCount);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Read(reader);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            Write(writer);
        }

        /// <summary>
        /// Unlike the binary form, XML fields are looked up by element name, and each call is
        /// handed the property's current value as its second argument.
        /// </summary>
        protected virtual void Read(IXmlReader reader)
        {
            AlertInterval = reader.ReadInt32("AlertInterval", AlertInterval);
            EnforceMaximumNotificationCount = reader.ReadBoolean("EnforceMaximumNotificationCount", EnforceMaximumNotificationCount);
            MaximumNotificationCount = reader.ReadInt32("MaximumNotificationCount", MaximumNotificationCount);
        }

        protected virtual void Write(IXmlWriter writer)
        {
            writer.WriteInt32("AlertInterval", AlertInterval);
            writer.WriteBoolean("EnforceMaximumNotificationCount", EnforceMaximumNotificationCount);
            writer.WriteInt32("MaximumNotificationCount", MaximumNotificationCount);
        }

        /// <summary>
        /// Maps an XML element name to its concrete subclass and holds the same pairs as the
        /// XmlSerializeDerived attributes above.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly Dictionary<string, Type> _xmlNameTypeMap = new Dictionary<string, Type>() { { "AutoClockOutAlertSettings", typeof(AutoClockOutAlertSettings) }, { "CashInDrawerAlert", typeof(CashInDrawerAlertSettings) }, { "CustomerAssignedAlertSettings", typeof(CustomerAssignedAlertSettings) }, { "DiscountAmountAlert", typeof(DiscountAmountAlertSettings) }, { "OvertimeAlertSettings", typeof(OvertimeAlertSettings) }, { "PaidInOutAlert", typeof(PaidInOutAlertSettings) }, { "PromotionAmountAlertSettings", typeof(PromotionAmountAlertSettings) }, { "ShiftExceedsScheduledAlertSettings", typeof(ShiftExceedsScheduledAlertSettings) }, { "VoidAmountAlertSettings", typeof(VoidAmountAlertSettings) } };

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<string, Type> XmlNameTypeMap => _xmlNameTypeMap;

        /// <summary>
        /// This is the inverse of the name-to-type map and gives the XML name for a concrete
        /// subclass; its pairs must mirror that map entry for entry.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly Dictionary<Type, string> _xmlTypeNameMap = new Dictionary<Type, string>() { { typeof(AutoClockOutAlertSettings), "AutoClockOutAlertSettings" }, { typeof(CashInDrawerAlertSettings), "CashInDrawerAlert" }, { typeof(CustomerAssignedAlertSettings), "CustomerAssignedAlertSettings" }, { typeof(DiscountAmountAlertSettings), "DiscountAmountAlert" }, { typeof(OvertimeAlertSettings), "OvertimeAlertSettings" }, { typeof(PaidInOutAlertSettings), "PaidInOutAlert" }, { typeof(PromotionAmountAlertSettings), "PromotionAmountAlertSettings" }, { typeof(ShiftExceedsScheduledAlertSettings), "ShiftExceedsScheduledAlertSettings" }, { typeof(VoidAmountAlertSettings), "VoidAmountAlertSettings" } };

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<Type, string> XmlTypeNameMap => _xmlTypeNameMap;
    }
}
