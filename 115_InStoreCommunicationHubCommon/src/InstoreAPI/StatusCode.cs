namespace InStore.CommunicationHub.Common.InstoreAPI;

/// <summary>
/// Values reuse the matching HTTP status numbers.
/// </summary>
public enum StatusCode
{
    Success = 200,
    ValidationError = 400,
    InternalError = 500,
    TimeOut = 504,
    Disconnected = 502,
    ConnectedButNotSubscribed = 503,

    // The names the hub (114) and the register (167) use for the same numbers.
    Ok = Success,
    Succeeded = Success,
    NoContent = 204,
    BadRequest = ValidationError,
    InternalServerError = InternalError,
    ServiceError = InternalError,
    UnknownError = InternalError,
    BadGateway = Disconnected,
    Unavailable = ConnectedButNotSubscribed,
    Timeout = TimeOut,
    GatewayTimeout = TimeOut
}
