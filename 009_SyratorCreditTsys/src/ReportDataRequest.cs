/*
 * Builds the ReportDataRQ request, which names the report to fetch for a device. After validation,
 * the ReportId enum is turned into its wire value by TsysHelper.GetReportId.
 */
using System;
using System.Xml.Linq;

namespace Syrator.Credit.Tsys
{
    internal class ReportDataRequest : Request
    {
        #region Fields and constants
        private const string ReportIdXmlName = "ReportID";
        private const string XmlName = "ReportDataRQ";
        #endregion

        #region Properties
        internal DeviceInfo DeviceInfo { get; set; }
        internal ReportId ReportId { get; set; }
        #endregion

        #region Internal methods
        internal override XElement ToXml()
        {
            Validate();
            XElement element = new XElement(XmlName);
            element.Add(DeviceInfo.ToXml());
            element.Add(new XElement(ReportIdXmlName, TsysHelper.GetReportId(ReportId)));
            return element;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Both parts are required: a null DeviceInfo, or a ReportId of 0 (the enum default),
        /// throws ArgumentException before any XML exists.
        /// </summary>
        private void Validate()
        {
            if (DeviceInfo == null)
            {
                throw new ArgumentException("DeviceInfo is required");
            }
            if (ReportId == 0)
            {
                throw new ArgumentException("ReportId is required");
            }
        }
        #endregion
    }
}
