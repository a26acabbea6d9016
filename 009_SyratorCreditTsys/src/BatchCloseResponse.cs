/*
 * Parses the batch close reply. The root must be BatchCloseRS, and its Status, Device_Info and
 * Batch_Info children are read in that order into instances created with the object. Only Status
 * is exposed to callers.
 */
using System;
using System.Xml.Linq;

namespace Syrator.Credit.Tsys
{
    internal class BatchCloseResponse : Response
    {
        #region Fields and constants
        private readonly BatchInfo _batchInfo = new BatchInfo();
        private readonly DeviceInfo _deviceInfo = new DeviceInfo();
        private readonly Status _status = new Status();
        private const string XmlName = "BatchCloseRS";
        #endregion

        #region Properties
        internal Status Status
        {
            get { return _status; }
        }
        #endregion

        #region Internal methods
        internal override void FromXml(XElement element)
        {
            if (element.Name != XmlName)
            {
                throw new ArgumentException();
            }
            // Each of the three children must be present, because each FromXml is handed the found
            // element directly with no null check.
            _status.FromXml(element.Element(Status.XmlName));
            _deviceInfo.FromXml(element.Element(DeviceInfo.XmlName));
            _batchInfo.FromXml(element.Element(BatchInfo.XmlName));
        }
        #endregion
    }
}
