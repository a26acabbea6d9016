using RestSharp;
using RestSharp.Deserializers;
using System.Collections.Generic;
using System.Net;


namespace Pos.Loyalty.Beanstalk.Response
{
    /// <summary>
    /// A base response class for Beanstalk calls
    /// </summary>
    public class BeanstalkLoyaltyResponse : IRestResponse<BeanstalkLoyaltyResponse>
    {
        /// <summary>
        /// The custom message returned from Beanstalk
        /// </summary>
        [DeserializeAs(Name = "CUSTOM_MESSAGE")]
        public string CustomMessage { get; set; }

        /// <summary>
        /// Nested BeanstalkLoyaltyResponse object
        /// </summary>
        public BeanstalkLoyaltyResponse Data { get; set; }

        /// <summary>
        /// The error message returned from Beanstalk
        /// </summary>
        [DeserializeAs(Name = "ERROR")]
        public string Error { get; set; }

        /// <summary>
        /// The object representing the RESTfulService exception if one occurred (Used if RestSharp throws an exception)
        /// </summary>
        public System.Exception ErrorException { get; set; }

        /// <summary>
        /// The string message of the exception if an error occurred (Used if RestSharp throws an exception)
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Beanstalk Status code
        /// </summary>
        [DeserializeAs(Name = "SUCCESS")]
        public string Success { get; set; }
        
        /// <summary>
        /// The warning message returned from Beanstalk
        /// </summary>
        [DeserializeAs(Name = "WARN")]
        public string Warning { get; set; }
        #region IRestResponse Members
        /// <summary>
        /// The members below let this type stand as RestSharp's IRestResponse. They carry transport
        /// data, while Beanstalk's own outcome is in Success, Error and Warning above.
        /// </summary>
        public string Content { get; set; }

        public string ContentEncoding { get; set; }

        public long ContentLength { get; set; }

        public string ContentType { get; set; }

        /// <summary>
        /// Cookies and Headers have no setter, no initializer and no constructor assigning them, so
        /// on this type they are always null.
        /// </summary>
        public IList<RestResponseCookie> Cookies { get; }

        public IList<Parameter> Headers { get; }

        public byte[] RawBytes { get; set; }

        public IRestRequest Request { get; set; }

        /// <summary>
        /// ResponseStatus and StatusCode describe the HTTP exchange only. A completed 200 response
        /// can still carry a Beanstalk ERROR.
        /// </summary>
        public ResponseStatus ResponseStatus { get; set; }

        public System.Uri ResponseUri { get; set; }

        public string Server { get; set; }

        public HttpStatusCode StatusCode { get; set; }

        public string StatusDescription { get; set; }

        public bool IsSuccessful { get; set; }

        public System.Version ProtocolVersion { get; set; }
        #endregion
    }
}
