/*
 * Holds the single ROW inside a GrandTotals element. Parsing of the row's contents is deferred to
 * ReportRow.GetData, so this class needs no knowledge of report types.
 */
using System.Xml.Linq;

namespace Syrator.Credit.Tsys
{
    internal class ReportGrandTotals
    {
        #region Fields and constants
        private readonly ReportRow _row = new ReportRow();
        internal const string XmlName = "GrandTotals";
        #endregion

        #region Properties
        internal ReportRow Row
        {
            get { return _row; }
        }
        #endregion

        #region Internal methods
        internal void FromXml(XElement element)
        {
            _row.FromXml(element.Element(ReportRow.XmlName));
        }
        #endregion
    }
}
