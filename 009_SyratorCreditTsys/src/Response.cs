/*
 * Base for inbound messages, each filling itself from one XML element.
 */
using System.Xml.Linq;

namespace Syrator.Credit.Tsys
{
    internal abstract class Response
    {
        #region Internal methods
        internal abstract void FromXml(XElement element);
        #endregion
    }
}
