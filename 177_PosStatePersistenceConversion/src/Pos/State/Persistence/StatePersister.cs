/*
 * Turns event XML and future-dated order XML into objects, and back again. Event reads go through
 * StateConversionManager, which upgrades older formats, and then take location, source and
 * sequence from the caller. Both kinds of future-order read finish in SetFutureOrderDefaults. That
 * method marks the order as future-dated, clears the party and till numbers, and fills in missing
 * deposit data. Future-order writes stamp format version 50.0160 on the order.
 */
using Syrator.Foundation;
using Pos.State.Events;
using Pos.State.Ordering;
using Pos.State.Persistence.Conversion;
using Pos.Settings;
using System;

namespace Pos.State.Persistence
{
    public static class StatePersister
    {
        private const string EventXmlName = "Event";
        private const string FutureDateOrderXmlName = "FutureDateOrder";

        public static EventBase ReadEventFromXml(string xml, Guid locationId, int source, int sequence)
        {
            EventBase evt = StateConversionManager.ReadAndConvertEvent(xml, EventXmlName);
            // These three come from the caller and overwrite whatever the XML held, after any
            // conversion has run.
            evt.LocationId = locationId;
            evt.Source = source;
            evt.Sequence = sequence;
            return evt;
        }

        public static Order ReadFutureDateOrderFromOrderXml(string xml, FutureDateOrderStatus status)
        {
            // Unlike ReadFutureDateOrderFromXml, this sets no read format version, so any
            // intercept decorator reached during this read would throw because the version is 0.
            Order order = XmlSerializer.ReadObjectNoIntercepts<Order>("Order", xml);
            // Plain order XML may have no future-order data, so that data is created before the
            // status is set.
            if (order.FutureOrder == null)
            {
                order.FutureOrder = new FutureOrderData();
            }
            order.FutureOrder.FutureDateStatus = status;
            return SetFutureOrderDefaults(order);
        }

        private static Order SetFutureOrderDefaults(Order order)
        {
            // Set future properties off the order
            order.FutureOrder.FutureDate = true;
            // Party and till are cleared here, and SetOrderPayments also clears the till on each
            // payment detail.
            order.PartyId = 0;
            order.TillNumber = 0;

            // Reset properties off the payments
            SetOrderDeposits(order);
            SetOrderPayments(order);

            // Done
            return order;
        }

        private static Order SetOrderPayments(Order order)
        {
            foreach (var payment in order.Payments)
            {
                foreach (var detail in payment.Details)
                {
                    ((IEditablePaymentDetail)detail).SetTillNumber(0);
                }
            }
            return order;
        }

        private static Order SetOrderDeposits(Order order)
        {
            foreach (var orderDeposit in order.Deposits)
            {
                // This is a hard cast: a null Payment skips the deposit, while a payment that does
                // not implement IEditablePayment throws.
                var editablePayment = (IEditablePayment)orderDeposit.Payment;
                if (editablePayment != null)
                {
                    // DateTime.MinValue marks an unset date, which is filled from the date the
                    // deposit was accepted.
                    if (orderDeposit.Payment.BusinessDate == DateTime.MinValue)
                    {
                        editablePayment.SetBusinessDate(orderDeposit.BusinessDateAccepted);
                    }

                    foreach (var detail in orderDeposit.Payment.Details)
                    {
                        var editableDetail = detail as IEditablePaymentDetail;
                        if (editableDetail != null)
                        {
                            // A detail with adjustment type None is treated as the initial detail.
                            if (detail.AdjustmentType == PaymentDetailAdjustmentType.None)
                            {
                                editableDetail.SetAdjustmentType(PaymentDetailAdjustmentType.Initial);
                            }

                            // An unset detail time takes the deposit's time.
                            if (detail.PaymentTime == DateTime.MinValue)
                            {
                                editableDetail.SetPaymentTime(orderDeposit.DepositTime);
                            }
                        }
                    }
                }
            }

            return order;
        }

        public static Order ReadFutureDateOrderFromXml(string xml, FutureDateOrderStatus status)
        {
            // Goes through the conversion manager so that the order's stored Version decides which
            // intercepts run.
            Order order = StateConversionManager.ReadAndConvertOrder(xml, FutureDateOrderXmlName);
            order.FutureOrder.FutureDateStatus = status;
            return SetFutureOrderDefaults(order);
        }

        public static string WriteEventToXml(EventBase evt)
        {
            // ItemOrdered events always use Optimized write options; all other events use the
            // configured options.
            XmlWriteOptions options = evt.Type == Event.ItemOrdered ? XmlWriteOptions.Optimized : Pos.Settings.SettingsHelper.WriteOptions;
            return XmlSerializer.WriteObjectTyped(EventXmlName, EventBase.XmlTypeNameMap, evt, options);
        }

        public static string WriteFutureDateOrderToXml(Order order)
        {
            // The PartyId reset applies only to the clone, but the Version stamp is also written
            // onto the caller's order.
            Order orderToWrite = order.Clone();
            orderToWrite.Version = order.Version = 50.0160m;
            orderToWrite.PartyId = 0;
            return XmlSerializer.WriteObject(FutureDateOrderXmlName, orderToWrite, Pos.Settings.SettingsHelper.WriteOptions);
        }
    }
}
