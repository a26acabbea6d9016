/*
 * Holds a stack trace string that carries diagnostic detail on a response.
 */
namespace InStore.CommunicationHub.Common.InstoreAPI;

public class DebugAnalysis
{
    public string StackTrace { get; set; }
}
