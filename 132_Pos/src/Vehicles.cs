#region Using Directives

using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;
using Syrator.Settings.Common;

#endregion

namespace Pos
{
    /// <summary>
    ///     Class representing a drive thru vehicle
    /// </summary>
    public class Vehicle : ISerialize, IUniqueKeyInt32, IXmlSerialize
    {
        /// <summary>
        ///     Gets or sets the id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        ///     Gets or sets the type
        /// </summary>
        public string Type { get; set; }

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
            // The binary layout is Id, Type, Rank in this order, matching Write.
            Id = reader.ReadInt32();
            Type = reader.ReadString();
            Rank = reader.ReadInt32();
        }

        /// <summary>
        ///     Write implementation
        /// </summary>
        /// <param name="writer">Data writer</param>
        public void Write(IWriter writer)
        {
            writer.WriteInt32(Id);
            writer.WriteString(Type);
            writer.WriteInt32(Rank);
        }

        /// <summary>
        ///     Read implementation
        /// </summary>
        /// <param name="reader">XML data reader</param>
        public void Read(IXmlReader reader)
        {
            Id = reader.ReadInt32("Id", Id);
            Type = reader.ReadString("Type", Type);
            Rank = reader.ReadInt32("Rank", Rank);
        }

        /// <summary>
        ///     Write implementation
        /// </summary>
        /// <param name="writer">XML data writer</param>
        public void Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", Id);
            writer.WriteString("Type", Type);
            writer.WriteInt32("Rank", Rank);
        }
    }

    /// <summary>
    ///     Class for representing a list of drive thru vehicles
    /// </summary>
    public class Vehicles : List<Vehicle>, ISerialize, IXmlSerialize
    {
        /// <summary>
        ///     Gets the next sequentially available id
        /// </summary>
        /// <returns>Id</returns>
        public int GetNextId()
        {
            // The next id is one more than the largest in use, so ids freed in the middle are not
            // reused; an empty list gives 1.
            return (Count == 0 ? 0 : this.Max(i => i.Id)) + 1;
        }

        /// <summary>
        ///     Read implementation
        /// </summary>
        /// <param name="reader">Data reader</param>
        void ISerialize.Read(IReader reader)
        {
            // The count is written first, so the right number of items can be read and the list
            // sized up front.
            int count = reader.ReadInt32();
            // A negative count in the data would make setting Capacity throw.
            Capacity = Count + count;

            for (int i = 0; i < count; i++)
            {
                var vehicle = reader.ReadObject<Vehicle>();
                // Items are added to whatever the list already holds; it is not cleared first.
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
            // Each item is a "Vehicle" element; renaming it breaks reading XML saved earlier.
            reader.ReadObjectListItems("Vehicle", this);
        }

        /// <summary>
        ///     Write implementation
        /// </summary>
        /// <param name="writer">XML data writer</param>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("Vehicle", this);
        }
    }
}
