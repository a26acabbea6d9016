/*
 * Stores a payment applied outside the card and account paths, carrying only a set of name-value
 * pairs after the base class's data. Both the binary and the XML serializers read and write that
 * one field.
 */
using Syrator;
using Syrator.Foundation;

namespace Pos.State.Data
{
   public class ApplyExternalPaymentInfo : ApplyPaymentInfo
    {
        #region Data Members

        [SerializeNative]
        [SerializeNull]
        [XmlSerializeNative]
        NameValuePairs _additionalData;

        #endregion

        #region Public Properties

        public NameValuePairs AdditionalData => _additionalData;

        #endregion

        #region Construction

        public ApplyExternalPaymentInfo()
            : base(ApplyPaymentInfoType.External) { }

        /// <summary>
        /// Chains to the parameterless constructor so that Type is External before the pairs are
        /// stored.
        /// </summary>
        public ApplyExternalPaymentInfo(NameValuePairs additionalData)
            : this()
            => _additionalData = additionalData;

        #endregion

        #region Serialization

        /// <summary>
        /// AdditionalData is the only field, and it follows the base data in the same position that
        /// Write(IWriter) uses.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _additionalData = SerializeHelper.ReadNameValuePairsNull(reader);
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            SerializeHelper.WriteNameValuePairsNull(writer, _additionalData);
        }

        #region Xml

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            // A missing AdditionalData element leaves the current value in place.
            _additionalData = reader.ReadNameValuePairs("AdditionalData", _additionalData);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteNameValuePairs("AdditionalData", _additionalData);
        }

        #endregion

        #endregion
    }
}
