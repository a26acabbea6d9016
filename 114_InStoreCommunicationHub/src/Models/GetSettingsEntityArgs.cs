/*
 * Names the settings entity that a get-settings request asks for.
 */
namespace InStore.CommunicationHub.Models;

public class GetSettingsEntityArgs : IArgs
{
    public string? Entity { get; set; }
}
