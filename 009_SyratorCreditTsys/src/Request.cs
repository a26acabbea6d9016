/*
 * Base for outbound messages, each rendering itself as one XML element.
 */
using System.Xml.Linq;

namespace Syrator.Credit.Tsys
{
    internal abstract class Request
    {
        #region Internal methods
        internal abstract XElement ToXml();
        #endregion
    }
}
