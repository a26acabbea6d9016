#region Using Directives

using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;
using Syrator.Settings.Common;

#endregion

namespace Pos
{
    /// <summary>
    ///     Class representing a vehicle color button
    /// </summary>
    public class VehicleColorButton : ISerialize, IUniqueKeyInt32, IXmlSerialize
    {
        /// <summary>
        ///     Gets or sets the BackgroundColor
        /// </summary>
        public ColorInfo BackgroundColor { get; set; }

        /// <summary>
        ///     Gets or sets the FontColor
        /// </summary>
        public ColorInfo FontColor { get; set; }

        /// <summary>
        ///     Gets or sets the id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        ///     Gets or sets the name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///     Gets or sets the rank
        /// </summary>
        public int Rank { get; set; }

        /// <summary>
        ///     Read implementation
        /// </summary>
        /// <param name="reader">Data reader</param>
        public void Read(IReader reader)
        {
            // Binary order is Id, background, font, name, rank, and must match Write.
            Id = reader.ReadInt32();
            BackgroundColor = reader.ReadObject<ColorInfo>();
            FontColor = reader.ReadObject<ColorInfo>();
            Name = reader.ReadString();
            Rank = reader.ReadInt32();
        }

        /// <summary>
        ///     Write implementation
        /// </summary>
        /// <param name="writer">Data writer</param>
        public void Write(IWriter writer)
        {
            writer.WriteInt32(Id);
            // Both colours are written as objects, so each must be set before writing.
            writer.WriteObject(BackgroundColor);
            writer.WriteObject(FontColor);
            writer.WriteString(Name);
            writer.WriteInt32(Rank);
        }

        /// <summary>
        ///     Read implementation
        /// </summary>
        /// <param name="reader">XML data reader</param>
        public void Read(IXmlReader reader)
        {
            Id = reader.ReadInt32("Id", Id);
            // A missing colour element keeps the current colour object.
            BackgroundColor = reader.ReadObject("BackgroundColor", BackgroundColor);
            FontColor = reader.ReadObject("FontColor", FontColor);
            Name = reader.ReadString("Name", Name);
            Rank = reader.ReadInt32("Rank", Rank);
        }

        /// <summary>
        ///     Write implementation
        /// </summary>
        /// <param name="writer">XML data writer</param>
        public void Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", Id);
            writer.WriteObject("BackgroundColor", BackgroundColor);
            writer.WriteObject("FontColor", FontColor);
            writer.WriteString("Name", Name);
            writer.WriteInt32("Rank", Rank);
        }
    }

    /// <summary>
    ///     Class for representing a list of vehicle colors
    /// </summary>
    public class VehicleColorButtons : List<VehicleColorButton>, ISerialize, IXmlSerialize
    {
        /// <summary>
        ///     Gets the next sequentially available id
        /// </summary>
        /// <returns>Id</returns>
        public int GetNextId()
        {
            // The next id is one more than the largest in use; an empty list gives 1 and gaps are
            // not reused.
            return (Count == 0 ? 0 : this.Max(i => i.Id)) + 1;
        }

        /// <summary>
        ///     Read implementation
        /// </summary>
        /// <param name="reader">Data reader</param>
        void ISerialize.Read(IReader reader)
        {
            // The count comes first in the data so the list can be sized before the items are
            // read.
            int count = reader.ReadInt32();
            Capacity = count;

            for (int i = 0; i < count; i++)
            {
                var vehicle = reader.ReadObject<VehicleColorButton>();
                // Items are added after any entries already in the list.
                Add(vehicle);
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

            foreach (var vehicle in this)
            {
                writer.WriteObject(vehicle);
            }
        }

        /// <summary>
        ///     Read implementation
        /// </summary>
        /// <param name="reader">XML data reader</param>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Each item is read from a "VehicleColorButton" element.
            reader.ReadObjectListItems("VehicleColorButton", this);
        }

        /// <summary>
        ///     Write implementation
        /// </summary>
        /// <param name="writer">XML data writer</param>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("VehicleColorButton", this);
        }
    }
}
