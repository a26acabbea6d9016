using Syrator.Credit;
using Syrator.Gift.Paytronix.Messages;
using Syrator.Gift.Paytronix.Messages.Guest;
using Syrator.Gift.Paytronix.Resources;

namespace Pos.Loyalty.Paytronix.Handlers.Response
{
    /// <summary>
    /// Turns a Paytronix reply that is missing or not a success into a
    /// CardProcessorCommunicationException with the service's message.
    /// </summary>
    public static class ResultHandler
    {
        /// <summary>
        /// Transaction replies succeed with 200 or 201; otherwise the message reads, for example,
        /// "Card not found (404)".
        /// </summary>
        public static void CheckResult(ResponseBase response)
        {
            if (response == null)
            {
                throw new CardProcessorCommunicationException(UserMessages.UnexpectedApiResponse);
            }

            if (response.responseCode != 200 && response.responseCode != 201)
            {
                throw new CardProcessorCommunicationException($"{response.responseMessage} ({response.responseCode})");
            }
        }

        /// <summary>
        /// Guest replies carry result "success"; any other result comes with an error code and
        /// message.
        /// </summary>
        public static void CheckGuestResult(AccountInformationResponse response)
        {
            if (response == null)
            {
                throw new CardProcessorCommunicationException(UserMessages.UnexpectedApiResponse);
            }

            if (response.result != "success")
            {
                throw new CardProcessorCommunicationException($"{response.errorMessage} ({response.errorCode})");
            }
        }
    }
}
