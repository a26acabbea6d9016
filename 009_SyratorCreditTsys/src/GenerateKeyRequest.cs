/*
 * Builds the GenerateKey request from a merchant ID, user ID, password and an optional existing
 * transaction key, validating first. Unlike the other requests, its child element names are lower
 * camel case and no device section is sent.
 */
using System;
using System.Xml.Linq;

namespace Syrator.Credit.Tsys
{
    internal class GenerateKeyRequest : Request
    {
        #region Fields and constants
        private const string XmlName = "GenerateKey";
        #endregion

        #region Properties
        internal string MerchantId { get; set; }
        internal string Password { get; set; }
        internal string TransactionKey { get; set; }
        internal string UserId { get; set; }
        #endregion

        #region Internal methods
        internal override XElement ToXml()
        {
            Validate();
            XElement element = new XElement(XmlName);
            element.Add(new XElement("mid", MerchantId));
            element.Add(new XElement("userID", UserId));
            element.Add(new XElement("password", Password));
            // The existing key is sent only when set, and no length rule applies to it here,
            // unlike DeviceInfo's 32-character check.
            if (!string.IsNullOrEmpty(TransactionKey))
            {
                element.Add(new XElement("transactionKey", TransactionKey));
            }
            return element;
        }
        #endregion

        #region Private methods
        private void Validate()
        {
            if (string.IsNullOrEmpty(MerchantId))
            {
                throw new ArgumentException("MerchantId is required");
            }
            // MerchantId must be exactly 12 characters and must parse as a long. Twelve digits are
            // at most 999999999999, well within the range of long, so the parse cannot overflow.
            if (MerchantId.Length != 12)
            {
                throw new ArgumentException("MerchantId must be 12 characters");
            }
            long tryMerchantId;
            if (!long.TryParse(MerchantId, out tryMerchantId))
            {
                throw new ArgumentException("MerchantId must be numeric");
            }
            if (string.IsNullOrEmpty(UserId))
            {
                throw new ArgumentException("UserId is required");
            }
            // UserId and Password each need at least 2 characters, and neither has an upper bound.
            if (UserId.Length < 2)
            {
                throw new ArgumentException("UserId must be at least 2 characters");
            }
            if (string.IsNullOrEmpty(Password))
            {
                throw new ArgumentException("Password is required");
            }
            if (Password.Length < 2)
            {
                throw new ArgumentException("Password must be at least 2 characters");
            }
        }
        #endregion
    }
}
