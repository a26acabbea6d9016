/*
 * An event tagged BusinessDateSet that carries the shifts continuing into a business date,
 * employee jobs, and three kitchen and order-confirmation detail objects. It can serialize itself
 * to a binary stream and to XML through paired Read and Write overrides, each calling the base
 * class first. The binary pair must handle fields in the same order, because the stream carries no
 * names. The XML pair locates each member by element name instead.
 */
using System.Collections.Generic;
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.State.Events.Data;
using Pos.State.Labor;
using Shift = Pos.State.Labor.Shift;

namespace Pos.State.Events
{
    public class BusinessDateEvent : EventBase
    {
        [SerializeNull]
        private List<Shift> _continuingShifts;

        [SerializeNull]
        private List<EmployeeJob> _employeeJobs;

        /// <summary>
        /// Returns the stored list itself, so callers can change its contents even though the
        /// property has no setter.
        /// </summary>
        public List<Shift> ContinuingShifts
        {
            get { return _continuingShifts; }
        }

        public List<EmployeeJob> EmployeeJobs
        {
            get { return _employeeJobs; }
        }

        public RerouteKitchenDisplayDetails RerouteKitchenDisplayDetails { get; private set; }

        public RerouteKitchenQueueDetails RerouteKitchenQueueDetails { get; private set; }

        public OrderConfirmationDisplayDetails OrderConfirmationDisplayDetails { get; set; }

        /// <summary>
        /// Leaves all five members null until a constructor with arguments or a Read override
        /// assigns them.
        /// </summary>
        public BusinessDateEvent() : base(Event.BusinessDateSet, true)
        {
        }

        /// <summary>
        /// Assigns the same five members as the JSON constructor below and differs from it only in
        /// parameter order.
        /// </summary>
        public BusinessDateEvent(List<Shift> continuingShifts, RerouteKitchenDisplayDetails rerouteKitchenDisplayDetails, RerouteKitchenQueueDetails rerouteKitchenQueueDetails, List<EmployeeJob> employeeJobs, OrderConfirmationDisplayDetails orderConfirmationDisplayDetails ) : base(Event.BusinessDateSet, true)
        {
            _continuingShifts = continuingShifts;
            RerouteKitchenDisplayDetails = rerouteKitchenDisplayDetails;
            RerouteKitchenQueueDetails = rerouteKitchenQueueDetails;
            _employeeJobs = employeeJobs;
            OrderConfirmationDisplayDetails = orderConfirmationDisplayDetails;
        }

        /// <summary>
        /// Newtonsoft.Json uses this constructor when deserializing, matching its parameters to
        /// JSON property names.
        /// </summary>
        [JsonConstructor]
        public BusinessDateEvent(List<Shift> continuingShifts, List<EmployeeJob> employeeJobs, RerouteKitchenDisplayDetails rerouteKitchenDisplayDetails, RerouteKitchenQueueDetails rerouteKitchenQueueDetails, OrderConfirmationDisplayDetails orderConfirmationDisplayDetails) : base(Event.BusinessDateSet, true)
        {
            _continuingShifts = continuingShifts;
            _employeeJobs = employeeJobs;
            RerouteKitchenDisplayDetails = rerouteKitchenDisplayDetails;
            RerouteKitchenQueueDetails = rerouteKitchenQueueDetails;
            OrderConfirmationDisplayDetails = orderConfirmationDisplayDetails;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // A leading flag separates a null list from an empty one. For example, a flag of true
            // followed by a count of 0 gives an empty list, while a flag of false gives null.
            if (reader.ReadBoolean())
            {
                int continuingShiftsCount = reader.ReadInt32();
                // The count read from the stream is used as the initial capacity, so exactly that
                // many Shift objects are then read.
                _continuingShifts = new List<Shift>(continuingShiftsCount);
                for (int i = 0; i < continuingShiftsCount; i++)
                {
                    var item = reader.ReadObject<Shift>();
                    _continuingShifts.Add(item);
                }
            }
            else
            {
                _continuingShifts = null;
            }
            // These reads must stay in the same position as the matching WriteObject calls in
            // Write. Moving one would shift every later field in the stream.
            RerouteKitchenDisplayDetails = reader.ReadObject<RerouteKitchenDisplayDetails>();
            RerouteKitchenQueueDetails = reader.ReadObject<RerouteKitchenQueueDetails>();
            // Uses the same flag and count framing as the continuing shifts above.
            if (reader.ReadBoolean())
            {
                int employeeJobsCount = reader.ReadInt32();
                _employeeJobs = new List<EmployeeJob>(employeeJobsCount);
                for (int i = 0; i < employeeJobsCount; i++)
                {
                    var item = reader.ReadObject<EmployeeJob>();
                    _employeeJobs.Add(item);
                }
            }
            else
            {
                _employeeJobs = null;
            }
            OrderConfirmationDisplayDetails = reader.ReadObject<OrderConfirmationDisplayDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            // A null list is written as a single false flag with no count. For example, a list of
            // two shifts is written as true, then 2, then the two objects.
            if (_continuingShifts == null)
            {
                writer.WriteBoolean(false);
            }
            else
            {
                writer.WriteBoolean(true);
                writer.WriteInt32(_continuingShifts.Count);
                foreach (Shift continuingShift in _continuingShifts)
                {
                    writer.WriteObject(continuingShift);
                }
            }
            // The write order here is the contract that the binary Read override follows.
            writer.WriteObject(RerouteKitchenDisplayDetails);
            writer.WriteObject(RerouteKitchenQueueDetails);
            if (_employeeJobs == null)
            {
                writer.WriteBoolean(false);
            }
            else
            {
                writer.WriteBoolean(true);
                writer.WriteInt32(_employeeJobs.Count);
                foreach (EmployeeJob employeeJob in _employeeJobs)
                {
                    writer.WriteObject(employeeJob);
                }
            }
            writer.WriteObject(OrderConfirmationDisplayDetails);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            // The element names passed here must match the names used by the XML Write override
            // below.
            _continuingShifts = reader.ReadObjectList("ContinuingShifts", "ContinuingShift", _continuingShifts);
            RerouteKitchenDisplayDetails = reader.ReadObject("RerouteKitchenDisplayDetails", new RerouteKitchenDisplayDetails());
            RerouteKitchenQueueDetails = reader.ReadObject("RerouteKitchenQueueDetails", new RerouteKitchenQueueDetails());
            _employeeJobs = reader.ReadObjectList("EmployeeJobs", "EmployeeJob", _employeeJobs);
            OrderConfirmationDisplayDetails = reader.ReadObject("OrderConfirmationDisplayDetails", new OrderConfirmationDisplayDetails());
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            // Each list is written as an outer element containing one inner element per item,
            // under the names that the XML Read override looks up.
            writer.WriteObjectList("ContinuingShifts", "ContinuingShift", _continuingShifts);
            writer.WriteObject("RerouteKitchenDisplayDetails", RerouteKitchenDisplayDetails);
            writer.WriteObject("RerouteKitchenQueueDetails", RerouteKitchenQueueDetails);
            writer.WriteObjectList("EmployeeJobs", "EmployeeJob", _employeeJobs);
            writer.WriteObject("OrderConfirmationDisplayDetails", OrderConfirmationDisplayDetails);
        }
    }
}
