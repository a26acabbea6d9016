namespace Pos.InStoreClientService.Hosting.Sessioning
{
    /// <summary>
    /// The session of a location's host.
    /// </summary>
    public class HostSession : Session
    {
    }
}
