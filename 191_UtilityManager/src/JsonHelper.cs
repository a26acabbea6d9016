using System;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UtilityManager
{
    /// <summary>
    /// JSON of the API. The terminal and host speak the numbered tags of the JsonProperty
    /// attributes; the POS speaks the property names, inside an outer object named after the
    /// request or response.
    /// </summary>
    public static class JsonHelper
    {
        /// <summary>
        /// blnUsePropertyNames writes the property names instead of the numbered tags;
        /// blnIgnoreNullValues leaves out the members that hold null.
        /// </summary>
        public static string SerializeJson(object obj, bool blnUsePropertyNames = false, bool blnIgnoreNullValues = false)
        {
            var settings = new JsonSerializerSettings
            {
                NullValueHandling = blnIgnoreNullValues ? NullValueHandling.Ignore : NullValueHandling.Include,
                ContractResolver = new AdsdkSpecVersionPropertyResolver(null, !blnUsePropertyNames)
            };
            return JsonConvert.SerializeObject(obj, settings);
        }

        /// <summary>
        /// Writes the members the given spec version knows, by property name, without nulls.
        /// </summary>
        public static string SerializeJsonBySpecVersion(object obj, string strSpecVersion, bool blnUseJsonPropertyNames)
        {
            var settings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                ContractResolver = new AdsdkSpecVersionPropertyResolver(strSpecVersion, blnUseJsonPropertyNames)
            };
            return JsonConvert.SerializeObject(obj, settings);
        }

        public static object DeSerializeJson(string strJson, Type type, bool blnUsePropertyNames)
        {
            var settings = new JsonSerializerSettings
            {
                MissingMemberHandling = MissingMemberHandling.Ignore,
                NullValueHandling = NullValueHandling.Ignore,
                ContractResolver = new AdsdkSpecVersionPropertyResolver(null, !blnUsePropertyNames)
            };
            return JsonConvert.DeserializeObject(strJson, type, settings);
        }

        /// <summary>
        /// {"Name":{...}} gives {...}; text without that outer object is returned as it is.
        /// </summary>
        public static string RemoveOuterBraces(string strName, string strJson)
        {
            var token = JToken.Parse(strJson);
            if (token is JObject obj && obj.Count == 1 && obj[strName] != null)
                return obj[strName].ToString(Formatting.None);
            return strJson;
        }

        public static string AddOuterBraces(string strName, string strJson)
        {
            return "{\"" + strName + "\":" + strJson + "}";
        }

        public static string GetRootTagNameFromJson(string strJson)
        {
            return ((JObject)JToken.Parse(strJson)).Properties().First().Name;
        }

        public static string PrintJson(string strJson)
        {
            return IsValidJson(strJson) ? JToken.Parse(strJson).ToString(Formatting.None) : strJson;
        }

        public static bool IsValidJson(string strJson)
        {
            if (string.IsNullOrWhiteSpace(strJson))
                return false;
            try
            {
                JToken.Parse(strJson);
                return true;
            }
            catch (JsonReaderException)
            {
                return false;
            }
        }

        /// <summary>
        /// Leaves out the properties that a newer spec version than the caller's added (their
        /// AdsdkSpec attribute), and names the members by property name unless the numbered tags
        /// are asked for.
        /// </summary>
        public class AdsdkSpecVersionPropertyResolver : DefaultContractResolver
        {
            private readonly string strSpecVersion;
            private readonly bool blnUseJsonPropertyNames;

            public AdsdkSpecVersionPropertyResolver(string specVersion, bool useJsonPropertyNames = true)
            {
                strSpecVersion = specVersion;
                blnUseJsonPropertyNames = useJsonPropertyNames;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                if (!blnUseJsonPropertyNames)
                    property.PropertyName = member.Name;
                var spec = member.GetCustomAttribute<AdsdkSpecAttribute>();
                if (spec != null && !string.IsNullOrEmpty(strSpecVersion)
                    && AesdkConstant.HtAdsdkSpecVersion.ContainsKey(spec.Version) && AesdkConstant.HtAdsdkSpecVersion.ContainsKey(strSpecVersion)
                    && (int)AesdkConstant.HtAdsdkSpecVersion[spec.Version] > (int)AesdkConstant.HtAdsdkSpecVersion[strSpecVersion])
                {
                    property.ShouldSerialize = _ => false;
                    property.Ignored = true;
                }
                return property;
            }
        }
    }
}
