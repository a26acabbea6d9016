/*
 * Sends a reason id as a 32-bit int followed by a whole Shift object. Read rebuilds both in that
 * order after the base fields.
 */
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.State.Labor;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Saves the changes to a shift, with the reason for them.
    /// </summary>
    [XmlSerializeIgnore]
    public class UpdateShiftRequest : RequestBase
    {
        public int ReasonId { get; private set; }

        public Shift Shift { get; private set; }

        public UpdateShiftRequest()
        {
        }

        [JsonConstructor]
        public UpdateShiftRequest(int reasonId, Shift shift)
        {
            ReasonId = reasonId;
            Shift = shift;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            ReasonId = reader.ReadInt32();
            // Shift comes after ReasonId in the stream, matching Write. Reversing the two would
            // read the id from the object's bytes.
            Shift = reader.ReadObjectNull<Shift>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(ReasonId);
            writer.WriteObjectNull(Shift);
        }
    }
}
