namespace Pos.InStoreClientService.Hosting.RequestHandlers
{
    /// <summary>
    /// Base of the request handlers: a request is validated first and processed only when the
    /// validation does not throw.
    /// </summary>
    public abstract class RequestHandler : IRequestHandler
    {
        public void Execute()
        {
            Validate();
            Process();
        }

        /// <summary>
        /// Throws when the request may not be carried out.
        /// </summary>
        protected abstract void Validate();

        /// <summary>
        /// Applies the request; handlers that only validate leave it empty.
        /// </summary>
        protected virtual void Process()
        {
        }
    }
}
