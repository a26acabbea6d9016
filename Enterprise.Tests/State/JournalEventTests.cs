/*
 * Writes order events as XML with WriteObjectTyped and reads them back with ReadObjectTyped.
 * EventBase's two maps between classes and XML names let each element record which class to
 * rebuild. Stamp fills the fields all events share, and Replay reads one string back. The tests
 * compare written and read events across a whole order, a skim's time, and a type name that must
 * fail to read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pos;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.Ordering;
using Syrator;
using Syrator.Foundation;
using Xunit;

namespace Enterprise.Tests.State
{
    /// <summary>
    /// The events of an order's life written to the journal as typed XML (the event type name
    /// chosen from the event class) and read back in journal order, as the state persister does.
    /// </summary>
    public class JournalEventTests
    {
        /// <summary>
        /// The same root element name is used for writing and reading, so the two must match.
        /// </summary>
        private const string EventXmlName = "Event";

        /// <summary>
        /// Sets the shared fields to fixed values, TerminalId 4 among them. It returns the same
        /// event so it can sit inside a list initializer.
        /// </summary>
        private static T Stamp<T>(T evt, int employeeId, DateTime created) where T : EventBase
        {
            evt.EmployeeId = employeeId;
            evt.TerminalId = 4;
            evt.BusinessDate = new DateTime(2026, 12, 13);
            evt.Created = created;
            // Version is read back as FormatVersion in the replay checks.
            evt.Version = EventBase.CurrentFormatVersion;
            return evt;
        }

        private static EventBase Replay(string xml)
        {
            // XmlNameTypeMap maps names to types for reading; writing uses XmlTypeNameMap, which
            // maps types to names.
            return XmlSerializer.ReadObjectTyped<EventBase>(EventXmlName, xml, EventBase.XmlNameTypeMap);
        }

        [Fact]
        public void OrderLifeEventsReadBackFromTheJournalInOrder()
        {
            var orderGuid = Guid.NewGuid();
            var opened = new DateTime(2026, 12, 13, 11, 30, 5);
            // This data travels inside the payment's ApplyExternalPaymentInfo and is checked by
            // key after replay.
            var additionalData = new NameValuePairs();
            additionalData.Add("Reference", "A-17");
            // Created times step forward at 0 minutes, 4 minutes, 5 minutes and 6 hours, so every
            // event differs and a swapped pair would show.
            var journal = new List<EventBase>
            {
                Stamp(new AddOrderEvent(orderGuid, 900L, 900L, 12, 3, 1, 2, 5, false), 9, opened),
                Stamp(new ApplyPaymentEvent(900L, 7, 2, 5, 12.50m, 1.25m, new ApplyExternalPaymentInfo(additionalData), PaymentSource.PaymentDevice), 9, opened.AddMinutes(4)),
                Stamp(new CloseOrderEvent(900L, 12, 0.75m, 0, null, null, false, 5, false), 9, opened.AddMinutes(5)),
                Stamp(new CheckoutEvent(9, 5, 250m, -0.25m, 3, true, CheckoutType.Employee, true, null), 3, opened.AddHours(6)),
            };

            var stored = journal.Select(e => XmlSerializer.WriteObjectTyped(EventXmlName, EventBase.XmlTypeNameMap, e)).ToList();
            // The payment is written under the name PaymentApplied, not under its class name.
            Assert.Contains("PaymentApplied", stored[1]);

            var replayed = stored.Select(Replay).ToList();

            Assert.Equal(new[] { Pos.State.Events.Event.OrderAdded, Pos.State.Events.Event.PaymentApplied, Pos.State.Events.Event.OrderClosed, Pos.State.Events.Event.CheckedOut }, replayed.Select(e => e.Type).ToArray());
            // Zip pairs the read and written events by position, so these checks also confirm that
            // the order held.
            Assert.All(replayed.Zip(journal, (read, written) => new { read, written }), pair =>
            {
                Assert.IsType(pair.written.GetType(), pair.read);
                Assert.Equal(pair.written.EmployeeId, pair.read.EmployeeId);
                Assert.Equal(4, pair.read.TerminalId);
                Assert.Equal(pair.written.Created, pair.read.Created);
                Assert.Equal(pair.written.BusinessDate, pair.read.BusinessDate);
                Assert.Equal(EventBase.CurrentFormatVersion, pair.read.FormatVersion);
            });

            var addOrder = (AddOrderEvent)replayed[0];
            Assert.Equal(orderGuid, addOrder.OrderGuid);
            Assert.Equal(900L, addOrder.OrderId);
            Assert.Equal(12, addOrder.OrderNumber);
            Assert.Equal(5, addOrder.TillNumber);

            var payment = (ApplyPaymentEvent)replayed[1];
            Assert.Equal(12.50m, payment.Amount);
            Assert.Equal(1.25m, payment.TipAmount);
            Assert.Equal(PaymentSource.PaymentDevice, payment.PaymentSource);
            Assert.Equal("A-17", ((ApplyExternalPaymentInfo)payment.AdditionalInfo).AdditionalData.GetValue("Reference"));

            var close = (CloseOrderEvent)replayed[2];
            Assert.Equal(0.75m, close.Change);
            Assert.Equal(5, close.TillNumberUsedByEmployeeClosingOrder);

            var checkout = (CheckoutEvent)replayed[3];
            Assert.Equal(250m, checkout.DeclaredCash);
            Assert.Equal(-0.25m, checkout.OverShort);
            Assert.True(checkout.EndOfDayTriggered);
        }

        [Fact]
        public void ASkimReadBackFromTheJournalKeepsItsTime()
        {
            // The skim time is one second before Created, so EventTime is checked as a value of
            // its own.
            var skimmed = new DateTime(2026, 12, 13, 15, 20, 30, DateTimeKind.Utc);
            var skim = Stamp(new SkimCashEvent(9, 5, skimmed, 120m, 3), 9, skimmed.AddSeconds(1));

            var replayed = (SkimCashEvent)Replay(XmlSerializer.WriteObjectTyped(EventXmlName, EventBase.XmlTypeNameMap, skim));

            Assert.Equal(skimmed, replayed.EventTime);
        }

        [Fact]
        public void EventOfAnUnknownTypeIsNotRead()
        {
            // A valid AddOrderEvent is written, then its type name OrderAdded is replaced with a
            // name absent from the map.
            var xml = XmlSerializer.WriteObjectTyped(EventXmlName, EventBase.XmlTypeNameMap, new AddOrderEvent())
                .Replace("OrderAdded", "NoSuchEvent");

            // Any exception passes; the test only requires that reading does not succeed.
            Assert.ThrowsAny<Exception>(() => Replay(xml));
        }
    }
}
