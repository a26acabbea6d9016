/*
 * Base for report row types parsed from a ReportRow's data element.
 */
using System.Xml.Linq;

namespace Syrator.Credit.Tsys
{
    internal abstract class ReportData
    {
        #region Internal methods
        internal abstract void FromXml(XElement element);
        #endregion
    }
}
