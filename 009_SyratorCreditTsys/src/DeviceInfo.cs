/*
 * Carries the device identity sent with batch close, card and report requests and read back from
 * their responses, converting it to and from the Device_Info element. Validation runs both after
 * reading and before writing, so a response with an out-of-range device ID or version throws
 * ArgumentException just as a bad request does.
 */
using System;
using System.Xml.Linq;

namespace Syrator.Credit.Tsys
{
    internal class DeviceInfo
    {
        #region Fields and constants
        private const string DeviceIdXmlName = "Device_ID";
        private const string TransactionKeyXmlName = "Transaction_Key";
        private const string VersionXmlName = "Version";
        internal const string XmlName = "Device_Info";
        #endregion

        #region Properties
        internal string DeviceId { get; set; }
        internal string TransactionKey { get; set; }
        internal string Version { get; set; }
        #endregion

        #region Internal methods
        internal void FromXml(XElement element)
        {
            if (element.Name != XmlName)
            {
                throw new ArgumentException();
            }
            DeviceId = (string)element.Element(DeviceIdXmlName);
            Version = (string)element.Element(VersionXmlName);
            // Transaction_Key is optional; when it is absent, the property keeps its previous
            // value.
            var t = element.Element(TransactionKeyXmlName);
            if (t != null)
            {
                TransactionKey = (string)t;
            }
            Validate();
        }

        internal XElement ToXml()
        {
            Validate();
            var element = new XElement(XmlName);
            element.Add(new XElement(DeviceIdXmlName, DeviceId));
            element.Add(new XElement(VersionXmlName, Version));
            // The key element is written only when a key is set, matching Validate, which checks
            // the key's length only in that case.
            if (!string.IsNullOrEmpty(TransactionKey))
            {
                element.Add(new XElement(TransactionKeyXmlName, TransactionKey));
            }
            return element;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// DeviceId and Version are each required and must be 3 to 20 characters, and an optional
        /// TransactionKey must be exactly 32 characters. Example: a 2-character DeviceId throws, a
        /// 31- or 33-character key throws, and an empty key is accepted.
        /// </summary>
        private void Validate()
        {
            if (string.IsNullOrEmpty(DeviceId))
            {
                throw new ArgumentException("DeviceId is required");
            }
            if (DeviceId.Length < 3 || DeviceId.Length > 20)
            {
                throw new ArgumentException("DeviceId must be between 3 and 20 characters");
            }
            if (string.IsNullOrEmpty(Version))
            {
                throw new ArgumentException("Verison is required");
            }
            if (Version.Length < 3 || Version.Length > 20)
            {
                throw new ArgumentException("Version must be between 3 and 20 characters");
            }
            if (!string.IsNullOrEmpty(TransactionKey))
            {
                if (TransactionKey.Length != 32)
                {
                    throw new ArgumentException("TransactionKey must be between 32 characters");
                }
            }
        }
        #endregion
    }
}
