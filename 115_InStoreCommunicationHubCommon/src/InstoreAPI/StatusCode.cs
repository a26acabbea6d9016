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
    ConnectedButNotSubscribed = 503
}
