/*
 * Abstract root of the payment-detail types, holding the type tag that every subclass fixes
 * through its constructor. It implements the binary and XML serialization interfaces explicitly
 * and forwards each call to protected virtual methods. Subclasses override those methods and call
 * base first, so base data always comes before subclass data. Attributes and two static
 * dictionaries map each subclass to a short XML name, for example CreditCard to
 * ApplyCreditCardPaymentInfo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Syrator.Foundation;

namespace Pos.State.Data
{
    /// <summary>
    /// Each subclass is registered twice here, once for binary and once for XML. The XML names must
    /// match the entries in both dictionaries below, so adding a subclass means updating all four
    /// places.
    /// </summary>
    [SerializeDerived(typeof(ApplyCheckPaymentInfo))]
    [SerializeDerived(typeof(ApplyCreditCardPaymentInfo))]
    [SerializeDerived(typeof(ApplyDebitPaymentInfo))]
    [SerializeDerived(typeof(ApplyExternalPaymentInfo))]
    [SerializeDerived(typeof(ApplyGiftCardPaymentInfo))]
    [SerializeDerived(typeof(ApplyHouseAccountPaymentInfo))]
    [SerializeDerived(typeof(ApplyEbtPaymentInfo))]
    [XmlSerializeDerived(typeof(ApplyCheckPaymentInfo), "Check")]
    [XmlSerializeDerived(typeof(ApplyCreditCardPaymentInfo), "CreditCard")]
    [XmlSerializeDerived(typeof(ApplyDebitPaymentInfo), "Debit")]
    [XmlSerializeDerived(typeof(ApplyExternalPaymentInfo), "External")]
    [XmlSerializeDerived(typeof(ApplyGiftCardPaymentInfo), "GiftCard")]
    [XmlSerializeDerived(typeof(ApplyHouseAccountPaymentInfo), "HouseAccount")]
    [XmlSerializeDerived(typeof(ApplyEbtPaymentInfo), "Ebt")]
    public abstract class ApplyPaymentInfo : ISerialize, IXmlSerialize
    {
        #region Data Members

        /// <summary>
        /// Set once by the subclass constructor and not written by any Read or Write method shown
        /// here. Whether a deserialized object gets the right tag therefore depends on which
        /// subclass gets constructed.
        /// </summary>
        readonly ApplyPaymentInfoType _type;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the type of apply payment info
        /// </summary>
        public ApplyPaymentInfoType Type
        {
            get { return _type; }
        }

        #endregion

        #region Construction

        protected ApplyPaymentInfo(ApplyPaymentInfoType type)
        {
            _type = type;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// The explicit implementations keep Read and Write off the public surface. Callers outside
        /// the class reach them only through the interface.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Read(reader);
        }

        void ISerialize.Write(IWriter writer)
        {
            Write(writer);
        }

        /// <summary>
        /// Empty on purpose so that subclasses can chain to it. Each subclass override calls
        /// base.Read first.
        /// </summary>
        protected virtual void Read(IReader reader) { }

        protected virtual void Write(IWriter writer) { }

        /// <summary>
        /// The XML counterpart of the binary forwarding above; the same base-first rule applies.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            Read(reader);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            Write(writer);
        }

        protected virtual void Read(IXmlReader reader) { }

        protected virtual void Write(IXmlWriter writer) { }

        /// <summary>
        /// Gets a map of xml type names to types
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<string, Type> XmlNameTypeMap
        {
            // Returns the live dictionary rather than a copy, so every caller shares one instance.
            get { return _xmlNameTypeMap; }
        }

        /// <summary>
        /// Gets a map of types to xml type names
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<Type, string> XmlTypeNameMap
        {
            // This map and the one above are inverses of each other: each of the seven name-type
            // pairs appears in both, for example "Ebt" with ApplyEbtPaymentInfo.
            get { return _xmlTypeNameMap; }
        }

        /// <summary>
        /// Holds a map of xml type names to types
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly Dictionary<string, Type> _xmlNameTypeMap = new Dictionary<string, Type>()
        {
            { "Check", typeof(ApplyCheckPaymentInfo) },
            { "CreditCard", typeof(ApplyCreditCardPaymentInfo) },
            { "Debit", typeof(ApplyDebitPaymentInfo) },
            { "External", typeof(ApplyExternalPaymentInfo) },
            { "GiftCard", typeof(ApplyGiftCardPaymentInfo) },
            { "HouseAccount", typeof(ApplyHouseAccountPaymentInfo) },
            { "Ebt", typeof(ApplyEbtPaymentInfo) },
		};

        /// <summary>
        /// Holds a map of types to xml type names
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly Dictionary<Type, string> _xmlTypeNameMap = new Dictionary<Type, string>()
        {
            { typeof(ApplyCheckPaymentInfo), "Check" },
            { typeof(ApplyCreditCardPaymentInfo), "CreditCard" },
            { typeof(ApplyDebitPaymentInfo), "Debit" },
            { typeof(ApplyExternalPaymentInfo), "External" },
            { typeof(ApplyGiftCardPaymentInfo), "GiftCard" },
            { typeof(ApplyHouseAccountPaymentInfo), "HouseAccount" },
            { typeof(ApplyEbtPaymentInfo), "Ebt" },
		};

        #endregion
    }
}
