/*
 * Parses the ReportDataRS reply into a status and grand totals, and also reads the device section.
 * Only status is required; an absent device or totals section leaves the matching pre-created
 * object unpopulated.
 */
using System;
using System.Xml.Linq;

namespace Syrator.Credit.Tsys
{
    internal class ReportDataResponse : Response
    {
        #region Fields and constants
        private readonly DeviceInfo _deviceInfo = new DeviceInfo();
        private readonly ReportGrandTotals _grandTotals = new ReportGrandTotals();
        private readonly Status _status = new Status();
        private const string XmlName = "ReportDataRS";
        #endregion

        #region Properties
        internal ReportGrandTotals GrandTotals
        {
            get { return _grandTotals; }
        }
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
            // Status has no null check here, so it must be present.
            _status.FromXml(element.Element(Status.XmlName));
            XElement child = element.Element(DeviceInfo.XmlName);
            if (child != null)
            {
                _deviceInfo.FromXml(child);
            }
            child = element.Element(ReportGrandTotals.XmlName);
            if (child != null)
            {
                // The totals hold only the raw row at this point; callers pick the row type
                // afterwards through GrandTotals.Row.GetData.
                _grandTotals.FromXml(child);
            }
        }
        #endregion
    }
}
