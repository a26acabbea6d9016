namespace Syrator.InStoreFrontendService.Contracts.Session
{
    /// <summary>
    /// The kind of server that answered a session's begin; the terminal maps these two to
    /// Pos.ServerType and refuses any other.
    /// </summary>
    public enum ServerType : byte
    {
        InStoreApi,
        InStoreMasterServer
    }
}
