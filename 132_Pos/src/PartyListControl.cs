/*
 * Describes a party list panel control that holds a button behavior with its parameters and flags
 * for arrow keys, future orders, tables and tabs, persisted as binary and as XML. Binary Read and
 * Write handle six values in a fixed order after the base data. For the four flags, the XML reader
 * takes fixed fallbacks rather than current values. It then lets an older PartyType key override
 * the flags.
 */
using System;
using System.ComponentModel;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class PartyListControl : PanelControl
    {
        public ButtonBehavior Behavior { get; set; }

        [DefaultValue(typeof(string), "none")]
        [SerializeNull]
        public string BehaviorParameters { get; set; }

        /// <summary>
        /// This value is held only at runtime: it is kept out of both formats and untouched by
        /// every Read and Write here.
        /// </summary>
        [XmlSerializeIgnore]
        [Syrator.Settings.Common.TypingIgnore]
        [SerializeIgnore]
        public long PartyId { get; set; }

        [XmlSerializeDefault("false")]
        public bool ShowArrowKeys { get; set; }

        [XmlSerializeDefault("false")]
        public bool ShowFutureOrders { get; set; }

        [XmlSerializeDefault("false")]
        public bool ShowTables { get; set; }

        [XmlSerializeDefault("true")]
        public bool ShowTabs { get; set; }

        public PartyListControl() : base(PanelControlType.PartyList) { }

        #region Read and Write
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Behavior is stored as Int16, so its value must fit in a short to survive the round
            // trip.
            Behavior           = (ButtonBehavior)reader.ReadInt16();
            BehaviorParameters = reader.ReadStringNull();
            ShowArrowKeys      = reader.ReadBoolean();
            ShowFutureOrders   = reader.ReadBoolean();
            ShowTables         = reader.ReadBoolean();
            ShowTabs           = reader.ReadBoolean();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt16((short)Behavior);
            writer.WriteStringNull(BehaviorParameters);
            writer.WriteBoolean(ShowArrowKeys);
            writer.WriteBoolean(ShowFutureOrders);
            writer.WriteBoolean(ShowTables);
            writer.WriteBoolean(ShowTabs);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            Behavior           = reader.ReadEnum("Behavior", Behavior);
            BehaviorParameters = reader.ReadString("BehaviorParameters", BehaviorParameters);
            // Unlike the other keys, these four fall back to fixed values rather than current
            // ones. A missing key gives false, false, true and true respectively.
            ShowArrowKeys      = reader.ReadBoolean("ShowArrowKeys", false);
            ShowFutureOrders   = reader.ReadBoolean("ShowFutureOrders", false);
            ShowTables         = reader.ReadBoolean("ShowTables", true);
            ShowTabs           = reader.ReadBoolean("ShowTabs", true);

            // Handle legacy format
            var legacyPartyType = reader.ReadString("PartyType", string.Empty);
            if (string.IsNullOrEmpty(legacyPartyType) == false)
            {
                var partyType = reader.ReadEnum("PartyType", PartyType.Tables);
                // Any PartyType that is present clears ShowFutureOrders. For example, PartyType
                // Tabs gives tables off, tabs on and future orders off. A value that matches no
                // case leaves the table and tab flags as they were read above.
                ShowFutureOrders = false;
                switch (partyType)
                {
                    case PartyType.Both:
                        ShowTables = true;
                        ShowTabs = true;
                        break;
                    case PartyType.Tables:
                        ShowTables = true;
                        ShowTabs = false;
                        break;
                    case PartyType.Tabs:
                        ShowTables = false;
                        ShowTabs = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Only the newer keys are written, so PartyType is dropped once the file is saved again.
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteEnum("Behavior", Behavior);
            writer.WriteString("BehaviorParameters", BehaviorParameters);
            writer.WriteBoolean("ShowArrowKeys", ShowArrowKeys, false);
            writer.WriteBoolean("ShowFutureOrders", ShowFutureOrders, false);
            writer.WriteBoolean("ShowTables", ShowTables, true);
            writer.WriteBoolean("ShowTabs", ShowTabs, true);
        }
        #endregion
    }
}
