/*
 * Template for one REST call to the service. The constructor checks and copies the handler args.
 * Execute builds the request, sends it, maps transport errors and failure statuses to
 * InStoreFrontendServiceException, and passes other responses to ProcessResponse. Subclasses
 * supply GetResource and, where needed, GetBody, GetResultFromResponse or their own
 * AddAuthorizationHeader. Each instance keeps its last request, response and envelope, and
 * SetExceptionData reads them, so every exception carries whatever context exists when it is
 * thrown.
 */
using System;
using System.Linq;
using System.Net;
using InStoreFrontendService.Client.Services;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using RestSharp;

namespace InStoreFrontendService.Client.RequestHandlers
{
    public abstract class RequestHandler<TRequest, TResult>
        where TRequest : class
        where TResult : class
    {
        private readonly string _authorizationToken;
        private IRestRequest _restRequest;
        private IRestResponse _restResponse;        
        private readonly string _version;
        /// <summary>
        /// Set from the response Date header when a call returns 401. A subclass uses it when
        /// signing a repeat attempt.
        /// </summary>
        public  DateTimeOffset? _serverTime;

        /// <summary>
        /// 32 hex digits without dashes, created once per handler, so repeated Execute calls on one
        /// instance share it. It is sent as a header and attached to every exception.
        /// </summary>
        protected string CorrelationId { get; } = Guid.NewGuid().ToString("N");

        protected Guid LocationId { get; }

        protected ILogger Logger { get; }

        protected Method Method { get; }

        protected TRequest Request { get; }

        protected WebServiceResponseEnvelope ResponseEnvelope { get; set; }

        protected IRestClient RestClient { get; }

        protected int TerminalId { get; }

        protected RequestHandler(RequestHandlerArgs<TRequest> args, Method method)
        {
            if (args == null)
            {
                throw new ArgumentNullException(nameof(args));
            }

            // The location is part of every resource path and location header, so the empty Guid
            // is refused.
            if (args.LocationId == Guid.Empty)
            {
                throw new ArgumentException("Invalid location ID.");
            }

            _authorizationToken = args.AuthorizationToken;
            _version = args.Version;

            LocationId = args.LocationId;
            Logger = args.Logger;

            Method = method;

            Request = args.Request ?? throw new ArgumentNullException(nameof(Request));

            RestClient = args.RestClient ?? throw new ArgumentNullException(nameof(RestClient));
            
            TerminalId = args.TerminalId;
        }

        protected virtual void AddAuthorizationHeader(IRestRequest request)
        {
            request.AddHeader("Authorization", $"Bearer {_authorizationToken}");
        }

        protected InStoreFrontendServiceException CreateException(Exception innerException)
        {
            return SetExceptionData(new InStoreFrontendServiceException(innerException));
        }

        protected InStoreFrontendServiceException CreateException(string message)
        {
            return SetExceptionData(new InStoreFrontendServiceException(message));
        }

        /// <summary>
        /// Headers go on first, then the JSON body, and the authorization header last, so a signing
        /// override sees the final method, resource and body. The location header uses the dashless
        /// N format, while the path uses the default dashed form.
        /// </summary>
        protected virtual IRestRequest CreateRestRequest()
        {
            var request = new RestRequest
            {
                Method = Method,
                Resource = GetResource()
            };

            request.AddHeader("Accept-Encoding", "gzip");
            request.AddHeader("Syrator-Client-Version", _version);
            request.AddHeader("Syrator-Correlation-ID", CorrelationId);
            request.AddHeader("Syrator-Location-ID", LocationId.ToString("N"));
            request.AddHeader("Syrator-Terminal-ID", TerminalId.ToString());

            var body = GetBody();
            // Content-Type and a body are added only when a subclass returns a body. Handlers that
            // keep the default null send headers only.
            if (body != null)
            {
                request.AddHeader("Content-Type", "application/json");
                request.JsonSerializer = new RestSharpJsonNetSerializer();
                request.AddJsonBody(body);
            }
            
            AddAuthorizationHeader(request);

            return request;
        }

        public virtual TResult Execute()
        {
            _restRequest = CreateRestRequest();

            try
            {
                // Exceptions thrown by the client itself are wrapped here. A transport failure may
                // instead arrive as ErrorException, which is checked next.
                _restResponse = RestClient.Execute(_restRequest);
            }
            catch (Exception ex)
            {
                throw CreateException(ex);
            }

            if (_restResponse.ErrorException != null)
            {
                throw CreateException(_restResponse.ErrorException);
            }

            var isSuccessResult = IsSuccessResponse(_restResponse);

            // A successful call whose result type is Void returns the singleton without reading
            // the body.
            if (isSuccessResult && typeof(TResult) == typeof(Void))
            {
                return Void.Value as TResult;
            }

            // 502 and 401 are thrown with just the status name, for example "Unauthorized", which
            // AuthenticateHandler matches. Other failures go to ProcessResponse to read the
            // server's message.
            if (!isSuccessResult)
            {
                if (_restResponse.StatusCode == HttpStatusCode.BadGateway)
                {
                    throw CreateException(_restResponse.StatusCode.ToString());
                }
                else if (_restResponse.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // The Date header is kept as the server's clock for a later signed retry.
                    _serverTime = DateTimeOffset.Parse(_restResponse.Headers.Where(x => x.Name.Equals("Date")).FirstOrDefault().Value.ToString());
                    throw CreateException(_restResponse.StatusCode.ToString());
                }
            }
            return ProcessResponse(_restResponse, isSuccessResult);
        }

        protected virtual object GetBody()
        {
            return null;
        }

        /// <summary>
        /// Example: "authenticate" becomes v1/locations/{location}/authenticate, with the Guid in
        /// its default dashed form.
        /// </summary>
        protected string GetLocationResource(string resource)
        {
            return $"v1/locations/{LocationId}/{resource}";
        }

        /// <summary>
        /// Example: region r, bucket b and key k give v1/locations/{location}/s3/r/b/k. The parts
        /// are inserted as given, without escaping.
        /// </summary>
        protected string GetS3Resource(string region, string bucketName, string key)
        {
            return GetLocationResource($"s3/{region}/{bucketName}/{key}");
        }

        protected abstract string GetResource();

        /// <summary>
        /// The default throws, so any handler with a non-Void result must override it.
        /// </summary>
        protected virtual TResult GetResultFromResponse(IRestResponse response)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Only 200 through 299 count as success: 204 passes and 304 fails.
        /// </summary>
        protected virtual bool IsSuccessResponse(IRestResponse response)
        {
            return (int)response.StatusCode >= 200 && (int)response.StatusCode < 300;
        }

        protected WebServiceResponseEnvelope ParseResponseContent(string content)
        {
            try
            {
                return JsonConvert.DeserializeObject<WebServiceResponseEnvelope>(content);
            }
            catch (Exception ex)
            {
                throw CreateException(ex);
            }
        }

        /// <summary>
        /// On failure the envelope is parsed and kept, so SetExceptionData can attach its code,
        /// message and data. A null envelope or message falls back to text such as "Unknown error.
        /// (Http StatusCode:NotFound)".
        /// </summary>
        protected virtual TResult ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            if (isSuccessResult)
            {
                return GetResultFromResponse(restResponse);
            }

            ResponseEnvelope = ParseResponseContent(restResponse.Content);

            var message = ResponseEnvelope?.Message ?? $"Unknown error. (Http StatusCode:{restResponse.StatusCode})";

            throw CreateException(message);
        }

