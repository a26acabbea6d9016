using InStoreFrontendService.TerminalClient;

namespace Pos.Register.DalneTo
{
    /// <summary>
    /// Contains functionality for objects that depend on the
    /// <see cref="ITerminalInStoreFrontendService" />.
    /// </summary>
    public interface IInStoreFrontendServiceDependent
    {
        /// <summary>
        /// Sets the in store frontend service client.
        /// </summary>
        /// <param name="client">The client.</param>
        void SetInStoreFrontendServiceClient(ITerminalInStoreFrontendService client);
    }
}
