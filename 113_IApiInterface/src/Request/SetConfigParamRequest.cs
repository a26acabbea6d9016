/*
 * Sends a session id and a list of ParamInfo entries, reusing the ParamInfo type from the response
 * namespace.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ParamInfo = IApiInterface.Response.ParamInfo;

namespace IApiInterface.Request
{
    [XmlRoot(ElementName = "SetConfigParamRequest")]
    public class SetConfigParamRequest : TerminalRequestBase
    {
        public string SessionId { get; set; }
        public SetConfigParamDetails SetConfigParamDetails { get; set; }
    }

    public class SetConfigParamDetails
    {
        /// <summary>
        /// In XML each entry becomes a repeated ParamInfo element with no wrapping element.
        /// </summary>
        [XmlElement(ElementName = "ParamInfo")]
        public List<ParamInfo> ParamInfo { get; set; }
    }
}
