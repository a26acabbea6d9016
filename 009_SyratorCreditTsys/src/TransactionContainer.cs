/*
 * Forms the outermost InfoNox_Interface envelope, which holds exactly one MessageContainer. ToXml
 * nests the container's XML inside it, and FromXml replaces the held container with a new one
 * built from the lone child. A full message is InfoNox_Interface, then TransNox_API_Interface,
 * then the request or response element.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace Syrator.Credit.Tsys
{
    internal class TransactionContainer
    {
        #region Fields and constants
        private MessageContainer _messageContainer;
        private const string XmlName = "InfoNox_Interface";
        #endregion

        #region Properties
        internal MessageContainer MessageContainer
        {
            get { return _messageContainer; }
        }
        #endregion

        #region Constructors and destructors
        internal TransactionContainer(MessageContainer messageContainer)
        { _messageContainer = messageContainer; }
        #endregion

        #region Internal methods
        internal void FromXml(XElement element)
        {
            if (element.Name != XmlName)
            {
                throw new ArgumentException();
            }
            _messageContainer = new MessageContainer();
            // Single throws unless there is exactly one child, and the previous container is
            // discarded.
            _messageContainer.FromXml(element.Elements().Single());
        }

        internal XElement ToXml()
        {
            if (_messageContainer == null)
            {
                throw new InvalidOperationException();
            }
            var element = new XElement(XmlName);
            element.Add(_messageContainer.ToXml());
            return element;
        }
        #endregion
    }
}
