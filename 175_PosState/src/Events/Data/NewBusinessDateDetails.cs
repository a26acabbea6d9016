/*
 * Bundles the data carried with a business date change: continuing shifts, kitchen display and
 * kitchen queue reroutes, employee jobs and order confirmation display details. An instance can be
 * built empty, built from all five parts through the constructor Json.NET uses, or filled by
 * either serializer. Binary Read and Write handle the five parts in the same fixed order. XML
 * wraps each part in a named list element that holds named item elements.
 */
using System.Collections.Generic;
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.State.Labor;

namespace Pos.State.Events.Data
{
    /// <summary>
    /// Class for details that may need to be processed when the business day roll over has happened
    /// </summary>
    public class NewBusinessDateDetails : ISerialize, IXmlSerialize
    {
        /// <summary>
        /// Binary Read assigns a newly built shift list rather than refilling this one, so a
        /// reference taken from ContinuingShifts before a read keeps the old contents.
        /// </summary>
        private List<Shift> _continuingShifts;
        private RerouteKitchenDisplayDetails _rerouteKitchenDisplayDetails;
        private RerouteKitchenQueueDetails _rerouteKitchenQueueDetails;
        private List<EmployeeJob> _employeeJobs;
        private OrderConfirmationDisplayDetails _orderConfirmationDisplayDetails;

        public List<Shift> ContinuingShifts => _continuingShifts;
        public RerouteKitchenDisplayDetails RerouteKitchenDisplayDetails => _rerouteKitchenDisplayDetails;
        public RerouteKitchenQueueDetails RerouteKitchenQueueDetails => _rerouteKitchenQueueDetails;
        public List<EmployeeJob> EmployeeJobs => _employeeJobs;
        public OrderConfirmationDisplayDetails OrderConfirmationDisplayDetails => _orderConfirmationDisplayDetails;

        /// <summary>
        /// Starts every part as an empty collection, so Write, which reads _continuingShifts.Count
        /// directly, works on a freshly built instance.
        /// </summary>
        public NewBusinessDateDetails()
        {
            _continuingShifts = new List<Shift>();
            _rerouteKitchenDisplayDetails = new RerouteKitchenDisplayDetails();
            _rerouteKitchenQueueDetails = new RerouteKitchenQueueDetails();
            _employeeJobs = new List<EmployeeJob>();
            _orderConfirmationDisplayDetails = new OrderConfirmationDisplayDetails();
        }

        /// <summary>
        /// Json.NET matches these parameters to JSON properties by name. Each part is stored
        /// exactly as passed, so one missing from the JSON is left null.
        /// </summary>
        [JsonConstructor]
        public NewBusinessDateDetails(List<Shift> continuingShifts, RerouteKitchenDisplayDetails rerouteKitchenDisplayDetails
            , RerouteKitchenQueueDetails rerouteKitchenQueueDetails, List<EmployeeJob> employeeJobs, OrderConfirmationDisplayDetails orderConfirmationDisplayDetails)
        {
            _continuingShifts = continuingShifts;
            _rerouteKitchenDisplayDetails = rerouteKitchenDisplayDetails;
            _rerouteKitchenQueueDetails = rerouteKitchenQueueDetails;
            _employeeJobs = employeeJobs;
            _orderConfirmationDisplayDetails = orderConfirmationDisplayDetails;
        }

        void ISerialize.Read(IReader reader)
        {
            // Shifts carry a count written by this class, while employee jobs go through
            // ReadObjectList. Each must stay paired with its counterpart in Write.
            int shiftCount = reader.ReadInt32();

            _continuingShifts = new List<Shift>(shiftCount);
            for (int index = 0; index < shiftCount; index++)
            {
                Shift shift = reader.ReadObject<Shift>();
                _continuingShifts.Add(shift);
            }

            // The remaining parts follow in the order Write emits them, so inserting or reordering
            // a part shifts every later value.
            _rerouteKitchenDisplayDetails = reader.ReadObject<RerouteKitchenDisplayDetails>();
            _rerouteKitchenQueueDetails = reader.ReadObject<RerouteKitchenQueueDetails>();
            _employeeJobs = reader.ReadObjectList<EmployeeJob>();
            _orderConfirmationDisplayDetails = reader.ReadObject<OrderConfirmationDisplayDetails>();
        }

        void ISerialize.Write(IWriter writer)
        {
            // Mirrors Read with the count first and then each shift, so an empty list writes just
            // zero.
            writer.WriteInt32(_continuingShifts.Count);
            foreach (Shift shift in _continuingShifts)
            {
                writer.WriteObject(shift);
            }
            writer.WriteObject(_rerouteKitchenDisplayDetails);
            writer.WriteObject(_rerouteKitchenQueueDetails);
            writer.WriteObjectList(_employeeJobs);
            writer.WriteObject(_orderConfirmationDisplayDetails);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Each XML part reads a list element of item elements, passing the current field as
            // the starting value; the element names must match those in Write.
            _continuingShifts = reader.ReadObjectList<List<Shift>, Shift>("ContinuingShifts", "ContinuingShift", _continuingShifts);
            _rerouteKitchenDisplayDetails = reader.ReadObjectList<RerouteKitchenDisplayDetails, RerouteKitchenDisplayDetail>("RerouteKitchenDisplayDetails", "RerouteKitchenDisplayDetail", _rerouteKitchenDisplayDetails);
            _rerouteKitchenQueueDetails = reader.ReadObjectList<RerouteKitchenQueueDetails, RerouteKitchenQueueDetail>("RerouteKitchenQueueDetails", "RerouteKitchenQueueDetail", _rerouteKitchenQueueDetails);
            _employeeJobs = reader.ReadObjectList<List<EmployeeJob>, EmployeeJob>("EmployeeJobs", "EmployeeJob", _employeeJobs);
            _orderConfirmationDisplayDetails = reader.ReadObjectList<OrderConfirmationDisplayDetails, OrderConfirmationDisplayDetail>("OrderConfirmationDisplayDetails", "OrderConfirmationDisplayDetail", _orderConfirmationDisplayDetails);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            // These element names define the XML form, so changing one stops XML written under the
            // old name from being read back.
            writer.WriteObjectList("ContinuingShifts", "ContinuingShift", _continuingShifts);
            writer.WriteObjectList("RerouteKitchenDisplayDetails", "RerouteKitchenDisplayDetail", _rerouteKitchenDisplayDetails);
            writer.WriteObjectList("RerouteKitchenQueueDetails", "RerouteKitchenQueueDetail", _rerouteKitchenQueueDetails);
            writer.WriteObjectList("EmployeeJobs", "EmployeeJob", _employeeJobs);
            writer.WriteObjectList("OrderConfirmationDisplayDetails", "OrderConfirmationDisplayDetail", _orderConfirmationDisplayDetails);
        }
    }
}
