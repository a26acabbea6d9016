/*
 * Request to add a labour shift with a reason id and a user Guid. After the base fields the wire
 * order is the reason id, then the shift object through WriteObject/ReadObject, then UserId.
 */
namespace Pos.InStoreClientService.Message
{
    using System;
    using Syrator.Foundation;
    using Newtonsoft.Json;

    [XmlSerializeIgnore]
    public class AddShiftRequest : RequestBase
    {
        private int _reasonId;
        private Pos.State.Labor.Shift _shift;

        public int ReasonId
        {
            get { return _reasonId; }
        }

        public Pos.State.Labor.Shift Shift
        {
            get { return _shift; }
        }

        /// <summary>
        /// Unlike ReasonId and Shift, UserId has a setter, so it can be filled in after
        /// construction. The two-argument constructor leaves it at Guid.Empty.
        /// </summary>
        public Guid UserId { get; set; }

        public AddShiftRequest()
        {
        }

        public AddShiftRequest(int reasonId, Pos.State.Labor.Shift shift)
        {
            _reasonId = reasonId;
            _shift = shift;
        }

        /// <summary>
        /// Chains to the two-argument constructor for the reason and shift and only adds UserId on
        /// top.
        /// </summary>
        [JsonConstructor]
        public AddShiftRequest(int reasonId, Pos.State.Labor.Shift shift, Guid userId)
            : this(reasonId, shift)
        {
            UserId = userId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _reasonId = reader.ReadInt32();
            _shift = reader.ReadObject<Pos.State.Labor.Shift>();
            UserId = reader.ReadGuid();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(_reasonId);
            writer.WriteObject(_shift);
            writer.WriteGuid(UserId);
        }
    }
}
