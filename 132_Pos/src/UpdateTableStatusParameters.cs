using Syrator.Foundation;
using System;
using System.Xml.Linq;

namespace Pos
{
    /// <summary>
    /// This class encapsulates the block parameters for any Layout button behavior which 
    /// updates the status of the selected table, where the block action is to update the table upon completion.
    /// </summary>
    [Serializable]
    public class UpdateTableStatusParameters : ButtonBehaviorParameters
    {
        private const string ElementName = "UpdateTableStatus";
        private const string StatusAttribute = "Status";
        public TableStatus TableStatus { get; set; }

        /// <summary>
        /// Null or empty input leaves TableStatus at the enum's default value. A missing Status
        /// attribute or an unknown name throws from Enum.Parse.
        /// </summary>
        public static UpdateTableStatusParameters FromXml(string xml)
        {
            var parameters = new UpdateTableStatusParameters();
            if (!string.IsNullOrEmpty(xml))
            {
                var doc = XDocument.Parse(xml).Element(ElementName);
                // The parse ignores case, so "open" and "Open" read the same. A numeric string is
                // also accepted as an enum value.
                parameters.TableStatus = (TableStatus)Enum.Parse(typeof(TableStatus), (string)doc.Attribute(StatusAttribute), true);
            }
            return parameters;
        }

        public override string ToXml()
        {
            var result = new XElement(ElementName);
            // Written as the enum member name, which the case-insensitive parse in FromXml reads
            // back.
            result.Add(new XAttribute(StatusAttribute, this.TableStatus));
            return result.ToString();
        }
    }
}
