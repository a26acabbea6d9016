using System;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json;

namespace Syrator.Credit.Core.Serializers.Newtonsoft
{
    /// <summary>
    /// Writes an XML request as JSON for the log. An element carrying a Mask attribute has its
    /// value masked: Mask="true" keeps the last four characters, Mask="false" hides it all. The
    /// attribute itself is left out.
    /// </summary>
    public class XMLMaskJSONConverter : JsonConverter
    {
        private readonly Type _type;

        public XMLMaskJSONConverter(Type type)
        {
            _type = type;
        }

        public override bool CanRead => false;

        public override bool CanConvert(Type objectType) => _type.IsAssignableFrom(objectType);

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var element = new XElement((XElement)value);
            foreach (var masked in element.DescendantsAndSelf().Where(i => i.Attribute("Mask") != null).ToList())
            {
                var showLastFour = bool.TryParse(masked.Attribute("Mask").Value, out var flag) && flag;
                masked.Attribute("Mask").Remove();
                if (!masked.HasElements && !string.IsNullOrEmpty(masked.Value))
                {
                    masked.Value = showLastFour ? CardHelper.MaskNumber(masked.Value) : new string('*', masked.Value.Length);
                }
            }

            writer.WriteRawValue(JsonConvert.SerializeXNode(element, writer.Formatting));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
