#region Using Directives

using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Syrator.Settings.Common;

#endregion

namespace Pos
{
    /// <summary>
    ///     Represents a kitchen sound destination
    /// </summary>
    [Serializable]
    public class KitchenSoundDestination : ISerialize, IUniqueKeyInt32, IXmlSerialize
    {
        /// <summary>
        ///     Gets or sets the id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        ///     Gets or sets the kitchen destinationId to play sound for
        /// </summary>
        public int? DestinationId { get; set; }

        #region ISerialize methods

        /// <summary>
        ///     Read implementation
        /// </summary>
        /// <param name="reader">Data reader</param>
        void ISerialize.Read(IReader reader)
        {
            // Binary order is Id then the nullable DestinationId, matching Write.
            Id = reader.ReadInt32();
            DestinationId = reader.ReadInt32Null();
        }

        /// <summary>
        ///     Write implementation
        /// </summary>
        /// <param name="writer">Data writer</param>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Id);
            writer.WriteInt32Null(DestinationId);
        }

        #endregion

        #region IXml Methods

        /// <summary>
        ///     Read method for xml serializable
        /// </summary>
        /// <param name="reader">the xml reader</param>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Each missing element keeps the current value as its fallback.
            Id = reader.ReadInt32("Id", Id);
            DestinationId = reader.ReadInt32Null("DestinationId", DestinationId);
        }

        /// <summary>
        ///     Write method for xml serializable
        /// </summary>
        /// <param name="writer">the xml writer</param>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", Id);
            writer.WriteInt32Null("DestinationId", DestinationId);
        }

        #endregion
    }

    /// <summary>
    ///     Represents a list of kitchen sound destinations configuration
    /// </summary>
    [Serializable]
    public class KitchenSoundDestinations : List<KitchenSoundDestination>, ISerialize, IXmlSerialize
    {
        #region ISerialize, IXmlSerialize methods

        /// <summary>
        ///     Read implementation
        /// </summary>
        /// <param name="reader">Data reader</param>
        void ISerialize.Read(IReader reader)
        {
            // The count is read first and sets the capacity; items are added after any already
            // present.
            int count = reader.ReadInt32();
            Capacity = count;

            for (int i = 0; i < count; i++)
            {
                var destination = reader.ReadObject<KitchenSoundDestination>();
                Add(destination);
            }
        }

        /// <summary>
        ///     Write implementation
        /// </summary>
        /// <param name="writer">Data writer</param>
        void ISerialize.Write(IWriter writer)
        {
            // The count goes first so Read knows how many items follow.
            writer.WriteInt32(Count);

            foreach (var destination in this)
            {
                writer.WriteObject(destination);
            }
        }

        /// <summary>
        ///     Read method for xml serializable
        /// </summary>
        /// <param name="reader">the xml reader</param>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Items use the element name "ValidDestination", and Write must keep the same name.
            reader.ReadObjectListItems("ValidDestination", this);
        }

        /// <summary>
        ///     Write method for xml serializable
        /// </summary>
        /// <param name="writer">the xml writer</param>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("ValidDestination", this);
        }

        #endregion
    }
}
