/*
 * Reads event and order XML in two passes: a light header pass for the type name and format
 * version, then the full read. During the full read the version is held in a thread-static field.
 * The intercept decorators registered in the static constructor check that field to decide whether
 * each intercept applies. An event older than 50.0160 whose type has a matching converter is
 * rebuilt by that converter instead of being read directly.
 */
using Syrator.Foundation;
using Pos.State.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation.Serialization.Xml;
using Pos.State.Persistence.Conversion.V21;
using Pos.State.Persistence.Conversion.V22;
using Pos.State.Persistence.Conversion.V23;
using Pos.State.Persistence.Conversion.V15;
using Pos.State.Persistence.Conversion.V17;
using Pos.State.Persistence.Conversion.V19;

namespace Pos.State.Persistence.Conversion
{
    internal static class StateConversionManager
    {
        // Dictionary mapping event type name to StateConverter.
        private static readonly Dictionary<string, StateConverter> _converters;

        // Version of the currently being read object.
        // Stored in a thread-local value because we don't even know that reading a state objects from XML is singled threaded.
        [ThreadStatic]
        private static decimal _currentReadStateFormatVersion;
        /// <summary>
        /// Nonzero only while ReadAndConvertEvent or ReadAndConvertOrder is running;
        /// StateSerializationInterceptDecorator treats 0 as a read taking place outside them.
        /// </summary>
        internal static decimal CurrentReadStateFormatVersion
        {
            get
            {
                return _currentReadStateFormatVersion;
            }
        }

        // List of intercepts to be used in deserializing state objects from XML.
        private static List<StateSerializationIntercept> _intercepts;

        static StateConversionManager()
        {
            // The keys are the Type value from EventHeader; a duplicate key in this initializer
            // would throw during type initialization.
            _converters = new Dictionary<string, StateConverter>{
                { "CashPaymentApplied", new CashPaymentAppliedConverter() },
                { "CashRefundApplied", new CashRefundAppliedConverter() },
                { "CreditCardPaymentApplied", new CreditCardPaymentAppliedConverter() },
                { "CreditCardRefundApplied", new CreditCardRefundAppliedConverter() },
                { "CheckPaymentApplied", new CheckPaymentAppliedConverter() },
                { "FingerprintEnrolled", new FingerprintEnrolledConverter() },
                { "GiftCardPaymentApplied", new GiftCardPaymentAppliedConverter() },
                { "GiftCardRefundApplied", new GiftCardRefundAppliedConverter() },
                { "GiftCertificatePaymentApplied", new GiftCertificatePaymentAppliedConverter() },
                { "HouseAccountCredited", new HouseAccountCreditedConverter() },
                { "HouseAccountPaymentApplied", new HouseAccountPaymentAppliedConverter() },
                { "OrderDepositAdded", new OrderDepositAddedConverter() },
                { "PaymentAdjustmentsRemoved", new PaymentAdjustmentsRemovedConverter() },
                { "PaymentApplied", new PaymentAppliedConverter() },
                { "PaymentsRemoved", new RemovePaymentsConverter() },
                { "TipAdjusted", new TipAdjustedConverter() },
            };

            _intercepts = new List<StateSerializationIntercept>
            {
                new OrderGiftCardIntercept(),
                new OrderPaymentIntercept(),
                new CustomerAddressIntercept(),
                new GiftCardPaymentIntercept()
            };

            // Registered once, for the whole process. Each intercept is wrapped so that it runs
            // only when the current read version is at or below its MaxVersion.
            XmlSerializer.RegisterIntercepts(_intercepts.Select(i => new StateSerializationInterceptDecorator(i)).ToList());
        }

        private static StateConverter GetConverter(string type, decimal version)
        {
            StateConverter converter;
            // MaxVersion is inclusive: PaymentAdjustmentsRemoved (max 31.3) is converted at 31.3
            // but not at 31.4, and an unknown type gives null.
            return (_converters.TryGetValue(type, out converter) && version <= converter.MaxVersion ? converter : null);
        }

        internal static EventBase ReadAndConvertEvent(string eventXml, string rootXmlName)
        {
            EventHeader header = XmlSerializer.ReadObject<EventHeader>(rootXmlName, eventXml);
            // Set before the full read because the intercepts fire inside it.
            _currentReadStateFormatVersion = header.FormatVersion;

            try
            {
                // Example: a HouseAccountCredited event at 32.00 is converted into an
                // ObsoleteEvent, while one at 32.01 falls through to the typed read below.
                if (header.FormatVersion < 50.0160m)
                {
                    StateConverter converter = GetConverter(header.Type, header.FormatVersion);
                    if (converter != null)
                    {
                        EventBase result = converter.Execute(eventXml, rootXmlName, header.FormatVersion);
                        // Converted events are stamped with the current format version.
                        result.FormatVersion = 50.0160m;
                        return result;
                    }
                }
                return XmlSerializer.ReadObjectTyped<EventBase>(rootXmlName, eventXml, EventBase.XmlNameTypeMap);
            }
            finally
            {
                // Reset even when the read throws, so a later read on this thread outside the
                // manager sees 0 rather than a stale version.
                _currentReadStateFormatVersion = 0;
            }
        }

        internal static Order ReadAndConvertOrder(string orderXml, string rootXmlName)
        {
            OrderHeader header = XmlSerializer.ReadObject<OrderHeader>(rootXmlName, orderXml);
            // Orders have no converters; here the version only decides which intercepts run during
            // the read below.
            _currentReadStateFormatVersion = header.Version;

            try
            {
                return XmlSerializer.ReadObject<Order>(rootXmlName, orderXml);
            }
            finally
            {
                _currentReadStateFormatVersion = 0;
            }
        }
    }
}
