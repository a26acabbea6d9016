/*
 * Carries one integer version after the RequestBase fields. The version is read-only once the JSON
 * constructor or Read sets it.
 */
namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    public class GetGlobalSettingsRequest : RequestBase
    {
        private int _version;

        public int Version
        {
            get { return _version; }
        }

        public GetGlobalSettingsRequest()
            : base()
        {
        }

        /// <summary>
        /// Chains through this(), so base() runs first. The parameterless form leaves the version
        /// at 0.
        /// </summary>
        [JsonConstructor]
        public GetGlobalSettingsRequest(int version)
            : this()
        {
            _version = version;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _version = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(_version);
        }
    }
}
