using System;
using System.ComponentModel;
using Syrator.InStoreFrontendService.Contracts;
using InStoreFrontendService.TerminalClient;
using Pos.InStoreClientService.Message;

namespace Pos.Register.DataPublisher.Interfaces
{
    /// <summary>
    /// Interface for retrieving AWS credentials from the ISFS endpoint.
    /// </summary>
    public interface IAssumedAwsCredentialsRepository: IDisposable
    {
        /// <summary>
        /// The <see cref="ITerminalInStoreFrontendService"/> to interact with the endpoint.
        /// </summary>
        ITerminalInStoreFrontendService InStoreFrontendService { get; }

        /// <summary>
        /// Event handler for property changed and sent to subscribers.
        /// </summary>
        event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Retrieves the credentials from the ISFS endpoint.
        /// </summary>
        /// <param name="locationId">The terminals locationId</param>
        /// <returns>Returns <see cref="AwsCredentials"/></returns>
        AwsCredentials GetAssumedAwsCredentials(Guid locationId);

        /// <summary>
        /// Initialize the repository.
        /// </summary>
        /// <param name="terminalInStoreFrontendService">The <see cref="ITerminalInStoreFrontendService"/> service instance.</param>
        void Initialize(ITerminalInStoreFrontendService terminalInStoreFrontendService);
    }
}
