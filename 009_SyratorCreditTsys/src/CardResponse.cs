/*
 * Parses the CardRS reply into status, device, transaction, transaction-response and card
 * sections. Each section object is created with the response and exposed through read-only
 * properties, so callers always get an instance, and a section that was absent keeps its default
 * values.
 */
using System;
using System.Xml.Linq;

namespace Syrator.Credit.Tsys
{
    internal class CardResponse : Response
    {
        #region Fields and constants
        private const string XmlName = "CardRS";
        private readonly CardInfo _cardInfo = new CardInfo();
        private readonly DeviceInfo _deviceInfo = new DeviceInfo();
        private readonly Status _status = new Status();
        private readonly TransactionInfo _transactionInfo = new TransactionInfo();
        private readonly TransactionResponseInfo _transactionResponseInfo = new TransactionResponseInfo();
        #endregion

        #region Properties
        internal CardInfo CardInfo
        {
            get { return _cardInfo; }
        }
        internal Status Status
        {
            get { return _status; }
        }
        internal TransactionInfo TransactionInfo
        {
            get { return _transactionInfo; }
        }
        internal TransactionResponseInfo TransactionResponseInfo
        {
            get { return _transactionResponseInfo; }
        }
        #endregion

        #region Internal methods
        internal override void FromXml(XElement element)
        {
            if (element.Name != XmlName)
            {
                throw new ArgumentException();
            }
            // Status, Device_Info and Transaction_Info are required here and are handed straight
            // to their parsers. The transaction response and card sections are optional and are
            // parsed only when present.
            _status.FromXml(element.Element(Status.XmlName));
            _deviceInfo.FromXml(element.Element(DeviceInfo.XmlName));
            _transactionInfo.FromXml(element.Element(TransactionInfo.XmlName));
            XElement response = element.Element(TransactionResponseInfo.XmlName);
            if (response != null)
            {
                _transactionResponseInfo.FromXml(response);
            }
            XElement card = element.Element(CardInfo.XmlName);
            if (card != null)
            {
                // Reading the card can still throw, since CardInfo.FromXml expects its entry-mode,
                // source and CVV-availability elements to exist.
                _cardInfo.FromXml(card);
            }
        }
        #endregion
    }
}
