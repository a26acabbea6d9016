/*
 * Returns group location summaries as one nested object, using the plain object reader and writer
 * rather than the Null variants. The value is read-only from outside and set only by the JSON
 * constructor or Read. The explicit ISerialize members forward to the protected virtual methods.
 */
namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    [XmlSerializeIgnore]
    public class GetGroupLocationSummariesReply : ISerialize
    {
        private GroupLocationSummaries _summaries;

        public GroupLocationSummaries Summaries
        {
            get { return _summaries; }
        }

        /// <summary>
        /// The parameterless form leaves the summaries null until Read runs.
        /// </summary>
        public GetGroupLocationSummariesReply()
        {
        }

        [JsonConstructor]
        public GetGroupLocationSummariesReply(GroupLocationSummaries summaries)
        {
            _summaries = summaries;
        }

        protected virtual void Read(IReader reader)
        {
            _summaries = reader.ReadObject<GroupLocationSummaries>();
        }

        protected virtual void Write(IWriter writer)
        {
            writer.WriteObject(_summaries);
        }

        void ISerialize.Read(IReader reader)
        {
            Read(reader);
        }

        void ISerialize.Write(IWriter writer)
        {
            Write(writer);
        }
    }
}
