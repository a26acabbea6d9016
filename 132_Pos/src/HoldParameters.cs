/*
 * Writes and reads a hold's clusivity, release type and minute count as attributes of a Hold
 * element. Given any XML, FromXml needs all three attributes, and only empty input leaves the
 * defaults.
 */
using System;
using System.Xml.Linq;

namespace Pos
{
    [Serializable]
    public class HoldParameters : ButtonBehaviorParameters
    {
        private const string ElementName = "Hold";

        private const string ClusivityAttribute = "Clusivity";
        private const string ReleaseTypeAttribute = "ReleaseType";
        private const string MinutesAttribute = "Minutes";

        public Clusivity Clusivity { get; set; }
        public ReleaseType ReleaseType { get; set; }
        public byte Minutes { get; set; }


        public static HoldParameters FromXml(string xml)
        {
            var parameters = new HoldParameters();

            if (!String.IsNullOrEmpty(xml))
            {
                var holdElement = XDocument.Parse(xml).Element(ElementName);
                // byte.Parse uses the current culture. It throws on a missing attribute (null) and
                // on text that is not a number, and it throws OverflowException above 255, for
                // example on 300.
                parameters.Minutes = byte.Parse((string)holdElement.Attribute(MinutesAttribute));
                // Enum names are matched case-insensitively and are the same names ToXml writes.
                parameters.Clusivity = (Clusivity)Enum.Parse(typeof(Clusivity), (string)holdElement.Attribute(ClusivityAttribute), true);
                parameters.ReleaseType = (ReleaseType)Enum.Parse(typeof(ReleaseType), (string)holdElement.Attribute(ReleaseTypeAttribute), true);
            }

            return parameters;
        }

        public override string ToXml()
        {
            XElement element = new XElement(ElementName);
            element.Add(new XAttribute(ClusivityAttribute, this.Clusivity));
            element.Add(new XAttribute(ReleaseTypeAttribute, this.ReleaseType));
            element.Add(new XAttribute(MinutesAttribute, Minutes));
            return element.ToString();
        }
    }
}
