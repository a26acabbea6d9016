/*
 * A result that succeeds exactly when no error code is set, with a message taken from the code's
 * description. Each AddError overload overwrites any earlier error, so only the last one is kept.
 */
using Pos.InStoreClientService.Message.Interfaces;
using Pos.InStoreClientService.Utilities;
using System;

namespace Pos.InStoreClientService.Message.Generic
{
    public class Response : IResponse
    {
        public Response()
        {
        }

        public Response(Enum errorCode = null, string error = "")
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

        public Enum ErrorCode { get; private set; }
        public string ErrorMessage { get; private set; }

        public bool Success
        {
            get { return ErrorCode == null; }
        }

        public void AddError(Enum errorCode, string errorMessage = "")
        {
            ErrorCode = errorCode;
            // In this general overload the second argument is the message itself. An empty message
            // falls back to the code's description, and a null code clears the error, which makes
            // Success true.
            ErrorMessage = string.IsNullOrEmpty(errorMessage) && errorCode != null ? errorCode.GetDescription() : errorMessage;
        }

        public void AddError(ResponseErrorCode errorCode, string key = "")
        {
            ErrorCode = errorCode;
            // Here key is a format argument: the description is the format string and key fills
            // {0}. For example, a description of "Item {0} missing" with key A1 gives "Item A1
            // missing".
            ErrorMessage = string.IsNullOrEmpty(key) ? errorCode.GetDescription() : string.Format(errorCode.GetDescription(), key);
        }

        public void AddError(EmployeeServiceErrors errorCode, string key = "")
        {
            ErrorCode = errorCode;
            ErrorMessage = string.IsNullOrEmpty(key) ? errorCode.GetDescription() : string.Format(errorCode.GetDescription(), key);
        }
    }
}
