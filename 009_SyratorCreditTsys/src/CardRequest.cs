/*
 * Builds the CardRQ request element from the device, transaction and optional card sections. It
 * validates first, so a missing required section throws before any XML is produced. The children
 * are written in device, transaction, card order.
 */
using System;
using System.Xml.Linq;

namespace Syrator.Credit.Tsys
{
    internal class CardRequest : Request
    {
        #region Fields and constants
        private const string XmlName = "CardRQ";
        #endregion

        #region Properties
        internal CardInfo CardInfo { get; set; }
        internal DeviceInfo DeviceInfo { get; set; }
        internal TransactionInfo TransactionInfo { get; set; }
        #endregion

        #region Internal methods
        internal override XElement ToXml()
        {
            Validate();
            XElement element = new XElement(XmlName);
            element.Add(DeviceInfo.ToXml());
            element.Add(TransactionInfo.ToXml());
            if (CardInfo != null)
            {
                element.Add(CardInfo.ToXml());
            }
            return element;
        }
        #endregion

        #region Private methods
        private void Validate()
        {
            if (DeviceInfo == null)
            {
                throw new ArgumentException("DeviceInfo must be set");
            }
            if (TransactionInfo == null)
            {
                throw new ArgumentException("TransactionInfo must be set");
            }
            // CardInfo may be omitted except for returns and for auth sub-service transactions
            // that are not settles. Example: SubServiceCode.Auth with TransactionType.Settle and
            // no card passes, while the same auth with any other type throws.
            if (CardInfo == null)
            {
                if (
                    // Return must have card information
                    TransactionInfo.Type == TransactionType.Return
                    ||
                    (TransactionInfo.SubServiceCode == SubServiceCode.Auth && TransactionInfo.Type != TransactionType.Settle)
                    )
                {
                    throw new ArgumentException("CardInfo must be set");
                }
            }
        }
        #endregion
    }
}
