using System;
using Syrator.Foundation;
using Pos.InStoreClientService.Message.Generic;
using Pos.InStoreClientService.Message.Interfaces;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Builds replies that carry an error code and message, with or without a data payload.
    /// </summary>
    public static class ResponseHelper
    {
        /// <summary>
        /// Create a generic response from a serializable object.
        /// </summary>
        /// <typeparam name="T">Generic value that must be serializable.</typeparam>
        /// <param name="data">The data object.</param>
        /// <param name="errorCode">Any Error code to set</param>
        /// <param name="error">The error if any.</param>
        public static IResponse<T> CreateResponse<T>(T data, Enum errorCode = null, string error = "") where T : ISerialize, new()
        {
            // The data is set before the error is added, so a reply can hold both a value and an
            // error.
            var result = new Response<T>();
            result.SetValue(data);
            // Called even with the defaults, a null code and an empty string; what that records is
            // left to Response.
            result.AddError(errorCode, error);
            return result;
        }

        /// <summary>
        /// Create a generic response.
        /// </summary>
        /// <param name="errorCode">The error code.</param>
        /// <param name="error">The error.</param>
        public static IResponse CreateResponse(Enum errorCode = null, string error = "")
        {
            var result = new Response();
            result.AddError(errorCode, error);
            return result;
        }
    }
}
