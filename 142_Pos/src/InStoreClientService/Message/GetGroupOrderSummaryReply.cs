/*
 * Returns one group order summary that may be absent: the field is marked [SerializeNull] and
 * travels through the Null variants on both sides. ISerialize is implemented directly, so there is
 * no subclass hook. The parameterless form leaves the summary null.
 */
namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    public class GetGroupOrderSummaryReply : ISerialize
    {
        [SerializeNull]
        private GroupOrderSummary _order;

        public GroupOrderSummary Order
        {
            get { return _order; }
        }

        public GetGroupOrderSummaryReply()
        {
        }

        [JsonConstructor]
        public GetGroupOrderSummaryReply(GroupOrderSummary order)
        {
            _order = order;
        }

        void ISerialize.Read(IReader reader)
        {
            _order = reader.ReadObjectNull<GroupOrderSummary>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObjectNull(_order);
        }
    }
}
