/*
 * Reads the sale and return counts and amounts from a Batch_Info element. The amounts are read as
 * integers and then passed through TsysHelper.GetAmount.
 */
using System.Xml.Linq;

namespace Syrator.Credit.Tsys
{
    internal class BatchInfo
    {
        #region Fields and constants
        internal const string XmlName = "Batch_Info";
        private int _returnCount;
        private decimal _returnAmount;
        private decimal _saleAmount;
        private int _saleCount;
        #endregion

        #region Internal methods
        internal void FromXml(XElement element)
        {
            // Each of the four children is expected to exist. An empty one is skipped and its
            // field keeps its previous value, which is zero on a fresh instance. A non-empty one
            // must hold an integer.
            var child = element.Element("SaleCount");
            if (child.Value != string.Empty)
            {
                _saleCount = (int)child;
            }
            child = element.Element("SaleAmount");
            if (child.Value != string.Empty)
            {
                _saleAmount = TsysHelper.GetAmount((int)child);
            }
            child = element.Element("ReturnCount");
            if (child.Value != string.Empty)
            {
                _returnCount = (int)child;
            }
            child = element.Element("ReturnAmount");
            if (child.Value != string.Empty)
            {
                _returnAmount = TsysHelper.GetAmount((int)child);
            }
        }
        #endregion
    }
}
