namespace Pos.InStoreClientService.Hosting.RequestHandlers
{
    /// <summary>
    /// Encapsulates handling of a request sent from the client.
    /// </summary>
    public interface IRequestHandler
    {
        /// <summary>
        /// Executes the handling of a request
        /// </summary>
        void Execute();
    }
}
