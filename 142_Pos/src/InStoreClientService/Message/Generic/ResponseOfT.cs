/*
 * Extends Response with a value of type T. Success still depends only on the error code, so a
 * response may carry both a value and an error.
 */
using System;

namespace Pos.InStoreClientService.Message.Generic
{
    public class Response<T> : Response, Interfaces.IResponse<T>
        where T : new()
    {
        public Response()
        {
        }

        /// <summary>
        /// With the default null code, AddError leaves the response successful, holding the given
        /// value.
        /// </summary>
        public Response(T data, Enum errorCode = null, string error = "")
        {
            SetValue(data);
            AddError(errorCode, error);
        }

        public Response(Enum errorCode, string error = "")
        {
            AddError(errorCode, error);
        }

        public Response(ResponseErrorCode errorCode, string key = "")
        {
            AddError(errorCode, key);
        }

        public Response(EmployeeServiceErrors errorCode, string key = "")
        {
            AddError(errorCode, key);
        }

        public T Value { get; private set; }

        public void SetValue(T value)
        {
            Value = value;
        }
    }
}
