namespace InStore.CommunicationHub.Common.InstoreAPI;

public class Error
{
    public string Title { get; set; } // Always show English translation of the error responded from the BE
    public string Details { get; set; } // Always show English translation of the error responded from the BE
    public Source Source { get; set; }
    /// <summary>
    /// Free-form extra information about the error, kept as one string.
    /// </summary>
    public string Meta { get; set; }
}
