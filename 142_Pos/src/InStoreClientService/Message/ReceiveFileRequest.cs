/*
 * Carries one file Guid after the base request fields. Read and Write move it through the Guid
 * pair, and the JsonConstructor fills it from JSON by the fileId name.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Tells the register that the terminal received a file.
    /// </summary>
    [XmlSerializeIgnore]
    public class ReceiveFileRequest : RequestBase
    {
        public Guid FileId { get; private set; }

        /// <summary>
        /// Leaves FileId as Guid.Empty until Read or a caller sets it.
        /// </summary>
        public ReceiveFileRequest()
        {
        }

        [JsonConstructor]
        public ReceiveFileRequest(Guid fileId)
        {
            FileId = fileId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            FileId = reader.ReadGuid();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteGuid(FileId);
        }
    }
}
