using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// In store client service request that when sent results in settings for the location passed in becoming the active ones
    /// </summary>
    [XmlSerializeIgnore]
    public class PromoteLocationSettingsRequest : RequestBase
    {
        /// <summary>
        /// Guid for the location settings to use
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// Constructor for XML.
        /// </summary>
        public PromoteLocationSettingsRequest()
        {
        }

        /// <summary>
        /// Constructor for Json. 
        /// </summary>
        /// <param name="id">Id of the location settings to use</param>
        [JsonConstructor]
        public PromoteLocationSettingsRequest(Guid id)
        {
            Id = id;
        }

        /// <summary>
        /// Read this request from the reader.
        /// </summary>
        /// <param name="reader">Reader</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Id comes after the base fields in the stream, so it is read only after base.Read.
            // This order must match Write, or every later field is misread.
            Id = reader.ReadGuid();
        }

        /// <summary>
        /// Write this request to the writer.
        /// </summary>
        /// <param name="writer">Writer</param>
        protected override void Write(IWriter writer)
        {
            // Base fields go first, then Id, in the order Read expects.
            base.Write(writer);
            writer.WriteGuid(Id);
        }
    }
}
