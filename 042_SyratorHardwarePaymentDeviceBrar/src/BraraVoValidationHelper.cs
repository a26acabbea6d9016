/*
 * Checks BraraVo requests and responses before they are used and reports the outcome as a result
 * that holds a validity flag and a message. Requests need a non-blank POSID and CCTID, which
 * IsValidRequest checks, while responses only need to be non-null.
 * GenerateTransactionErrorResponse wraps a message in a transaction response with response code
 * "999999", so a failure can be handed back in the normal response shape.
 */
using Syrator.Hardware.PaymentDevice.BraraVo.Constants;
using Microsoft.Extensions.Logging.Abstractions;

namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    /// <summary>
    /// Provides helper methods to BraraVo validation
    /// </summary>
    public class BraraVoValidationHelper
    {
        /// <summary>
        /// Validate a payment request.
        /// </summary>
        /// <typeparam name="T">Request object type.</typeparam>
        /// <param name="request">Request object to validate.</param>
        /// <returns>Validation result object.</returns>
        public BraraVoRequestValidationResult ValidateRequest<T>(T request) where T : BraraVoBaseRequest
        {
            // The test uses the compile-time type argument, not the runtime type. A
            // BraraVoTransRequest passed as BraraVoBaseRequest has its IDs checked, while one
            // passed as itself is accepted without any checks, even when it is null.
            if (typeof(T) == typeof(BraraVoTransRequest))
            {
                return new BraraVoRequestValidationResult(true, "");
            }

            string errMsg = string.Empty;
            bool isValid = true;
            if (request == null)
            {
                errMsg = "Request cannot be null";
                isValid = false;
            }
            else
            {
                return IsValidRequest(request.POSID, request.CCTID);
            }

            // This is reached only for a null request, because a non-null one returns the
            // IsValidRequest result above.
            return new BraraVoRequestValidationResult(isValid, errMsg);
        }


        /// <summary>
        /// Validate a payment response.
        /// </summary>
        /// <typeparam name="T">Response object type.</typeparam>
        /// <param name="response">Response object to validate.</param>
        /// <returns>Validation result object.</returns>
        public BraraVoRequestValidationResult ValidateResponse<T>(T response) where T : BraraVoBaseResponse
        {
            string errMsg = string.Empty;
            bool isValid = true;
            if (response == null)
            {
                errMsg = "Response cannot be null";
                isValid = false;
            }

            return new BraraVoRequestValidationResult(isValid, errMsg);
        }

        public BraraVoRequestValidationResult IsValidRequest(string POSID, string CCTID)
        {
            // Null, empty and whitespace-only values all fail, so a POSID of " " is rejected just
            // like a missing one.
            bool isValid = !string.IsNullOrWhiteSpace(POSID) && !string.IsNullOrWhiteSpace(CCTID);
            string errMsg = "";
            if (!isValid)
            {
                errMsg = Resources.Messages.EmptyPOSIdOrBELTETRAId;
            }

            return new BraraVoRequestValidationResult(isValid, errMsg);
        }

        /// <summary>
        /// Generate a transaction error response.
        /// </summary>
        public BraraVoTransResponse GenerateTransactionErrorResponse(string errorMessage)
        {
            // The message sits in TransDetailsData.TransDetailData, where a device reply carries
            // its response text.
            BraraVoTransResponse response = new BraraVoTransResponse { TransDetailsData = new TransDetailsData { TransDetailData = new TransDetailData { TransactionResponseText = errorMessage, ResponseCode = "999999" } } };

            return response;
        }
    }
}
