namespace InStore.CommunicationHub.Common.InstoreAPI;

public class ApiResponse
{
    public string RequestId { get; set; } // To know which API request this ApiReponse belongs to
    public StatusCode StatusCode { get; set; } // Enum to indicate Http status code 
    public List<Error> Errors { get; set; } // Holds local or service errors in elrenix format
    public DataEnvelope Data { get; set; } // This is used to carry the actual response data as a payload
    public Metrics Metrics { get; set; }
    public DebugAnalysis DebugAnalysis { get; set; }

    /// <summary>
    /// Errors, Metrics and DebugAnalysis are never null after construction; Data may stay null.
    /// </summary>
    public ApiResponse(string requestId, StatusCode statusCode = default, List<Error> errors = null, DataEnvelope data = null, Metrics metrics = null, DebugAnalysis debugAnalysis = null)
    {
        RequestId = requestId;
        StatusCode = statusCode;
        Errors = errors ?? new List<Error>();
        Metrics = metrics ?? new Metrics();
        DebugAnalysis = debugAnalysis ?? new DebugAnalysis();
        Data = data;
    }
    
    /// <summary>
    /// A new instance on every access, with RequestId "" and StatusCode 0, which matches no named
    /// StatusCode member.
    /// </summary>
    public static ApiResponse Empty => new ApiResponse(string.Empty, default(StatusCode));
}
