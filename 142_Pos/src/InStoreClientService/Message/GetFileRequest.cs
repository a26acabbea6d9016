/*
 * Identifies one file by Guid and serializes it after the RequestBase fields. The id is read-only
 * once the JSON constructor or Read sets it.
 */
namespace Pos.InStoreClientService.Message
{
    using System;
    using Syrator.Foundation;
    using Newtonsoft.Json;

    public class GetFileRequest : RequestBase
    {
        private Guid _id;

        public Guid Id
        {
            get { return _id; }
        }

        public GetFileRequest()
            : base()
        {
        }

        /// <summary>
        /// Chains through this(), so the base() setup runs before the id is stored. The
        /// parameterless form leaves Guid.Empty.
        /// </summary>
        [JsonConstructor]
        public GetFileRequest(Guid id)
            : this()
        {
            _id = id;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _id = reader.ReadGuid();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteGuid(_id);
        }
    }
}
