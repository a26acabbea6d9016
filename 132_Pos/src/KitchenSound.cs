/*
 * Holds one kitchen sound setting and copies it to and from a binary stream and XML. The
 * constructor gives both restriction lists empty instances, so they are non-null before any read.
 * Binary Read then replaces them with the objects from the stream, while XML Read passes the
 * current lists as its fallback. Binary Read and Write walk the fields in one fixed order, so a
 * field added to one must go in at the same position in the other.
 */
using Syrator.Foundation;
using Syrator.Settings.Common;
using System;
using System.Xml.Serialization;

namespace Pos
{
    [Serializable]
    public class KitchenSound : ISerialize, IUniqueKeyInt32, IXmlSerialize
    {
        #region Properties

        public int Id { get; set; }

        /// <summary>
        /// Nullable, and written with the Int32Null methods, so null round-trips as null rather
        /// than as 0.
        /// </summary>
        public int? DestinationId { get; set; }

        public bool Enabled { get; set; }

        public int SoundId { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Stored as its Int32 value in both formats.
        /// </summary>
        public TriggerPromptType Trigger { get; set; }

        public bool LimitDestinations { get; set; }

        public bool LimitKitchenDisplays { get; set; }

        public KitchenSoundDestinations ValidDestinations { get; set; }

        public KitchenSoundTerminals ValidTerminalIds { get; set; }

        #endregion

        #region Constructors

        public KitchenSound()
        {
            // These empty lists are what XML Read keeps when the ValidDestinations or
            // ValidTerminalIds elements are missing.
            this.ValidDestinations = new KitchenSoundDestinations();
            this.ValidTerminalIds = new KitchenSoundTerminals();
        }

        #endregion

        #region Read and Write Binary Methods

        void ISerialize.Read(IReader reader)
        {
            this.Id = reader.ReadInt32();
            this.DestinationId = reader.ReadInt32Null();
            this.Enabled = reader.ReadBoolean();
            this.SoundId = reader.ReadInt32();
            // Casting an int to an enum never throws in C#, so a number with no TriggerPromptType
            // member is still accepted here.
            this.Trigger = (TriggerPromptType)reader.ReadInt32();
            // ReadStringNull pairs with WriteStringNull in Write, so a null Name comes back as
            // null.
            this.Name = reader.ReadStringNull();
            this.LimitDestinations = reader.ReadBoolean();
            this.LimitKitchenDisplays = reader.ReadBoolean();
            // The nested list objects are read last, in the same order Write emits them:
            // destinations, then terminals.
            this.ValidDestinations = reader.ReadObject<KitchenSoundDestinations>();
            this.ValidTerminalIds = reader.ReadObject<KitchenSoundTerminals>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Id);
            writer.WriteInt32Null(this.DestinationId);
            writer.WriteBoolean(this.Enabled);
            writer.WriteInt32(this.SoundId);
            writer.WriteInt32((int)this.Trigger);
            writer.WriteStringNull(this.Name);
            writer.WriteBoolean(this.LimitDestinations);
            writer.WriteBoolean(this.LimitKitchenDisplays);
            writer.WriteObject(this.ValidDestinations);
            writer.WriteObject(this.ValidTerminalIds);
        }

        #endregion

        #region Read and Write XML Methods

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Every XML read passes the property's current value as its fallback. A missing
            // element therefore leaves the constructor default, or an earlier value, in place.
            this.Id = reader.ReadInt32("Id", this.Id);
            this.DestinationId = reader.ReadInt32Null("DestinationId", this.DestinationId);
            this.Enabled = reader.ReadBoolean("Enabled", this.Enabled);
            this.SoundId = reader.ReadInt32("SoundId", this.SoundId);
            this.Trigger = (TriggerPromptType)reader.ReadInt32("Trigger", (int)this.Trigger);
            this.Name = reader.ReadString("Name", this.Name);
            this.LimitDestinations = reader.ReadBoolean("LimitDestinations", this.LimitDestinations);
            this.LimitKitchenDisplays = reader.ReadBoolean("LimitKitchenDisplays", this.LimitKitchenDisplays);
            // The list sits under a ValidDestinations wrapper element, with one ValidDestination
            // element per item.
            this.ValidDestinations = reader.ReadObjectList<KitchenSoundDestinations, KitchenSoundDestination>("ValidDestinations", "ValidDestination", this.ValidDestinations);
            this.ValidTerminalIds = reader.ReadObjectList<KitchenSoundTerminals, KitchenSoundTerminal>("ValidTerminalIds", "ValidTerminalId", this.ValidTerminalIds);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", this.Id);
            writer.WriteInt32Null("DestinationId", this.DestinationId);
            writer.WriteBoolean("Enabled", this.Enabled);
            writer.WriteInt32("SoundId", this.SoundId);
            // The enum is written as its number, to match the ReadInt32 cast in Read.
            writer.WriteInt32("Trigger", (int)this.Trigger);
            writer.WriteString("Name", Name);
            writer.WriteBoolean("LimitDestinations", this.LimitDestinations);
            writer.WriteBoolean("LimitKitchenDisplays", this.LimitKitchenDisplays);
            // The wrapper and item element names must stay the same as those used in Read, or the
            // lists will not be found on load.
            writer.WriteObjectList("ValidDestinations", "ValidDestination", this.ValidDestinations);
            writer.WriteObjectList("ValidTerminalIds", "ValidTerminalId", this.ValidTerminalIds);
        }

        #endregion
    }
}
