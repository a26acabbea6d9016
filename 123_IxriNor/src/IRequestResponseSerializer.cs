using System.Xml.Serialization;
using IxriNor.Entity;
using IxriNor.Constant;
using System;

namespace IxriNor
{
    /// <summary>
    /// Interface for Request Response Serializer
    /// </summary>
    public interface IRequestResponseSerializer
    {
        /// <summary>
        /// Serialize Request String
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <param name="formatOutput"></param>
        /// <returns></returns>
        string SerializeRequest<T>(T value, bool formatOutput = true) where T : BraraVoBaseRequestResponse;


        /// <summary>
        /// Deserialize Response
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xmlStr"></param>
        /// <returns></returns>
        T DeserializeResponse<T>(string xmlStr);
    }
}
