/*
 * Holds a handler outcome: data, message, numeric result code and HTTP status. Empty builds a new
 * instance on each access, with null data, an empty message, code 0 and 204 NoContent.
 */
using System.Net;

namespace Pos.Register.InStoreApi.RequestHandlers
{
    public class RequestResult
    {
        public object Data { get; set; }

        public string Message { get; set; }

        public int ResultCode { get; set; }

        public HttpStatusCode StatusCode { get; set; }

        public RequestResult(object data, string message, int resultCode, HttpStatusCode statusCode)
        {
            Data = data;
            Message = message;
            ResultCode = resultCode;
            StatusCode = statusCode;
        }

        public static RequestResult Empty => new RequestResult(null, string.Empty, 0, HttpStatusCode.NoContent);
    }
}
