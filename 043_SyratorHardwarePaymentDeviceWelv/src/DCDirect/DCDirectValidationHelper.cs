using Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Request.Base;
using Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Response.Base;
using Syrator.Hardware.PaymentDevice.WelvaVio.Entity;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect
{
    /// <summary>
    /// Request and response checks done around each DCDirect call.
    /// </summary>
    internal class DCDirectValidationHelper
    {
        /// <summary>
        /// When DCDirect is enabled, this is called prior to processing any request to validate that what was passed
        /// to the device is valid. This is not meant to hit any systemic validations, only validations at the request
        /// level - some of which may change depending on the request we're trying to send.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public BraraVoRequestValidationResult ValidateRequest<T>(T request) where T : BraraVoBaseRequestResponse
        {
            // The exact base request type is always accepted, even when it is null; only derived
            // types get the null check.
            if (typeof(T) == typeof(DCDirectBaseRequest))
            {
                return new BraraVoRequestValidationResult(true, string.Empty);
            }

            var validationMessage = string.Empty;
            var validated = true;

            if (request == null)
            {
                validationMessage = "Request cannot be null";
                validated = false;
            }

            return new BraraVoRequestValidationResult(validated, validationMessage);
        }

        /// <summary>
        /// After a successful request to the BraraVo device when DCDirect is enabled, this method should be called
        /// to make sure the response passes validation for what is expected from the BraraVo device. This is not
        /// meant to hit any systemic validations, only validations at the response level - some of which may change
        /// depending on the response we're expecting from the BraraVo device.
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public BraraVoRequestValidationResult ValidateResponse<T>(T response) where T : DCDirectBaseResponse
        {
            var validationMessage = string.Empty;
            var validated = true;

            if (response == null)
            {
                validationMessage = "Response cannot be null";
                validated = false;
            }

            return new BraraVoRequestValidationResult(validated, validationMessage);
        }

        /// <summary>
         /// Generate a common error response that can be used in places we have encountered a general
         /// transaction error that we need to inform back to the POS that it should cancel the
         /// transaction and let the customer retry.
         /// </summary>
         /// <returns></returns>
        public DCDirectBaseResponse GenerateTransactionErrorResponse(string errorMessage)
        {
            // Only CmdStatus and TextResponse are set; callers turn this into the expected
            // response type.
            return new DCDirectBaseResponse()
            {
                CmdStatus = CmdStatus.Error,
                TextResponse = errorMessage
            };
        }
    }
}
