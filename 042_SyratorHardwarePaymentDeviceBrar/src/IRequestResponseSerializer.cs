using Syrator.Hardware.PaymentDevice.BraraVo.PaymentExectionStrategy;
using System;

namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    /// <summary>
    /// Serializer interface to Serialze XML back and forth
    /// </summary>
    public interface IRequestResponseSerializer
    {
        /// <summary>
        /// Convert the ready to sent <paramref name="value"/> to string.
        /// </summary>
        /// <typeparam name="T">Any class with the ParParBaseRequestResponse</typeparam>
        /// <param name="value">The strongly typed object</param>
        /// <param name="formatOutput"> if true; otherwise, false.</param>
        /// <returns>normal string</returns>
        string SerializeRequest<T>(T value, bool formatOutput = true) where T : BraraVoBaseRequestResponse;

        /// <summary>
        /// Converts the <paramref name="xmlStr"/> into strong type object 
        /// </summary>
        /// <typeparam name="T">Any class</typeparam>
        /// <param name="xmlStr">Xml of the request/response class type</param>
        /// <returns>Response in a class object format.</returns>
        T DeserializeResponse<T>(string xmlStr);
    }
}
