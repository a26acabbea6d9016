/*
 * Pairs an order with the business date it was persisted under. Both binary and XML handle the
 * date first and then the order object, so Read and Write must stay in that order.
 */
using System;
using Syrator;
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.State.Interfaces;

namespace Pos.State.Ordering
{
    public class PersistedRegisterOrder : IPersistedRegisterOrder, ISerialize, IXmlSerialize
    {
        public DateTime BusinessDate { get; set; }
        public Order PersistedOrder { get; set; }

        public PersistedRegisterOrder()
        {
        }

        [JsonConstructor]
        public PersistedRegisterOrder(
            DateTime businessDate,
            Order order)
        {
            BusinessDate = businessDate;
            PersistedOrder = order;
        }

        public void Read(IReader reader)
        {
            BusinessDate = reader.ReadDateTime();
            // The order is read as a nested object, and its own Read must consume exactly what its
            // Write produced for the date/order sequence to stay aligned.
            PersistedOrder = reader.ReadObject<Order>();
        }

        public void Read(IXmlReader reader)
        {
            // Each call passes the current value as the fallback. After the parameterless
            // constructor, a missing date therefore stays DateTime.MinValue and the order keeps
            // its current value.
            BusinessDate = reader.ReadDateTime("BusinessDate", BusinessDate);
            PersistedOrder = reader.ReadObject("PersistedOrder", PersistedOrder);
        }

        public void Write(IWriter writer)
        {
            writer.WriteDateTime(BusinessDate);
            writer.WriteObject(PersistedOrder);
        }

        public void Write(IXmlWriter writer)
        {
            writer.WriteDateTime("BusinessDate", BusinessDate);
            writer.WriteObject("PersistedOrder", PersistedOrder);
        }
    }
}
