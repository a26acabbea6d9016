using Microsoft.Extensions.Logging;
using Payment.Contactless.Providers.Constants;
using Payment.Contactless.Providers.Helpers;
using Payment.Contactless.Providers.Models;
using Polly;
using Pos.Contactless.Providers.Enums;
using Pos.Contactless.Providers.Utility;
using System;
using System.Net.Http;
using System.Text;

namespace Payment.Contactless.Providers.HttpClientService
{
    /// <summary>
    /// Validates a request, posts it as JSON to the endpoint (retrying a failed send), and reads
    /// the reply into the response type with its status set from the HTTP status.
    /// </summary>
    public class HttpClientWithRetryService : IHttpClientWithRetryService
    {
        private const int RetryCount = 3;

        private readonly ILogger<HttpClientWithRetryService> _logger;
        private readonly IJsonSerialzer _serializer;
        private readonly IHttpClientProxy _httpClient;
        private readonly IValidationHelper _validationHelper;

        public HttpClientWithRetryService(ILoggerFactory loggerFactory, IJsonSerialzer serializer, IHttpClientProxy httpClient, IValidationHelper validationHelper)
        {
            _logger = loggerFactory.CreateLogger<HttpClientWithRetryService>();
            _serializer = serializer;
            _httpClient = httpClient;
            _validationHelper = validationHelper;
        }

        public T2 ProcessRequest<T1, T2>(string endpoint, T1 request) where T1 : BaseRequest where T2 : BaseResponse
        {
            var validation = _validationHelper.ValidateRequest(request);
            if (!validation.IsValid)
            {
                return ErrorResponse<T2>(validation.ErrorMessage);
            }

            var json = _serializer.SerializeRequest(request, false);
            _httpClient.RequestUri = endpoint;
            var httpResponse = Policy
                .Handle<HttpRequestException>()
                .WaitAndRetry(RetryCount, i => TimeSpan.FromSeconds(i), (exception, timeSpan, retry, context) =>
                    _logger.LogWarning(exception, $"{ContactlessProviders.ContactlessPrefix} - {endpoint} attempt {retry}/{RetryCount} failed"))
                .Execute(() => _httpClient.PostAsync(new StringContent(json, Encoding.UTF8, "application/json")).GetAwaiter().GetResult());

            var body = httpResponse.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            if (!httpResponse.IsSuccessStatusCode)
            {
                return ErrorResponse<T2>(string.Format(ContactlessProviders.FailedMessage, (int)httpResponse.StatusCode));
            }

            var response = _serializer.DeserializeResponse<T2>(string.IsNullOrWhiteSpace(body) ? "{}" : body);
            response.Status = OperationStatus.Success;
            response.Message = ContactlessProviders.SuccessMessage;
            validation = _validationHelper.ValidateResponse(response);
            return validation.IsValid ? response : ErrorResponse<T2>(validation.ErrorMessage);
        }

        private T2 ErrorResponse<T2>(string message) where T2 : BaseResponse
        {
            var error = _validationHelper.GenerateTransactionErrorResponse(message);
            var response = _serializer.DeserializeResponse<T2>("{}");
            response.Status = error.Status;
            response.Message = error.Message;
            return response;
        }
    }
}
