using System;
using Syrator.Foundation;

namespace Pos.Global
{
    /// <summary>
    /// A location account token to be used by
    /// clients connecting to third-party web services
    /// with HQ as the server.
    /// </summary>
    [Serializable]
    [XmlSerializeIgnore]
    public class WebServiceAccountLocation : ISerialize
    {
        /// <summary>
        /// Determines whether the token is active.
        /// </summary>
        public bool Active { get; set; }

        /// <summary>
        /// The location Id.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The location name.
        /// </summary>
        public string LocationName { get; set; }

        /// <summary>
        /// The account token name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            // The read order must match Write exactly: Active, Id, LocationName, Name. The stream
            // has no field tags.
            Active = reader.ReadBoolean();
            Id = reader.ReadGuid();
            LocationName = reader.ReadString();
            Name = reader.ReadString();
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            // Changing this order breaks any data already written in the old order, and Read must
            // change with it.
            writer.WriteBoolean(Active);
            writer.WriteGuid(Id);
            writer.WriteString(LocationName);
            writer.WriteString(Name);
        }
    }
}
