using System;

namespace Fenletec.PosLib.Common.Enums
{
    /// <summary>
    /// Positive values mirror HTTP status codes; negative values are failures raised on this side
    /// before any HTTP response exists.
    /// </summary>
    public enum ResponseStatus
    {
        OK = 200, //Successful
        CREATED = 201, //Successful
        ACCEPTED = 202, //Successful
        NOTMODIFIED = 304,
        NOTFOUND = 404,
        BADREQUEST = 400, //Request Structure is Malformed
        UNAUTHORIZED = 401, //unauthorized that may not exist in the database yet
        PRECONDITIONFAILED = 412,
        UNPROCESSABLE_ENTITY = 422,
        INTERNAL_SERVER_ERROR = 500,
        BADGATEWAY = 502,
        EXCEPTION = -1, //Exception Occured
        PARAMETERS_NOT_SET = -2, //Some Required Parameters are not Set
        TIMEOUT = -3, //Request Timedout
        NAMERESOLUTIONFAILURE = -4, //Name Resolution Failure
        CONNECTFAILURE = -5, //Connection To Host Failure
        TCPERROR = -6, //TCP Connection Failure
        INVALID_PARAMETER = -7, //A Parameter Has An Invalid Value
        // Names the client library's files use for the same statuses.
        Exception = EXCEPTION,
        ParamsNotSet = PARAMETERS_NOT_SET,
        PARAMSNOTSET = PARAMETERS_NOT_SET,
        ParametersNotSet = PARAMETERS_NOT_SET,
        PARAMS_NOT_SET = PARAMETERS_NOT_SET,
        PARAM_INVALID = INVALID_PARAMETER,
        NOT_AVAILABLE = TCPERROR,
    }
}
