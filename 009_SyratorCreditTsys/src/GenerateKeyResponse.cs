/*
 * Reads the GenerateKeyResponse reply into a success flag, a response code and message, and an
 * optional transaction key, all exposed read-only.
 */
using System;
using System.Xml.Linq;

namespace Syrator.Credit.Tsys
{
    internal class GenerateKeyResponse : Response
    {
        #region Fields and constants
        private string _responseCode;
        private string _responseMessage;
        private bool _succeeded;
        private string _transactionKey;
        private const string XmlName = "GenerateKeyResponse";
        #endregion

        #region Properties
        internal string ResponseCode
        {
            get { return _responseCode; }
        }
        internal string ResponseMessage
        {
            get { return _responseMessage; }
        }
        internal bool Succeeded
        {
            get { return _succeeded; }
        }
        internal string TransactionKey
        {
            get { return _transactionKey; }
        }
        #endregion

        #region Internal methods
        internal override void FromXml(XElement element)
        {
            if (element.Name != XmlName)
            {
                throw new ArgumentException();
            }
            string status = (string)element.Element("status");
            // Success requires an exact, case-sensitive match on PASS. A missing status element
            // gives null and so counts as failure, as does any other value.
            _succeeded = status == "PASS";

            // Code and message are read as strings and are null when their elements are missing.
            _responseCode = (string)element.Element("responseCode");
            _responseMessage = (string)element.Element("responseMessage");

            // The key is set only when the element exists, so a reply without it leaves
            // TransactionKey null on a fresh instance.
            XElement child = element.Element("transactionKey");
            if (child != null)
            {
                _transactionKey = (string)child;
            }
        }
        #endregion
    }
}
