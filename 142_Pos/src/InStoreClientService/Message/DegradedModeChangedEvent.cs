/*
 * Event carrying a DegradedModeStatus, held in a private field exposed read-only so that only the
 * constructor or Read can set it. The public Read and Write form the ISerialize implementation and
 * move that one object and nothing else.
 */
using Syrator.Foundation;
using Pos.DegradedMode;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    public class DegradedModeChangedEvent : ISerialize
    {
        private DegradedModeStatus _degradedModeStatus;
        public DegradedModeStatus DegradedModeStatus => _degradedModeStatus;

        public DegradedModeChangedEvent()
        {
        }

        [JsonConstructor]
        public DegradedModeChangedEvent(DegradedModeStatus degradedModeStatus)
        {
            _degradedModeStatus = degradedModeStatus;
        }

        public void Read(IReader reader)
        {
            _degradedModeStatus = reader.ReadObject<DegradedModeStatus>();
        }

        public void Write(IWriter writer)
        {
            writer.WriteObject(_degradedModeStatus);
        }
    }
}
