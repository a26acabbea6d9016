/*
 * Holds a path string that Error uses as its source.
 */
namespace InStore.CommunicationHub.Common.InstoreAPI;

public class Source
{
    public string Path { get; set; }
}
