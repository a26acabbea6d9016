/*
 * Checks a SessionM API response. A null response or one with an HTTP code other than 200 is
 * logged with the caller's name and the error code, message and stack trace, optionally shown to
 * the cashier, and reported as false.
 */
using Pos.Loyalty.SessionM.Client;
using Microsoft.Extensions.Logging;
using Pos.Loyalty.SessionM.Handlers.DialogBox;
using System.Runtime.CompilerServices;

namespace Pos.Loyalty.SessionM.Handlers.Response
{
    public class WebResponseHandler : IWebResponseHandler
    {
        private ILogger _logger;
        private IDialogBoxHandler _dialogBoxHandler;

        public WebResponseHandler(ILogger logger, IDialogBoxHandler dialogBoxHandler)
        {
            _logger = logger;
            _dialogBoxHandler = dialogBoxHandler;
        }

        /// <summary>
        /// callingMethodName is filled automatically with the calling member's name. Every code
        /// other than exactly 200, including other 2xx codes, counts as a failure.
        /// </summary>
        public bool IsValidResponse(GeneralResponseContainer response, bool showErrorMessage = true, [CallerMemberName] string callingMethodName = "")
        {
            if (response == null || response.httpResponseCode != 200)
            {
                _logger?.LogInformation($"SessionM API returned an error while executing {callingMethodName}:{Constants.NL}" +
                        $"Code: {response?.errors?.Code}{Constants.NL}{Constants.NL}Message: {response?.errors?.Message}{Constants.NL}{Constants.NL}StackTrace:{Constants.NL}{response?.errors?.StackTrace}");
                if (showErrorMessage)
                {
                    _dialogBoxHandler?.Show(response?.errors?.Message);
                }
                return false;
            }
            return true;
        }
    }
}
