/*
 * Carries two future order settings: a lead time in minutes and a flag saying online ordering is
 * unavailable. Write adds an Int32 and then a Boolean after the base fields, and Read takes them
 * in that order, so the minutes must be read first.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Sets the future order lead time in minutes and whether online ordering is unavailable.
    /// </summary>
    [XmlSerializeIgnore]
    public class SetFutureOrderParametersRequest : RequestBase
    {
        /// <summary>
        /// Held as whole minutes in an int, so a lead time of an hour and a half is 90.
        /// </summary>
        public int Minutes { get; private set; }

        public bool OnlineOrderingUnavailable { get; private set; }

        public SetFutureOrderParametersRequest()
        {
        }

        [JsonConstructor]
        public SetFutureOrderParametersRequest(int minutes, bool onlineOrderingUnavailable)
        {
            Minutes = minutes;
            OnlineOrderingUnavailable = onlineOrderingUnavailable;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Minutes = reader.ReadInt32();
            OnlineOrderingUnavailable = reader.ReadBoolean();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(Minutes);
            writer.WriteBoolean(OnlineOrderingUnavailable);
        }
    }
}
