/*
 * Parses the batch-total grand-total report row into sale and return counts and amounts. It is one
 * concrete ReportData, produced when ReportRow.GetData is asked for this type.
 */
using System.Xml.Linq;

namespace Syrator.Credit.Tsys
{
    internal class BatchTotalGrandTotalReportData : ReportData
    {
        #region Fields and constants
        private const string ReturnCountXmlName = "RETURN_COUNT";
        private const string ReturnTotalXmlName = "RETURN_TOTAL";
        private const string SalesAmountXmlName = "SALES_AMOUNT";
        private const string SalesCountXmlName = "SALES_COUNT";
        private int _returnCount;
        private decimal _returnTotal;
        private decimal _salesAmount;
        private int _salesCount;
        #endregion

        #region Properties
        internal int ReturnCount
        {
            get { return _returnCount; }
        }
        internal decimal ReturnTotal
        {
            get { return _returnTotal; }
        }
        internal decimal SalesAmount
        {
            get { return _salesAmount; }
        }
        internal int SalesCount
        {
            get { return _salesCount; }
        }
        #endregion

        #region Internal methods
        internal override void FromXml(XElement element)
        {
            // All four uppercase children are required and must be integers, because the explicit
            // int cast throws on a missing element or non-numeric text. The two totals are
            // converted with TsysHelper.GetAmount, while the counts are kept as read.
            _returnCount = (int)element.Element(ReturnCountXmlName);
            _returnTotal = TsysHelper.GetAmount((int)element.Element(ReturnTotalXmlName));
            _salesAmount = TsysHelper.GetAmount((int)element.Element(SalesAmountXmlName));
            _salesCount = (int)element.Element(SalesCountXmlName);
        }
        #endregion
    }
}
