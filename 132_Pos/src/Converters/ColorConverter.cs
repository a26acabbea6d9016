/*
 * Json.NET converter that builds a Color from a JSON object holding integer a, r, g and b fields,
 * and is never used for writing. Any failure while loading the object or reading a field, such as
 * a missing field, returns an empty Color instead of throwing.
 */
using System;
using System.Drawing;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace Pos.Converters
{
    public class ColorConverter : CustomCreationConverter<Color>
    {
        #region Property Overrides

        public override bool CanWrite => false;

        public override bool CanRead => true;

        #endregion

        #region Construction

        public ColorConverter() {}

        #endregion

        #region Method Overrides

        public override Color Create(Type objectType)
        {
            return new Color();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
                try
                {
                    var jsonObj = JObject.Load(reader);
                  // FromArgb throws for channel values outside 0 to 255, so those values also end
                  // in the catch and yield an empty Color.
                  return Color.FromArgb(
                         jsonObj["a"].Value<int>(), 
                         jsonObj["r"].Value<int>(), 
                         jsonObj["g"].Value<int>(), 
                         jsonObj["b"].Value<int>()
                     );
                }
                catch
                {
                    return new Color();
                }
        }

        #endregion
    }
}
