/*
 * Filters future-dated orders by an optional date range and a status list, both read-only after
 * the JSON constructor or Read. After the RequestBase fields it writes the range through the Null
 * variant, then an int count, then one byte per status.
 */
namespace Pos.InStoreClientService.Message
{
    using System.Collections.Generic;
    using Syrator.Foundation;
    using Newtonsoft.Json;
    using Pos.State.Ordering;

    public class GetFutureDateOrdersRequest : RequestBase
    {
        [SerializeNull]
        private DateRange _dateRange;

        [SerializeNull]
        private List<FutureDateOrderStatus> _statuses;

        public DateRange DateRange
        {
            get { return _dateRange; }
        }

        public List<FutureDateOrderStatus> Statuses 
        {
            get { return _statuses; }
        }

        public GetFutureDateOrdersRequest()
        {
        }

        [JsonConstructor]
        public GetFutureDateOrdersRequest(DateRange dateRange, List<FutureDateOrderStatus> statuses)
        {
            _dateRange = dateRange;
            _statuses = statuses;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _dateRange = reader.ReadObjectNull<DateRange>();

            // The count written by Write sizes the list up front. A negative count would make the
            // List constructor throw ArgumentOutOfRangeException.
            int count = reader.ReadInt32();
            _statuses = new List<FutureDateOrderStatus>(count);

            for (int i = 0; i < count; i++)
            {
                // Each status value must fit in a byte, because Write casts it to byte and this
                // line casts it back.
                FutureDateOrderStatus status = (FutureDateOrderStatus)reader.ReadByte();
                _statuses.Add(status);
            }
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObjectNull(_dateRange);
            // A null list is sent as count 0 with no bytes, so after a round trip Read yields an
            // empty list rather than null. For example, a two-status list writes 2 followed by two
            // bytes.
            writer.WriteInt32(_statuses == null ? 0 : _statuses.Count);
            foreach (FutureDateOrderStatus status in _statuses ?? new List<FutureDateOrderStatus>())
            {
                writer.WriteByte((byte)status);
            }
        }
    }
}
