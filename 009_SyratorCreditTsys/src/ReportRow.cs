/*
 * Keeps a report row's raw XML and parses it on demand into whichever ReportData subtype the
 * caller names. Each GetData call creates and fills a new instance.
 */
using System.Xml.Linq;

namespace Syrator.Credit.Tsys
{
    internal class ReportRow
    {
        #region Fields and constants
        private XElement _dataElement;
        internal const string XmlName = "ROW";
        #endregion

        #region Internal methods
        internal void FromXml(XElement element)
        {
            _dataElement = element;
        }

        internal T GetData<T>()
            where T : ReportData, new()
        {
            T reportData = new T();
            reportData.FromXml(_dataElement);
            return reportData;
        }
        #endregion
    }
}
