using System;
using Syrator.InStoreFrontendService.Contracts;
using Pos.InStoreClientService.Message;

namespace Pos.Register.DataPublisher.Interfaces
{
    /// <summary>
    /// Interface for managing the assumed AWS credentials processes.
    /// </summary>
    public interface IAssumedAwsCredentialsService: IDisposable
    {
        /// <summary>
        /// The currently saved assumed AWS credentials.
        /// </summary>
        AwsCredentials CurrentAwsCredentials { get; set; }

        /// <summary>
        /// This method pulls the current credentials from the ISFS endpoint.
        /// </summary>
        void LoadAssumedAwsCredentials();
    }
}
