using System;
using System.Xml.Linq;

namespace Syrator.Credit.Tsys
{
    // According to the API doc, BatchCloseMerchReference is required to be sent, but testing 
    // shows its not required and not even listed on the core XML schema for this request, so 
    // its not added here.
    internal class BatchCloseRequest : Request
    {
        #region Fields and constants
        private const string XmlName = "BatchCloseRQ";
        #endregion

        #region Properties
        internal DeviceInfo DeviceInfo { get; set; }
        #endregion

        #region Internal methods
        internal override XElement ToXml()
        {
            var element = new XElement(XmlName);
            // This must run before DeviceInfo.ToXml, which would otherwise throw a
            // NullReferenceException instead of this message.
            Validate();
            element.Add(DeviceInfo.ToXml());
            return element;
        }
        #endregion

        #region Private methods
        private void Validate()
        {
            if (DeviceInfo == null)
            {
                throw new ArgumentException("DeviceInfo is required");
            }
        }
        #endregion
    }
}
