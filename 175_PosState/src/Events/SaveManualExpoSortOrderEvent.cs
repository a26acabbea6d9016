/*
 * An event holding order ids in a manually chosen sort order. Position in the list carries the
 * meaning, so the order of elements must survive both formats.
 */
namespace Pos.State.Events
{
    using System.Collections.Generic;
    using Syrator.Foundation;

    public class SaveManualExpoSortOrderEvent : EventBase
    {
        private List<long> _sortedOrderIds;

        public SaveManualExpoSortOrderEvent()
            : base(Event.SaveManualSortOrder, true)
        {
        }

        /// <summary>
        /// The list is kept as passed, so later changes by the caller show in the event.
        /// </summary>
        public SaveManualExpoSortOrderEvent(List<long> sortedOrderIds)
            : this()
        {
            _sortedOrderIds = sortedOrderIds;
        }

        public List<long> SortedOrderIds
        {
            get { return _sortedOrderIds; }
        }

        /// <summary>
        /// The binary layout is an Int32 count, then one Int64 per id. Ids 42 and 7 give 2, 42, 7.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            var count = reader.ReadInt32();
            _sortedOrderIds = new List<long>(count);
            for (var i = 0; i < count; i++)
            {
                var item = reader.ReadInt64();
                _sortedOrderIds.Add(item);
            }
        }

        /// <summary>
        /// The list must be non-null here, but the parameterless constructor leaves it null until a
        /// Read.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(_sortedOrderIds.Count);
            foreach (var item in _sortedOrderIds)
            {
                writer.WriteInt64(item);
            }
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            _sortedOrderIds = reader.ReadInt64List("SortedOrderIds", "OrderId", _sortedOrderIds);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteInt64List("SortedOrderIds", "OrderId", _sortedOrderIds);
        }
    }
}
