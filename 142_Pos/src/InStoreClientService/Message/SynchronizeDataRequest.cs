using Syrator.Foundation;
using Pos.Synchronization;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Sends the terminal's synchronization groups to the in-store service, which answers with the
    /// groups it holds.
    /// </summary>
    public class SynchronizeDataRequest : RequestBase
    {
        /// <summary>
        /// The synchronization groups.
        /// </summary>
        public SynchronizationGroups Groups { get; set; }

        public SynchronizeDataRequest()
        {
        }

        [JsonConstructor]
        public SynchronizeDataRequest(SynchronizationGroups groups)
        {
            Groups = groups;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Groups = reader.ReadObject<SynchronizationGroups>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Groups);
        }
    }
}
