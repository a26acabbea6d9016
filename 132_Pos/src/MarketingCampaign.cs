/*
 * Marketing campaign settings that extend SettingsObjectBase with a Cost and an Active flag,
 * appended after the base fields in both binary and XML.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class MarketingCampaign : SettingsObjectBase
    {
        // Cost of campaign
        [XmlSerializeDefault("0")]
        public decimal Cost { get; set; }

        [XmlSerializeDefault("true")]
        public bool Active { get; set; }

        /// <summary>
        /// Base fields come first because Write emits them first; Cost and then Active follow.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            Cost = reader.ReadDecimal();

            Active = reader.ReadBoolean();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteDecimal(Cost);

            writer.WriteBoolean(Active);
        }

        /// <summary>
        /// A missing Cost reads as 0 and a missing Active as true, the same defaults passed to the
        /// XML Write and declared by XmlSerializeDefault.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            Cost = reader.ReadDecimal("Cost", decimal.Zero);

            Active = reader.ReadBoolean("Active", true);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteDecimal("Cost", Cost, decimal.Zero);

            writer.WriteBoolean("Active", Active, true);
        }
    }
}
