using Syrator.Foundation;
using System;
using System.Xml.Linq;

namespace Pos
{
    /// <summary>
    /// This class encapsulates the block parameters for any Layout button behavior which 
    /// requires a listing of system information, where the block action is to query the value of a single system information.
    /// </summary>
    [Serializable]
    public class SystemInformationParameters : ButtonBehaviorParameters
    {
        private const string ElementName = "SystemInformation";
        private const string SystemInformationIdAttribute = "SystemInformationId";
        public int SystemInformationId { get; set; }

        /// <summary>
        /// Null or empty input leaves SystemInformationId at 0. A different root element or a
        /// missing SystemInformationId attribute throws instead of defaulting.
        /// </summary>
        public static SystemInformationParameters FromXml(string xml)
        {
            var parameters = new SystemInformationParameters();
            if (!string.IsNullOrEmpty(xml))
            {
                var doc = XDocument.Parse(xml).Element(ElementName);
                parameters.SystemInformationId = (int)doc.Attribute(SystemInformationIdAttribute);
            }
            return parameters;
        }

        public override string ToXml()
        {
            var result = new XElement(ElementName);
            // Always written, even when 0, because FromXml requires the attribute to be present.
            result.Add(new XAttribute(SystemInformationIdAttribute, this.SystemInformationId));
            return result.ToString();
        }
    }
}