        /// <summary>
        /// Each value goes through AddData, so serializable values are stored as they are and
        /// others as strings. The null checks matter because a failure before sending has no
        /// response yet. The envelope's Data is stored as compact JSON text.
        /// </summary>
        protected T SetExceptionData<T>(T exception)
            where T : Exception
        {
            exception.AddLocationIdData(LocationId).AddCorrelationIdData(CorrelationId);

            if (_restRequest is not null)
            {
                exception.AddData("resource", _restRequest.Resource);
            }

            if (_restResponse is not null)
            {
                exception.AddData("statusCode", _restResponse.StatusCode);

                if (!string.IsNullOrWhiteSpace(_restResponse.StatusDescription))
                {
                    exception.AddData("statusDescription", _restResponse.StatusDescription);
                }

                if (!string.IsNullOrWhiteSpace(_restResponse.Content))
                {
                    exception.AddData("response.Content", _restResponse.Content);
                }
            }

            if (ResponseEnvelope is not null)
            {
                if (ResponseEnvelope.ResultCode.HasValue)
                {
                    exception.AddData("responseEnvelope.ResultCode", ResponseEnvelope.ResultCode);
                }

                if (!string.IsNullOrWhiteSpace(ResponseEnvelope.Message))
                {
                    exception.AddData("responseEnvelope.Message", ResponseEnvelope.Message);
                }

                if (ResponseEnvelope.Data is not null)
                {
                    exception.AddData("responseEnvelope.Data", ResponseEnvelope.Data.ToString(Formatting.None));
                }
            }

            return exception;
        }
    }
}
