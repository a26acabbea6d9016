/*
 * Reads and writes IPayment values whose concrete class is known only at run time. In binary, each
 * payment is a PaymentType byte followed by the object; matching switches on both sides pick the
 * concrete class, collections prefix an Int32 count, and the nullable form prefixes a Boolean
 * presence flag. In XML, a payment's type is named through a pair of name/type maps taken from
 * Payment<PaymentDetail>. Reading looks that name up and invokes a cached, closed ReadObject<T>()
 * by reflection. The static constructor must fill the maps before building that cache, since the
 * cache is built from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;

namespace Pos.State.Ordering
{
    /// <summary />
    public static class PaymentSerializer
    {
        private static readonly Dictionary<Type, MethodInfo> _typeToReadMethodMap;

        private static readonly Dictionary<string, Type> _xmlNameTypeMap;
        private static readonly Dictionary<Type, string> _xmlTypeNameMap;

        static PaymentSerializer()
        {
            // The maps are assigned before CreateReadMethodCache runs because it iterates
            // _xmlNameTypeMap. Reversing these lines would hand it a null map.
            _xmlNameTypeMap = Payment<PaymentDetail>.XmlNameTypeMap;
            _xmlTypeNameMap = Payment<PaymentDetail>.XmlTypeNameMap;
            _typeToReadMethodMap = CreateReadMethodCache();
        }

        private static Dictionary<Type, MethodInfo> CreateReadMethodCache()
        {
            var retval = new Dictionary<Type, MethodInfo>();

            // Looks for the parameterless ReadObject on IXmlReader. SingleOrDefault returns null
            // when no method matches and throws if more than one does.
            var readObjectMethod =
                typeof(IXmlReader)
                .GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .SingleOrDefault(i => i.Name == "ReadObject" && i.GetParameters().Length == 0);

            if (readObjectMethod is null)
            {
                // This throw happens inside the static constructor. In .NET, any later use of
                // PaymentSerializer then fails with TypeInitializationException.
                throw new InvalidOperationException("Unable to find method IXmlReader.ReadObject<T>().");
            }

            foreach (var mapEntry in _xmlNameTypeMap)
            {
                // Each mapped type gets its closed ReadObject<T> once at startup, so reading a
                // payment needs no generic construction. A type listed under two names would make
                // Add throw.
                var genericMethod = readObjectMethod.MakeGenericMethod(mapEntry.Value);
                retval.Add(mapEntry.Value, genericMethod);
            }

            return retval;
        }

        private static Type GetTypeFromPaymentType(PaymentType paymentType)
        {
            Type type = null;

            switch (paymentType)
            {
                case PaymentType.Cash:
                    type = typeof(CashPayment);
                    break;
                case PaymentType.Check:
                    type = typeof(CheckPayment);
                    break;
                case PaymentType.CreditCard:
                    type = typeof(CreditCardPayment);
                    break;
                case PaymentType.Debit:
                    type = typeof(DebitPayment);
                    break;
                case PaymentType.External:
                    type = typeof(ExternalPayment);
                    break;
                case PaymentType.GiftCard:
                    type = typeof(GiftCardPayment);
                    break;
                case PaymentType.GiftCertificate:
                    type = typeof(GiftCertificatePayment);
                    break;
                case PaymentType.HouseAccount:
                    type = typeof(HouseAccountPayment);
                    break;
                case PaymentType.Ebt:
                    type = typeof(EbtCardPayment);
                    break;
                default:
                    throw new InvalidDerivedTypeException();
            }

            return type;
        }

        /// <summary />
        public static IPayment ReadIPayment(this IReader reader)
        {
            // The leading byte is the PaymentType written by WriteIPayment. This switch must keep
            // the same nine cases as the writer's, or a stored payment cannot be read back.
            var paymentType = (PaymentType)reader.ReadByte();
            IPayment payment = null;

            switch(paymentType)
            {
                case PaymentType.Cash:
                    payment = reader.ReadObject<CashPayment>();
                    break;
                case PaymentType.Check:
                    payment = reader.ReadObject<CheckPayment>();
                    break;
                case PaymentType.CreditCard:
                    payment = reader.ReadObject<CreditCardPayment>();
                    break;
                case PaymentType.Debit:
                    payment = reader.ReadObject<DebitPayment>();
                    break;
                case PaymentType.External:
                    payment = reader.ReadObject<ExternalPayment>();
                    break;
                case PaymentType.GiftCard:
                    payment = reader.ReadObject<GiftCardPayment>();
                    break;
                case PaymentType.GiftCertificate:
                    payment = reader.ReadObject<GiftCertificatePayment>();
                    break;
                case PaymentType.HouseAccount:
                    payment = reader.ReadObject<HouseAccountPayment>();
                    break;
                case PaymentType.Ebt:
                    payment = reader.ReadObject<EbtCardPayment>();
                    break;
                default:
                    throw new InvalidDerivedTypeException();
            }

            return payment;
        }

        /// <summary />
        public static IPayment ReadIPayment(this IXmlReader reader, string name, IPayment defaultValue)
        {
            // The element body is decoded by ReadIPaymentXml, which picks the concrete class from
            // the element's Type value.
            return reader.ReadObject(name, null, () => ReadIPaymentXml(reader));
        }

        /// <summary />
        public static T ReadIPaymentCollection<T>(this IReader reader) where T : IList<IPayment>, new()
        {
            // The count comes before the items, as WriteIPaymentCollection writes it. A count of
            // 0, or a negative one, skips the loop and returns the empty new T.
            var count = reader.ReadInt32();
            var list = new T();
            for (var i = 0; i < count; i++)
            {
                var payment = ReadIPayment(reader);
                list.Add(payment);
            }
            return list;
        }

        /// <summary />
        public static T ReadIPaymentCollection<T>(this IXmlReader reader, string listName) where T : IList<IPayment>, new()
        {
            // Each entry is a Payment element decoded by ReadIPaymentXml, the same child name that
            // WriteIPaymentCollection uses.
            return reader.ReadObjectList(listName, "Payment", new T(), () => ReadIPaymentXml(reader));
        }

        /// <summary />
        public static IPayment ReadIPaymentNull(this IReader reader)
        {
            // A false flag stands for null, as WriteIPaymentNull writes it. A true flag is
            // followed by exactly the bytes that ReadIPayment expects.
            if (!reader.ReadBoolean())
            {
                return null;
            }

            return ReadIPayment(reader);
        }

        #region Private members

        private static IPayment ReadIPaymentXml(IXmlReader reader)
        {
            // Say Type holds a name the map pairs with some payment class. That class's cached
            // ReadObject<T>() then reads the rest of the element. A name missing from the map
            // throws InvalidDerivedTypeException.
            var typeName = reader.ReadString("Type");

            if (!_xmlNameTypeMap.TryGetValue(typeName, out var payType))
            {
                throw new InvalidDerivedTypeException();
            }

            // The cache keys were built from this same map in the static constructor, so each
            // mapped type finds its method here.
            if (!_typeToReadMethodMap.TryGetValue(payType, out var method))
            {
                throw new InvalidOperationException();
            }

            // Invoked on the reader instance with no arguments. Under MethodInfo.Invoke, an
            // exception thrown inside ReadObject arrives wrapped in TargetInvocationException.
            return (IPayment)method.Invoke(reader, null);
        }

        #endregion

        /// <summary />
        public static void WriteIPayment(this IWriter writer, IPayment payment)
        {
            // payment.Type decides both the tag byte and the cast below. If it disagrees with the
            // object's class, the cast throws InvalidCastException after the byte is already
            // written. A null payment fails here, so values that may be null go through
            // WriteIPaymentNull.
            writer.WriteByte((byte)payment.Type);

            switch (payment.Type)
            {
                case PaymentType.Cash:
                    writer.WriteObject((CashPayment)payment);
                    break;
                case PaymentType.Check:
                    writer.WriteObject((CheckPayment)payment);
                    break;
                case PaymentType.CreditCard:
                    writer.WriteObject((CreditCardPayment)payment);
                    break;
                case PaymentType.Debit:
                    writer.WriteObject((DebitPayment)payment);
                    break;
                case PaymentType.External:
                    writer.WriteObject((ExternalPayment)payment);
                    break;
                case PaymentType.GiftCard:
                    writer.WriteObject((GiftCardPayment)payment);
                    break;
                case PaymentType.GiftCertificate:
                    writer.WriteObject((GiftCertificatePayment)payment);
                    break;
                case PaymentType.HouseAccount:
                    writer.WriteObject((HouseAccountPayment)payment);
                    break;
                case PaymentType.Ebt:
                    writer.WriteObject((EbtCardPayment)payment);
                    break;
                default:
                    throw new InvalidDerivedTypeException();
            }
        }

        /// <summary />
        public static void WriteIPayment(this IXmlWriter writer, string name, IPayment payment)
        {
            // The map supplies the XML name for the payment's runtime type, which ReadIPaymentXml
            // resolves through the reverse map. The cast requires the payment to implement
            // IXmlSerialize.
            writer.WriteObjectTyped(name, _xmlTypeNameMap, (IXmlSerialize) payment);
        }

        /// <summary />
        public static void WriteIPaymentCollection(this IWriter writer, IList<IPayment> payments)
        {
            // Count first, then each payment with its own type byte: the layout
            // ReadIPaymentCollection consumes.
            writer.WriteInt32(payments.Count);

            foreach (var item in payments)
            {
                WriteIPayment(writer, item);
            }
        }

        /// <summary />
        public static void WriteIPaymentCollection(this IXmlWriter writer, string name, IList<IPayment> payments)
        {
            // Each item is a Payment child typed through the same name map as a single payment,
            // matching what ReadIPaymentCollection expects.
            writer.WriteObjectList(name, "Payment", payments, (i, j) => i.WriteObjectTyped(_xmlTypeNameMap, (IXmlSerialize)j));
        }

        /// <summary />
        public static void WriteIPaymentNull(this IWriter writer, IPayment payment)
        {
            if (payment == null)
            {
                // For null only the false flag is written, and ReadIPaymentNull returns null on
                // reading it.
                writer.WriteBoolean(false);
                return;
            }

            writer.WriteBoolean(true);

            WriteIPayment(writer, payment);
        }
    }
}
