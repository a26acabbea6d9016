/*
 * Wraps a single request or response in the TransNox_API_Interface element. The request
 * constructor is used for sending, where ToXml nests the request's XML. The parameterless one is
 * used for receiving, where FromXml stores the lone child and GetResponse later parses it into the
 * caller's chosen Response type.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace Syrator.Credit.Tsys
{
    internal class MessageContainer
    {
        #region Fields and constants
        private const string XmlName = "TransNox_API_Interface";
        private readonly Request _request;
        private XElement _requestElement;
        #endregion

        #region Constructors and destructors
        internal MessageContainer() { }

        internal MessageContainer(Request request)
        {
            _request = request;
        }
        #endregion

        #region Internal methods
        internal void FromXml(XElement element)
        {
            if (element.Name != XmlName)
            {
                throw new ArgumentException();
            }
            // Single throws unless the envelope has exactly one child element.
            _requestElement = element.Elements().Single();
        }

        internal T GetResponse<T>()
            where T : Response, new()
        {
            // FromXml must run first, and each call builds a new response from the stored element.
            T response = new T();
            response.FromXml(_requestElement);
            return response;
        }

        internal XElement ToXml()
        {
            if (_request == null)
            {
                throw new InvalidOperationException();
            }
            var element = new XElement(XmlName);
            element.Add(_request.ToXml());
            return element;
        }
        #endregion
    }
}
